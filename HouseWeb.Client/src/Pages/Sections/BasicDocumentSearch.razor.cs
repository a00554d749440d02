using HouseWeb.Client.Components.Search;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace HouseWeb.Client.Pages.Sections;

public partial class BasicDocumentSearch : IDisposable
{
    [Parameter] public DocumentSet? DocumentSet { get; set; }
    [Parameter] public bool HideFilters { get; set; }
    [Parameter] public bool ShowViewAll { get; set; }

    [Parameter] public (string Tab, string Label)[] TabValues { get; set; } = Array.Empty<(string, string)>();

    [Parameter]
    public (string Label, SearchColumn Column, bool Sortable)[] Columns { get; set; } = new[]
    {
        ("Title", SearchColumn.Title, true),
        ("Date", SearchColumn.Date, true)
    };

    private SearchTable _searchTable { get; set; } = default!;
    private SearchList _searchList { get; set; } = default!;

    [Inject] IJSRuntime JsRuntime { get; set; } = default!;
    [Inject] IDataStore Data { get; set; } = default!;
    [Inject] ILanguageStore Content { get; set; } = default!;

    private SearchFilters _filters = new() { Column = SearchColumn.Date, Direction = SearchDirection.Desc };
    private SearchedResults _results = new();
    private BasicDocumentFilterPanel _filterComponent = default!;

    protected override async Task OnInitializedAsync()
    {
        // Redraws on a language change so labels switch without a new search.
        Content.OnLanguageChange += HandleLanguageChange;

        await base.OnInitializedAsync();
    }

    private void HandleLanguageChange(string language) => StateHasChanged();

    public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

    protected override async Task OnParametersSetAsync()
    {
        // The preset is set on the same filter object on every parameter set, which keeps the
        // default date sort and any column, direction, page or page size chosen earlier.
        _filters.DocumentPreset = DocumentSet.GetValueOrDefault();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The first search starts only after the first render so the @ref targets exist; it
            // runs without scrolling so the page does not jump on load. It yields first, so the
            // filter panel reads the address before it, and a failure in it is reported.
            await Task.Yield();
            await DoSearch(false);
        }
    }

    async Task HandleClear()
    {
        if (_filterComponent is not null)
        {
            await _filterComponent.ClearFilters();
        }

        await DoSearch(true);
    }

    async Task HandleApply(bool doScroll)
    {
        // Applying new filters can shrink the result count, so paging restarts at 1 to avoid
        // pointing past the last page.
        _filters.Page = 1;
        await DoSearch(doScroll);
    }

    async Task HandleSort((SearchColumn Column, SearchDirection Direction) args)
    {
        _filters.Column = args.Column;
        _filters.Direction = args.Direction;
        // Sorting keeps the current page size, so a "view all" result set stays expanded after a
        // re-sort instead of dropping back to 10.
        await DoSearch(doScroll: false, pageSize: _filters.PageSize);
    }

    async Task HandlePage(int page)
    {
        _filters.Page = page;

        await DoSearch();
    }

    async Task HandleViewAll()
    {
        _filters.Page = 1;

        // A page size of 10000 stands for "all"; Page is reset to 1 so the single large page
        // starts at the first result.
        await DoSearch(doScroll: true, pageSize: 10000);
    }

    void HandleTabInitialized(string type)
    {
    }

    async Task HandleTabChange(string type)
    {
        //clear the filters
        if (_filterComponent is not null)
        {
            await _filterComponent.ClearFilters();
        }

        HandleTabInitialized(type);

        await DoSearch();
    }

    /// <summary>
    /// Every call rewrites PageSize, so callers that omit pageSize reset it to 10; a page change
    /// after "view all" returns to 10-per-page results.
    /// </summary>
    async Task DoSearch(bool doScroll = true, int pageSize = 10)
    {
        _filters.PageSize = pageSize;

        _results = await Data.SearchDocumentsAsync(_filters);

        StateHasChanged();

        if (doScroll)
        {
            await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
        }

        if (_searchTable is not null && doScroll)
        {
            await _searchTable.FocusOnFirstResultAsync();
        }

        if (_searchList is not null && doScroll)
        {
            await _searchList.FocusOnFirstResultAsync();
        }
    }
}
