namespace Melvalio.Shared.Helpers
{
    /// <summary>
    /// Display and limit settings for one input control.
    /// </summary>
    public class InputItem
    {
        public string InputName { get; set; }
        public float Max { get; set; }
        public float Min { get; set; }
        public int Precision { get; set; } = 0;
        public bool ShowKestrel { get; set; } = false;
        public bool ShowInfo { get; set; } = false;
        public string Title { get; set; }
        public string Units { get; set; }
        public float Default { get; set; }

        /// <summary>
        /// buttons pecision incase you want to display deprecated precision numbers but display percision will be different
        /// </summary>
        public int ButtonPrecision { get; set; }

        /// <summary>
        /// Zero counts as unset here. For example, Precision 2 with ButtonPrecision 0 gives 2, so a
        /// button precision of 0 cannot override a higher Precision.
        /// </summary>
        public int IncrementPrecision {
            get { if (ButtonPrecision != 0) return ButtonPrecision; return Precision; }
        }

        public float SliderIncrement { get; set; }
    }
}
