using System.Globalization;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Filters
{
    /// <summary>
    /// Parliament and date period filters, with From/To dates for a specified range. A parliament
    /// choice restricts the dates to its term; a period choice sets the dates back from today.
    /// </summary>
    public partial class SearchFilterDateRange
    {
        /// <summary>
        /// The date period value that shows the From/To date inputs.
        /// </summary>
        private const string SpecifiedRange = "0";

        /// <summary>
        /// Is the parliament filter locked, and so hidden
        /// </summary>
        [Parameter]
        public bool IsParliamentLocked { get; set; }

        /// <summary>
        /// Hides the date period and the From/To dates, leaving the parliament filter
        /// </summary>
        [Parameter]
        public bool HideDateRange { get; set; }

        /// <summary>
        /// The filters being edited
        /// </summary>
        [Parameter]
        public SearchFilters Filters { get; set; } = new SearchFilters();

        /// <summary>
        /// Event callback when the filters are changed
        /// </summary>
        [Parameter]
        public EventCallback<SearchFilters> FiltersChanged { get; set; }

        /// <summary>
        /// Search filter lists
        /// </summary>
        [Inject]
        private IFilterStore FilterLists { get; set; } = default!;

        /// <summary>
        /// Translation content
        /// </summary>
        [Inject]
        private ILanguageStore Content { get; set; } = default!;

        /// <summary>
        /// Sets the parliament, and restricts the dates to its term; an empty or unknown
        /// parliament lifts the restriction.
        /// </summary>
        public async Task HandleParliamentValueChange(string parliament)
        {
            Filters.Parliament = string.IsNullOrEmpty(parliament) ? null : parliament;
            Filters.RestrictedFrom = null;
            Filters.RestrictedTo = null;
            if (Filters.Parliament != null && FilterLists.ParliamentDateRanges.TryGetValue(Filters.Parliament, out var range))
            {
                Filters.RestrictedFrom = ParseDate(range.From);
                Filters.RestrictedTo = ParseDate(range.To);
            }

            await FiltersChanged.InvokeAsync(Filters);
            StateHasChanged();
        }

        /// <summary>
        /// A number of days sets From that many days back and To today; a specified range starts
        /// at the parliament's term, and "All" clears both dates.
        /// </summary>
        private async Task HandleDatePeriodChange(string period)
        {
            Filters.DatePeriod = string.IsNullOrEmpty(period) ? null : period;
            if (Filters.DatePeriod == null)
            {
                Filters.DateFrom = null;
                Filters.DateTo = null;
            }
            else if (Filters.DatePeriod == SpecifiedRange)
            {
                Filters.DateFrom = Filters.RestrictedFrom;
                Filters.DateTo = Filters.RestrictedTo;
            }
            else
            {
                Filters.DateTo = DateTime.Today;
                Filters.DateFrom = DateTime.Today.AddDays(-int.Parse(Filters.DatePeriod));
            }

            // The period dropdown's callback belongs to this component, so it redraws after it.
            await FiltersChanged.InvokeAsync(Filters);
        }

        /// <summary>
        /// Dates in the filter store are yyyy-MM-dd; an empty one is an open end.
        /// </summary>
        private static DateTime? ParseDate(string date) =>
            string.IsNullOrEmpty(date) ? null : DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
