using System.Text.Json;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Server;

/// <summary>
/// A document as the stand-in server keeps it: the domain Document plus the document sets it is
/// listed in and the search fields that Document lacks.
/// </summary>
public class IndexedDocument : Document
{
    /// <summary>
    /// DocumentSet names, such as "Bills" or "Papers".
    /// </summary>
    public IList<string> Sets { get; set; } = new List<string>();
    public string? Reference { get; set; }
    public string? Author { get; set; }
}

/// <summary>
/// A video as a search item, with the id of the bill it is about.
/// </summary>
public class BillVideo : SearchedItem
{
    public string? BillId { get; set; }
}

/// <summary>
/// Holds the data files read from one folder and runs the search over the documents. Every filter
/// is applied only when it is set; text compares ignore case.
/// </summary>
public class SearchIndex
{
    /// <summary>
    /// The web defaults, as ASP.NET Core writes and the client reads: camelCase names, enums as
    /// numbers.
    /// </summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public LanguageContent Language { get; }
    public NavigationContent Navigation { get; }
    public SearchLookups Lookups { get; }
    public BaseAddresses BaseAddresses { get; }
    public string NextSession { get; }
    public IList<IndexedDocument> Documents { get; }
    public IList<SelectCommitteeReport> Reports { get; }
    public IList<BillVideo> Videos { get; }
    public IList<Attachment> Attachments { get; }

