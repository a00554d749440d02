/*
 * Runs the submissions-and-advice document search and holds its results. DoSearch sends one
 * SearchFilters instance to Data.V1SearchDocumentsAsync. The apply, clear, sort, page and view-all
 * handlers each change that instance before calling DoSearch. When BillId is non-empty, every
 * search is narrowed to that bill. Language changes re-render the component, and Dispose removes
 * that subscription.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Client.Components.Search.SubmissionsAndAdvice
{
    public partial class SubmissionsAndAdviceSearch : IDisposable
    {
        [Inject] private IJSRuntime JsRuntime { get; set; }
        [Inject] IDataStore Data { get; set; }
        [Inject] ILanguageStore Content { get; set; }

        /// <summary>
        /// Each entry is a header label, the column it sorts by and whether it can be sorted.
        /// </summary>
        [Parameter]
        public (string Label, SearchColumn Column, bool Sortable)[] Columns { get; set; } =
        {
             ("Title", SearchColumn.Title, true),
             ("Document Type", SearchColumn.Document, true),
             ("Committee", SearchColumn.Committee, true),
             ("Date", SearchColumn.Date, true)
         };

        /// <summary>
        /// defaults to false but can be set to true to hide the search filters, ie for embedded bill page self search components
        /// </summary>
        [Parameter] public bool HideFilters { get; set; }
        [Parameter] public bool ShowViewAll { get; set; } = false;

        [Parameter] public Guid BillId { get; set; }

        /// <summary>
        /// The same instance is changed and reused across searches, so page, sort and keyword carry
        /// from one search to the next.
        /// </summary>
        private SearchFilters _filters = new() { DocumentPreset = DocumentSet.SubmissionsAndAdvice };

        private SearchedResults _results = new();

        private SubmissionsAndAdviceFilterPanel _filterComponent;

        /// <summary>
        /// Set in OnParametersSetAsync and read by DoSearch to decide whether BillId is added to
        /// the filters.
        /// </summary>
        public bool isBillDetails = false;

        protected override async Task OnInitializedAsync()
        {
            // Dispose removes this handler; if the subscription stayed, the content store would
            // keep calling a discarded component.
            Content.OnLanguageChange += HandleLanguageChange;

            await base.OnInitializedAsync();
        }

        private void HandleLanguageChange(string language) => StateHasChanged();

        public void Dispose() => Content.OnLanguageChange -= HandleLanguageChange;

        protected override async Task OnParametersSetAsync()
        {
            // OnParametersSetAsync runs on every parameter change from the parent, not just once,
            // so it sets the preset on the same filters and keeps any keyword, dates, sort or page
            // the user had set.
            _filters.DocumentPreset = DocumentSet.SubmissionsAndAdvice;
            // A BillId left at its default Guid.Empty means no bill, so the search covers all
            // documents.
            isBillDetails = BillId != Guid.Empty;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            if (firstRender)
            {
                // The first search starts only after the first render so the filter panel's own
                // first-render pass can load query-string values into the shared filters first.
                // Yielding lets that pass run before the search.
                await Task.Yield();
                await DoSearch(scrollToTop: false);
            }
        }

        private async Task HandleClear()
        {

            if (_filterComponent != null)
            {
                await _filterComponent.ClearFilters();
            }

            // After clearing, the page size goes back to 10 even if view-all had raised it.
            await DoSearch(pageSize: 10);
        }

        private async Task HandleApply(bool doScroll)
        {

            // The first page is shown because the new filters can match fewer results than the old
            // page number needs.
            _filters.Page = 1;
            await DoSearch(doScroll);
        }

        private async Task HandleSort((SearchColumn Column, SearchDirection Direction) args)
        {

            _filters.Column = args.Column;
            _filters.Direction = args.Direction;

            // The current page size is kept, so sorting a view-all list of 10000 keeps it whole
            // instead of falling back to 10.
            await DoSearch(scrollToTop: false, pageSize: _filters.PageSize);
        }

        private async Task HandlePage(int page)
        {

            _filters.Page = page;

            await DoSearch(true, pageSize: 10);
        }

        private async Task HandleViewAll()
        {
            _filters.Page = 1;
            // A page size of 10000 loads the results as a single page starting at page 1.
            await DoSearch(true, pageSize: 10000);
        }

        private async Task DoSearch(bool scrollToTop = true, int pageSize = 10)
        {
            // Every call sets PageSize, so callers that omit pageSize fall back to 10.
            _filters.PageSize = pageSize;
            if (isBillDetails)
                _filters.BillId = BillId.ToString();
            _results = await Data.V1SearchDocumentsAsync(_filters);
            // No automatic re-render follows OnAfterRenderAsync, so the first search would not
            // appear without this call.
            StateHasChanged();
            if (scrollToTop)
            {
                // Calls a page-level JavaScript function named scrollIntoView with "search" as its
                // argument.
                await JsRuntime.InvokeVoidAsync("scrollIntoView", "search");
            }
        }

        private async Task PopulateSelectCommittees()
        {

            // One lookup per result is started before any is awaited, so the lookups run at the
            // same time and WhenAll waits for all of them.
            var asyncTasks = new List<Task>();
            for (int i = 0; i < _results.Results.Count; i++)
            {
                var item = _results.Results[i];
                asyncTasks.Add(PopulateItemSelectCommittee(item));

            }
            await Task.WhenAll(asyncTasks);
        }
        private async Task PopulateItemSelectCommittee(SearchedItem item)
        {
            // Items that already have a committee, or have no Id to look up, are left unchanged.
            if (!string.IsNullOrEmpty(item.SelectCommittee))
                return;
            if (string.IsNullOrEmpty(item.Id))
                return;
            // The filters hold only the Id, and the first match's Author is stored as the item's
            // SelectCommittee. An empty result leaves the item as it was.
            var itemFilters = new SearchFilters() { };
            itemFilters.Id = item.Id;
            var itemResults = await Data.V1SearchDocumentsAsync(itemFilters);
            if (itemResults.Results.Count == 0)
                return;
            item.SelectCommittee = itemResults.Results[0].Author;
        }
    }
}
