/*
 * Enumerates four article visibility levels with Display labels; Private is 0, so an unset privacy
 * value means Private.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support
{
    public enum ArticlePrivacy
    {
        [Display(Name="Private")]
        Private,
        [Display(Name = "Internal")]
        Internal,
        [Display(Name = "Public")]
        Public,
        [Display(Name = "Admin Only")]
        AdminOnly
    }
}
