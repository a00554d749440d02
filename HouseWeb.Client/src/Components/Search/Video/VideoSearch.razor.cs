/*
 * Shows the videos for one bill with a filter panel, a results summary, a video list and
 * pagination. The first search runs after the first render, once the panel has read the address.
 * It fetches the bill's videos, builds the subject, people and stage options from them, and then
 * filters in memory. Later applies, page changes and clears only refilter the fetched list and
 * re-render, scrolling back to the search section when asked. The same _filters object is passed
 * to the panel, summary, list and pagination, so this component reads the values they set.
 */
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace HouseWeb.Client.Components.Search.Video;

[Route("/videos")]
public class VideoSearch : ComponentBase, IDisposable
{
    #region Parameters

    [Parameter] public Guid? BillId { get; set; }

    [Parameter] 
    public bool HideFilters { get; set; }

    [Parameter]
    public SearchedResults? RawResults { get; set; }
    #endregion


    #region Injected Services

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;

    [Inject]
    private IFilterStore FilterLists { get; set; } = default!;

    [Inject]
    private IDataStore Data { get; set; } = default!;

    [Inject]
    private ILanguageStore Content { get; set; } = default!;

    #endregion

    #region Globals

    private SearchFilters _filters = new();
    /// <summary>
    /// _rawResults holds the fetched list and is never filtered. _results is rebuilt from it on
    /// every search and is what the summary, list and pagination show.
    /// </summary>
    private SearchedResults _rawResults = new();
    private SearchedResults _results = new();
    /// <summary>
    /// Becomes true after the first fetch and is never reset, so later searches reuse the fetched
    /// list.
    /// </summary>
    private bool _resultsLoaded = false;
    /// <summary>
    /// False while a search is running, and passed to VideoList as Loaded.
    /// </summary>
    private bool _loaded = false;
    private VideoFilterPanel? _filterComponent;
    private VideoList? _listComponent;
    private SearchSummary? _searchSummaryComponent;

