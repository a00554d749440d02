/*
 * Side panel of search filters for bills and proposed laws, kept in step with the page's query
 * string through HistoryService. After the first render it reads query values into the shared
 * SearchFilters object, then either resets to defaults or asks the parent to search through
 * OnApply. Every child filter component receives that same Filters object and can replace it
 * through BindFilters. Submitting the form runs validation, then calls OnApply with true, then
 * writes every filter back into the query.
 */
using Blazored.FluentValidation;
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;
using System.Linq.Expressions;

namespace HouseWeb.Client.Components.Search.BillsProposedLaws
{
    public class BillsProposedLawsFilterPanel : ComponentBase
    {
        /// <summary>
        /// Holds the SearchFilterDateRange instance rendered in the panel, assigned by the
        /// reference capture when that child is rendered.
        /// </summary>
        private Filters.SearchFilterDateRange _childDateRange = null;
        /// <summary>
        /// Flipped by the toggle button; while false, the filter body gets the hide-filter class.
        /// </summary>
        private bool isOpen;

        [Inject]
        private IHistoryService HistoryService { get; set; }

        [Inject]
        private IFilterStore FilterLists { get; set; }

        [Inject]
        private ILanguageStore Content { get; set; }

        /// <summary>
        /// The same instance is passed to every child filter, so their edits land in one object
        /// that UpdateQueryParameters later reads.
        /// </summary>
        [Parameter]
        public SearchFilters Filters { get; set; } = new();

        [Parameter]
        public EventCallback<SearchFilters> FiltersChanged { get; set; }

        [Parameter]
        public EventCallback<bool> OnApply { get; set; }

        /// <summary>
        /// Resets the filter fields and then rewrites the query from them, so the address reflects
        /// the defaults.
        /// </summary>
        public async Task ClearFilters()
        {
            Filters.SetFieldsToDefault();
            await UpdateQueryParameters();
        }

