/*
 * Enumerates four promo review states with Display labels; New is 0 and so the default, and OnHold
 * is shown as "On Hold".
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums
{
    public enum PromoStatus
    {
        [Display(Name = "New")]
        New,
        [Display(Name = "Accepted")]
        Accepted,
        [Display(Name = "Rejected")]
        Rejected,
        [Display(Name = "On Hold")]
        OnHold
    }
}
