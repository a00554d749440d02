/*
 * Runs a supplementary order paper search and shows its results, keeping one SearchFilters object
 * for the component's whole lifetime. Each handler adjusts the page, sort or page size and then
 * calls DoSearch. DoSearch fills in the item type and any bill id, queries the data store and
 * re-renders. When asked, it also scrolls to the results and focuses the first one. The component
 * subscribes to language changes when initialized and unsubscribes in Dispose.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using HouseWeb.Client.Content;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.JSInterop;

namespace HouseWeb.Client.Components.Search.SupplementaryOrderPaper
{
    public partial class SupplementaryOrderPaperSearch : IDisposable
    {
        [Inject] private IJSRuntime JsRuntime { get; set; }
        [Inject] private IDataStore Data { get; set; }
        [Inject] private ILanguageStore Content { get; set; }
        [Parameter] public DocumentSet DocumentSet { get; set; } = DocumentSet.SupplementaryOrderPapers;
        /// <summary>
        /// Defaults to four columns, all of them sortable.
        /// </summary>
        [Parameter] public (string Label, SearchColumn Column, bool Sortable)[] Columns { get; set; } =
        {
            ("AP", SearchColumn.SOP, true),
            ("Related Bill", SearchColumn.BillName, true),
            ("Member", SearchColumn.Member, true),
            ("Released", SearchColumn.Date, true),
        };

        [Parameter]
        public bool HideFilters { get; set; }

        [Parameter]
        public bool ShowViewAll { get; set; }

        /// <summary>
        /// If provided this will search for items only for linked to the provided item
        /// </summary>
        [Parameter]
        public Guid BillId { get; set; }

        private SearchTable _searchTable { get; set; }
        private SearchList _searchList { get; set; }

        private SearchFilters _filters = new(){DocumentPreset = DocumentSet.SupplementaryOrderPapers};
        private SearchedResults _results = new();
        private SupplementaryOrderPaperFilterPanel _filterComponent;

        /// <summary>
        /// True when a non-empty BillId was passed; it is set on every parameter update and read by
        /// DoSearch.
        /// </summary>
        public bool isBillDetails;

        protected override async Task OnInitializedAsync()
        {
            Content.OnLanguageChange += HandleLanguageChange;
            await base.OnInitializedAsync();
        }

        private void HandleLanguageChange(string language) => StateHasChanged();

        /// <summary>
        /// Unsubscribing lets the language store drop its reference to this component once the
        /// component is disposed.
        /// </summary>
        public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

        protected override async Task OnParametersSetAsync()
        {
            // Every parameter update sets the preset on the same filters, so a keyword, sort or
            // page the visitor set stays when the parent re-renders with new parameters.
            _filters.DocumentPreset = DocumentSet.SupplementaryOrderPapers;
            isBillDetails = BillId != Guid.Empty;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // The first search runs after the first render so the filter panel has rendered
                // and @ref fields are set. It yields so the panel reads the address first, and it
                // is awaited, so a failure here is surfaced.
                await Task.Yield();
                await DoSearch(false, 10);
            }
        }

        private async Task HandleClear()
        {
            if(_filterComponent is not null)
            {
                await _filterComponent.ClearFilters();
            }

            await DoSearch(true, 10);
        }

        private async Task HandleApply(bool doScroll)
        {
            // A new filter starts from the first page, so an earlier page number cannot point past
            // the new results.
            _filters.Page = 1;
            await DoSearch(doScroll, 10);
        }

        private async Task HandleSort((SearchColumn, SearchDirection) args)
        {
            _filters.Column = args.Item1;
            _filters.Direction = args.Item2;
            // Keeps the current page size, so sorting after View All still shows every row; it
            // also keeps the page number and does not scroll.
            await DoSearch(false, _filters.PageSize);
        }

        private async Task HandlePage(int page)
        {
            _filters.Page = page;
            // Paging always goes back to ten rows, so the first page change after View All shrinks
            // the list again.
            await DoSearch(true, 10);
        }

        private async Task HandleViewAll()
        {
            _filters.Page = 1;
            // A page size of 10000 puts every match on one page, as long as there are no more than
            // that.
            await DoSearch(true, 10000);
        }

        private async Task DoSearch(bool scrollToTop = true, int pageSize = 10)
        {
            _filters.PageSize = pageSize;
            _filters.ItemType = "SupplementaryOrderPaper";

            if (isBillDetails)
                _filters.BillId = BillId.ToString();

            _results = await Data.SearchDocumentsAsync(_filters);
            // Re-renders before scrolling, so the new results are in place when focus moves to
            // them.
            StateHasChanged();

            if (scrollToTop)
            {
                await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
            }

            // Either result view may be absent, so each reference is checked; both are skipped
            // when no scroll was asked for.
            if (_searchTable is not null && scrollToTop)
                await _searchTable.FocusOnFirstResultAsync();

            if (_searchList is not null && scrollToTop)
                await _searchList.FocusOnFirstResultAsync();
        }
    }
}
