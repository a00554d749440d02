using HouseWeb.Client.Content;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace HouseWeb.Client.Components.Search.Hansard;

/// <summary>The search page component</summary>
[Route("/hansard")]
public class HansardSearch : ComponentBase, IDisposable
{
    /// <summary>IJSRuntime</summary>
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;

    /// <summary>IDataStore</summary>
    [Inject]
    private IDataStore Data { get; set; } = default!;

    /// <summary>ILanguageStore</summary>
    [Inject] private ILanguageStore Content { get; set; } = default!;

    /// <summary>Indicates if the filters section should be hidden</summary>
    [Parameter] public bool HideFilters { get; set; }

    /// <summary>Indicates if the view all option should be shown</summary>
    [Parameter] public bool ShowViewAll { get; set; }

    /// <summary>The columns that can be displayed</summary>
    [Parameter]
    public (string Label, SearchColumn Column, bool Sortable)[] Columns { get; set; } = new[]
        {
            ("Title", SearchColumn.Title, true),
            ("Document Type", SearchColumn.Document, true),
            ("Date", SearchColumn.Date, true)
        };

    /// <summary>Used to keep track of all the filters we are using</summary>
    private SearchFilters _filters = new() {DocumentPreset = DocumentSet.Hansard };

    /// <summary>Used to store all the search results we receive</summary>
    private SearchedResults _results = new();

    /// <summary>The filter panel, used to clear its filters</summary>
    private HansardFilterPanel? _filterComponent;

    /// <summary>Indicates if this search section should be used by a bills details page</summary>
    public bool isBillDetails = false;

    /// <summary>
    /// Any value other than Guid.Empty switches the search into bill-details mode.
    /// </summary>
    [Parameter]
    public Guid BillId { get; set; }

    /// <summary>Renders the filter panel, the result summary, the results and the pagination</summary>
    /// <param name="builder">The render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-xxl");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-12 col-lg-3");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "hidden", HideFilters);

        builder.OpenComponent<HansardFilterPanel>(8);
        builder.AddAttribute(9, "OnApply", EventCallback.Factory.Create<bool>(this, HandleApply));
        builder.AddAttribute(10, "Filters", _filters);
        // Two-way binding: the panel edits the same filter object that the summary, table, list
        // and pagination read.
        builder.AddAttribute(11, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => _filters = value));
        // The reference is captured only after the first render, so it is null before then.
        builder.AddComponentReferenceCapture(12, value => _filterComponent = (HansardFilterPanel)value);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-12 col-lg-9");

        builder.OpenElement(15, "section");
        builder.AddAttribute(16, "id", "search");

        builder.OpenComponent<SearchSummary>(17);
        builder.AddAttribute(18, "Filters", _filters);
        builder.AddAttribute(19, "Data", _results);
        builder.AddAttribute(20, "OnClear", EventCallback.Factory.Create<int>(this, HandleClear));
        // RSS and notifications are hidden on bill-details pages.
        builder.AddAttribute(21, "ShowRSS", !isBillDetails);
        builder.AddAttribute(22, "ShowNotifications", !isBillDetails);
        builder.CloseComponent();

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "d-none d-lg-block");
        // The table shows on large screens and the list on small ones. Both get the same data and
        // sort handler, so sorting in either view applies to both.
        builder.OpenComponent<SearchTable>(25);
        builder.AddAttribute(26, "Filters", _filters);
        builder.AddAttribute(27, "Data", _results);
        builder.AddAttribute(28, "Columns", Columns);
        builder.AddAttribute(29, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "d-lg-none");
        builder.OpenComponent<SearchList>(32);
        builder.AddAttribute(33, "Filters", _filters);
        builder.AddAttribute(34, "Data", _results);
        builder.AddAttribute(35, "Columns", Columns);
        builder.AddAttribute(36, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
        builder.CloseComponent();
        builder.CloseElement();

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

    /// <summary>Called right before initial render</summary>
    protected override async Task OnInitializedAsync()
    {
        // Labels are translated at render time, so a language change only needs a re-render.
        Content.OnLanguageChange += HandleLanguageChange;
        await base.OnInitializedAsync();
    }

    private void HandleLanguageChange(string language) => StateHasChanged();

    public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

    /// <summary>Called right before initial render and on page change</summary>
    protected override async Task OnParametersSetAsync()
    {
        // Every parameter update sets the preset on the same filters, so the filters, sort and
        // page chosen by the user stay.
        _filters.DocumentPreset = DocumentSet.Hansard;
        isBillDetails = (BillId != Guid.Empty);
    }

    /// <summary>Called each time we render</summary>
    /// <param name="firstRender">True if it is the first time we have rendered</param>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // We should do initial search the first time we render
        if (firstRender)
        {
            // The initial search waits until after the first render so the filter panel reference
            // exists, and yields so the panel reads the address first. DoSearch re-renders by
            // itself once results arrive.
            await Task.Yield();
            await DoSearch(false);
        }
    }

    /// <summary>Event handler for when the user clears the filters</summary>
    private async Task HandleClear()
    {
        // Before the first render there is no panel to clear, so only the search runs.
        if (_filterComponent != null)
        {
            await _filterComponent.ClearFilters();
        }

        await DoSearch();
    }

    /// <summary>Event handler for when the user applies the filters</summary>
    /// <param name="doScroll">Indicates if the page should scroll to the top</param>
    private async Task HandleApply(bool doScroll)
    {
        // Applying filters returns to page 1, because the old page may lie past the end of the new
        // result set.
        _filters.Page = 1;
        await DoSearch(doScroll);
    }

    /// <summary>Event handler for sorting the search results</summary>
    /// <param name="args">The arguments containing the new sort values</param>
    private async Task HandleSort((SearchColumn Column, SearchDirection Direction) args)
    {
        _filters.Column = args.Column;
        _filters.Direction = args.Direction;
        // Sorting keeps the current page size so a View All listing stays expanded. The page
        // number is kept too.
        await DoSearch(false, _filters.PageSize);
    }

    /// <summary>Event handler for when the page changes</summary>
    /// <param name="page">The new page</param>
    private async Task HandlePage(int page)
    {
        _filters.Page = page;
        // DoSearch's default page size applies here. After View All, choosing a page goes back to
        // 10 results per page.
        await DoSearch();
    }

    /// <summary>Event handler for when the user clicks view all</summary>
    private async Task HandleViewAll()
    {
        _filters.Page = 1;
        // View All is a single page of up to 10000 results.
        await DoSearch(true, 10000);
    }

    /// <summary>Perform the search</summary>
    /// <param name="scrollToTop">Indicates if the page should scroll to the top on data load</param>
    /// <param name="pageSize">The max results to return</param>
    private async Task DoSearch(bool scrollToTop = true, int pageSize = 10)
    {
        // Every search overwrites PageSize, so callers must pass the size they want. The default
        // is 10.
        _filters.PageSize = pageSize;
        if (isBillDetails)
        {
            // Guid.ToString() gives the hyphenated 32-digit form. Outside bill details, BillId is
            // left untouched.
            _filters.BillId = BillId.ToString();
        }

        _results = await Data.V1SearchDocumentsAsync(_filters);
        // An explicit re-render is needed because the first search runs from OnAfterRender, not
        // from an event handler.
        StateHasChanged();

        if (scrollToTop)
        {
            // "search" is the id of the results section, so the page scrolls to the results rather
            // than the top of the page.
            await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
        }
    }
}
