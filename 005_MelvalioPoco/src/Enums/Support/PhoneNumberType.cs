/*
 * Kinds of phone number with Display labels; Home is 0, so an unset field reads as Home.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum PhoneNumberType
{
    [Display(Name = "Home")]
    Home,
    [Display(Name = "Work")]
    Work,
    [Display(Name = "Mobile")]
    Mobile,
    [Display(Name = "Fax")]
    Fax,
    [Display(Name = "Customer Service")]
    CustomerService,
    [Display(Name = "Other")]
    Other
}
