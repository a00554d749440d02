/*
 * Runs a papers search page. Each handler changes the shared _filters (page, sort, tab or page
 * size) and then calls DoSearch. DoSearch queries the data store, stores the results, re-renders
 * and, when asked, scrolls to and focuses the first result. The filter panel, table and list
 * references are each checked for null before use. The page also re-renders on language change and
 * removes that handler on dispose.
 */
using System.Threading.Tasks;

using HouseWeb.Client.Components.Search;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace HouseWeb.Client.Pages.Sections;

public partial class PapersSearch : IDisposable {
  private PapersFilterPanel _filterComponent;

  /// <summary>
  /// The first item of each pair is the key that HandleTabInitialized checks for.
  /// </summary>
  private (string, string)[] _tabValues = {

    ("Current", "Current Parliament"),

    ("Previous", "Previous Parliament"),

    ("All", "All Parliaments"),

  };

  /// <summary>
  ///   Columns to display on the search results.
  /// </summary>
  private (string Label, SearchColumn Column, bool Sortable)[] _columns = {
    ("Title", SearchColumn.Title, true),

    ("Document type", SearchColumn.SubType, true),

    ("Shldr#", SearchColumn.Shoulder, true),

    ("Presented", SearchColumn.Date, true),

  };

  /// <summary>
  /// Searches start on papers, sorted by date with the newest first.
  /// </summary>
  private SearchFilters _filters = new() {
    DocumentPreset = DocumentSet.Papers,
    Column = SearchColumn.Date,
    Direction = SearchDirection.Desc
  };

  private SearchedResults _results = new();

  [Inject]
  private IJSRuntime JsRuntime { get; set; }

  [Inject]
  private IDataStore Data { get; set; }

  [Inject]
  private ILanguageStore Content { get; set; }

  private SearchTable _searchTable { get; set; }
  private SearchList _searchList { get; set; }

  protected override async Task OnInitializedAsync() {
    Content.OnLanguageChange += HandleLanguageChange;
    await base.OnInitializedAsync();
  }

  private void HandleLanguageChange(string language) => StateHasChanged();

  public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

  /// <summary>
  ///   When one of the common buttons with default filtering has been
  ///   pressed, this resets the filters, and performs the search.
  /// </summary>
  private async Task HandleClear() {
    if (_filterComponent is not null) {
      await _filterComponent.ClearFilters();
    }

    await DoSearch();
  }

  /// <summary>
  ///   When the Search button is pressed, this will perform a search
  ///   with the default page size.
  /// </summary>
  private async Task HandleApply(bool doScroll) {
    // A new search starts on page 1, because the current page number may not exist in the new
    // results.
    _filters.Page = 1;
    await DoSearch(doScroll);
  }

  /// <summary>
  ///   When a sortable column is selected, sort.
  /// </summary>
  private async Task HandleSort((SearchColumn Column, SearchDirection Direction) args) {
    _filters.Column = args.Column;
    _filters.Direction = args.Direction;
    // Passing the current page size keeps a view-all list at 10,000 rows after sorting, where the
    // default would fall back to 10; sorting also does not scroll.
    await DoSearch(false, _filters.PageSize);
  }

  /// <summary>
  ///   When a page is selected, go to it.
  /// </summary>
  private async Task HandlePage(int page) {
    _filters.Page = page;
    // With no size given, changing page returns to pages of 10.
    await DoSearch();
  }

  /// <summary>
  ///   When the "view all" is pressed, this performs a search with a 10,000
  ///   pagesize.
  /// </summary>
  private async Task HandleViewAll() {
    _filters.Page = 1;
    await DoSearch(true, 10000);
  }

  /// <summary>
  /// Any value other than "Current" or "Previous" falls back to "All".
  /// </summary>
  private void HandleTabInitialized(string type) {
    switch (type) {
      case "Current":
        _filters.BillTab = type;
        break;

      case "Previous":
        _filters.BillTab = type;
        break;

      default:
        _filters.BillTab = "All";
        break;

    }
  }

  private async Task HandleTabChange(string type) {
    HandleTabInitialized(type);
    // The tab is set before the panel resets its filters, so the following search uses the new
    // tab.
    if (_filterComponent is not null) {
      await _filterComponent.DefaultAndUpdate(type);
    }
  }

  /// <summary>
  ///   Performs the search, and optionally scrolls to the top of the
  ///   search results.
  /// </summary>
  private async Task DoSearch(bool scrollToTop = true, int pageSize = 10) {
    // The size is written into the shared filters on every search, so callers that leave it out go
    // back to 10.
    _filters.PageSize = pageSize;
    _results = await Data.SearchDocumentsAsync(_filters);
    StateHasChanged();

    if (scrollToTop) {
      await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
    }

    // Focus moves only when scrolling was requested; the table or the list is focused, whichever
    // is set.
    if (_searchTable is not null && scrollToTop) {
      await _searchTable.FocusOnFirstResultAsync();
    }

    if (_searchList is not null && scrollToTop) {
      await _searchList.FocusOnFirstResultAsync();
    }
  }
}
