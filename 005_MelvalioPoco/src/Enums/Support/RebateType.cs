/*
 * Kinds of rebate, each with a Display label, numbered from 0 in declaration order.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum RebateType
{
    [Display(Name = "Percentage")]
    Percentage,
    [Display(Name = "Flat Rate")]
    FlatRate,
    [Display(Name = "Monthly")]
    Monthly,
    [Display(Name = "Quarterly")]
    Quarterly,
    [Display(Name = "Yearly")]
    Yearly,
    /// <summary>
    /// Same name as RebateClass.Allowance, but a separate type and value.
    /// </summary>
    [Display(Name = "Allowance")]
    Allowance
}
