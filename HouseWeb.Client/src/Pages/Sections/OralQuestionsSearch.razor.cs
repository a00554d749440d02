/*
 * Builds the oral-questions search page from a hand-written render tree with the same layout of
 * tabs, filter panel, summary, table, list and pagination. Each user action goes to a handler that
 * edits _filters and then calls DoSearch. Parameters let a parent hide the filter panel, choose
 * the columns and show a view-all button. Tabs set a BillTab value on _filters rather than a
 * status list, and a tab change hands the tab name to the filter panel instead of searching here.
 * When DoSearch scrolls to the results, it also moves focus to the first result in the table and
 * the list.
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
    [Route("/oral-questions")]
    public class OralQuestionsSearch : ComponentBase, IDisposable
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
            ("Current", "Current Parliament"),
            ("Previous", "Previous Parliament"),
            ("All", "All Parliaments"),
        };

        [Parameter]
        public DocumentSet DocumentSet { get; set; } = DocumentSet.OralQuestion;

        [Parameter]
        public bool HideFilters { get; set; }

        /// <summary>
        /// Defaults to one sortable Title column, and the same array feeds both the table and the
        /// list.
        /// </summary>
        [Parameter]
        public (string Label, SearchColumn Column, bool Sortable)[] Columns { get; set; } =
        {
            ("Title", SearchColumn.Title, true)
        };

        /// <summary>
        /// Passed to the pagination to show its view-all button, which calls HandleViewAll.
        /// </summary>
        [Parameter]
        public bool ShowViewAll { get; set; }

        /// <summary>
        /// Starts sorted by last activity in descending order. The filter panel, summary, table and
        /// list all receive this object.
        /// </summary>
        SearchFilters _filters = new()
        {
            DocumentPreset = DocumentSet.OralQuestion,
            Column = SearchColumn.LastModified,
            Direction = SearchDirection.Desc
        };
        SearchedResults _results = new();
        #endregion

        private OralQuestionsFilterPanel? _filterComponent;

        /// <summary>
        /// Captured after render, like the panel. DoSearch uses these references to move focus and
        /// skips either one that is still null.
        /// </summary>
        private SearchTable? _searchTable { get; set; }

        private SearchList? _searchList { get; set; }

        #region Layout

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-xxl");

            builder.OpenComponent<SearchTabs>(2);
            builder.AddAttribute(3, "Values", _tabValues);
            builder.AddAttribute(4, "OnTabInitialized", EventCallback.Factory.Create<string>(this, HandleTabInitialized));
            builder.AddAttribute(5, "OnTabChange", EventCallback.Factory.Create<string>(this, HandleTabChange));
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\n    ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-12 col-lg-3");
            builder.OpenElement(11, "div");
            // With false, Blazor leaves the hidden attribute off. With true, the panel stays in
            // the tree, so its reference and callbacks remain, but it is not shown.
            builder.AddAttribute(12, "hidden", HideFilters);
            builder.OpenComponent<OralQuestionsFilterPanel>(13);
            builder.AddAttribute(14, "OnApply", EventCallback.Factory.Create<bool>(this, HandleApply));
            builder.AddAttribute(15, "Filters", _filters);
            builder.AddAttribute(16, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => { _filters = value; }));
            builder.AddComponentReferenceCapture(17, component => { _filterComponent = (OralQuestionsFilterPanel)component; });
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n        ");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "col-12 col-lg-9");
            builder.OpenElement(21, "section");
            builder.AddAttribute(22, "id", "search");

            builder.OpenComponent<SearchSummary>(23);
            builder.AddAttribute(24, "Filters", _filters);
            builder.AddAttribute(25, "Data", _results);
            builder.AddAttribute(26, "OnClear", EventCallback.Factory.Create<int>(this, HandleClear));
            // This page turns on the RSS and notification options in its summary.
            builder.AddAttribute(27, "ShowRSS", true);
            builder.AddAttribute(28, "ShowNotifications", true);
            builder.CloseComponent();
            builder.AddMarkupContent(29, "\n                ");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "d-none d-lg-block");
            builder.OpenComponent<SearchTable>(32);
            builder.AddAttribute(33, "Filters", _filters);
            builder.AddAttribute(34, "Data", _results);
            builder.AddAttribute(35, "Columns", Columns);
            builder.AddAttribute(36, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
            // Both the table and the list are captured because both are rendered, with one hidden
            // by CSS, and DoSearch focuses both.
            builder.AddComponentReferenceCapture(37, component => { _searchTable = (SearchTable)component; });
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(38, "\n                ");

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "d-lg-none");
            builder.OpenComponent<SearchList>(41);
            builder.AddAttribute(42, "Filters", _filters);
            builder.AddAttribute(43, "Data", _results);
            builder.AddAttribute(44, "Columns", Columns);
            builder.AddAttribute(45, "OnSort", EventCallback.Factory.Create<(SearchColumn, SearchDirection)>(this, HandleSort));
            builder.AddComponentReferenceCapture(46, component => { _searchList = (SearchList)component; });
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(47, "\n                ");

            builder.OpenComponent<SearchPagination>(48);
            builder.AddAttribute(49, "Page", _filters.Page);
            builder.AddAttribute(50, "PageSize", _filters.PageSize);
            builder.AddAttribute(51, "TotalResults", _results.TotalResults);
            builder.AddAttribute(52, "OnPage", EventCallback.Factory.Create<int>(this, HandlePage));
            builder.AddAttribute(53, "ShowViewAll", ShowViewAll);
            // Create without a type argument gives a plain EventCallback, so HandleViewAll takes
            // no argument.
            builder.AddAttribute(54, "OnViewAll", EventCallback.Factory.Create(this, HandleViewAll));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        #endregion

        #region Life cycle

        /// <summary>
        /// The subscription makes a language switch re-render the page, and Dispose detaches the
        /// same handler.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            Content.OnLanguageChange += HandleLanguageChange;

            await base.OnInitializedAsync();
        }

        private void HandleLanguageChange(string language) => StateHasChanged();

        public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;
      
        #endregion

        #region Events

        /// <summary>
        /// Clears the panel, then searches with a scroll and focus move; the page size returns to
        /// 10.
        /// </summary>
        private async Task HandleClear()
        {
            await (_filterComponent?.ClearFilters() ?? Task.CompletedTask);
            await DoSearch();
        }

        private async Task HandleApply(bool doScroll)
        {
            // New filters restart at page 1, and the panel's flag decides whether to scroll and
            // move focus.
            _filters.Page = 1;
            await DoSearch(scrollToTop: doScroll);
        }

        private async Task HandleSort((SearchColumn, SearchDirection) args)
        {
            _filters.Column = args.Item1;
            _filters.Direction = args.Item2;

            // Sorting keeps the current page size, so after View All a sort still asks for up to
            // 10000 items on one page.
            await DoSearch(scrollToTop: false, pageSize: _filters.PageSize);
        }

        private async Task HandlePage(int page)
        {
            _filters.Page = page;
            await DoSearch();
        }

        /// <summary>
        /// Shows all results on one page by asking for page 1 with 10000 items. A later sort keeps
        /// that size, while paging, applying or clearing sets it back to 10.
        /// </summary>
        private async Task HandleViewAll()
        {
            _filters.Page = 1;
            await DoSearch(scrollToTop: true, pageSize : 10000);
        }

        /// <summary>
        /// Stores the tab name on BillTab without searching. Any name other than "Current" or
        /// "Previous" becomes "All".
        /// </summary>
        private void HandleTabInitialized(string type)
        {
            switch (type)
            {
                case "Current":
                    _filters.BillTab = "Current";
                    break;
                case "Previous":
                    _filters.BillTab = "Previous";
                    break;
                default:
                    _filters.BillTab = "All";
                    break;
            }
        }

        /// <summary>
        /// BillTab is set before the panel is called, so it is already on _filters when
        /// DefaultAndUpdate receives the tab name. This handler runs no search itself, and it does
        /// nothing more while the panel is not yet captured.
        /// </summary>
        private async Task HandleTabChange(string type)
        {
            
            HandleTabInitialized(type);
            await (_filterComponent?.DefaultAndUpdate(type) ?? Task.CompletedTask);
        }
        #endregion

        /// <summary>
        /// This follows the same steps as the bills page: the page size written back defaults to
        /// 10, and the result replaces _results as a whole.
        /// </summary>
        private async Task DoSearch(bool scrollToTop = true, int pageSize = 10)
        {
            _filters.PageSize = pageSize;

            _results = await Data.SearchDocumentsAsync(_filters);

            // Asks for a render of the new results before the scroll and focus steps that follow.
            StateHasChanged();

            if (scrollToTop)
            {
                await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
            }

            // Focus moves only on searches that scroll. Sorting passes scrollToTop as false, so
            // focus stays on the sort control's side of the page.
            if (_searchTable != null && scrollToTop)
            {
                await _searchTable.FocusOnFirstResultAsync();
            }

            if (_searchList != null && scrollToTop)
            {
                await _searchList.FocusOnFirstResultAsync();
            }
        }
    }
}
