/*
 * Builds a dialog that shows one ballistic result, either come-up or windage, in MOA, MRADs and
 * inches (or cm). The user picks which of those units to use and whether the output is metric. The
 * constructor inflates the view, wires the button and row handlers, fills in the values and marks
 * the current choice. Choices made in the dialog change only private fields until Set passes them
 * to SetUnits. A calibration button row appears only for favorite, non-standard come-up results,
 * and tapping it calls CalibrateAxialFormFactor.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Plugin.Settings;

namespace Melvalio.Android.CustomViews
{
    public class ResultsInModal
    {
        private Activity _context { get; set; }
        private GenericCalculationResult _calculationResult { get; set; }
        private View _view;
        private Dialog _dialog;
        private ResultsIn _resultsIn { get; set; }
        private bool _isWindage { get; set; }
        private UnitOfMeasure _outputUnits { get; set; }
        private UnitOfMeasure _inputUnits { get; set; }
        private float _distance { get; }
        private bool _isStandard { get; set; }
        private bool _isFavorite { get; set; }

        /// <summary>
        /// Receives the chosen results unit and output units when Set is tapped; Cancel never calls
        /// it.
        /// </summary>
        public Action<ResultsIn, UnitOfMeasure> SetUnits { get; set; }
        public Action CalibrateAxialFormFactor { get; set; }

        public ResultsInModal(
        Activity context,
        GenericCalculationResult calculationResult,
        ResultsIn resultsIn,
        bool isWindage,
        UnitOfMeasure outputUnits,
        UnitOfMeasure inputUnits,
        float distance,
        bool isStandard,
        bool isFavorite
        )
        {
            _context = context;
            _isWindage = isWindage;
            _outputUnits = outputUnits;
            _inputUnits = inputUnits;
            _distance = distance;
            _isStandard = isStandard;
            _resultsIn = resultsIn;
            _isFavorite = isFavorite;
            _calculationResult = calculationResult;
            // The view must exist before any of the Add and Set methods below run, since each of
            // them looks up controls in it.
            _view = LayoutInflater.From(_context).Inflate(Resource.Layout.ResultsInModalDialog, null);
            _dialog = new AlertDialog.Builder(context).SetView(_view).Create();

            AddCancelClick();
            AddSetClick();
            SetData();
            AddResultsInClick();
            // Attached after SetData, so setting the switch's initial Checked state there does not
            // run this handler.
            AddSwitchChangeEvent();
            AddCalibrateAxialFormFactorClick();

        }

        private void AddSwitchChangeEvent()
        {
            _view
                .FindViewById<Switch>(Resource.Id.sw_Units)
                .CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
                {
                    var switch_ = sender as Switch;
                    // Only the field changes; the numbers already shown are not recomputed for the
                    // new units.
                    _outputUnits = switch_.Checked ? UnitOfMeasure.Metric : UnitOfMeasure.Imperial;
                };
        }

        /// <summary>
        /// The row holding the button is shown only for a come-up result that is a favorite and not
        /// standard; it is hidden for every windage result.
        /// </summary>
        private void AddCalibrateAxialFormFactorClick()
        {
            (_view.FindViewById<Button>(Resource.Id.btn_CalibrateAxialFormFactor).Parent as ViewGroup).Visibility = !_isWindage && _isFavorite && !_isStandard ? ViewStates.Visible : ViewStates.Gone;

            _view.FindViewById<Button>(Resource.Id.btn_CalibrateAxialFormFactor).Click += (sender, e) =>
            {
                CalibrateAxialFormFactor?.Invoke();
                _dialog.Dismiss();
            };
        }

        private void AddResultsInClick()
        {
            _view.FindViewById<LinearLayout>(Resource.Id.ll_MOA).Click += (sender, e) =>
            {
                _resultsIn = ResultsIn.MOA;
                SetSelected(sender as LinearLayout);
            };
            _view.FindViewById<LinearLayout>(Resource.Id.ll_MRAD).Click += (sender, e) =>
            {
                _resultsIn = ResultsIn.MRADS;
                SetSelected(sender as LinearLayout);
            };
            _view.FindViewById<LinearLayout>(Resource.Id.ll_Inches).Click += (sender, e) =>
            {
                _resultsIn = ResultsIn.Inches;
                SetSelected(sender as LinearLayout);
            };
        }

        private void SetData()
        {
            if (_inputUnits == UnitOfMeasure.Metric)
            {
                _view.FindViewById<TextView>(Resource.Id.lblInches).Text = "CM";
            }
            // The stored setting has the opposite sense. With UseZeroAngle unset or false, useZero
            // is true, and that is what gets passed to WindDrift.
            var useZero = !CrossSettings.Current.TryGetValueOrDefault("UseZeroAngle", false);
            _view.FindViewById<Switch>(Resource.Id.sw_Units).Checked = _outputUnits == UnitOfMeasure.Metric;
            _view.FindViewById<TextView>(Resource.Id.txtHeader).Text = _isWindage ? "Windage Results In" : "Come Up Results In";
            // Come-up rows read precomputed values, while windage rows compute each unit through
            // WindDrift. A missing come-up value or a missing result shows 0.00.
            _view.FindViewById<TextView>(Resource.Id.txtMoa).Text = (!_isWindage ? _calculationResult?.ComeUpMoa : _calculationResult.WindDrift(ResultsIn.MOA, _inputUnits, _outputUnits, _distance, _isStandard, useZero))?.ToString("0.00") ?? "0.00";
            _view.FindViewById<TextView>(Resource.Id.txtMrad).Text = (!_isWindage ? _calculationResult?.ComeUpMrads : _calculationResult.WindDrift(ResultsIn.MRADS, _inputUnits, _outputUnits, _distance, _isStandard, useZero))?.ToString("0.00") ?? "0.00";
            _view.FindViewById<TextView>(Resource.Id.txtInches).Text = (!_isWindage ? _calculationResult?.ComeUpInches : _calculationResult.WindDrift(ResultsIn.Inches, _inputUnits, _outputUnits, _distance, _isStandard, useZero))?.ToString("0.00") ?? "0.00";

            // Any ResultsIn other than MOA or MRADS highlights the inches row.
            var selectedView =
                    _resultsIn == ResultsIn.MOA ?
                        _view.FindViewById<LinearLayout>(Resource.Id.ll_MOA) :
                        _resultsIn == ResultsIn.MRADS ?
                        _view.FindViewById<LinearLayout>(Resource.Id.ll_MRAD) :
                        _view.FindViewById<LinearLayout>(Resource.Id.ll_Inches);
            SetSelected(selectedView);
        }

        /// <summary>
        /// Highlights by coloring the parent of each row, not the row itself. All three parents go
        /// white first, then the chosen one turns light grey (230, 230, 230).
        /// </summary>
        public void SetSelected(LinearLayout linearLayout)
        {
            (_view.FindViewById<LinearLayout>(Resource.Id.ll_MOA).Parent as ViewGroup).SetBackgroundColor(Color.White);
            (_view.FindViewById<LinearLayout>(Resource.Id.ll_MRAD).Parent as ViewGroup).SetBackgroundColor(Color.White);
            (_view.FindViewById<LinearLayout>(Resource.Id.ll_Inches).Parent as ViewGroup).SetBackgroundColor(Color.White);
            (linearLayout.Parent as ViewGroup).SetBackgroundColor(new Color(230, 230, 230));
        }

        private void AddCancelClick()
        {
            _view.FindViewById<Button>(Resource.Id.btnCancel).Click += (sender, e) => _dialog.Dismiss();
        }

        private void AddSetClick()
        {
            _view.FindViewById<Button>(Resource.Id.btnSet).Click += (sender, e) =>
            {
                _dialog.Dismiss();
                // Passes the last row tapped and the switch's last state, or the constructor's
                // values if the user changed neither.
                SetUnits?.Invoke(_resultsIn, _outputUnits);
            };
        }

        public void Show()
        {
            _dialog.Show();
        }
    }
}
