/*
 * Parsed form of ProposedMembersBillInfo.IntroducedTypeCode, matched ignoring case.
 */
namespace HouseWeb.Core.Domain.Models.OpenData;

public enum IntroducedTypeCode
{
    Ballot,
    MembersSupport
}
