/*
 * Holds the option lists behind the search filters as (label, value) pairs, where an empty value
 * stands for the "All" choice. Every collection starts with built-in defaults, so the filters work
 * before any fetch. RefreshContent downloads one SearchLookups object and rebuilds only the four
 * parliament-based collections from it. The other lists keep their initial values unless a caller
 * assigns them through their public setters. Call RefreshContent before relying on parliament
 * data.
 */
using System.Net.Http.Json;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Client.Content;

public class FilterStore : IFilterStore
{
    private readonly HttpClient _client;
    private readonly ILogger<FilterStore> _logger;
    private readonly string _contentPath;
    
    // These are loaded from the server with RefreshContent()
    public List<(string, string)> ParliamentValues { get; set; } = new ()
    {
        ("All","")
    };

    /// <summary>
    /// Maps a parliament number to its (start, end) dates in yyyy-MM-dd form, with an empty end
    /// when no end date exists; it stays empty until RefreshContent fills it.
    /// </summary>
    public Dictionary<string, (string, string)> ParliamentDateRanges { get; set; } = new ();

    /// <summary>
    /// The empty-string key gives an empty array, so a lookup with no parliament selected succeeds
    /// before refresh; after refresh the keys are whatever the server sent.
    /// </summary>
    public Dictionary<string, (string, string)[]> ParliamentItemTypeRanges { get; set; } = new ()
    {
        {
            string.Empty, Array.Empty<(string, string)>()
        }
    };
    
    /// <summary>
    /// Each value is the day count named in its label, for example "30" for the last month;
    /// "Specified range" uses "0" instead.
    /// </summary>
    public List<(string, string)> DatePeriods { get; set; } = new ()
    {
        ("All",""),
        ("Within the last week","7"),
        ("Within the last month","30"),
        ("Within the last 3 months","90"),
        ("Within the last year","365"),
        ("Specified range","0")
    };
    
    public List<(string, string)> BillStages { get; set; } = new ()
    {
        ("All",""),
        ("First Reading",BillStageCode.FirstReading),
        ("Select Committee",BillStageCode.SelectCommittee),
        ("Second Reading",BillStageCode.SecondReading),
        ("Committee of Whole House",BillStageCode.CommitteeOfWholeHouse),
        ("Third Reading",BillStageCode.ThirdReading),
        ("Royal Assent",BillStageCode.RoyalAssent),
        ("Fail / Withdrawn","T")
    };
    
    public Dictionary<string, (string, string)[]> ParliamentCommitteeRanges_Bills { get; set; } = new ()
    {
        {
            string.Empty, Array.Empty<(string, string)>()
        }
    };
    
    /// <summary>
    /// Unlike the other lists, this one has no "All" entry with an empty value.
    /// </summary>
    public List<(string, string)> DocumentTypes_Bills { get; set; } = new ()
    {
        ("Government","Government"),
        ("Local","Local"),
        ("Members'","Members"),
        ("Private","Private")
    };
    
    public List<(string, string)> BillTerminatedReasons { get; set; } = new ()
    {
        ("All",""),
        ("Concluded",BillTerminatedReasonCode.Concluded),
        ("Discharged",BillTerminatedReasonCode.Discharged),
        ("Assented",BillTerminatedReasonCode.Assented),
        ("Not Agreed",BillTerminatedReasonCode.NotAgreed),
        ("Terminated",BillTerminatedReasonCode.Terminated),
        ("Withdrawn",BillTerminatedReasonCode.Withdrawn),
        ("Deactivated",BillTerminatedReasonCode.Deactivated),
        ("Financial Veto",BillTerminatedReasonCode.FinancialVeto),
        ("Divided",BillTerminatedReasonCode.Divided),
        ("Rejected",BillTerminatedReasonCode.Rejected),
        ("Not Available",BillTerminatedReasonCode.NotAvailable)
    };
    
