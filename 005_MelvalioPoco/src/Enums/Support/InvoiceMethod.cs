/*
 * Enumerates three invoice delivery methods with Display labels; Email is 0 and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support
{
    public enum InvoiceMethod
    {
        [Display(Name = "Email")]
        Email,
        [Display(Name = "EDI")] EDI,
        [Display(Name = "Mail")]
        Mail
    }
}
