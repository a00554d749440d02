/*
 * Keeps one SearchFilters object that every handler changes before calling DoSearch, which posts
 * it through IDataStore and stores the results for the markup. Tab, clear, apply, sort and page
 * events each set only their own part of the filters. The component subscribes to language changes
 * on init and unsubscribes in Dispose, re-rendering each time so the translated text updates.
 */
using HouseWeb.Client.Components.Search.BillsProposedLaws;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace HouseWeb.Client.Pages.Sections;

/// <summary>
/// Bills search with Current/Previous/All tabs on BillTab; the filter panel starts the first
/// search once it has read the address.
/// </summary>
public partial class BillsProposedLawsSearch : IDisposable
{
    private BillsProposedLawsFilterPanel _filterComponent;

    private (string, string)[] _tabValues = { ("Current", "Current Bills"), ("Previous", "Previous Bills"), ("All", "All Bills") };

    private (string Label, SearchColumn Column, bool Sortable)[] _columns =
    {
        ("Title", SearchColumn.Title, true),
        ("Bill no.", SearchColumn.BillNumber, true),
        ("Stage", SearchColumn.Stage, false),
        ("Last activity", SearchColumn.LastModified, true),
        ("Committee", SearchColumn.Committee, true)
    };

    /// <summary>
    /// Searches start with the Bills preset, sorted by LastModified in the default direction.
    /// </summary>
    private SearchFilters _filters = new() { DocumentPreset = DocumentSet.Bills, Column = SearchColumn.LastModified };

    private SearchedResults _results = new();

    [Inject] private IJSRuntime JsRuntime { get; set; }

    [Inject] private IDataStore Data { get; set; }

    [Inject] private ILanguageStore Content { get; set; }

    private SearchTable _searchTable { get; set; }
    private SearchList _searchList { get; set; }

    protected override void OnInitialized() => Content.OnLanguageChange += HandleLanguageChange;

    private void HandleLanguageChange(string language) => StateHasChanged();

    public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

    private async Task HandleClear()
    {
        // This is awaited before DoSearch so the search runs only after the panel has finished
        // clearing.
        await _filterComponent.ClearFilters();
        await DoSearch();
    }

    private async Task HandleApply(bool doScroll)
    {
        // A changed filter set starts again at the first page, so applying while on page 3
        // searches page 1.
        _filters.Page = 1;
        await DoSearch(doScroll);
    }

    private async Task HandleSort((SearchColumn Column, SearchDirection Direction) args)
    {
        _filters.Column = args.Column;
        _filters.Direction = args.Direction;
        // Sorting keeps the current page and stays in place, with no scroll and no focus change.
        await DoSearch(false);
    }

    private async Task HandlePage(int page)
    {
        _filters.Page = page;
        await DoSearch();
    }

    /// <summary>
    /// This only records the tab in the filters and does not search.
    /// </summary>
    private void HandleTabInitialized(string type) => _filters.BillTab = type;

    private async Task HandleTabChange(string type)
    {
        HandleTabInitialized(type);
        // The tab is stored first, so _filters already carries it when the panel is reset with
        // DefaultAndUpdate.
        await _filterComponent.DefaultAndUpdate(type);
    }

    private async Task DoSearch(bool scrollToTop = true)
    {
        _results = await Data.SearchDocumentsAsync(_filters);
        // Rendering happens before the scroll, so the new results are on screen when focus moves
        // to the first of them.
        StateHasChanged();

        if (scrollToTop)
        {
            // Calls a JavaScript scrollIntoView function with "search", then asks both result
            // views to focus their first result.
            await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
            await _searchTable.FocusOnFirstResultAsync();
            await _searchList.FocusOnFirstResultAsync();
        }
    }
}
