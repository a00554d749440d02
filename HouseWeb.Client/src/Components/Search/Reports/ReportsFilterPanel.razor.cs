/*
 * Renders a search filter panel for reports as a form with a keyword box, a date range, committee
 * choices and an apply button. All inputs edit one shared SearchFilters object, which is also
 * passed to the child filter components. The panel keeps that object in step with the page's query
 * string. After the first render it reads the query values into the filters. When the filters are
 * applied or cleared, it writes them back and replaces the query string. A toggle button shows or
 * hides the filter body.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using HouseWeb.Client.Components.Search.Filters;
using System.Web;
using Microsoft.AspNetCore.WebUtilities;
using HouseWeb.Client.Services;

namespace HouseWeb.Client.Components.Search.Reports
{
    public class ReportsFilterPanel : ComponentBase
    {
        /// <summary>
        /// This attribute is added to every element and to the markup built below, so any new
        /// element should carry it too.
        /// </summary>
        private const string ScopeAttribute = "b-ui9v6qeu7g";

        /// <summary>
        /// Filled by the reference capture during rendering, so it stays null until the date range
        /// child has rendered at least once.
        /// </summary>
        private SearchFilterDateRange _childDateRange;

        [Inject]
        private IHistoryService HistoryService { get; set; }
        [Inject]
        private IFilterStore FilterLists { get; set; }
        [Inject]
        private ILanguageStore Content { get; set; }

        [Parameter]
        public EventCallback<SearchFilters> FiltersChanged { get; set; }
        /// <summary>
        /// Starts as a fresh instance, so the builder can read Filters.Keyword even before a parent
        /// supplies a value.
        /// </summary>
        [Parameter]
        public SearchFilters Filters { get; set; } = new SearchFilters();


        [Parameter]
        public EventCallback<bool> OnApply { get; set; }

        /// <summary>
        /// False by default, so the filter body carries the hide-filter class until the toggle
        /// button is pressed.
        /// </summary>
        private bool isOpen;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers passed to the builder must stay fixed and unique in this method,
            // because the renderer diffs frames by them; new elements need new numbers, not reused
            // ones.
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", Filters);
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleApply));
            // The EditContext argument is not used; every field binds straight to Filters.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<FluentValidationValidator>(4);
                form.CloseComponent();

                form.OpenElement(5, "div");
                form.AddAttribute(6, "class", "form-block form-block-side form-block-filter");
                form.AddAttribute(7, ScopeAttribute);

                form.OpenElement(8, "button");
                form.AddAttribute(9, "type", "button");
                form.AddAttribute(10, "class", "btn btn-link theme-link btn-icon toggle-button");
                form.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, toggleMobileView));
                form.AddAttribute(12, ScopeAttribute);
                form.AddMarkupContent(13, "<ion-icon aria-hidden=\"true\" class=\"toggle-button-icon\" name=\"options-outline\" " + ScopeAttribute + "></ion-icon>");
                form.OpenElement(14, "span");
                form.AddAttribute(15, ScopeAttribute);
                form.AddContent(16, Content["searchFilterTitle"]);
                form.CloseElement();
                form.CloseElement();

                form.OpenElement(17, "div");
                form.AddAttribute(18, "class", "h2 filter-title");
                form.AddAttribute(19, ScopeAttribute);
                form.AddContent(20, Content["searchFilterTitle"]);
                form.CloseElement();

                form.OpenElement(21, "div");
                // An empty class shows the body when isOpen is true; otherwise hide-filter is
                // applied.
                form.AddAttribute(22, "class", isOpen ? "" : "hide-filter");
                form.AddAttribute(23, ScopeAttribute);

                form.OpenElement(24, "p");
                form.AddAttribute(25, "class", "mb-3");
                form.AddAttribute(26, ScopeAttribute);
                form.AddContent(27, Content["searchFilterHelp"]);
                form.CloseElement();

                form.OpenElement(28, "div");
                form.AddAttribute(29, "class", "mb-3");
                form.AddAttribute(30, ScopeAttribute);
                form.OpenElement(31, "label");
                form.AddAttribute(32, "class", "form-control label-field");
                form.AddAttribute(33, ScopeAttribute);
                form.OpenElement(34, "span");
                form.AddAttribute(35, "class", "label-text");
                form.AddAttribute(36, ScopeAttribute);
                form.AddContent(37, Content.Translate("Keyword", null));
                form.CloseElement();
                form.OpenComponent<InputText>(38);
                form.AddAttribute(39, "class", "label-field-input");
                form.AddAttribute(40, "type", "search");
                form.AddAttribute(41, "id", "filters_Keyword");
                form.AddAttribute(42, "name", "filters.Keyword");
                form.AddAttribute(43, "data-test-ref", "KeywordFilter");
                form.AddAttribute(44, "Value", Filters.Keyword);
                // ValueChanged writes the typed text back into the shared Filters, and
                // ValueExpression tells the form's validation which field this input belongs to.
                form.AddAttribute(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Filters.Keyword = value));
                form.AddAttribute(46, "ValueExpression", (Expression<Func<string>>)(() => Filters.Keyword));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();

                form.OpenComponent<SearchFilterDateRange>(47);
                form.AddAttribute(48, "IsParliamentLocked", false);
                form.AddAttribute(49, "HideDateRange", false);
                form.AddAttribute(50, "Filters", Filters);
                // If the child raises FiltersChanged with another object, that object becomes this
                // panel's Filters and is passed down on the next render.
                form.AddAttribute(51, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => Filters = value));
                form.AddComponentReferenceCapture(52, value => _childDateRange = (SearchFilterDateRange)value);
                form.CloseComponent();

                form.OpenComponent<SearchFilterCommittees>(53);
                form.AddAttribute(54, "CommitteeRanges", FilterLists.ParliamentCommitteeRanges_Bills);
                form.AddAttribute(55, "Filters", Filters);
                form.AddAttribute(56, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => Filters = value));
                form.CloseComponent();

                form.OpenElement(57, "div");
                form.AddAttribute(58, ScopeAttribute);
                form.OpenElement(59, "button");
                // A submit button makes EditForm validate first, so HandleApply runs only when the
                // FluentValidation rules pass.
                form.AddAttribute(60, "type", "submit");
                form.AddAttribute(61, "class", "form-btn btn btn-primary btn-sm");
                form.AddAttribute(62, "data-test-ref", "IndexApplyFilter");
                form.AddAttribute(63, ScopeAttribute);
                form.AddContent(64, Content.Translate("Apply Filter", null));
                form.CloseElement();
                form.CloseElement();

                form.CloseElement();
                form.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void toggleMobileView()
        {
            isOpen = !isOpen;
        }

        /// <summary>
        /// Notifies the parent before updating the URL, so the parent's handler runs while the
        /// query string still holds the earlier values.
        /// </summary>
        private async Task HandleApply()
        {
            if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(true);
            }

            await UpdateQueryParameters();
        }

        /// <summary>
        /// Resets the filter fields and writes the defaults into the URL; unlike HandleApply, it
        /// does not raise OnApply.
        /// </summary>
        public async Task ClearFilters()
        {
            Filters.SetFieldsToDefault();
            await UpdateQueryParameters();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // Keyword, committee, parliament and period take whatever GetQueryValue returns,
                // even for a missing key, but DocumentTypes falls back to its current list when
                // the value is null.
                this.Filters.Keyword = HistoryService.GetQueryValue("Keyword");
                // A value such as "a,b" becomes the list ["a", "b"], which is the reverse of the
                // join in UpdateQueryParameters.
                this.Filters.DocumentTypes = HistoryService.GetQueryValue("Document")?.Split(",").ToList() ?? this.Filters.DocumentTypes;
                this.Filters.SelectCommittee = HistoryService.GetQueryValue("SelectCommittee");
                this.Filters.Parliament = HistoryService.GetQueryValue("Parliament");
                this.Filters.DatePeriod = HistoryService.GetQueryValue("Period");

                // "To" and "From" must be in yyyy-MM-dd form. Any other text, such as a hand-edited
                // "2024/01/05", is ignored, and so are empty or missing values: the current dates
                // stay as they are.
                var to = HistoryService.GetQueryValue("To");
                if (DateTime.TryParseExact(to, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo)){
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


            // The base call runs on every render, whether or not it is the first.
            base.OnAfterRender(firstRender);
        }
        
        /// <summary>
        /// Every key is set first and the query string is replaced only once at the end, so all
        /// changes arrive in a single URL update.
        /// </summary>
        private async Task UpdateQueryParameters()
        {            
            HistoryService.SetQueryValue("Keyword", this.Filters.Keyword);
            HistoryService.SetQueryValue("Parliament", this.Filters.Parliament);
            HistoryService.SetQueryValue("Period", this.Filters.DatePeriod);


            // Dates use the same yyyy-MM-dd form that OnAfterRender parses, so values survive a
            // reload; a null date passes null for the key.
            HistoryService.SetQueryValue("To", this.Filters.DateTo?.ToString("yyyy-MM-dd"));
            HistoryService.SetQueryValue("From", this.Filters.DateFrom?.ToString("yyyy-MM-dd"));
            // The list ["a", "b"] is written as "a,b"; a document type that itself contains a
            // comma would come back as two entries.
            HistoryService.SetQueryValue("Document", String.Join(",", this.Filters.DocumentTypes));
            HistoryService.SetQueryValue("SelectCommittee", Filters.SelectCommittee);

            await HistoryService.ReplaceQueryString();
        }

        /// <summary>
        /// The first key of ParliamentDateRanges is taken as the default; First throws if that
        /// collection is empty.
        /// </summary>
        private async Task SetDefaultParliamentToCurrentAsync()
        {
            //Set default to first value
            var defaultParliament = FilterLists.ParliamentDateRanges.First().Key;

            // Before the date range child has rendered, the reference is null and no change is
            // made.
            if (_childDateRange != null)
            {
                await _childDateRange.HandleParliamentValueChange(defaultParliament);
            }

        }
    }
}
