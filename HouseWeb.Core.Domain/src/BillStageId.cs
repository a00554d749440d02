/*
 * Numeric stage identifiers for a bill, with ChildBill at -1 and ParentBill at zero, ahead of
 * Introduced.
 */
namespace HouseWeb.Core.Domain.Models;

public enum BillStageId
{
    ChildBill = -1,
    ParentBill = 00,
    Introduced = 01,
    FirstReading = 02,
    SelectCommittee = 03,
    SecondReading = 04,
    CommitteeOfWholeHouse = 05,
    ThirdReading = 06,
    RoyalAssent = 07
}
