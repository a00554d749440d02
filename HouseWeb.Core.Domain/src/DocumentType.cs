/*
 * Kinds of document a search hit can carry; SearchedItem parses its DocumentType string into this
 * enum ignoring case, getting null when parsing fails, and spaces the name for display.
 */
namespace HouseWeb.Core.Domain.Models;

public enum DocumentType
{
    GovernmentBill,
    ProposedMembersBill,
    MembersBillsBallot,
    LocalAndPrivateBills,
    Paper,
    SupplementaryOrderPapers,
    Bill,
    BillOfRights,
    DocumentsTabled,
    NoticeOfMotion,
    DeterminationItem,
    OralQuestion,
    SelectCommitteeReport,
    AmendmentToBill,
    FinancialScrutiny,
    BillOfRightsReport,
    Petition,
    Briefing,
    Privilege,
    Inquiry,
    Unknown,
    ReserveBankOfNewZealandReport,
    All
}
