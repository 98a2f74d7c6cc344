/*
 * Channels of support contact with Display labels, from Phone at 0 to ContactForm at 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum SupportType
{
    [Display(Name = "Phone")]
    Phone,
    [Display(Name = "Chat")]
    Chat,
    [Display(Name = "Email")]
    Email,
    [Display(Name = "Contact Form")]
    ContactForm
}
