/*
 * Builds the header shown above search results: a "Displaying start-end of total" line, an
 * optional bold list of the active filters with a reset button, and optional RSS and notification
 * buttons. OnParametersSet computes both text fields from Filters and Data, and BuildRenderTree
 * only reads them. Filter values are turned into display labels through lookup lists from
 * IFilterStore, matched by value. The reset button does not clear anything itself; it passes 0 to
 * the parent's OnClear callback.
 */
using HouseWeb.Client.Components.Common;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace HouseWeb.Client.Components.Search.Listing;

public class SearchSummary : ComponentBase
{
    /// <summary>
    /// Added without a value to each rendered element. The icon markup in the reset button
    /// hard-codes the same name, so the two must change together.
    /// </summary>
    private const string ScopeAttribute = "b-ksi3z1qndn";

    /// <summary>
    /// Invoked with 0 by HandleClear when the reset button is clicked. The parent decides what
    /// clearing means.
    /// </summary>
    [Parameter] public EventCallback<int> OnClear { get; set; }
    [Inject] private ILinkBuilder Links { get; set; }
    [Inject] private ILanguageStore Content { get; set; }
    [Inject] private IFilterStore FilterLists { get; set; }
    [Parameter] public SearchFilters Filters { get; set; } = new();
    [Parameter] public SearchedResults Data { get; set; } = new();
    [Parameter] public bool ShowRSS { get; set; } = true;
    [Parameter] public bool ShowNotifications { get; set; } = true;
    [Parameter] public DocumentType DocType { get; set; } = DocumentType.All;
    /// <summary>
    /// Both strings stay empty until OnParametersSet or Update fills them.
    /// </summary>
    private string _summaryString = string.Empty;
    private string _displayString = string.Empty;