        /// <summary>
        /// After the reset, OnApply is raised with false, the same flag used when a search starts
        /// from the address on first load; HandleApply uses true for a form submit.
        /// </summary>
        public async Task DefaultAndUpdate(string type)
        {
            await ClearFilters();

            if (OnApply.HasDelegate) await OnApply.InvokeAsync(false);
        }
        /// <summary>
        /// All the work happens only on the first render, so the query is read once per instance
        /// and later address changes are not read back here.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Unlike Document, these keys are assigned directly, so each replaces any earlier
                // value in Filters with whatever GetQueryValue returns, including null when the
                // key is absent.
                Filters.Keyword = HistoryService.GetQueryValue("Keyword");
                // Document holds a comma-separated list: "A,B" gives two entries. When the key is
                // absent, the existing list is kept.
                Filters.DocumentTypes = HistoryService.GetQueryValue("Document")?.Split(",").ToList() ?? Filters.DocumentTypes;
                Filters.SelectCommittee = HistoryService.GetQueryValue("SelectCommittee");
                Filters.BillStage = HistoryService.GetQueryValue("Stage");
                Filters.BillTab = HistoryService.GetQueryValue("Tab");
                Filters.Parliament = HistoryService.GetQueryValue("Parliament");
                Filters.DatePeriod = HistoryService.GetQueryValue("Period");
                Filters.TerminatedReason = HistoryService.GetQueryValue("TerminatedReason");
                // A To or From value that is not exactly yyyy-MM-dd, such as 2024-1-5, is ignored.
                var toDate = HistoryService.GetQueryValue("To");
                // A missing To leaves DateTo untouched, because TryParseExact returns false for a
                // null string.
                if (DateTime.TryParseExact(toDate, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
                    Filters.DateTo =
                        parsedTo;
                var fromDate = HistoryService.GetQueryValue("From");
                if (DateTime.TryParseExact(fromDate, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
                    Filters.DateFrom = parsedFrom;
                // Falls back to "Current" when the query has no Tab, and is passed only to
                // DefaultAndUpdate.
                string defaultTab = HistoryService.GetQueryValue("Tab") ?? "Current";

                // BillTab is left out of this check, and the reset to defaults keeps it, so an
                // address carrying only a tab still searches that tab. ItemType is tested here but
                // never read from the query.
                if (Filters.Keyword == null
                    && !Filters.DocumentTypes.Any()
                    && Filters.SelectCommittee == null
                    && Filters.ItemType == null
                    && Filters.DatePeriod == null
                    && Filters.Parliament == null
                    && Filters.DateTo == null
                    && Filters.DateFrom == null
                    && Filters.BillStage == null
                    && Filters.TerminatedReason == null)
                {
                    // With no filter in the address, the filters are reset and the query rewritten
                    // before OnApply(false) runs.
                    await DefaultAndUpdate(defaultTab);
                }
                else if (OnApply.HasDelegate)
                {
                    // At least one filter came from the address, so the parent is asked to search
                    // with them as they are, and the query is not rewritten.
                    await OnApply.InvokeAsync(false);
                }

                base.OnAfterRender(firstRender);
            }
        }

        /// <summary>
        /// The parent is notified before the query is rewritten, so the address is updated only
        /// after the OnApply handler completes.
        /// </summary>
        private async Task HandleApply()
        {
            if (OnApply.HasDelegate) await OnApply.InvokeAsync(true);
            await UpdateQueryParameters();
        }

        /// <summary>
        /// Sets every one of the ten keys on each call, including those whose value is null or
        /// empty, then issues a single ReplaceQueryString call to apply them together.
        /// </summary>
        private async Task UpdateQueryParameters()
        {
            HistoryService.SetQueryValue("Keyword", Filters.Keyword);
            HistoryService.SetQueryValue("Parliament", Filters.Parliament);
            HistoryService.SetQueryValue("Period", Filters.DatePeriod);
            // Dates are written as yyyy-MM-dd, the only form the first-render parse accepts, so
            // they read back unchanged; a null date passes null.
            HistoryService.SetQueryValue("To", Filters.DateTo?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("From", Filters.DateFrom?.ToString("yyyy-MM-dd"));
            // The reverse of the comma split on first render. An empty list gives an empty string,
            // not null.
            HistoryService.SetQueryValue("Document", string.Join(",", Filters.DocumentTypes));
            HistoryService.SetQueryValue("SelectCommittee", Filters.SelectCommittee);
            HistoryService.SetQueryValue("Stage", Filters.BillStage);
            HistoryService.SetQueryValue("Tab", Filters.BillTab);
            HistoryService.SetQueryValue("TerminatedReason", Filters.TerminatedReason);
            await HistoryService.ReplaceQueryString();
        }

        private void toggleMobileView()
        {
            isOpen = !isOpen;
        }

        /// <summary>
        /// Each child gets its own callback. If one replaces Filters with a new instance, this
        /// panel adopts it, and the next render passes the new object to every child.
        /// </summary>
        private EventCallback<SearchFilters> BindFilters()
        {
            return EventCallback.Factory.Create<SearchFilters>(this,
                RuntimeHelpers.CreateInferredEventCallback<SearchFilters>(this, __value => Filters = __value, Filters));
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // OnValidSubmit runs only when validation of Filters passes, including the rules added
            // by the FluentValidationValidator inside the form.
            __builder.OpenComponent<EditForm>(0);
            __builder.AddAttribute(1, "Model", Filters);
            __builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleApply));
            __builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => __builder2 =>
            {
                __builder2.OpenComponent<FluentValidationValidator>(4);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(5, "\n    ");
                __builder2.OpenElement(6, "div");
                __builder2.AddAttribute(7, "class", "form-block form-block-side form-block-filter");
                __builder2.AddAttribute(8, "b-ul6rxzf3tj");

                __builder2.OpenElement(9, "button");
                __builder2.AddAttribute(10, "type", "button");
                __builder2.AddAttribute(11, "class", "btn btn-link theme-link btn-icon toggle-button");
                // This button is type button, so clicking it only shows or hides the panel body
                // and never submits the form or runs HandleApply.
                __builder2.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, toggleMobileView));
                __builder2.AddAttribute(13, "b-ul6rxzf3tj");
                __builder2.AddMarkupContent(14, "<ion-icon aria-hidden=\"true\" class=\"toggle-button-icon\" name=\"options-outline\" b-ul6rxzf3tj></ion-icon>");
                __builder2.OpenElement(15, "span");
                __builder2.AddAttribute(16, "b-ul6rxzf3tj");
                __builder2.AddContent(17, Content["searchFilterTitle"]);
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(18, "\n        ");

                __builder2.OpenElement(19, "div");
                __builder2.AddAttribute(20, "class", "h2 filter-title");
                __builder2.AddAttribute(21, "b-ul6rxzf3tj");
                __builder2.AddContent(22, Content["searchFilterTitle"]);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(23, "\n        ");

                __builder2.OpenElement(24, "div");
                // Only this inner block is hidden; the toggle button and the title above render
                // whether or not the panel is open.
                __builder2.AddAttribute(25, "class", isOpen ? "" : "hide-filter");
                __builder2.AddAttribute(26, "b-ul6rxzf3tj");
                __builder2.OpenElement(27, "p");
                __builder2.AddAttribute(28, "class", "mb-3");
                __builder2.AddAttribute(29, "b-ul6rxzf3tj");
                __builder2.AddContent(30, Content["searchFilterHelp"]);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(31, "\n\n            ");

                __builder2.OpenElement(32, "div");
                __builder2.AddAttribute(33, "class", "mb-3");
                __builder2.AddAttribute(34, "b-ul6rxzf3tj");
                __builder2.OpenElement(35, "label");
                __builder2.AddAttribute(36, "class", "form-control label-field");
                __builder2.AddAttribute(37, "b-ul6rxzf3tj");
                __builder2.OpenElement(38, "span");
                __builder2.AddAttribute(39, "class", "label-text");
                __builder2.AddAttribute(40, "b-ul6rxzf3tj");
                __builder2.AddContent(41, Content.Translate("Keyword", null));
                __builder2.CloseElement();
                __builder2.AddMarkupContent(42, "\n                    ");
                __builder2.OpenComponent<InputText>(43);
                __builder2.AddAttribute(44, "class", "label-field-input");
                __builder2.AddAttribute(45, "type", "search");
                __builder2.AddAttribute(46, "id", "filters_Keyword");
                __builder2.AddAttribute(47, "name", "filters.Keyword");
                __builder2.AddAttribute(48, "data-test-ref", "KeywordFilter");
                __builder2.AddAttribute(49, "Value", Filters.Keyword);
                // Typing writes straight into Filters.Keyword; nothing reaches the query or the
                // parent until the form is submitted.
                __builder2.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<string>(this,
                    RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => Filters.Keyword = __value, Filters.Keyword)));
                __builder2.AddAttribute(51, "ValueExpression", (Expression<Func<string>>)(() => Filters.Keyword));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(52, "\n\n            ");

