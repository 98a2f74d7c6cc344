/*
 * Shows the outcome of an axial form factor calculation in a dialog inflated from
 * modal_axialformfactorresult. The builder is made once in the constructor. SetResult then fills
 * the label and, only for a valid solution, adds a positive button that raises Saved. Show turns
 * the builder into a dialog, so SetResult has to run first for its button to appear.
 */
using System;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Melvalio.Android.CustomViews
{
    public class AxialFormFactorResultModal
    {
        Activity _context;
        AlertDialog.Builder _builder;
        Dialog _dialog;

        TextView lblResult { get; set; }

        public Action Saved { get; set; }

        public AxialFormFactorResultModal(Activity context)
        {
            _context = context;

            var view = _context.LayoutInflater.Inflate(Resource.Layout.modal_axialformfactorresult, null);

            lblResult = view.FindViewById<TextView>(Resource.Id.lblResult);

            _builder = new AlertDialog.Builder(_context)
                .SetView(view)
                .SetNegativeButton("Cancel", (s,e) => { });
        }

        public void SetResult(float axialFormFactor, bool isSolutionValid)
        {
            if (isSolutionValid)
            {
                lblResult.Text = axialFormFactor.ToString();

                _builder.SetPositiveButton("Use Axial Form Factor", (s,e) =>
                {
                    Saved?.Invoke();
                });
            }
            else
            {
                var text = $"The calculated Axial Form Factor value is outside of allowable limits, please check all inputs for accuracy and recalculate.\r\n\r\nCommon errors can be caused by inaccurate entries of:\r\n\r\n• Range to target or incorrect units used (yds, m)\r\n\r\n• Environmental and or wind conditions\r\n\r\n• Shooting Angle\r\n\r\n• Zero Range or Zero Angle\r\n\r\n• Muzzle Velocity\r\n\r\n• Bullet from library";

                var styledText = new SpannableStringBuilder(text);
                // Applies the AvenirBlack typeface to characters 157 through 166 of the message.
                // These offsets are fixed, so any edit to the text above changes which characters
                // get the typeface.
                styledText.SetSpan(new MelvalioTypefaceSpan("Normal").SetTypeface(ActivityExtensions.AvenirBlack), 157, 167, SpanTypes.ExclusiveExclusive);

                lblResult.TextFormatted = styledText;
            }
        }

        public void Show()
        {
            // Each call builds a fresh dialog from whatever the builder holds at that moment.
            _dialog = _builder.Create();
            _dialog.Show();
        }
    }
}
