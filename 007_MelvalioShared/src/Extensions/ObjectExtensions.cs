/*
 * Validates an object in two passes and resolves enum display labels. Validate first runs the
 * DataAnnotations validator on the object. It then checks each double property that carries
 * MelvalioRangeAttribute against the US or metric limits for the chosen units, and adds any
 * messages to the same error list. ValidatorResult holds the combined verdict and can join the
 * messages into one string.
 */
using Melvalio.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Melvalio.Shared.Extensions
{
    public static class ObjectExtensions
    {
        public static ValidatorResult Validate(this object obj, UnitOfMeasure units)
        {
            // Validate type specifc attributes
            var result = new ValidatorResult();
            result.Errors = new List<ValidationResult>();
            result.IsValid = Validator.TryValidateObject(obj, new ValidationContext(obj), result.Errors);

            // Validate Specialty [MelvalioRange()] attribute.
            // Only correcting for .Imperial/.Metric. We do not convert unit-of-measure types.
            var objType = obj.GetType();
            // Only properties typed exactly double are checked, so a range attribute on a float or
            // nullable property is ignored here.
            foreach (var prop in objType.GetRuntimeProperties().Where(arg => arg.PropertyType == typeof(double)))
            {
                var specialRangeAttribute = prop.CustomAttributes.FirstOrDefault(m => m.AttributeType == typeof(MelvalioRangeAttribute));
                if (specialRangeAttribute != null)
                {
                    // Constructor arguments are read by position: US minimum, US maximum, metric
                    // minimum, metric maximum. The value itself is never converted. Example:
                    // limits 0–100 US and 0–254 metric with a value of 200 fail under UsStandard
                    // but pass under Metric, Millimeter or Meter, which all equal Metric.
                    var min = double.Parse(specialRangeAttribute.ConstructorArguments[0].Value.ToString());
                    var max = double.Parse(specialRangeAttribute.ConstructorArguments[1].Value.ToString());
                    var minMetric = double.Parse(specialRangeAttribute.ConstructorArguments[2].Value.ToString());
                    var maxMetric = double.Parse(specialRangeAttribute.ConstructorArguments[3].Value.ToString());
                    var value = (double)prop.GetValue(obj);
                    if (units == UnitOfMeasure.Metric)
                    {
                        min = minMetric;
                        max = maxMetric;
                    }

                    if (value < min || value > max)
                    {
                        // The message uses the property's Display name when there is one, else the
                        // raw property name.
                        var displayName = objType.GetRuntimeProperty(prop.Name)
                            .GetCustomAttribute<DisplayAttribute>()?.Name;

                        if (string.IsNullOrEmpty(displayName))
                        {
                            displayName = prop.Name;
                        }

                        result.Errors.Add(new ValidationResult(
                            $"{displayName} must be between {(units == UnitOfMeasure.Metric ? minMetric : min)} and {(units == UnitOfMeasure.Metric ? maxMetric : max)}"));
                        result.IsValid = false;
                    }
                }
            }
            return result;
        }

        public static string GetDisplayAttribute(this Enum enumValue)
        {
            // Finds the enum field named by ToString and returns its Display name, or null when
            // the field has none; a value with no defined name finds no field and the call throws.
            var displayAttribute = enumValue
                    .GetType()
                    .GetRuntimeField(enumValue.ToString())
                    .GetCustomAttribute<DisplayAttribute>();

            return displayAttribute?.Name;
        }
    }

    public class ValidatorResult
    {
        public bool IsValid { get; set; }
        public List<ValidationResult> Errors { get; set; }

        public string ErrorsString
        {
            get
            {
                // Returns an empty string when Errors is null or empty; otherwise the messages are
                // joined one per line.
                if (Errors == null || !Errors.Any())
                {
                    return "";
                }
                return string.Join("\n", Errors.Select(m => m.ErrorMessage));
            }
        }
    }
}
