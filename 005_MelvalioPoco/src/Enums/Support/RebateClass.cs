/*
 * Classes of rebate with Display labels; ProgramRebate, as value 0, is what an unset field holds.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum RebateClass
{
    [Display(Name = "Program Rebate")]
    ProgramRebate,
    [Display(Name = "Co-Op")]
    CoOp,
    [Display(Name = "Growth Rebate")]
    GrowthRebate,
    [Display(Name = "New Store Discount")]
    NewStoreDiscount,
    [Display(Name = "Misc. / Specials")]
    MiscSpecials,
    [Display(Name = "Allowance")]
    Allowance
}