                __builder2.OpenComponent<SearchFilterDateRange>(53);
                __builder2.AddAttribute(54, "IsParliamentLocked", false);
                __builder2.AddAttribute(55, "Filters", Filters);
                __builder2.AddAttribute(56, "FiltersChanged", BindFilters());
                __builder2.AddComponentReferenceCapture(57, __value => _childDateRange = (SearchFilterDateRange)__value);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(58, "\n            \n            ");

                __builder2.OpenComponent<SearchFilterDocumentType>(59);
                // The bills-specific document types and committee ranges come from the injected
                // filter store.
                __builder2.AddAttribute(60, "Values", FilterLists.DocumentTypes_Bills);
                __builder2.AddAttribute(61, "Filters", Filters);
                __builder2.AddAttribute(62, "FiltersChanged", BindFilters());
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(63, "\n\n            ");

                __builder2.OpenComponent<SearchFilterCommittees>(64);
                __builder2.AddAttribute(65, "CommitteeRanges", FilterLists.ParliamentCommitteeRanges_Bills);
                __builder2.AddAttribute(66, "Filters", Filters);
                __builder2.AddAttribute(67, "FiltersChanged", BindFilters());
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(68, "\n\n            ");

                __builder2.OpenComponent<SearchFilterBillStage>(69);
                __builder2.AddAttribute(70, "Filters", Filters);
                __builder2.AddAttribute(71, "FiltersChanged", BindFilters());
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(72, "\n           \n\n            ");

                __builder2.OpenElement(73, "div");
                __builder2.AddAttribute(74, "b-ul6rxzf3tj");
                __builder2.OpenElement(75, "button");
                // Type submit makes a click run the form's validation and then HandleApply.
                __builder2.AddAttribute(76, "type", "submit");
                __builder2.AddAttribute(77, "class", "form-btn btn btn-primary btn-sm");
                __builder2.AddAttribute(78, "data-test-ref", "IndexApplyFilter");
                __builder2.AddAttribute(79, "b-ul6rxzf3tj");
                __builder2.AddContent(80, Content.Translate("Apply Filter", null));
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }
    }
}
