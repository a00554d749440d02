/*
 * Keeps the papers search filters and the page's query string in step. On first render it reads
 * the keyword, type, tab, parliament, period and yyyy-MM-dd dates from the query string into the
 * shared Filters object. If none of the checked fields is set, it resets through DefaultAndUpdate;
 * otherwise it notifies the parent through OnApply(false). The apply, clear and reset paths each
 * write Filters back through UpdateQueryParameters, and the reset path also clears the child date
 * range and sets the parliament lock.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace HouseWeb.Client.Components.Search
{
    public partial class PapersFilterPanel : ComponentBase
    {
        private const string PeriodPreviousValue = "Previous";
        /// <summary>
        /// Set to null! at start, so every use below checks it for null before calling into it.
        /// </summary>
        private SearchFilterDateRange _childDateRange = null!;
        private bool isOpen;
        private bool isParliamentLocked;

        [Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }
        [Parameter] public EventCallback<bool> OnApply { get; set; }


        [Inject] private IHistoryService HistoryService { get; set; } = null!;
        [Inject] private IFilterStore FilterLists { get; set; } = null!;
        [Inject] private ILanguageStore Content { get; set; } = null!;
        [Parameter] public SearchFilters Filters { get; set; } = new();

        private void toggleMobileView()
        {
            isOpen = !isOpen;
        }

        private async Task HandleApply()
        {
            // The parent is told first, with true to mark an explicit apply, and only then is the
            // query string rewritten from Filters.
            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(true);
            }

            await UpdateQueryParameters();
        }

        public async Task ClearFilters()
        {
            Filters.SetFieldsToDefault();
            await UpdateQueryParameters();
        }

        public async Task DefaultAndUpdate(string type)
        {
            await LockParliamentAsync(type);
            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(false);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!firstRender)
            {
                return;
            }

            // Runs only once, on first render, so later renders never overwrite filters the user
            // has since changed.
            Filters.Keyword = HistoryService.GetQueryValue("Keyword");
            Filters.ItemSubType = HistoryService.GetQueryValue("Type");
            Filters.BillTab = HistoryService.GetQueryValue("Tab");
            Filters.Parliament = HistoryService.GetQueryValue("Parliament");
            Filters.DatePeriod = HistoryService.GetQueryValue("Period");

            var dateToValue = HistoryService.GetQueryValue("To");
            if (DateTime.TryParseExact(dateToValue, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
            {
                // Dates in the address use the exact yyyy-MM-dd format written by
                // UpdateQueryParameters; any other text is ignored.
                Filters.DateTo = parsedTo;
            }

            var dateFromValue = HistoryService.GetQueryValue("From");
            if (DateTime.TryParseExact(dateFromValue, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
            {
                Filters.DateFrom = parsedFrom;
            }

            // A missing Tab counts as "Current", so only an explicit Previous tab leads to a
            // locked parliament on the default path.
            var tabValue = HistoryService.GetQueryValue("Tab") ?? "Current";

            // SelectCommittee and ItemType are not read from the query string above, so they only
            // block the default path if Filters already held them.
            if (Filters.Keyword == null &&
                Filters.ItemSubType == null &&
                Filters.SelectCommittee == null &&
                Filters.ItemType == null &&
                Filters.DatePeriod == null &&
                Filters.Parliament == null &&
                !Filters.DateTo.HasValue &&
                !Filters.DateFrom.HasValue)
            {
                await DefaultAndUpdate(tabValue);
            }
            else if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(false);
            }

            base.OnAfterRender(firstRender);
        }

        private async Task UpdateQueryParameters()
        {
            // Null values pass straight through, and an unset date gives null through the ?.
            // operator; ReplaceQueryString is awaited only after all seven values are set.
            HistoryService.SetQueryValue("Keyword", Filters.Keyword);
            HistoryService.SetQueryValue("Parliament", Filters.Parliament);
            HistoryService.SetQueryValue("Period", Filters.DatePeriod);
            HistoryService.SetQueryValue("To", Filters.DateTo?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("From", Filters.DateFrom?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("Type", Filters.ItemSubType);
            HistoryService.SetQueryValue("Tab", Filters.BillTab);
            await HistoryService.ReplaceQueryString();
        }

        public async Task LockParliamentAsync(string type)
        {
            // Resets the filters and writes them to the query string before the lock and the child
            // date range change, so both see the defaults.
            Filters.SetFieldsToDefault();
            await UpdateQueryParameters();
            // For example, "Previous" sets the lock and "Current" clears it; the comparison is
            // exact and case-sensitive.
            isParliamentLocked = type == PeriodPreviousValue;
            if (_childDateRange is not null)
            {
                await _childDateRange.HandleParliamentValueChange(null);
            }

            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(false);
            }
        }

        private async Task SetDefaultParliamentToCurrentAsync()
        {
            var selectedDateRange = FilterLists.ParliamentDateRanges.First().Key;
            if (_childDateRange is not null)
            {
                await _childDateRange.HandleParliamentValueChange(selectedDateRange);
            }
        }
    }
}
