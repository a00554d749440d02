using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Filters
{
    public partial class SearchFilterSubject
    {
        /// <summary>
        /// Available subject filters
        /// </summary>
        [Parameter]
        public SearchFilters Filters { get; set; } = new SearchFilters();

        /// <summary>
        /// The event triggered when the user selects an item.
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

        // Used to expose public method
        public void Update()
        {
            // Lets a parent redraw this component after changing the shared Filters or the subject
            // list, since a Blazor component's StateHasChanged is protected and cannot be called
            // from outside.
            StateHasChanged();
        }
    }
}
