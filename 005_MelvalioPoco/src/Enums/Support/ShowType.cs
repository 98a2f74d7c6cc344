/*
 * Two kinds of show, E-Show as 0 and In Person as 1.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum ShowType
{
    [Display(Name = "E-Show")]
    EShow,
    [Display(Name = "In Person")]
    InPerson
}
