/*
 * Roles a contact can hold in a relationship, each with a Display label spelling out abbreviated
 * member names such as MerchManager.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

/// <summary>
/// Thirteen members numbered 0 through 12 by position, so adding one at the end keeps existing
/// values.
/// </summary>
public enum RelationshipType
{
    [Display(Name = "Buyer")]
    Buyer,
    [Display(Name = "Assistant Buyer")]
    AssistantBuyer,
    [Display(Name = "Merchandise Manager")]
    MerchManager,
    [Display(Name = "VP of Merchandising")]
    VpOfMerch,
    [Display(Name = "President")]
    President,
    [Display(Name = "Merchandise Planner")]
    MerchPlanner,
    [Display(Name = "Replenishment Analyst")]
    ReplenishmentAnalyst,
    [Display(Name = "Credit Contact")]
    CreditContact,
    [Display(Name = "VIP")]
    Vip,
    [Display(Name = "Accounts Payable")]
    AcctsPayable,
    [Display(Name = "Accounts Receivable")]
    AcctsReceivable,
    [Display(Name = "Marketing")]
    Marketing,
    [Display(Name = "Sales Reports")]
    SalesReports
}