    /// <summary>
    /// Sequence numbers are fixed literals so that diffing matches elements between renders. The
    /// conditional blocks keep their numbers reserved even when they are skipped.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "search-summary my-3");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "summary-text");
        builder.AddAttribute(5, ScopeAttribute);

        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "data-test-ref", "SummaryText");
        builder.AddAttribute(8, ScopeAttribute);
        builder.AddContent(9, _summaryString);
        // The " for <filters>" suffix appears only when at least one filter produced a label.
        if (!string.IsNullOrEmpty(_displayString))
        {
            builder.AddContent(10, " " + Content.Translate("for"));
            builder.AddContent(11, " ");
            builder.OpenElement(12, "b");
            builder.AddAttribute(13, ScopeAttribute);
            builder.AddContent(14, _displayString);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(15, "\n        ");
        builder.OpenElement(16, "button");
        builder.AddAttribute(17, "type", "button");
        builder.AddAttribute(18, "class", "button-close theme-link");
        builder.AddAttribute(19, "aria-label", "Reset filter");
        // Hidden when there is no filter summary, so the reset button only shows while filters are
        // active.
        builder.AddAttribute(20, "hidden", string.IsNullOrEmpty(_displayString));
        builder.AddAttribute(21, "data-test-ref", "IndexResetFilters");
        builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClear));
        builder.AddAttribute(23, ScopeAttribute);
        builder.AddMarkupContent(24, "<ion-icon aria-hidden=\"true\" name=\"close-outline\" b-ksi3z1qndn></ion-icon>");
        builder.CloseElement();

        builder.CloseElement();

        builder.AddMarkupContent(25, "\n    ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "summary-actions");
        builder.AddAttribute(28, ScopeAttribute);
        if (ShowRSS)
        {
            builder.OpenComponent<RssButton>(29);
            builder.AddAttribute(30, "DocumentSet", Filters.DocumentPreset);
            builder.CloseComponent();
        }
        if (ShowNotifications)
        {
            builder.OpenComponent<NotificationButton>(31);
            // The alert link depends only on the document preset, not on the other filters.
            builder.AddAttribute(32, "Url", Links.BuildAlertContentLink(Filters.DocumentPreset));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Page is 1-based, so this gives the zero-based index of the first result. For example, page 3
    /// with page size 20 gives 40.
    /// </summary>
    private int PageStart() { return (Filters.Page - 1) * Filters.PageSize; }

    /// <summary>
    /// Lets a parent that changed Filters or Data in place recompute the text without passing new
    /// parameters. It does not request a re-render itself.
    /// </summary>
    public void Update()
    {
        OnParametersSet();
    }

    protected override void OnParametersSet()
    {
        // Both ends are capped at the total. For example, page 3, size 20 and 45 results read
        // "Displaying 41-45 of 45", and 0 results read "0-0 of 0".
        _summaryString = $"{Content.Translate("Displaying")} " +
                         $"{Math.Min(PageStart() + 1, Data.TotalResults)}-" +
                         $"{Math.Min(PageStart() + Filters.PageSize, Data.TotalResults)} " +
                         $"{Content.Translate("of")} " +
                         $"{Data.TotalResults}";
        _displayString = BuildDisplayString();
    }

    /// <summary>
    /// Each block is null when its filter is unset. The non-null blocks are joined with ", " in the
    /// fixed order of the list below, so the order of the labels follows that list.
    /// </summary>
    public string BuildDisplayString()
    {
        var keywordBlock = string.IsNullOrEmpty(Filters.Keyword) ? null : Filters.Keyword;
        var subjectBlock = BuildSubjectSummary();
        var peopleBlock = BuildPeopleSummary();
        var billStageBlock = BuildBillStageSummary();
        var parliamentBlock = BuildParliamentSummary();
        // A period of "0" means an explicit date range, which BuildDateRangeSummary describes
        // instead. Any other value must exist in DatePeriods, because First throws when no entry
        // matches.
        var dateRangeBlock = string.IsNullOrEmpty(Filters.DatePeriod) || Filters.DatePeriod == "0" ? null :
            FilterLists.DatePeriods.First(x => x.Value == Filters.DatePeriod).Key;
        var dateRangeBlockExplicit = BuildDateRangeSummary();
        var committee = string.IsNullOrEmpty(Filters.SelectCommittee) ? null : BuildCommitteeSummary();
        var documentType = Filters.DocumentTypes.Any() ? BuildDocumentTypeSummary() : null;
        // Like the other First lookups, this throws if the selected value is missing from its
        // list.
        var reason = string.IsNullOrEmpty(Filters.TerminatedReason) ? null :
            FilterLists.BillTerminatedReasons.First(x => x.Value == Filters.TerminatedReason).Key;
        var documentTypePapers = string.IsNullOrEmpty(Filters.ItemSubType) ? null :
            FilterLists.ItemTypes_Papers.First(x => x.Value == Filters.ItemSubType).Key;
        var list = new List<string>
        {
            keywordBlock,
            subjectBlock,
            peopleBlock,
            billStageBlock,
            parliamentBlock,
            dateRangeBlock,
            dateRangeBlockExplicit,
            committee,
            documentType,
            reason,
            documentTypePapers
        };
        var result = string.Join(", ", list.Where(x => x != null));
        // A blank result becomes empty, which hides both the "for" suffix and the reset button.
        if (string.IsNullOrWhiteSpace(result)) return string.Empty;
        return result;
    }

    private string BuildSubjectSummary()
    {
        if (string.IsNullOrEmpty(Filters.Subject)) return null;
        return Filters.Subject;
    }

    private string BuildPeopleSummary()
    {
        if (string.IsNullOrEmpty(Filters.Person)) return null;
        return Filters.Person;
    }

    private string BuildBillStageSummary()
    {
        if (string.IsNullOrEmpty(Filters.BillStage)) return null;
        // "Terminated" is returned as is, without a lookup in BillStages.
        if (Filters.BillStage == "Terminated") return "Terminated";
        return FilterLists.BillStages.FirstOrDefault(x => x.Value == Filters.BillStage).Key;
    }

    private string BuildParliamentSummary()
    {
        // The parliament label is dropped when a non-Bills preset is on the Current or Previous
        // bill tab.
        if (string.IsNullOrEmpty(Filters.Parliament)) return null;
        // Don't show for bill tabs.
        if (Filters.DocumentPreset != DocumentSet.Bills && !string.IsNullOrEmpty(Filters.BillTab))
            if (Filters.BillTab == "Current" || Filters.BillTab == "Previous")
                return null;

        // Throws if the parliament value is missing from ParliamentValues.
        var parliament = FilterLists.ParliamentValues.First(x => x.Value == Filters.Parliament).Key;
        if (string.IsNullOrEmpty(parliament)) return null;

        return parliament;
    }

    private string BuildDateRangeSummary()
    {
        if (Filters.DatePeriod != "0") return null;
        // Only a specified range ("0") is summarised by its dates; a day-count period is named by
        // its label. Both dates are required. A single-ended result therefore only appears when
        // the other end equals its restricted bound.
        if (Filters.DateFrom == null || Filters.DateTo == null) return null;

        // A date equal to its restricted bound counts as unchanged and is left out. For example,
        // if From equals RestrictedFrom and To is 01 Mar 2020, the result is "Before 01 Mar 2020".
        // If both dates match their bounds, the result is null.
        var restrictedFromMatches = Filters.RestrictedFrom != null && Filters.RestrictedFrom == Filters.DateFrom;
        var restrictedToMatches = Filters.RestrictedTo != null && Filters.RestrictedTo == Filters.DateTo;

        var applyFrom = Filters.DateFrom != null && !restrictedFromMatches;
        var applyTo = Filters.DateTo != null && !restrictedToMatches;

        if (applyFrom && applyTo)
            return Filters.DateFrom.Value.ToString("dd MMM yyyy") + " - " + Filters.DateTo.Value.ToString("dd MMM yyyy");
        if (applyFrom) return Filters.DateFrom.Value.ToString("dd MMM yyyy") + " onwards";
        if (applyTo) return "Before " + Filters.DateTo.Value.ToString("dd MMM yyyy");

        return null;
    }

    private string BuildCommitteeSummary()
    {
        // Committees are looked up only in the entry keyed by the empty string. If nothing
        // matches, the result is null and the committee block is omitted.
        return FilterLists.ParliamentCommitteeRanges_Bills[string.Empty]
            .Where(x => x.Value == Filters.SelectCommittee).Select(x => x.Key).FirstOrDefault();
    }

    private string BuildDocumentTypeSummary()
    {
        // Each selected type is mapped to its label. An unmatched type yields null, which Join
        // writes as an empty item between the commas.
        var doctypes = Filters.DocumentTypes.Select(x =>
            FilterLists.DocumentTypes_Bills.Where(t => t.Value == x).Select(t => t.Key).FirstOrDefault());
        return "Documents (" + string.Join(", ", doctypes) + ")";
    }

    private async Task HandleClear()
    {
        // Does nothing when the parent supplied no handler.
        if (OnClear.HasDelegate) await OnClear.InvokeAsync(0);
    }
}