    public List<(string, string)> ItemTypes_Papers { get; set; } = new ()
    {
        ("All",""),
        ("Agency instrument","AgencyInstrument"),
        ("Annual plan","AnnualPlan"),
        ("Annual Report","AnnualReport"),
        ("Budget-related documents","BudgetRelatedDocuments"),
        ("Civil defence and emergency management","CivilDefenceAndEmergencyManagement"),
        ("Determination of a question of privilege","DeterminationOfAQuestionOfPrivilege"),
        ("Government response","GovernmentResponse"),
        ("Half year report","HalfYearReport"),
        ("International treaty","InternationalTreaty"),
        ("Legislative instrument","LegislativeInstrument"),
        ("Legislative statement","LegislativeStatement"),
        ("Long-term insights briefing","LongTermInsightsBriefing"),
        ("New Zealand Bill of Rights Act report","NewZealandBillOfRightsAct"),
        ("Other paper","OtherPaper"),
        ("Report of Officer of Parliament","ReportOfOfficerOfParliament"),
        ("Reserve Bank report","ReserveBankReport"),
        ("Royal Commission of Inquiry Report","RoyalCommisionOfInquiryReport"),
        ("Secondary legislation (other instrument)","SecondaryLegislationOtherInstrument"),
        ("Secondary legislation (PCO)","SecondaryLegislationPCO"),
        ("Statement of intent","StatementOfIntent"),
        ("Statement of performance expectations","StatementOfPerformanceExpectations"),
        ("Strategic intentions","StrategicIntentions"),
        ("Whole of Government direction","WholeOfGovernmentDirection")
    };
    
    public List<(string, string)> Subjects { get; set; } = new ()
    {
        ("All","")
    };
    
    public List<(string, string)> People { get; set; } = new ()
    {
        ("All","")
    };
    
    
    
    public FilterStore(HttpClient httpClient, ILogger<FilterStore> logger)
    {
        _client = httpClient;
        _logger = logger;
        // A relative path, so the HttpClient needs a BaseAddress for the request to resolve.
        _contentPath = "/api/content/filters";
    }
    
    public async Task RefreshContent()
    {
        // Load from server
        _logger.LogInformation("Loading filters...");
        try
        {
            // Throws on a non-success status or bad JSON, which the catch below logs; a literal
            // JSON null gives null and leaves all four collections as they were.
            var all = await _client.GetFromJsonAsync<SearchLookups>(_contentPath);
            
            // Newest election first. The label is NumberDateRangeDisplay when present, otherwise
            // the number, so parliament 53 with no display text becomes ("53", "53"). A null
            // Parliaments list on a non-null result throws here and ends the refresh.
            ParliamentValues = all?.Parliaments
                .OrderByDescending(x => x.ElectionDate)
                .Select(x => (x.NumberDateRangeDisplay??x.Number.ToString(), x.Number.ToString())).ToList() ?? ParliamentValues;
            // "All" is inserted after the list has been rebuilt. If the fetch returns null, the
            // old list is kept, and that list already starts with "All", so none is added.
            if (all != null) ParliamentValues.Insert(0, ("All",""));
            
            // Steps run in order, so a failure here leaves the new ParliamentValues in place while
            // later collections keep their old data. ToDictionary throws if two parliaments share
            // a number.
            ParliamentDateRanges = all?.Parliaments
                .OrderByDescending(x => x.ElectionDate)
                .ToDictionary(k => k.Number.ToString(), v => (v.ElectionDate.ToString("yyyy-MM-dd"), v.EndDate?.ToString("yyyy-MM-dd")??string.Empty)) ?? ParliamentDateRanges;

            // Each server entry's items become (Name, Id) pairs, matching the (label, value) shape
            // of the other lists.
            ParliamentCommitteeRanges_Bills = all?.ParliamentCommitteeRanges_BBC.ToDictionary(x => x.Key, x => x.Value.Select(y => (y.Name, y.Id)).ToArray()) ?? ParliamentCommitteeRanges_Bills;
            ParliamentItemTypeRanges = all?.ParliamentItemTypeRanges.ToDictionary(x => x.Key, x => x.Value.Select(y => (y.Name, y.Id)).ToArray()) ?? ParliamentItemTypeRanges;
        }
        catch (Exception ex)
        {
            // The exception is not rethrown, so callers cannot tell a failed refresh from a
            // successful one; they keep whatever values were set before the failure.
            _logger.LogError(ex, "Error loading filter lists");
        }
    }
}
