/*
 * Fixed string codes for bill stages. Document compares Stage.StageCode to these with exact,
 * case-sensitive equality to find each stage's date.
 */
namespace HouseWeb.Core.Domain.Models;

public static class BillStageCode
{
    /// <summary>
    /// nameof yields the plain word; the other codes contain spaces, so they are written out.
    /// </summary>
    public static readonly string Introduced = nameof(Introduced);
    public static readonly string FirstReading = "First Reading";
    public static readonly string SelectCommittee = "Select Committee";
    public static readonly string SecondReading = "Second Reading";
    public static readonly string CommitteeOfWholeHouse = "Committee of whole House";
    public static readonly string ThirdReading = "Third Reading";
    public static readonly string RoyalAssent = "Royal Assent";
    public static readonly string Divided = "Bill Divided";
}
