/*
 * Renders a bills-and-laws search filter form and keeps its SearchFilters in step with the page
 * query string. BuildRenderTree builds the form by hand: a keyword box plus date-range,
 * document-type, committee and bill-stage child components. Every child receives the same Filters
 * object and can hand a new one back through FiltersChanged. After the first render the filters
 * are filled from query values through IHistoryService. A valid submit runs the parent's OnApply
 * and then writes the filters back to the query string, and ClearFilters resets the filters and
 * rewrites the query string the same way.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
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
	public class BillsAndLawsFilterPanel : ComponentBase
	{
		[Inject] private IHistoryService HistoryService { get; set; }
		[Inject] private IFilterStore FilterLists { get; set; }
		[Inject] private ILanguageStore Content { get; set; }

		/// <summary>
		/// Set by the reference capture when the date-range child renders, so it stays null until
		/// the form has rendered once.
		/// </summary>
		private SearchFilterDateRange _childDateRange;
		[Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();
		[Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }
		[Parameter] public EventCallback<bool> OnApply { get; set; }

		/// <summary>
		/// When false the filter body gets the hide-filter class; the toggle button flips it and
		/// the next render applies the change.
		/// </summary>
		bool isOpen = false;
		private void toggleMobileView() => this.isOpen = !isOpen;

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<EditForm>(0);
			builder.AddAttribute(1, "Model", this.Filters);
			// HandleApply fires only after validation passes, so an invalid filter set neither
			// reaches OnApply nor changes the query string.
			builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleApply));
			builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
			{
				// Validates the EditForm model with FluentValidation; it has to sit inside the
				// form to pick up the form's EditContext.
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

				form.OpenElement(22, "div");
				form.AddAttribute(23, "class", "mb-3");
				form.OpenElement(24, "label");
				form.AddAttribute(25, "class", "form-control label-field");
				form.OpenElement(26, "span");
				form.AddAttribute(27, "class", "label-text");
				form.AddContent(28, this.Content.Translate("Keyword", null));
				form.CloseElement();
				form.OpenComponent<InputText>(29);
				form.AddAttribute(30, "class", "label-field-input");
				form.AddAttribute(31, "type", "search");
				form.AddAttribute(32, "id", "filters_Keyword");
				form.AddAttribute(33, "name", "filters.Keyword");
				form.AddAttribute(34, "data-test-ref", "KeywordFilter");
				form.AddAttribute(35, "Value", this.Filters.Keyword);
				form.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => this.Filters.Keyword = value));
				// InputText needs ValueExpression to identify the field for validation messages;
				// together with Value and ValueChanged it forms a two-way binding to
				// Filters.Keyword.
				form.AddAttribute(37, "ValueExpression", (Expression<Func<string>>)(() => this.Filters.Keyword));
				form.CloseComponent();
				form.CloseElement();
				form.CloseElement();

				form.OpenComponent<SearchFilterDateRange>(38);
				form.AddAttribute(39, "IsParliamentLocked", false);
				form.AddAttribute(40, "Filters", this.Filters);
				// The value a child hands back through FiltersChanged replaces this panel's
				// Filters reference, which later renders pass on to every child.
				form.AddAttribute(41, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => this.Filters = value));
				form.AddComponentReferenceCapture(42, value => _childDateRange = (SearchFilterDateRange)value);
				form.CloseComponent();

				form.OpenComponent<SearchFilterDocumentType>(43);
				form.AddAttribute(44, "Values", FilterLists.DocumentTypes_Bills);
				form.AddAttribute(45, "Filters", this.Filters);
				form.AddAttribute(46, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => this.Filters = value));
				form.CloseComponent();

				form.OpenComponent<SearchFilterCommittees>(47);
				form.AddAttribute(48, "CommitteeRanges", FilterLists.ParliamentCommitteeRanges_Bills);
				form.AddAttribute(49, "Filters", this.Filters);
				form.AddAttribute(50, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => this.Filters = value));
				form.CloseComponent();

				form.OpenComponent<SearchFilterBillStage>(51);
				form.AddAttribute(52, "Filters", this.Filters);
				form.AddAttribute(53, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => this.Filters = value));
				form.CloseComponent();

				form.OpenElement(54, "div");
				form.OpenElement(55, "button");
				form.AddAttribute(56, "type", "submit");
				form.AddAttribute(57, "class", "form-btn btn btn-primary btn-sm");
				form.AddAttribute(58, "data-test-ref", "IndexApplyFilter");
				form.AddContent(59, this.Content.Translate("Apply Filter", null));
				form.CloseElement();
				form.CloseElement();

				form.CloseElement();
				form.CloseElement();
			}));
			builder.CloseComponent();
		}

		/// <summary>
		/// The parent is notified with true before the query string is rewritten, so the URL only
		/// reflects the new filters once ReplaceQueryString completes.
		/// </summary>
		private async Task HandleApply()
		{
			if (OnApply.HasDelegate) { await OnApply.InvokeAsync(true); }

			await UpdateQueryParameters();
		}

		public async Task ClearFilters()
		{
			// SetFieldsToDefault changes the shared Filters in place, then the cleared values are
			// pushed to the query string; OnApply is not invoked here.
			this.Filters.SetFieldsToDefault();
			await UpdateQueryParameters();
		}


		protected override void OnAfterRender(bool firstRender)
		{
			if (firstRender)
			{
				// These fields take whatever GetQueryValue returns for their key and replace any
				// value the parent passed in, whereas Document keeps the existing list when its
				// query value is null.
				this.Filters.Keyword = HistoryService.GetQueryValue("Keyword");
				// Document holds a comma-joined list, so "a,b" becomes ["a","b"]; this is the
				// reverse of the string.Join in UpdateQueryParameters.
				this.Filters.DocumentTypes = HistoryService.GetQueryValue("Document")?.Split(",").ToList() ?? this.Filters.DocumentTypes;
				this.Filters.SelectCommittee = HistoryService.GetQueryValue("SelectCommittee");
				this.Filters.BillStage = HistoryService.GetQueryValue("Stage");
				this.Filters.Parliament = HistoryService.GetQueryValue("Parliament");
				this.Filters.DatePeriod = HistoryService.GetQueryValue("Period");
				var to = HistoryService.GetQueryValue("To");
				// With a null provider TryParseExact uses the current culture, and a null or empty
				// value fails, which leaves DateTo unchanged.
				if (DateTime.TryParseExact(to, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
                {
					// Dates must be exactly yyyy-MM-dd, for example 2021-03-05. Any other shape
					// is ignored.
					this.Filters.DateTo = parsedTo;
				}
				var from = HistoryService.GetQueryValue("From");
				if (DateTime.TryParseExact(from, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
				{
					this.Filters.DateFrom = parsedFrom;
				}
				// The values above are read after the first render, so show them now.
				StateHasChanged();
			}
			base.OnAfterRender(firstRender);
		}


		// pass things to query parameters
		private async Task UpdateQueryParameters()
        {
			// Each value is staged with SetQueryValue, and ReplaceQueryString then applies them
			// together; dates are written as yyyy-MM-dd so the first-render code can parse them
			// back, for example 5 March 2021 becomes 2021-03-05.
			HistoryService.SetQueryValue("Keyword", this.Filters.Keyword);
			HistoryService.SetQueryValue("Parliament", this.Filters.Parliament);
			HistoryService.SetQueryValue("Period", this.Filters.DatePeriod);
			HistoryService.SetQueryValue("To", this.Filters.DateTo?.ToString("yyyy-MM-dd"));
			HistoryService.SetQueryValue("From", this.Filters.DateFrom?.ToString("yyyy-MM-dd"));
			// An empty DocumentTypes list becomes an empty string, and ["x","y"] becomes "x,y".
			HistoryService.SetQueryValue("Document", string.Join(",", this.Filters.DocumentTypes));
			HistoryService.SetQueryValue("SelectCommittee", this.Filters.SelectCommittee);
			HistoryService.SetQueryValue("Stage", this.Filters.BillStage);

			await HistoryService.ReplaceQueryString();
		}

		// set the date dropdown to be the current parliament (rather than all)
		private async Task SetDefaultParliamentToCurrentAsync()
        {
			// First() takes the first ParliamentDateRanges entry and throws if the store has none;
			// the key is only forwarded once the date-range child has been captured.
			var key = FilterLists.ParliamentDateRanges.First().Key;
			if(_childDateRange != null)
            {
				await _childDateRange.HandleParliamentValueChange(key);
			}
		}
	}
}
