/*
 * Renders the oral questions filter form, which holds only a date-range child, and syncs its
 * SearchFilters with the query string through IHistoryService. After the first render it reads
 * Parliament, Period, To and From from the query. When none of them is set, it resets the filters
 * and picks a parliament range from the Tab query value; otherwise it only notifies the parent.
 * LockParliamentAsync drives the captured date-range child and sets the lock flag passed to it,
 * and a valid submit calls OnApply with true before writing the four date keys back to the query
 * string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Client.Components.Search
{
	public class OralQuestionsFilterPanel : ComponentBase
	{
		[Inject] private IHistoryService HistoryService { get; set; }
		[Inject] private IFilterStore FilterLists { get; set; }
		[Inject] private ILanguageStore Content { get; set; }

		private SearchFilterDateRange _childDateRange;
		/// <summary>
		/// Set by LockParliamentAsync and passed to the date-range child as IsParliamentLocked; it
		/// is true only for the Current and Previous tabs and is read when the form renders.
		/// </summary>
		private bool isParliamentLocked = false;
		[Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();
		[Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }
		[Parameter] public EventCallback<bool> OnApply { get; set; }

		bool isOpen = false;
		private void toggleMobileView() => this.isOpen = !isOpen;
		
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", this.Filters);
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleApply));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<FluentValidationValidator>(4);
                form.CloseComponent();

                form.OpenElement(5, "div");
                form.AddAttribute(6, "class", "form-block form-block-side form-block-filter");

                form.OpenElement(7, "button");
                form.AddAttribute(8, "type", "button");
                form.AddAttribute(9, "class", "btn btn-link theme-link btn-icon toggle-button");
                form.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, toggleMobileView));
                form.AddMarkupContent(11, "<ion-icon aria-hidden=\"true\" class=\"toggle-button-icon\" name=\"options-outline\"></ion-icon>");
                form.OpenElement(12, "span");
                form.AddContent(13, this.Content["searchFilterTitle"]);
                form.CloseElement();
                form.CloseElement();

                form.OpenElement(14, "div");
                form.AddAttribute(15, "class", "h2 filter-title");
                form.AddContent(16, this.Content["searchFilterTitle"]);
                form.CloseElement();

                form.OpenElement(17, "div");
                form.AddAttribute(18, "class", isOpen ? "" : "hide-filter");

                form.OpenElement(19, "p");
                form.AddAttribute(20, "class", "mb-3");
                form.AddContent(21, this.Content["searchFilterHelp"]);
                form.CloseElement();

                form.OpenComponent<SearchFilterDateRange>(22);
                form.AddAttribute(23, "IsParliamentLocked", isParliamentLocked);
                form.AddAttribute(24, "Filters", this.Filters);
                form.AddAttribute(25, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => this.Filters = value));
                // LockParliamentAsync and SetDefaultParliamentToCurrentAsync call into this
                // captured child; it is null until the form has rendered.
                form.AddComponentReferenceCapture(26, value => _childDateRange = (SearchFilterDateRange)value);
                form.CloseComponent();

                form.OpenElement(27, "div");
                form.OpenElement(28, "button");
                form.AddAttribute(29, "type", "submit");
                form.AddAttribute(30, "class", "form-btn btn btn-primary btn-sm");
                form.AddAttribute(31, "data-test-ref", "IndexApplyFilter");
                form.AddContent(32, this.Content.Translate("Apply Filter", null));
                form.CloseElement();
                form.CloseElement();

                form.CloseElement();
                form.CloseElement();
            }));
            builder.CloseComponent();
        }

		/// <summary>
		/// Runs only on a valid submit; the parent receives true first, then the date filters are
		/// written to the query string.
		/// </summary>
		private async Task HandleApply()
		{
			if (OnApply.HasDelegate) { await OnApply.InvokeAsync(true); }

			await UpdateQueryParameters();

		}

		public async Task ClearFilters()
        {
			this.Filters.SetFieldsToDefault();
			await UpdateQueryParameters();
		}

        /// <summary>
        /// Resets the filters to the tab's parliament range through LockParliamentAsync, then
        /// notifies the parent with false.
        /// </summary>
        public async Task DefaultAndUpdate(string type)
        {
            await LockParliamentAsync(type);
            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(false);
            }
        }


        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Only the date-related filters are restored here; this panel never reads or
                // writes the Keyword, Document, committee or stage query keys.
                this.Filters.Parliament = HistoryService.GetQueryValue("Parliament");
                this.Filters.DatePeriod = HistoryService.GetQueryValue("Period");
                var to = HistoryService.GetQueryValue("To");
                if (DateTime.TryParseExact(to, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
                {
                    this.Filters.DateTo = parsedTo;
                }
                var from = HistoryService.GetQueryValue("From");
                if (DateTime.TryParseExact(from, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
                {
                    this.Filters.DateFrom = parsedFrom;
                }

                // A missing Tab value counts as Current. For example, a URL with no Parliament,
                // Period, To, From or Tab resolves to the first ParliamentDateRanges entry with
                // the lock on, while any date value in the query keeps the query's filters and
                // only notifies the parent with false.
                var type = HistoryService.GetQueryValue("Tab") ?? "Current";
                if (this.Filters.DatePeriod == null && this.Filters.Parliament == null && !this.Filters.DateTo.HasValue && !this.Filters.DateFrom.HasValue)
                {
                    await DefaultAndUpdate(type);
                }
                else
                {
                    if (OnApply.HasDelegate)
                    {
                        await OnApply.InvokeAsync(false);
                    }
                }
            }

            await base.OnAfterRenderAsync(firstRender);
        }


        // pass things to query parameters
        private async Task UpdateQueryParameters()
        {
            // Only the four date keys are staged before ReplaceQueryString, with dates in
            // yyyy-MM-dd, the format OnAfterRenderAsync parses.
            HistoryService.SetQueryValue("Parliament", this.Filters.Parliament);
            HistoryService.SetQueryValue("Period", this.Filters.DatePeriod);
            HistoryService.SetQueryValue("To", this.Filters.DateTo?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("From", this.Filters.DateFrom?.ToString("yyyy-MM-dd"));

            await HistoryService.ReplaceQueryString();
        }

        /// <summary>
        /// The filters are cleared and the query string rewritten before the key is chosen, so old
        /// date values leave the URL even when type matches neither tab. Current takes the first
        /// ParliamentDateRanges entry and Previous the second, so the store needs at least one or
        /// two entries respectively or First throws. Any other type leaves key null and the lock
        /// off. The key then goes to the date-range child, which is skipped if not yet captured,
        /// and the parent is notified with false.
        /// </summary>
        public async Task LockParliamentAsync(string type)
        {
            //Clear existing search fields:
            this.Filters.SetFieldsToDefault();
            await UpdateQueryParameters();

            //Now set specific values for the date boxes:
            string key = null;
            this.isParliamentLocked = false;
            if (type == "Current")
            {
                key = FilterLists.ParliamentDateRanges.First().Key;
                this.isParliamentLocked = true;
            }
            else if (type == "Previous")
            {
                key = FilterLists.ParliamentDateRanges.Skip(1).First().Key;
                this.isParliamentLocked = true;
            }

            if (_childDateRange != null)
            {
                await _childDateRange.HandleParliamentValueChange(key);
            }

            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(false);
            }
        }

        // set the date dropdown to be the current parliament (rather than all)
        private async Task SetDefaultParliamentToCurrentAsync()
		{
			// First() throws if ParliamentDateRanges is empty; the key is only forwarded once the
			// date-range child has been captured.
			var key = FilterLists.ParliamentDateRanges.First().Key;
			if (_childDateRange != null)
			{
				await _childDateRange.HandleParliamentValueChange(key);
			}
		}
	}
}
