/*
 * Converts pressures between the app's pressure units. Each unit is mapped to a UnitsNet unit, and
 * a UnitsNet Pressure does the arithmetic. From builds an instance from a value and a unit, and As
 * reads that value out in another unit.
 */
using UnitsNet;
using PressureUnit = Melvalio.Shared.Helpers.PressureUnit;

namespace Melvalio.Shared.UnitConversion
{
    public class PressureConversion
    {
        private readonly Pressure pressure;

        private PressureConversion(Pressure pressure)
        {
            this.pressure = pressure;
        }

        public static PressureConversion From(double value, PressureUnit unit)
        {
            return new PressureConversion(Pressure.From(value, ToUnitsNet(unit)));
        }

        public double As(PressureUnit unit)
        {
            return pressure.As(ToUnitsNet(unit));
        }

        private static UnitsNet.Units.PressureUnit ToUnitsNet(PressureUnit unit)
        {
            switch (unit)
            {
                case PressureUnit.MmHG:
                    return UnitsNet.Units.PressureUnit.MillimeterOfMercury;
                case PressureUnit.Mbar:
                    return UnitsNet.Units.PressureUnit.Millibar;
                case PressureUnit.HPa:
                    return UnitsNet.Units.PressureUnit.Hectopascal;
                // Any unit not listed above, including every value beyond the three named cases,
                // is treated as inches of mercury.
                default:
                    return UnitsNet.Units.PressureUnit.InchOfMercury;
            }
        }
    }
}
