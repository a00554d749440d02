/*
 * Named groups of documents for searching; SearchFilters holds one as DocumentPreset and starts at
 * Empty when no preset is chosen.
 */
namespace HouseWeb.Core.Domain.Models;

public enum DocumentSet
{
    Empty,
    Bills,
    Papers,
    ProposedMembersBill,
    MembersBillsBallot,
    LocalAndPrivateBills,
    SupplementaryOrderPapers,
    ScheduleOfProposedAmendments,
    OralQuestion,
    AmendmentToBill,
    Submissions,
    SubmissionsAndAdvice,
    Hansard,
    Parliamentarians
}
