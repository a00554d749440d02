using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Filters
{
    public partial class SearchFilterItemType
    {
        /// <summary>
        /// The event triggered when the user selects an item.
        /// </summary>
        [Parameter]
        public EventCallback<SearchFilters> FiltersChanged { get; set; }

        /// <summary>
        /// Available item type filters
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
        /// Filtered list of item types based on the current parliament
        /// </summary>
        public List<(string, string)> FilteredList
        {
            get
            {
                (string, string)[] startingValues = new[] { ("All", "") };

                // An empty parliament means "all parliaments" and looks up the range stored under
                // the empty key.
                if (string.IsNullOrEmpty(Filters.Parliament) && FilterLists.ParliamentItemTypeRanges.ContainsKey(string.Empty))
                {
                    return startingValues.Concat(FilterLists.ParliamentItemTypeRanges[string.Empty]).ToList();
                }
                else if (!string.IsNullOrEmpty(Filters.Parliament) && FilterLists.ParliamentItemTypeRanges.ContainsKey(Filters.Parliament))
                {
                    return startingValues.Concat(FilterLists.ParliamentItemTypeRanges[Filters.Parliament]).ToList();
                }
                else
                {
                    // If the parliament has no entry in the ranges, only "All" is offered instead
                    // of an empty dropdown.
                    return startingValues.ToList();
                }
            }
        }
    }
}
