/*
 * Categories of paper, numbered from zero in the order declared, with no parsing or behaviour
 * here.
 */
namespace HouseWeb.Core.Domain.Models;

public enum PaperType
{
    AgencyInstrument,
    AnnualPlan,
    AnnualReport,
    CivilDefenceAndEmergencyManagement,
    GovernmentResponse,
    HalfYearReport,
    InternationalTreaty,
    LegislativeInstrument,
    NewZealandBillOfRightsAct,
    OtherPaper,
    ReportOfOfficerOfParliament,
    ReserveBankReport,
    StatementOfIntent,
    StatementOfPerformanceExpectations,
    StrategicIntentions,
    WholeOfGovernmentDirection
}
