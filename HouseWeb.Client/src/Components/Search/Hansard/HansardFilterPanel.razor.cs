/*
 * Builds the Hansard search filter panel: an EditForm over Filters, validated with
 * FluentValidation, that holds a keyword box, the shared date-range filter and an apply button.
 * The filter values are kept in the page query string. After the first render they are read from
 * it into Filters, and applying or clearing writes Filters back and replaces the query string. On
 * a valid submit the parent is first notified through OnApply, and only then is the URL updated. A
 * toggle button shows or hides the filter body by switching a CSS class.
 */
namespace HouseWeb.Client.Components.Search.Hansard;

using Blazored.FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Client.Services;
using HouseWeb.Client.Components.Common;
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Content;

public class HansardFilterPanel : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to every element this panel renders, including the ion-icon
    /// inside the markup string. The same literal must therefore appear on all of them.
    /// </summary>
    private const string CssScope = "b-y3wxrqt5by";

    /// <summary>
    /// Filled by the reference capture when the date-range child renders, and null before that.
    /// </summary>
    private SearchFilterDateRange _childDateRange;

    [Inject] private IHistoryService HistoryService { get; set; }

    [Inject] private IFilterStore FilterLists { get; set; }

    [Inject] private ILanguageStore Content { get; set; }

    [Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();

    [Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }

    [Parameter] public EventCallback<bool> OnApply { get; set; }

    /// <summary>
    /// When false, the filter body is rendered with the "hide-filter" class. The toggle button
    /// flips it.
    /// </summary>
    private bool isOpen = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Filters is the form model, so validation and the submit handler both act on the same
        // object the parent passed in.
        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "Model", Filters);
        builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleApply));
        // The form's EditContext is not used; the lambda always returns BuildFormContent.
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // Validates Filters within the form's EditContext, so OnValidSubmit runs HandleApply only
        // when validation passes.
        builder.OpenComponent<FluentValidationValidator>(4);
        builder.CloseComponent();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "form-block form-block-side form-block-filter");
        builder.AddAttribute(7, CssScope);

        builder.OpenElement(8, "button");
        builder.AddAttribute(9, "type", "button");
        builder.AddAttribute(10, "class", "btn btn-link theme-link btn-icon toggle-button");
        // An EventCallback created with this component as receiver re-renders it after the handler
        // runs, so the class change on the filter body takes effect.
        builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, toggleMobileView));
        builder.AddAttribute(12, CssScope);
        builder.AddMarkupContent(13, "<ion-icon aria-hidden=\"true\" class=\"toggle-button-icon\" name=\"options-outline\" " + CssScope + "></ion-icon>");
        builder.OpenElement(14, "span");
        builder.AddAttribute(15, CssScope);
        builder.AddContent(16, Content["searchFilterTitle"]);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "h2 filter-title");
        builder.AddAttribute(19, CssScope);
        builder.AddContent(20, Content["searchFilterTitle"]);
        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", isOpen ? "" : "hide-filter");
        builder.AddAttribute(23, CssScope);

        builder.OpenElement(24, "p");
        builder.AddAttribute(25, "class", "mb-3");
        builder.AddAttribute(26, CssScope);
        builder.AddContent(27, Content["searchFilterHelp"]);
        builder.CloseElement();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "mb-3");
        builder.AddAttribute(30, CssScope);
        builder.OpenElement(31, "label");
        builder.AddAttribute(32, "class", "form-control label-field");
        builder.AddAttribute(33, CssScope);
        builder.OpenElement(34, "span");
        builder.AddAttribute(35, "class", "label-text");
        builder.AddAttribute(36, CssScope);
        builder.AddContent(37, Content.Translate("Keyword", null));
        builder.CloseElement();
        builder.OpenComponent<InputText>(38);
        builder.AddAttribute(39, "class", "label-field-input");
        builder.AddAttribute(40, "type", "search");
        builder.AddAttribute(41, "id", "filters_Keyword");
        builder.AddAttribute(42, "name", "filters.Keyword");
        builder.AddAttribute(43, "data-test-ref", "KeywordFilter");
        builder.AddAttribute(44, "Value", Filters.Keyword);
        builder.AddAttribute(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Filters.Keyword = value));
        // InputText needs ValueExpression to identify the Keyword field within the EditContext,
        // and it throws when initialised without one.
        builder.AddAttribute(46, "ValueExpression", (Expression<Func<string>>)(() => Filters.Keyword));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<SearchFilterDateRange>(47);
        // The child shares Filters. When it reports a new instance through FiltersChanged, this
        // panel adopts that instance.
        builder.AddAttribute(48, "IsParliamentLocked", true);
        builder.AddAttribute(49, "HideDateRange", false);
        builder.AddAttribute(50, "Filters", Filters);
        builder.AddAttribute(51, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => Filters = value));
        builder.AddComponentReferenceCapture(52, value => _childDateRange = (SearchFilterDateRange)value);
        builder.CloseComponent();

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, CssScope);
        builder.OpenElement(55, "button");
        builder.AddAttribute(56, "type", "submit");
        builder.AddAttribute(57, "class", "form-btn btn btn-primary btn-sm");
        builder.AddAttribute(58, "data-test-ref", "IndexApplyFilter");
        builder.AddAttribute(59, CssScope);
        builder.AddContent(60, Content.Translate("Apply Filter", null));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void toggleMobileView()
    {
        isOpen = !isOpen;
    }

    /// <summary>
    /// The parent's OnApply handler, if any, finishes before the query string changes.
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
    /// Resets Filters and writes the defaults to the URL. OnApply is not raised.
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
            // Keyword, Parliament and Period take whatever GetQueryValue returns, with no
            // fallback. Document is split on commas, so "a,b" becomes ["a", "b"], and
            // DocumentTypes keeps its current value when the query value is null.
            Filters.Keyword = HistoryService.GetQueryValue("Keyword");
            Filters.DocumentTypes = HistoryService.GetQueryValue("Document")?.Split(",")?.ToList() ?? Filters.DocumentTypes;
            Filters.Parliament = HistoryService.GetQueryValue("Parliament");
            Filters.DatePeriod = HistoryService.GetQueryValue("Period");
            var to = HistoryService.GetQueryValue("To");
            // Dates must be in yyyy-MM-dd form, e.g. "2021-03-04"; any other text is ignored.
            if (DateTime.TryParseExact(to, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedTo))
            {
                Filters.DateTo = parsedTo;
            }
            var from = HistoryService.GetQueryValue("From");
            if (DateTime.TryParseExact(from, "yyyy-MM-dd", null, DateTimeStyles.None, out var parsedFrom))
            {
                Filters.DateFrom = parsedFrom;
            }
            // The values above are read after the first render, so show them now.
            StateHasChanged();
        }

        base.OnAfterRender(firstRender);
    }

    /// <summary>
    /// Each value is staged with SetQueryValue and applied only when ReplaceQueryString runs. Dates
    /// use the same yyyy-MM-dd format that OnAfterRender parses, and a null date passes null.
    /// DocumentTypes are joined with commas, so ["a", "b"] becomes "a,b".
    /// </summary>
    private async Task UpdateQueryParameters()
    {
        HistoryService.SetQueryValue("Keyword", Filters.Keyword);
        HistoryService.SetQueryValue("Parliament", Filters.Parliament);
        HistoryService.SetQueryValue("Period", Filters.DatePeriod);
        HistoryService.SetQueryValue("To", Filters.DateTo?.ToString("yyyy-MM-dd"));
        HistoryService.SetQueryValue("From", Filters.DateFrom?.ToString("yyyy-MM-dd"));
        HistoryService.SetQueryValue("Document", string.Join(",", Filters.DocumentTypes));
        await HistoryService.ReplaceQueryString();
    }

    /// <summary>
    /// Uses the first key of ParliamentDateRanges as the default parliament, and First throws if
    /// that collection is empty. Nothing happens if the date-range child has not yet been captured.
    /// </summary>
    private async Task SetDefaultParliamentToCurrentAsync()
    {
        string defaultParliamentValue = FilterLists.ParliamentDateRanges.First().Key;

        if (_childDateRange is not null)
        {
            await _childDateRange.HandleParliamentValueChange(defaultParliamentValue);
        }
    }
}
