/*
 * Enumerates ticket states with Display labels; Open is 0 and the default, while New comes last at
 * 4.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums
{
    public enum TicketStatus
    {
        [Display(Name = "Open")]
        Open,
        [Display(Name = "Closed")]
        Closed,
        [Display(Name = "On Hold")]
        OnHold,
        [Display(Name = "Junk")]
        Junk,
        [Display(Name = "New")]
        New
    }
}
