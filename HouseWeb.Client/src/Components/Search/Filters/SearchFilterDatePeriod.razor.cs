using HouseWeb.Client.Content;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Filters
{
    public partial class SearchFilterDatePeriod
    {
        /// <summary>
        /// Is the parliament filter locked
        /// </summary>
        [Parameter]
        public bool IsParliamentLocked { get; set; }

        /// <summary>
        /// Datetime that the filters must be restricted from
        /// </summary>
        [Parameter]
        public DateTime? RestrictedFrom { get; set; }

        /// <summary>
        /// Datetime that the filters must be restricted to
        /// </summary>
        [Parameter]
        public DateTime? RestrictedTo { get; set; }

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
        /// Current date period value
        /// </summary>
        [Parameter]
        public string DatePeriod { get; set; } = string.Empty;

        /// <summary>
        /// Event callback when date period is changed
        /// </summary>
        [Parameter]
        public EventCallback<string> DatePeriodChanged { get; set; }

        /// <summary>
        /// Bindable date period value
        /// </summary>
        private string BoundDatePeriod
        {
            get => DatePeriod;
            // The setter only raises the change callback and stores nothing, so the dropdown keeps
            // showing the old value until the parent passes a new DatePeriod back in.
            set => DatePeriodChanged.InvokeAsync(value);
        }

        /// <summary>
        /// List of valid date periods <br/>
        /// If parliament filter is locked and date is restricted date periods will be filtered
        /// </summary>
        private List<(string, string)> ValidDatePeriods
        {
            get
            {
                if (IsParliamentLocked)
                {
                    // A locked parliament that has already ended keeps only the entries whose
                    // value is empty or "0", since no day count measured from today falls inside
                    // it.
                    if (RestrictedTo != null && RestrictedTo < DateTime.Now)
                    {
                        return FilterLists.DatePeriods.Where(x => x.Item2 == "" || x.Item2 == "0").ToList();
                    }
                }
                // Reached when the locked parliament is still running or has no end date. In that
                // case the periods are limited by how long ago it began.
                if (IsParliamentLocked)
                {
                    // A null RestrictedFrom makes daysSince null, so only the empty and "0" entries
                    // pass the filter.
                    int? daysSince = (DateTime.Now - RestrictedFrom)?.Days;
                    // Other values must parse as whole day counts, or int.Parse throws. Example:
                    // begun 40 days ago, "30" is kept and "90" is dropped.
                    return FilterLists.DatePeriods.Where(x => x.Item2 == "" || x.Item2 == "0" 
                            || (int.Parse(x.Item2) <= daysSince && daysSince != null)).ToList();
                }

                // When the parliament is not locked, the full list is returned without any date
                // restriction.
                return FilterLists.DatePeriods;
            }
        }

    }
}
