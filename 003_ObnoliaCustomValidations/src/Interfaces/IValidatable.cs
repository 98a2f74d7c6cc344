/*
 * Declares a contract for types that produce a CustomValidationResult when validated.
 */
using Obnolia.CustomValidations.ValidationResults;

namespace Obnolia.CustomValidations.Interfaces
{
    public interface IValidatable
    {
        CustomValidationResult Validate();
    }
}
