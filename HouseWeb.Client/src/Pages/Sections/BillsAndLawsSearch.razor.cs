/*
 * Builds a bill search page from a hand-written render tree with status tabs, a filter panel, a
 * result summary, a results table for large screens, a list for small ones, and pagination. Each
 * user action goes to a handler that edits the shared _filters and then calls DoSearch. DoSearch
 * fetches a new _results from the data store, re-renders, and may scroll back to the search
 * section. The first search runs after the first render, once the tabs have set the status filter.
 * From OnInitializedAsync until Dispose the page listens for language changes and simply
 * re-renders on each one.
 */
using HouseWeb.Client.Components.Search;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace HouseWeb.Client.Pages.Sections
{
    /// <summary>
    /// The page answers both the site root and its own path.
    /// </summary>
    [Route("/")]
    [Route("/bills-and-laws")]
    public class BillsAndLawsSearch : ComponentBase, IDisposable
    {
        #region Services

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private IDataStore Data { get; set; }


        [Inject]
        private ILanguageStore Content { get; set; }
        #endregion

        #region Values

        (string Tab, string Label)[] _tabValues =
        {
            ("Current", "Current Bills"),
            ("Previous", "Previous Bills"),
            ("All", "All Bills"),
        };

        (string Label, SearchColumn Column, bool Sortable)[] _columns =
        {
            ("Title", SearchColumn.Title, true),
            ("Bill no.", SearchColumn.BillNumber, false),
            ("Stage", SearchColumn.Stage, false),
            ("Last activity", SearchColumn.LastModified, true),
            ("Committee", SearchColumn.Committee, true)
        };

        /// <summary>
        /// This is the search state passed to every child. The preset limits results to bills, and
        /// the handlers change page, sort and status on it in place.
        /// </summary>
        SearchFilters _filters = new()
        {
            DocumentPreset = DocumentSet.Bills
        };
        /// <summary>
        /// This stays empty until the first search, so the summary, table, list and pagination
        /// first render with an empty result.
        /// </summary>
        SearchedResults _results = new();
        #endregion

        /// <summary>
        /// Filled by the reference capture after the panel renders. It is null before that, which
        /// is why the handlers call it with ?. and fall back to a completed task.
        /// </summary>
        private BillsAndLawsFilterPanel? _filterComponent;

        #region Layout

        /// <summary>
        /// Sequence numbers are fixed literals that rise in source order, and Blazor matches
        /// elements between renders by them. A new element needs its own literal, not a number
        /// computed at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-xxl");

            builder.OpenComponent<SearchTabs>(2);
            builder.AddAttribute(3, "Values", _tabValues);
            // The tabs report their starting tab through OnTabInitialized and later switches
            // through OnTabChange; only a switch starts a search here.
            builder.AddAttribute(4, "OnTabInitialized", EventCallback.Factory.Create<string>(this, HandleTabInitialized));
            builder.AddAttribute(5, "OnTabChange", EventCallback.Factory.Create<string>(this, HandleTabChange));
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\n    ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-12 col-lg-3");
            builder.OpenComponent<BillsAndLawsFilterPanel>(11);
            builder.AddAttribute(12, "OnApply", EventCallback.Factory.Create<bool>(this, HandleApply));
            builder.AddAttribute(13, "Filters", _filters);
            // This is two-way binding: when the panel raises FiltersChanged, its value becomes the
            // page's _filters, which the later handlers then edit.
            builder.AddAttribute(14, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => { _filters = value; }));
            builder.AddComponentReferenceCapture(15, component => { _filterComponent = (BillsAndLawsFilterPanel)component; });
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n        ");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "col-12 col-lg-9");
            builder.OpenElement(19, "section");
            builder.AddAttribute(20, "id", "search");

            builder.OpenComponent<SearchSummary>(21);
            builder.AddAttribute(22, "Filters", _filters);
            builder.AddAttribute(23, "Data", _results);
            // The summary's clear callback carries an int, which HandleClear ignores.
            builder.AddAttribute(24, "OnClear", EventCallback.Factory.Create<int>(this, HandleClear));
            builder.AddAttribute(25, "ShowRSS", false);
            builder.AddAttribute(26, "ShowNotifications", false);
            builder.CloseComponent();
            builder.AddMarkupContent(27, "\n                ");

            // The table and the list are both rendered, and CSS classes show only one per screen
            // width; both get the same data, columns and sort handler.
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "d-none d-lg-block");
            builder.OpenComponent<SearchTable>(30);
            builder.AddAttribute(31, "Filters", _filters);
            builder.AddAttribute(32, "Data", _results);
            builder.AddAttribute(33, "Columns", _columns);
            builder.AddAttribute(34, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\n                ");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "d-lg-none");
            builder.OpenComponent<SearchList>(38);
            builder.AddAttribute(39, "Filters", _filters);
            builder.AddAttribute(40, "Data", _results);
            builder.AddAttribute(41, "Columns", _columns);
            builder.AddAttribute(42, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(43, "\n                ");

            builder.OpenComponent<SearchPagination>(44);
            builder.AddAttribute(45, "Page", _filters.Page);
            builder.AddAttribute(46, "PageSize", _filters.PageSize);
            builder.AddAttribute(47, "TotalResults", _results.TotalResults);
            builder.AddAttribute(48, "OnPage", EventCallback.Factory.Create<int>(this, HandlePage));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        #endregion

        #region Life cycle

        protected override async Task OnInitializedAsync()
        {
            // The handler is detached in Dispose, so the store lets go of this component when it
            // leaves the page.
            Content.OnLanguageChange += HandleLanguageChange;

            await base.OnInitializedAsync();
        }

        private void HandleLanguageChange(string language) => StateHasChanged();

        public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // The first search runs after the first render, so the tabs have already reported
                // their initial status. It runs without scrolling because the user has not asked
                // for anything yet. It yields first, so the filter panel reads the address before
                // it, and it is awaited on the renderer, so a failure in it is reported.
                await Task.Yield();
                await DoSearch(scrollToTop: false);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Clears the panel first, then searches with a scroll to the results. This method itself
        /// resets neither the page number nor the sort.
        /// </summary>
        private async Task HandleClear()
        {
            await (_filterComponent?.ClearFilters() ?? Task.CompletedTask);
            await DoSearch();
        }

        private async Task HandleApply(bool doScroll)
        {
            // New filters restart at the first page. The panel's doScroll flag decides whether the
            // view jumps to the results.
            _filters.Page = 1;
            await DoSearch(scrollToTop: doScroll);
        }

        private async Task HandleSort((SearchColumn, SearchDirection) args)
        {
            _filters.Column = args.Item1;
            _filters.Direction = args.Item2;

            // Passing the current page size keeps it through a sort, where every other search
            // resets it to 10. The page number is kept as well, so sorting while on page 3 stays
            // on page 3.
            await DoSearch(scrollToTop: false, pageSize: _filters.PageSize);
        }

        private async Task HandlePage(int page)
        {
            _filters.Page = page;
            await DoSearch();
        }

        /// <summary>
        /// Maps a tab to the status filter without searching. "Current" gives a list holding
        /// "Current", "Previous" gives one holding "Not current", and any other name, "All"
        /// included, gives an empty list.
        /// </summary>
        private void HandleTabInitialized(string type)
        {
            switch (type)
            {
                case "Current": 
                    _filters.Status = new List<string>() { "Current" };
                    break;
                case "Previous":
                    _filters.Status = new List<string>() { "Not current" };
                    break;
                default:
                    _filters.Status = new List<string>();
                    break;
            }
        }

        private async Task HandleTabChange(string type)
        {
            // The panel is cleared first and the tab status is set after it, so whatever the clear
            // changes, the search uses the tab's status.
            await (_filterComponent?.ClearFilters() ?? Task.CompletedTask);
            HandleTabInitialized(type);

            await DoSearch();
        }
        #endregion

        /// <summary>
        /// Every search writes the page size back onto _filters, and it is 10 unless the caller
        /// passes one, so HandlePage(2) asks for page 2 with 10 items. The result replaces _results
        /// as a whole.
        /// </summary>
        private async Task DoSearch(bool scrollToTop = true, int pageSize = 10)
        {
            _filters.PageSize = pageSize;

            _results = await Data.SearchDocumentsAsync(_filters);

            // This is needed when the search runs from OnAfterRenderAsync, which is not an event
            // callback and so does not re-render by itself.
            StateHasChanged();

            if (scrollToTop)
            {
                // Calls a JavaScript function named scrollIntoView with "search", the id given to
                // the results section in the render tree.
                await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
            }
        }
    }
}
