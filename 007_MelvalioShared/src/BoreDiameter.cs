/*
 * Converts between bore diameter entry text, a numeric diameter and a catalogue name, using a list
 * of named BoreDiameter records whose sizes are stored in inches.
 */
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnitsNet;

namespace Melvalio.Shared
{
    public class BoreDiameter : ObnoliaTableData
    {
        public string Name { get; set; }
        public double DiameterInInches { get; set; }
        public DateTime DateCreatedUtc { get; set; }

        public static float ToDiameter(List<BoreDiameter> diameters, string text, UnitOfMeasure units)
        {
            float diameter = 0;
            // An exact name match wins over the typed number. Otherwise the text is parsed with a
            // comma accepted as the decimal mark, so "7,62" reads as 7.62, and unparseable text
            // becomes 0 before clamping.
            var match = diameters.FirstOrDefault(m => m.Name == text);
            float boreDiameter = 0;
            bool result = float.TryParse(text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out boreDiameter);

            if (units == UnitOfMeasure.English)
            {
                var inputs = new Inputs(units, units, false);
                diameter = (float)(match != null ? match.DiameterInInches : (!result ? 0 : boreDiameter));
                diameter = (float)ObnoliaMath.Clamp(diameter, inputs.BoreDiamterMin, inputs.BoreDiamterMax, inputs.BoreDiamterPrecision);
            }
            else
            {
                // Metric results are always millimetres: a matched record's inches are converted,
                // then clamped to 4.32–12.7 mm at two decimals.
                var caliber = match != null ? Length.FromInches(match.DiameterInInches) : Length.FromMillimeters(!result ? 0 : boreDiameter);
                diameter = (float)ObnoliaMath.Clamp(caliber.Millimeters, 4.32f, 12.7f, 2);
            }

            return diameter;
        }

        public static string ToName(List<BoreDiameter> diameters, float boreDiamter, UnitOfMeasure units)
        {
            float diamterInches = boreDiamter;

            if (units == UnitOfMeasure.Metric)
            {
                diamterInches = (float)ObnoliaMath.Clamp(Length.FromMillimeters(boreDiamter).Inches, 0.168f, 0.500f, 3);
            }

            // Matching compares string forms, so the clamped value must print exactly like a
            // stored DiameterInInches. With no match, the caller's original number is returned as
            // text.
            var match = diameters.FirstOrDefault(m => m.DiameterInInches.ToString() == diamterInches.ToString());
            return match?.Name ?? boreDiamter.ToString();
        }
    }
}
