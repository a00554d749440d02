/*
 * Keeps a search's filters and the address query string in step. Once, after the first render, it
 * reads filter values from the address into the bound SearchFilters. Applying or clearing writes
 * them back. Apply first awaits the parent's OnApply handler and only then rewrites the address.
 * Dates travel as yyyy-MM-dd, and document types travel as one comma-joined value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Client.Components.Search.Filters;

namespace HouseWeb.Client.Components.Search.SupplementaryOrderPaper
{
    public partial class SupplementaryOrderPaperFilterPanel
    {
        [Inject] private IHistoryService HistoryService { get; set; }
        [Inject] private IFilterStore FilterLists { get; set; }
        [Inject] private ILanguageStore Content { get; set; }

        [Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();
        [Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }
        [Parameter] public EventCallback<bool> OnApply { get; set; }

        /// <summary>
        /// Reference to the date range child; it stays null until that child has rendered, so calls
        /// through it are guarded.
        /// </summary>
        private SearchFilterDateRange _childDateRange;
        private bool isOpen = false;
        private void toggleMobileView()
        {
            isOpen = !isOpen;
        }

        private async Task HandleApply()
        {
            // tell our parent that change has been made so it can search for the right content
            if (OnApply.HasDelegate)
            {
                // The handler is awaited, so the address is only rewritten after the parent's
                // search has finished.
                await OnApply.InvokeAsync(true);
            }

            await UpdateQueryParameters();
        }

        public async Task ClearFilters()
        {
            // Resets the filters and writes the defaults to the address, but starts no search; the
            // caller must search afterwards, as the search component's HandleClear does.
            Filters.SetFieldsToDefault();

            await UpdateQueryParameters();
        }

        /// <summary>
        /// Query values are read after the first render, so the first search may already be running
        /// on the defaults when they arrive. Dates must be yyyy-MM-dd, or they are ignored.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                Filters.Keyword = HistoryService.GetQueryValue("Keyword");
                // Splits the comma-joined list that UpdateQueryParameters writes, so "a,b" becomes
                // two entries; a missing parameter keeps the current list, while the other fields
                // take the returned value as is.
                Filters.DocumentTypes = HistoryService.GetQueryValue("Document")?.Split(",").ToList() ?? Filters.DocumentTypes;
                Filters.Parliament = HistoryService.GetQueryValue("Parliament");
                Filters.DatePeriod = HistoryService.GetQueryValue("Period");

                var to = HistoryService.GetQueryValue("To");
                // A null provider means the current culture is used; a missing value or one in any
                // other shape leaves DateTo unchanged.
                if (DateTime.TryParseExact(to, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
                {
                    Filters.DateTo = parsedTo;
                }

                var from = HistoryService.GetQueryValue("From");
                if (DateTime.TryParseExact(from, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
                {
                    Filters.DateFrom = parsedFrom;
                }
                // The values above are read after the first render, so show them now.
                StateHasChanged();
            }
            base.OnAfterRender(firstRender);
        }

        private async Task UpdateQueryParameters()
        {
            HistoryService.SetQueryValue("Keyword", Filters.Keyword);
            HistoryService.SetQueryValue("Parliament", Filters.Parliament);
            HistoryService.SetQueryValue("Period", Filters.DatePeriod);
            // A missing date writes null, and a set date uses the same pattern the read step
            // accepts, so it round-trips.
            HistoryService.SetQueryValue("To", Filters.DateTo?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("From", Filters.DateFrom?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("Document", string.Join(",", Filters.DocumentTypes));
            // Runs last, so the address changes only once, after every value is set.
            await HistoryService.ReplaceQueryString();
        }

        private async Task SetDefaultParliamentToCurrentAsync()
        {
            // First() throws when the list is empty, so at least one parliament range must exist;
            // the first entry's key becomes the default.
            var defaultFilter = FilterLists.ParliamentDateRanges.First().Key;

            if (_childDateRange is not null)
            {
                await _childDateRange.HandleParliamentValueChange(defaultFilter);
            }
        }

    }
}
