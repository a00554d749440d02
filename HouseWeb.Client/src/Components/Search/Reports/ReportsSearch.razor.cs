/*
 * Shows a bill's select committee reports as a paged, sortable list, inside a component whose
 * render tree is built by hand. After the first render, DoSearch splits the bill's comma-separated
 * report ids and fetches the current page's reports one by one from the data store into _results.
 * The summary, table, list and pagination all read _results and _filters. Paging and view-all
 * change _filters and search again, while sorting reorders only the rows already loaded. A
 * language-change subscription, removed in Dispose, just forces a re-render.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using HouseWeb.Core.Domain.Models.Search;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Forms;
using System.Text.Json.Serialization;
using Blazored.FluentValidation;
using FluentValidation;
using Microsoft.AspNetCore.Components.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using HouseWeb.Client.Services;
using System.Web;
using HouseWeb.Client.Components.Search.Listing;

namespace HouseWeb.Client.Components.Search.Reports;

public class ReportsSearch : ComponentBase, IDisposable
{
    [Parameter]
    public HouseWeb.Core.Domain.Models.Document Bill { get; set; }
    [Parameter]
    public bool ShowViewAll { get; set; }
    [Parameter]
    public Guid BillId { get; set; }
    /// <summary>
    /// Public field that stays false unless it is set from outside; while it is false, the summary
    /// is told to show its RSS and notification options.
    /// </summary>
    public bool isBillDetails = false;
    /// <summary>
    /// Refreshed from Bill on every search, and it supplies the comma-separated report ids that
    /// DoSearch reads.
    /// </summary>
    SelectCommitteeInfo SelectCommitteeInfo { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so that Blazor's diff can match each element and
        // component across renders; keep them constant and unique when editing the tree.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-xxl");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-12 col-lg-3");
        builder.AddAttribute(6, "style", "min-height: 300px;");
        builder.OpenElement(7, "div");
        // The filter column holds only an empty div; with HideFilters at its default of true the
        // div is hidden, leaving just the space kept by min-height.
        builder.AddAttribute(8, "hidden", HideFilters);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(9, "\n        ");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "col-12 col-lg-9");
        builder.OpenElement(12, "section");
        builder.AddAttribute(13, "id", "search");

        builder.OpenComponent<SearchSummary>(14);
        builder.AddAttribute(15, "Filters", _filters);
        builder.AddAttribute(16, "Data", _results);
        builder.AddAttribute(17, "OnClear", EventCallback.Factory.Create<int>(this, HandleClear));
        builder.AddAttribute(18, "ShowRSS", !isBillDetails);
        builder.AddAttribute(19, "ShowNotifications", !isBillDetails);
        builder.CloseComponent();

        builder.AddMarkupContent(20, "\n                ");
        builder.OpenElement(21, "div");
        // The same data is rendered twice, as the table at large widths and as the list below
        // them, and both raise the same sort callback.
        builder.AddAttribute(22, "class", "d-none d-lg-block");
        builder.OpenComponent<SearchTable>(23);
        builder.AddAttribute(24, "Filters", _filters);
        builder.AddAttribute(25, "Data", _results);
        builder.AddAttribute(26, "Columns", Columns);
        builder.AddAttribute(27, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(28, "\n                ");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "d-lg-none");
        builder.OpenComponent<SearchList>(31);
        builder.AddAttribute(32, "Filters", _filters);
        builder.AddAttribute(33, "Data", _results);
        builder.AddAttribute(34, "Columns", Columns);
        builder.AddAttribute(35, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(36, "\n                ");
        builder.OpenComponent<SearchPagination>(37);
        builder.AddAttribute(38, "Page", _filters.Page);
        builder.AddAttribute(39, "PageSize", _filters.PageSize);
        builder.AddAttribute(40, "TotalResults", _results.TotalResults);
        builder.AddAttribute(41, "OnPage", EventCallback.Factory.Create<int>(this, HandlePage));
        builder.AddAttribute(42, "ShowViewAll", ShowViewAll);
        builder.AddAttribute(43, "OnViewAll", EventCallback.Factory.Create(this, HandleViewAll));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {        
        // Subscribed here and removed in Dispose; without the removal, the store would keep
        // calling into a discarded component.
        Content.OnLanguageChange += HandleLanguageChange;
        await base.OnInitializedAsync();
    }

    private void HandleLanguageChange(string language) => StateHasChanged();

    public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

    /// <summary>
    /// The first search runs only after the first render, so the component first draws with an
    /// empty result set. It is awaited on the renderer, so a failed report lookup is reported,
    /// and the page does not scroll.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // DoSearch calls StateHasChanged, which renders again, but firstRender is then false, so
        // the search does not repeat.
        if (firstRender)
            await DoSearch(scrollToTop: false, pageSize: 10);

    }

    [Inject] IJSRuntime JsRuntime { get; set; }
    [Inject] IDataStore Data { get; set; }
    /// <summary>
    ///     Gets or sets the columns used for searching reports.
    /// </summary>
    [Parameter] public (string Label, SearchColumn Column, bool Sortable)[] Columns { get; set; } = new (string Label, SearchColumn Column, bool Sortable)[]
    {
        ("Title", SearchColumn.Title, true),
        ("Committee", SearchColumn.Committee, true),        
        ("Date", SearchColumn.Date, true),
    };

    [Parameter] public bool HideFilters { get; set; } = true;

    [Inject] ILanguageStore Content { get; set; }
    public IList<SelectCommitteeReport> SelectCommitteeReports { get; set; } = new List<SelectCommitteeReport>();
    /// <summary>
    /// Shared by reference with the child components; searches and sorts change Page, PageSize,
    /// Column and Direction in place.
    /// </summary>
    SearchFilters _filters = new SearchFilters { DocumentPreset = DocumentSet.Parliamentarians };
    SearchedResults _results = new SearchedResults();

    async Task HandleClear() { }

    async Task HandleSort((SearchColumn Column, SearchDirection Direction) args)
    {
        // Only the rows already loaded for the current page are reordered and nothing is fetched;
        // the next DoSearch rebuilds the page in report id order.
        _filters.Column = args.Column;
        _filters.Direction = args.Direction;

        // if SearchDirection is Ascending
        if (_filters.Direction == SearchDirection.Asc)
        {
            if (_filters.Column == SearchColumn.Title)
            {
                _results.Results = _results.Results.ToList().OrderBy(r => r.Title).ToList();
            }
            else if (_filters.Column == SearchColumn.Committee)
            {
                _results.Results = _results.Results.ToList().OrderBy(r => r.SelectCommittee).ToList();
            }            
            else
            {
                // Any column other than Title or Committee sorts by PublicationDate, so Date and
                // any other column share this branch.
                _results.Results = _results.Results.ToList().OrderBy(r => r.PublicationDate).ToList();
            }
        }
        else
        {
            // Every direction other than Asc is treated as descending.
            if (_filters.Column == SearchColumn.Title)
            {
                _results.Results = _results.Results.ToList().OrderByDescending(r => r.Title).ToList();
            }
            else if (_filters.Column == SearchColumn.Committee)
            {
                _results.Results = _results.Results.ToList().OrderByDescending(r => r.SelectCommittee).ToList();
            }
            else
            {
                _results.Results = _results.Results.ToList().OrderByDescending(r => r.PublicationDate).ToList();
            }
        }

    }

    async Task HandlePage(int page)
    {
        // Page is 1-based, because DoSearch skips (Page - 1) * pageSize ids.
        _filters.Page = page;
        await DoSearch(scrollToTop: true, pageSize: 10);
    }

    async Task HandleViewAll()
    {
        // Returns to page 1 with a page size of 10000, so up to 10000 ids are fetched in one pass,
        // one request each.
        _filters.Page = 1;
        await DoSearch(scrollToTop: true, pageSize: 10000);
    }

    /// <summary>
    /// The report ids on the current page are fetched one at a time, in list order, so the list
    /// built here holds the page's reports that resolved.
    /// </summary>
    async Task DoSearch(bool scrollToTop = true, int pageSize = 10)
    {
        // Stored before the fetch so that pagination, which reads PageSize, matches the slice
        // taken below.
        _filters.PageSize = pageSize;

        SelectCommitteeInfo = Bill?.SelectCommitteeInfo;
        // With no bill, no committee info or no ids, _results is left as it was and only the
        // re-render and the scroll run.
        if (SelectCommitteeInfo != null && !string.IsNullOrEmpty(SelectCommitteeInfo.ReportIds))
        {
            // Ids are split on commas only, without trimming, and each piece is passed to the
            // store as it is.
            var reportIds = SelectCommitteeInfo.ReportIds.Split(",");
            // Counts every id, including ids whose report later comes back null, so the total can
            // exceed the rows shown.
            _results.TotalResults = reportIds.Count();
            _results.Results = new List<SearchedItem>();
            if (reportIds.Count() > 0)
            {
                // Example: with 23 ids, page 3 and a page size of 10, this skips 20 and takes the
                // last 3; page 4 skips 30 and yields no rows.
                foreach (var reportId in reportIds.Skip((_filters.Page - 1) * pageSize).Take(pageSize))
                {
                    // Awaited in sequence, so a page costs one round trip per id and the rows keep
                    // id order.
                    var result = await Data.GetSelectCommitteeReportAsync(reportId);
                    // A null result is dropped without a placeholder.
                    if (result != null)
                    {
                        _results.Results.Add(new SearchedItem
                        {
                            Id = result.Id.ToString(),
                            Title = result.Title,
                            DocumentType = DocumentType.SelectCommitteeReport.ToString(),
                            SelectCommittee = result.ReportedBy,
                            PublicationDate = result.PresentedCalendarDate
                        });
                    }
                }
            }
        }

        // Needed because this method also runs from OnAfterRenderAsync, where no automatic
        // re-render follows.
        StateHasChanged();
        // Calls a JavaScript function named scrollIntoView with the id of the section opened in
        // BuildRenderTree; the first search passes false and skips it.
        if (scrollToTop) await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
    }
}
