using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Filters
{
    public partial class SearchFilterStatus
    {
        /// <summary>
        /// The list of Statuses available to filter by
        /// </summary>
        [Parameter]
        public List<(string Label, string Value)> Statuses { get; set; } = new List<(string, string)>();

        /// <summary>
        /// The event triggered when the user selects an item.
        /// </summary>
        [Parameter]
        public EventCallback<SearchFilters> FiltersChanged { get; set; }

        /// <summary>
        /// Available status filters
        /// </summary>
        [Parameter]
        public SearchFilters Filters { get; set; } = new SearchFilters();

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
        /// Statuses list with "All" option inserted before options from component parameter
        /// </summary>
        public List<(string Label, string Value)> StatusList
        {
            get
            {
                (string Label, string Value)[] all = new[] { ("All", "") };
                // The "All" option with an empty value always comes first, and its value clears
                // the status filter.
                if (Statuses.Any())
                {
                    all = all.Concat(Statuses).ToArray();
                }
                return all.ToList();
            }
        }

        /// <summary>
        /// Two way bindable value of checkbox.
        /// </summary>
        private string BoundStatusValue
        {
            // The dropdown holds one value, so only the first stored status is shown even if
            // Filters.Status contains several.
            get => GetStatus();
            // The returned task is not awaited, so a property setter can start the asynchronous
            // update. Any exception from the callback is not seen here.
            set => SetStatusAsync(value);
        }

        /// <summary>
        /// Get user checkbox selection of status
        /// </summary>
        /// <returns>previously stored user selected status</returns>
        private string GetStatus()
        {
            // An empty status list maps to "", which selects the "All" option.
            if (Filters.Status.Any())
            {
                return Filters.Status[0];
            }
            return "";
        }

        /// <summary>
        /// Asynchronously sets status where <paramref name="value"/> determines 
        /// wether or not to set status lists.
        /// </summary>
        /// <remarks>
        /// The status lists would represent available user selected 
        /// filters saved within component paramter list
        /// </remarks>
        /// <param name="value">current status selection</param>
        /// <returns>Task</returns>
        private async Task SetStatusAsync(string value)
        {
            // Choosing "All" stores an empty list instead of a list containing "", so no status
            // filter is sent.
            if (string.IsNullOrEmpty(value))
            {
                Filters.Status = new List<string>();
            }
            else
            {
                // A new list replaces the old one on every change, so Filters.Status never holds
                // more than one entry.
                Filters.Status = new List<string> { value };
            }
            // Callers are notified only after Filters.Status has been replaced, so they always
            // receive the new selection.
            await FiltersChanged.InvokeAsync(Filters);
        }
    }
}
