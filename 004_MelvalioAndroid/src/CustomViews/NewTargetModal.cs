/*
 * Presents a dialog for adding range card targets, either one named target or a run of targets
 * spaced by a chosen interval up to a maximum distance. The constructor inflates
 * modal_rangecardtargetsadd, wires every button and preselects the 10 interval. The five interval
 * buttons share one styling routine through _intervals, and the last chosen value is kept in
 * _interval. Save raises Saved with a name and Save Multiple raises SavedMultiple with interval
 * and distance. Every closing path dismisses the dialog, which also hides the soft keyboard.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Melvalio.Shared;
using Melvalio.Shared.Models;

namespace Melvalio.Android.CustomViews
{
    public class NewTargetModal
    {
        Activity _context;

        public Action<string> Saved { get; set; }
        public Action<int, int> SavedMultiple { get; set; }

        Dialog _dialog;
        List<Button> _intervals;

        Button btnTen { get; set; }
        Button btnTwenty { get; set; }
        Button btnTwentyFive { get; set; }
        Button btnFifty { get; set; }
        Button btnHundred { get; set; }

        EditText txtTargetName { get; set; }
        EditText txtMaxDistance { get; set; }

        Button btnSave { get; set; }
        Button btnSaveMultiple { get; set; }
        Button btnCancel { get; set; }

        int _interval { get; set; }

        readonly Color _red = new Color(210, 38, 48);

        /// <summary>
        /// itemCount is the number of existing targets and only feeds the default name: with 3
        /// targets the hint reads Target 4.
        /// </summary>
        public NewTargetModal(Activity context, int itemCount)
        {
            _context = context;

            var inputManager = (InputMethodManager)_context.GetSystemService(Context.InputMethodService);

            var view = _context.LayoutInflater.Inflate(Resource.Layout.modal_rangecardtargetsadd, null);

            btnTen = view.FindViewById<Button>(Resource.Id.btnTen);
            btnTwenty = view.FindViewById<Button>(Resource.Id.btnTwenty);
            btnTwentyFive = view.FindViewById<Button>(Resource.Id.btnTwentyFive);
            btnFifty = view.FindViewById<Button>(Resource.Id.btnFifty);
            btnHundred = view.FindViewById<Button>(Resource.Id.btnHundred);

            txtTargetName = view.FindViewById<EditText>(Resource.Id.txtTargetName);
            txtMaxDistance = view.FindViewById<EditText>(Resource.Id.txtMaxDistance);

            btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            btnSaveMultiple = view.FindViewById<Button>(Resource.Id.btnSaveMultiple);
            btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

            txtTargetName.Hint = $"Target {itemCount + 1}";

            _intervals = new List<Button>()
            {
                btnTen,
                btnTwenty,
                btnTwentyFive,
                btnFifty,
                btnHundred
            };

            _dialog = new AlertDialog.Builder(_context).SetView(view).Create();
            // Runs on every dismissal, whichever button closed the dialog, so the keyboard opened
            // for the text fields does not stay on screen.
            _dialog.DismissEvent += (sender2, e2) =>
            {
                inputManager.HideSoftInputFromWindow(txtTargetName.WindowToken, 0);
            };

            AddIntervalClickEvent();
            AddSaveClickEvent();
            AddSaveMultipleClickEvent();
            AddCancelClickEvent();

            // Preselecting 10 means _interval already holds a value if Save Multiple is pressed
            // before any interval is tapped.
            SelectInterval(btnTen, 10);
        }

        private void AddIntervalClickEvent()
        {
            btnTen.Click += (sender, e) =>
            {
                SelectInterval(sender as Button, 10);
            };

            btnTwenty.Click += (sender, e) =>
            {
                SelectInterval(sender as Button, 20);
            };

            btnTwentyFive.Click += (sender, e) =>
            {
                SelectInterval(sender as Button, 25);
            };

            btnFifty.Click += (sender, e) =>
            {
                SelectInterval(sender as Button, 50);
            };

            btnHundred.Click += (sender, e) =>
            {
                SelectInterval(sender as Button, 100);
            };
        }

        /// <summary>
        /// Resets all five interval buttons to the outlined red style, then fills only the tapped
        /// one. This way exactly one button looks selected, and it matches _interval.
        /// </summary>
        private void SelectInterval(Button sender, int interval)
        {
            foreach (var b in _intervals)
            {
                b.SetBackgroundResource(Resource.Drawable.round_red);
                b.SetTextColor(_red);
            }

            sender.SetBackgroundResource(Resource.Drawable.round_redfilled);
            sender.SetTextColor(Color.White);

            _interval = interval;
        }

        private void AddSaveClickEvent()
        {
            btnSave.Click += (sender, e) =>
            {
                var targetName = txtTargetName.Text;
                // A blank name falls back to the hint, so an untouched field saves as, for
                // example, Target 4.
                if (string.IsNullOrEmpty(targetName))
                {
                    targetName = txtTargetName.Hint;
                }
                Saved?.Invoke(targetName);
                _dialog.Dismiss();
            };
        }

        private void AddSaveMultipleClickEvent()
        {
            btnSaveMultiple.Click += (sender, e) =>
            {
                // A failed parse, such as empty or non-numeric text, leaves maxDistance at 0. The
                // value is then passed through ObnoliaMath.Clamp, with 0 and MaxRangeMax from a
                // new Inputs instance as bounds, before being sent.
                int.TryParse(txtMaxDistance.Text, out var maxDistance);
                var maxRange = new Inputs().MaxRangeMax;
                maxDistance = (int)ObnoliaMath.Clamp(maxDistance, 0, maxRange);

                SavedMultiple?.Invoke(_interval, maxDistance);
                _dialog.Dismiss();
            };
        }

        private void AddCancelClickEvent()
        {
            btnCancel.Click += (sender, e) =>
            {
                _dialog.Dismiss();
            };
        }

        public void Show()
        {
            _dialog.Show();
        }
    }
}
