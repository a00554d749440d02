/*
 * Keeps the search filters and the page's query string in step. On the first render it reads
 * Keyword, Document, SelectCommittee, Parliament, Period, To and From from the query string into
 * Filters. On apply or clear it writes Filters back and replaces the query string. The parent
 * passes Filters in and searches with the same object, so values set here reach its next search.
 * On apply, the parent is notified through OnApply before the URL is rewritten.
 */
using Microsoft.AspNetCore.Components;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models.Search;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using HouseWeb.Client.Content;
using HouseWeb.Client.Components.Search.Filters;

namespace HouseWeb.Client.Components.Search.SubmissionsAndAdvice
{
    public partial class SubmissionsAndAdviceFilterPanel
    {
        /// <summary>
        /// UpdateQueryParameters sets each value one by one, then awaits ReplaceQueryString to
        /// apply them together.
        /// </summary>
        [Inject] IHistoryService HistoryService { get; set; }
        [Inject] IFilterStore FilterLists { get; set; }
        [Inject] private ILanguageStore Content { get; set; }

        [Parameter]
        public SearchFilters Filters { get; set; } = new();

        [Parameter]
        public EventCallback<SearchFilters> FiltersChanged { get; set; }

        [Parameter]
        public EventCallback<bool> OnApply { get; set; }

        /// <summary>
        /// Null until assigned, which SetDefaultParliamentToCurrentAsync checks before using it.
        /// </summary>
        private SearchFilterDateRange _childDateRange;

        /// <summary>
        /// Flipped by toggleMobileView to open or close the panel on mobile.
        /// </summary>
        private bool isOpen;

        private void toggleMobileView()
        {

            isOpen = !isOpen;
        }

        private async Task HandleApply()
        {
            // With no OnApply handler, apply only rewrites the query string.
            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(true);
            }
            await UpdateQueryParameters();
        }

        public async Task ClearFilters()
        {
            // The defaults are written to the URL as well, so a reload does not bring back the
            // cleared filters.
            Filters.SetFieldsToDefault();
            await UpdateQueryParameters();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // Keyword, SelectCommittee, Parliament and Period take whatever GetQueryValue
                // returns, replacing earlier values. Document keeps the existing list when the
                // value is null, and "a,b" becomes a two-item list.
                Filters.Keyword = HistoryService.GetQueryValue("Keyword");
                Filters.DocumentTypes = HistoryService.GetQueryValue("Document")?.Split(",")?.ToList() ?? Filters.DocumentTypes;
                Filters.SelectCommittee = HistoryService.GetQueryValue("SelectCommittee");
                Filters.Parliament = HistoryService.GetQueryValue("Parliament");
                Filters.DatePeriod = HistoryService.GetQueryValue("Period");
                var filterTo = HistoryService.GetQueryValue("To");
                if (DateTime.TryParseExact(filterTo, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
                {
                    // To and From must be yyyy-MM-dd, the same format UpdateQueryParameters
                    // writes. Any other format is ignored.
                    Filters.DateTo = parsedTo;
                }
                var filterFrom = HistoryService.GetQueryValue("From");
                if (DateTime.TryParseExact(filterFrom, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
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
            // Dates are written as yyyy-MM-dd to match the parse in OnAfterRender, so the time of
            // day is dropped. A null date passes null.
            HistoryService.SetQueryValue("To", Filters.DateTo?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("From", Filters.DateFrom?.ToString("yyyy-MM-dd"));
            // The comma join mirrors the Split in OnAfterRender: ["a","b"] becomes "a,b", and an
            // empty list gives "".
            HistoryService.SetQueryValue("Document", string.Join(",", Filters.DocumentTypes));
            HistoryService.SetQueryValue("SelectCommittee", Filters.SelectCommittee);

            await HistoryService.ReplaceQueryString();
        }

        private async Task SetDefaultParliamentToCurrentAsync()
        {
            // First throws on an empty sequence, so ParliamentDateRanges must hold at least one
            // entry. Its first key is used as the default parliament.
            var defaultParl = FilterLists.ParliamentDateRanges.First().Key;
            if (_childDateRange != null)
            {
                await _childDateRange.HandleParliamentValueChange(defaultParl);
            }
        }
    }
}
