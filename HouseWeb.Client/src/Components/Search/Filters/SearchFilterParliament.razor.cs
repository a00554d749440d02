using HouseWeb.Client.Content;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Filters
{
    public partial class SearchFilterParliament
    {
        /// <summary>
        /// Is the parliament filter hidden
        /// </summary>
        [Parameter]
        public bool HideParliament { get; set; }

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
        /// Current parliament value
        /// </summary>
        [Parameter]
        public string Parliament { get; set; } = string.Empty;

        /// <summary>
        /// Event callback when parliament value is changed
        /// </summary>
        [Parameter]
        public EventCallback<string> ParliamentChanged { get; set; }

        /// <summary>
        /// Bindable parliament value
        /// </summary>
        private string BoundParliament
        {
            get => Parliament;
            // The setter only forwards the value to the parent, so the shown value changes only
            // after the parent rebinds Parliament.
            set => ParliamentChanged.InvokeAsync(value);
        }
    }
}
