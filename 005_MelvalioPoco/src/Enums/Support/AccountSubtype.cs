/*
 * Enumerates account subtypes, each labeled through the Display attribute. None comes first, so it
 * is value 0 and the default for any unset field of this type. Numbers follow declaration order,
 * so inserting a member in the middle shifts the numbers of every later member wherever they are
 * stored.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support
{
    public enum AccountSubtype
    {
        [Display(Name = "None")]
        None,
        [Display(Name = "Account Manager")]
        AccountManager ,
        [Display(Name = "Sales Manager")]
        SalesManager,
        [Display(Name = "Customer Service Tech")]
        CustomerServiceTech,
        [Display(Name = "Sales Admin Assistant")]
        SalesAdminAssistant,
        [Display(Name = "Receptionist")]
        Receptionist,
        [Display(Name = "Sales Coordinator")]
        SalesCoordinator,
        [Display(Name = "Sales Associate")]
        SalesAssociate,
        [Display(Name = "Marketing Associate")]
        MarketingAssociate
    }
}
