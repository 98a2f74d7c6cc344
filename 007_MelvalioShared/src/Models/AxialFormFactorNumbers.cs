/*
 * Holds the target come-up and its units for the axial form factor search.
 */
namespace Melvalio.Shared.Models
{
    public class AxialFormFactorNumbers
    {
        public float? Value { get; set; }

        public bool IsHigh { get; set; }

        public ResultsIn Units { get; set; }
    }
}