    /// <summary>
    /// Reads every file at once, so a broken file stops the server at start rather than later.
    /// </summary>
    public SearchIndex(string dataPath)
    {
        T Read<T>(string name) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataPath, name)), Json)!;

        Language = Read<LanguageContent>("language.json");
        Navigation = Read<NavigationContent>("navigation.json");
        Lookups = Read<SearchLookups>("filters.json");
        BaseAddresses = Read<BaseAddresses>("base-addresses.json");
        NextSession = File.ReadAllText(Path.Combine(dataPath, "next-session.txt")).Trim();
        Documents = Read<List<IndexedDocument>>("documents.json");
        Reports = Read<List<SelectCommitteeReport>>("reports.json");
        Videos = Read<List<BillVideo>>("videos.json");
        Attachments = Read<List<Attachment>>("attachments.json");
    }

    public IndexedDocument? FindDocument(string id) =>
        Guid.TryParse(id, out var guid) ? Documents.FirstOrDefault(d => d.Id == guid) : null;

    public SelectCommitteeReport? FindReport(string id) =>
        Guid.TryParse(id, out var guid) ? Reports.FirstOrDefault(r => r.Id == guid) : null;

    public Attachment? FindAttachment(string id) =>
        Guid.TryParse(id, out var guid) ? Attachments.FirstOrDefault(a => a.Id == guid) : null;

    /// <summary>
    /// An empty or missing bill id gives every video.
    /// </summary>
    public SearchedResults VideosForBill(string? billId)
    {
        var videos = Videos.Where(v => !IsSet(billId) || Same(v.BillId, billId)).Cast<SearchedItem>().ToList();
        return new SearchedResults { Page = 1, PageSize = videos.Count, TotalResults = videos.Count, Results = videos };
    }

    /// <summary>
    /// Filters, sorts and pages the documents. TotalResults counts the matches before paging; a
    /// PageSize of zero or less gives every match on one page.
    /// </summary>
    public SearchedResults Search(SearchFilters filters)
    {
        var newest = Lookups.Parliaments.Max(p => (int?)p.Number);
        var committee = CommitteeName(filters.SelectCommittee);
        var matches = Documents
            .Select(d => (Document: d, Item: ToItem(d)))
            .Where(x => Matches(x.Document, x.Item, filters, newest, committee))
            .Select(x => x.Item);
        var sorted = Sort(matches, filters.Column, filters.Direction).ToList();

        var page = Math.Max(1, filters.Page);
        var results = filters.PageSize > 0 ? sorted.Skip((page - 1) * filters.PageSize).Take(filters.PageSize).ToList() : sorted;
        return new SearchedResults { Page = page, PageSize = filters.PageSize, TotalResults = sorted.Count, Results = results };
    }

    /// <summary>
    /// A committee id from filters.json ("HE") gives its name; anything else is taken as a name.
    /// </summary>
    private string? CommitteeName(string? value) =>
        Lookups.ParliamentCommitteeRanges_BBC.Values.SelectMany(v => v).FirstOrDefault(p => Same(p.Id, value))?.Name ?? value;

    private static bool Matches(IndexedDocument d, SearchedItem item, SearchFilters f, int? newest, string? committee)
    {
        var isBill = d.Sets.Contains(nameof(DocumentSet.Bills));
        if (f.DocumentPreset != DocumentSet.Empty && !d.Sets.Contains(f.DocumentPreset.ToString(), StringComparer.OrdinalIgnoreCase)) return false;
        if (IsSet(f.Keyword) && !(d.Title ?? "").Contains(f.Keyword.Trim(), StringComparison.OrdinalIgnoreCase)) return false;
        if (IsSet(f.Id) && !Same(item.Id, f.Id)) return false;
        if (IsSet(f.BillId) && !Same((d.BillId ?? (isBill ? d.Id : null))?.ToString(), f.BillId)) return false;
        if (IsSet(f.Parliament) && d.ParliamentNumber?.ToString() != f.Parliament.Trim()) return false;
        if (f.DateFrom != null && !(item.PublicationDate >= f.DateFrom.Value)) return false;
        if (f.DateTo != null && !(item.PublicationDate < f.DateTo.Value.Date.AddDays(1))) return false;

        if (IsSet(f.BillStage))
        {
            var terminated = f.BillStage is "T" or "Terminated";
            if (terminated ? !Same(d.Status, "Terminated") : !Same(d.BillCurrentStageCode, f.BillStage)) return false;
        }
        if (IsSet(f.TerminatedReason) && !Same(d.TerminatedReasonCode, f.TerminatedReason)) return false;

        var statuses = (f.Status ?? new List<string>()).Where(IsSet).ToList();
        if (statuses.Count > 0 && !statuses.Any(s => StatusMatches(d.Status, s))) return false;

        // Bills are current by their status, everything else by being in the newest parliament.
        var current = isBill ? Same(d.Status, "Current") : d.ParliamentNumber == newest;
        if (Same(f.BillTab, "Current") && !current) return false;
        if (Same(f.BillTab, "Previous") && current) return false;

        var types = (f.DocumentTypes ?? new List<string>()).Where(IsSet).ToList();
        if (types.Count > 0 && !types.Any(t => Same(t, item.ItemSubType))) return false;
        if (IsSet(committee) && !Same(item.SelectCommittee, committee)) return false;
        if (IsSet(f.ItemType) && !Same(item.ItemType, f.ItemType)) return false;
        if (IsSet(f.ItemSubType) && !Same(item.ItemSubType, f.ItemSubType)) return false;
        return true;
    }

    /// <summary>
    /// "Current" matches only Current, "Not current" every other status, anything else itself.
    /// </summary>
    private static bool StatusMatches(string status, string wanted) =>
        Same(wanted, "Current") ? Same(status, "Current")
        : Same(wanted, "Not current") ? !Same(status, "Current")
        : Same(status, wanted);

    /// <summary>
    /// Download and Date sort by date; ties are broken by title.
    /// </summary>
    private static IEnumerable<SearchedItem> Sort(IEnumerable<SearchedItem> items, SearchColumn column, SearchDirection direction)
    {
        Func<SearchedItem, object?> key = column switch
        {
            SearchColumn.Title => i => i.Title,
            SearchColumn.Committee => i => i.SelectCommittee,
            SearchColumn.Document => i => i.DocumentType,
            SearchColumn.Item => i => i.ItemType,
            SearchColumn.LastModified => i => i.LastModified,
            SearchColumn.Reference => i => i.Reference,
            SearchColumn.Stage => i => i.BillCurrentStageName,
            SearchColumn.Member => i => i.MemberName,
            SearchColumn.Party => i => i.PartyName,
            SearchColumn.BillNumber => i => i.BillNumber,
            SearchColumn.Shoulder => i => i.Shoulder,
            SearchColumn.SOP => i => i.Sop,
            SearchColumn.BillName => i => i.BillTitle,
            SearchColumn.SubType => i => i.ItemSubType,
            SearchColumn.Author => i => i.Author,
            _ => i => i.PublicationDate
        };
        var ordered = direction == SearchDirection.Asc ? items.OrderBy(key) : items.OrderByDescending(key);
        return ordered.ThenBy(i => i.Title, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The search result for one document; bills without an ItemSubType show their bill type.
    /// </summary>
    public static SearchedItem ToItem(IndexedDocument d) => new()
    {
        Id = d.Id.ToString(),
        Title = d.Title,
        DocumentType = d.DocumentType,
        Status = d.Status,
        BillNumber = d.BillNumber,
        BillTitle = d.BillTitle,
        MemberName = d.Member?.DisplayName,
        PartyName = d.Member?.PartyName,
        Shoulder = d.ShoulderNumber,
        ItemType = d.ItemType,
        ItemSubType = d.ItemSubType ?? (d.Sets.Contains(nameof(DocumentSet.Bills)) ? d.BillTypeName : null),
        SelectCommittee = d.SelectCommitteeInfo?.Committees.FirstOrDefault()?.Name,
        ParliamentNumber = d.ParliamentNumber,
        Sop = d.Number,
        PublicationDate = d.DocumentDate?.DateTime,
        LastModified = d.LastUpdatedDate?.DateTime,
        BillCurrentStageId = d.BillCurrentStageId ?? StageId(d, d.BillCurrentStageCode),
        BillCurrentStageCode = d.BillCurrentStageCode,
        BillCurrentStageName = d.BillCurrentStageName,
        BillStages = d.Stages.Select(s => new BillStageSearchItem
        {
            Id = $"{d.Id}-{s.StageCode.Replace(" ", "")}",
            DocumentType = "BillStage",
            BillStage = s.StageCode,
            ParentIds = new List<string> { d.Id.ToString() },
            PublicationDate = s.StartDate?.DateTime,
            BillStageId = StageId(d, s.StageCode)
        }).ToList(),
        IobClosingDate = d.PublicSubmissionCalledDeadline?.DateTime,
        Author = d.Author,
        Reference = d.Reference,
        AttachmentId = d.AttachmentId?.ToString(),
        AttachmentName = d.AttachmentName,
        Details = d
    };

    /// <summary>
    /// A stage code as its BillStageId; "Bill Divided" is the parent stage on a bill that has
    /// child bills and the child stage on the others.
    /// </summary>
    private static int? StageId(Document d, string? code)
    {
        if (code == BillStageCode.Divided) return (int)(d.ChildBills.Any() ? BillStageId.ParentBill : BillStageId.ChildBill);
        string[] order = { BillStageCode.Introduced, BillStageCode.FirstReading, BillStageCode.SelectCommittee, BillStageCode.SecondReading,
            BillStageCode.CommitteeOfWholeHouse, BillStageCode.ThirdReading, BillStageCode.RoyalAssent };
        var index = Array.IndexOf(order, code);
        return index < 0 ? null : index + 1;
    }

    private static bool IsSet(string? value) => !string.IsNullOrWhiteSpace(value);

    private static bool Same(string? a, string? b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
}