    #endregion

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-xxl");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-12 col-lg-3");
        builder.OpenElement(6, "div");
        // Blazor writes the hidden attribute only when HideFilters is true. The panel is still
        // rendered, so it still reads the address when hidden.
        builder.AddAttribute(7, "hidden", HideFilters);
        builder.OpenComponent<VideoFilterPanel>(8);
        builder.AddAttribute(9, "OnApply", EventCallback.Factory.Create<bool>(this, HandleApply));
        builder.AddAttribute(10, "Filters", _filters);
        builder.AddAttribute(11, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => _filters = value));
        // Captured so HandleClear and SetFilterLists can call into the panel. It is null until the
        // first render has completed.
        builder.AddComponentReferenceCapture(12, component => _filterComponent = (VideoFilterPanel)component);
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
        builder.AddAttribute(21, "ShowRSS", true);
        builder.AddAttribute(22, "ShowNotifications", true);
        builder.AddComponentReferenceCapture(23, component => _searchSummaryComponent = (SearchSummary)component);
        builder.CloseComponent();

        builder.OpenComponent<VideoList>(24);
        builder.AddAttribute(25, "Filters", _filters);
        builder.AddAttribute(26, "Loaded", _loaded);
        builder.AddAttribute(27, "Data", _results);
        builder.AddComponentReferenceCapture(28, component => _listComponent = (VideoList)component);
        builder.CloseComponent();

        builder.OpenComponent<SearchPagination>(29);
        // Example: TotalResults 23 with PageSize 10 spans three pages. A chosen page comes back
        // through HandlePage.
        builder.AddAttribute(30, "Page", _filters.Page);
        builder.AddAttribute(31, "PageSize", _filters.PageSize);
        builder.AddAttribute(32, "TotalResults", _results.TotalResults);
        builder.AddAttribute(33, "OnPage", EventCallback.Factory.Create<int>(this, HandlePage));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    #endregion

    #region Setup

    protected override async Task OnInitializedAsync()
    {
        // A supplied RawResults is stored, but the flag stays false either way, so the first
        // DoSearch fetches and replaces _rawResults.
        if (RawResults == null) 
        {
            _resultsLoaded = false;
        }
        else
        {
            _rawResults = RawResults;
        }
        // The handler is removed in Dispose, so the store lets go of this component. It
        // re-renders so labels follow a language change.
        Content.OnLanguageChange += HandleLanguageChange;
        await base.OnInitializedAsync();
    }

    private void HandleLanguageChange(string language) => StateHasChanged();

    public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Runs after the first render so the filter panel reference is already captured. It
            // yields so the panel reads the address first, and exceptions from it are reported.
            await Task.Yield();
            await DoSearch(false, 10);
        }
        base.OnAfterRender(firstRender);
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// The panel resets the filters and the address first, and then the search runs with scrolling.
    /// </summary>
    private async Task HandleClear()
    {
        if (_filterComponent != null)
        {
            await _filterComponent.ClearFilters();
        }
        await DoSearch(true, 10);
    }

    private async Task HandleApply(bool doScroll)
    {
        // Going back to page 1 keeps a narrower result set from leaving the view past its last
        // page. The summary is refreshed before the search.
        _filters.Page = 1;
        if(_searchSummaryComponent != null)
        {
            _searchSummaryComponent.Update();
        }
        await DoSearch(doScroll, 10);
    }

    private async Task HandleSort((SearchColumn column, SearchDirection direction) args)
    {
        _filters.Column = args.column;
        _filters.Direction = args.direction;
        await DoSearch(false, _filters.PageSize);
    }

    private async Task HandlePage(int page)
    {
        // The list is updated for the new page before the search, which then re-renders and
        // scrolls to the top of the section.
        _filters.Page = page;
        if (_listComponent != null)
        {
            _listComponent.Update();
        }
        await DoSearch(true, 10);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Example: the first call, from OnAfterRenderAsync, fetches, builds the lists and filters
    /// without scrolling. A later page change skips the fetch and only refilters. pageSize
    /// overwrites _filters.PageSize on every call.
    /// </summary>
    private async Task DoSearch(bool scrollToTop = true, int pageSize = 10)
    {
        _loaded = false;
        _filters.PageSize = pageSize;
        _filters.IncludeBillStages = true;
        // For a null BillId, Nullable ToString gives an empty string rather than throwing.
        string billId = BillId.ToString();

        if (!_resultsLoaded)
        {
            _rawResults = await Data.GetBillVideosAsync(billId);
            _resultsLoaded = true;
            // The option lists are built from the whole fetched list, not from the filtered
            // subset.
            SetFilterLists();
        }

        FilterResults();
        _loaded = true;
        StateHasChanged();
        if (scrollToTop)
        {
            // Calls the JavaScript function scrollIntoView with the id of the search section.
            await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
        }
    }

    private void SetFilterLists()
    {
        // Each list is replaced rather than appended to. It starts with an All entry whose empty
        // value makes FilterResults skip that filter.
        FilterLists.Subjects = new()
        {
            ("All", "")
        };
        FilterLists.People = new()
        {
            ("All", "")
        };
        FilterLists.BillStages = new()
        {
            ("All", "")
        };
        foreach(SearchedItem bill in _rawResults.Results)
        {
            PopulateFilterList(bill.Subject, FilterLists.Subjects);
            PopulateFilterList(bill.People, FilterLists.People);
            PopulateFilterList(bill.State, FilterLists.BillStages);
        }
        if(_filterComponent != null)
        {
            // Makes the panel redraw its option lists now that the store has changed.
            _filterComponent.Update();
        }
    }

    private void PopulateFilterList(IEnumerable<KeyValuePair<string, string>>? videoList, List<(string, string)> filterList)
    {
        if(videoList == null)
        {
            return;
        }
        foreach(KeyValuePair<string,string> pair in videoList)
        {
           (string, string) tuple = new(pair.Key, pair.Key);
            if(!filterList.Contains(tuple))
            {
                filterList.Add(tuple);
            }
        }
    }

    private void FilterResults()
    {
        // A fresh result object each time leaves the raw list untouched, so filters never pile up
        // across searches.
        _results = new SearchedResults();
        foreach (SearchedItem vid in _rawResults.Results)
        {
            _results.Results.Add(vid);
        }
        // Filters narrow the list one after another, so an item must match every non-empty filter.
        if (!string.IsNullOrEmpty(_filters.Keyword))
        {
            // Keyword matching is a case-insensitive substring test on the title, so keyword Tax
            // matches a title containing tax.
            _results.Results = _results.Results.Where(video => video.Title.ToLower().Contains(_filters.Keyword.ToLower())).ToList();
        }
        if (!string.IsNullOrEmpty(_filters.Subject))
        {
            // Subject, person and stage compare Key exactly and case-sensitively. An item passes
            // if any of its pairs has that key.
            _results.Results = _results.Results.Where(video => video.Subject.Where(subject => subject.Key == _filters.Subject).Count() > 0).ToList();
        }
        if (!string.IsNullOrEmpty(_filters.Person))
        {
            _results.Results = _results.Results.Where(video => video.People.Where(person => person.Key == _filters.Person).Count() > 0).ToList();
        }
        if (!string.IsNullOrEmpty(_filters.BillStage))
        {
            _results.Results = _results.Results.Where(video => video.State.Where(state => state.Key == _filters.BillStage).Count() > 0).ToList();
        }
        // TotalResults counts every filtered item, not one page. PageSize is fixed at 10 whatever
        // _filters.PageSize holds.
        _results.TotalResults = _results.Results.Count;
        _results.PageSize = 10;
        StateHasChanged();
    }

    #endregion
}
