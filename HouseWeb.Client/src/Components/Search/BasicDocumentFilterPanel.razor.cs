using Blazored.FluentValidation;
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace HouseWeb.Client.Components.Search
{
    public partial class BasicDocumentFilterPanel : ComponentBase
    {
        [Inject]
        private IHistoryService HistoryService { get; set; } = default!;

        [Inject]
        private IFilterStore FilterLists { get; set; } = default!;

        [Inject]
        private ILanguageStore Content { get; set; } = default!;

        [Parameter]
        public EventCallback<SearchFilters> FiltersChanged { get; set; }

        [Parameter]
        public EventCallback<bool> OnApply { get; set; }

        [Parameter]
        public SearchFilters Filters { get; set; } = new();

        SearchFilterDateRange _childDateRange = default!;
        bool isOpen;
        private void toggleMobileView() => isOpen = !isOpen;

        private async Task HandleApply()
        {
            // OnApply is only raised when a handler is bound; the address is updated either way.
            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(true);
            }

            await UpdateQueryParameters();
        }

        /// <summary>
        /// Automatically executed by calling component when a result returns to reset the filter parameters to default
        /// - This occurs because have set the browser history to URL (bookmarkable)
        /// If have come back to the search say from a search result then need the default value (derived from the URL) to be reapplied to the component
        /// (So that users do not think the values seen are default from a filter - they think they have already applied the parameters)
        /// </summary>
        public async Task ClearFilters()
        {
            // Defaults are written back into the address too, so a bookmarked or restored page
            // does not bring the old filters back.
            Filters.SetFieldsToDefault();
            await UpdateQueryParameters();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Runs only once, after the first render, so values from the address replace the
            // defaults the component started with rather than being reapplied on every render.
            if (firstRender) {
                Filters.Keyword = HistoryService.GetQueryValue("Keyword");
                // A missing "Document" value keeps the current DocumentTypes; otherwise the comma
                // list is split back into the list written by UpdateQueryParameters.
                Filters.DocumentTypes = HistoryService.GetQueryValue("Document")?.Split(",").ToList() ?? Filters.DocumentTypes;
                Filters.Parliament = HistoryService.GetQueryValue("Parliament");
                Filters.DatePeriod = HistoryService.GetQueryValue("Period");
                var queryDateTo = HistoryService.GetQueryValue("To");
                // An empty, missing or malformed "To" value leaves the current DateTo unchanged.
                if (DateTime.TryParseExact(queryDateTo, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
                {
                    // The date must be exactly "yyyy-MM-dd", as written by UpdateQueryParameters
                    // (e.g. "2021-03-05"); any other form is ignored.
                    Filters.DateTo = parsedTo;
                }
                var queryDateFrom = HistoryService.GetQueryValue("From");
                if (DateTime.TryParseExact(queryDateFrom, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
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
            HistoryService.SetQueryValue("To", Filters.DateTo?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("From", Filters.DateFrom?.ToString("yyyy-MM-dd"));
            // Document types are joined with commas, e.g. ["A","B"] becomes "A,B", matching the
            // split in OnAfterRender.
            HistoryService.SetQueryValue("Document", String.Join(",", Filters.DocumentTypes));
            // All values are set first and then written in one replace, so the address changes
            // once and no history entry is added for each filter.
            await HistoryService.ReplaceQueryString();
        }

        /// <summary>
        /// To address an issue where media & parlApp value type missmatch messwith
        /// parliament & dates values.
        /// </summary>
        private async Task SetDefaultParliamentToCurrentAsync()
        {
            // First() throws if ParliamentDateRanges is empty.
            var firstParliamentSelection = FilterLists.ParliamentDateRanges.First().Key;

            if (_childDateRange != null)
            {
                await _childDateRange.HandleParliamentValueChange(firstParliamentSelection);
            }
        }
    }
}
