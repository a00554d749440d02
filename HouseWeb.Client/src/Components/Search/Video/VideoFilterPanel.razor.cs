/*
 * Renders the video search filter form and keeps its values in step with the page address. The
 * form is bound to the shared Filters object: the keyword box writes into it directly, and the
 * subject, people and bill stage child components get the same object. After the first render the
 * four filter values are read from the query string. With none present the filters are reset and
 * written back; otherwise the parent is told to search with what was read. A valid submit tells
 * the parent through OnApply with true, then writes the values back under the same four keys used
 * when reading.
 */
using Blazored.FluentValidation;
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Helpers;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;

namespace HouseWeb.Client.Components.Search.Video;

public class VideoFilterPanel : ComponentBase
{
    
    [Parameter]
    public SearchFilters Filters { get; set; } = new();

    [Parameter]
    public EventCallback<SearchFilters> FiltersChanged { get; set; }

    [Parameter]
    public EventCallback<bool> OnApply { get; set; }

    [Inject]
    private IHistoryService HistoryService { get; set; } = default!;

    [Inject]
    private IFilterStore FilterLists { get; set; } = default!;

    [Inject]
    private ILanguageStore Content { get; set; } = default!;

    private SearchFilterDateRange? _childDateRange;
    private SearchFilterSubject? _searchFilterSubject;

    /// <summary>
    /// Only shifts a CSS class. False, the starting value, hides the filter body, and each click of
    /// the toggle button flips it.
    /// </summary>
    private bool isOpen = false;
    private void toggleMobileView()
    {
        isOpen = !isOpen;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers here and in BuildFormContent are fixed literals so the renderer can
        // match frames between renders. Each fragment counts from zero on its own.
        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "Model", Filters);
        builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleApply));
        // The edit context is ignored and the method group becomes the form's body, so
        // BuildFormContent runs again whenever the form renders.
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // Checks the Filters model with FluentValidation, so OnValidSubmit, and with it
        // HandleApply, fires only when those rules pass.
        builder.OpenComponent<FluentValidationValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "form-block form-block-side form-block-filter");

        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "type", "button");
        builder.AddAttribute(5, "class", "btn btn-link theme-link btn-icon toggle-button");
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, toggleMobileView));
        builder.AddMarkupContent(7, "<ion-icon aria-hidden=\"true\" class=\"toggle-button-icon\" name=\"options-outline\"></ion-icon>");
        builder.OpenElement(8, "span");
        builder.AddContent(9, Content["searchFilterTitle"]);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "h2 filter-title");
        builder.AddContent(12, Content["searchFilterTitle"]);
        builder.CloseElement();

        builder.OpenElement(13, "div");
        // With isOpen false the block gets hide-filter. One click on the toggle button sets it
        // true and the class becomes empty.
        builder.AddAttribute(14, "class", isOpen ? "" : "hide-filter");

        builder.OpenElement(15, "p");
        builder.AddAttribute(16, "class", "mb-3");
        builder.AddContent(17, Content["searchFilterHelp"]);
        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "mb-3");
        builder.OpenElement(20, "label");
        builder.AddAttribute(21, "class", "form-control label-field");
        builder.OpenElement(22, "span");
        builder.AddAttribute(23, "class", "label-text");
        builder.AddContent(24, Content.Translate("Keyword", null));
        builder.CloseElement();
        builder.OpenComponent<InputText>(25);
        builder.AddAttribute(26, "class", "label-field-input");
        builder.AddAttribute(27, "type", "search");
        builder.AddAttribute(28, "id", "filters_Keyword");
        builder.AddAttribute(29, "name", "filters.Keyword");
        builder.AddAttribute(30, "data-test-ref", "KeywordFilter");
        builder.AddAttribute(31, "Value", Filters.Keyword);
        builder.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Filters.Keyword = value));
        // ValueExpression tells InputText which field it edits, so validation messages attach to
        // Keyword. InputText requires it alongside Value and ValueChanged.
        builder.AddAttribute(33, "ValueExpression", (Expression<Func<string>>)(() => Filters.Keyword));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<SearchFilterSubject>(34);
        builder.AddAttribute(35, "Filters", Filters);
        // A change raised by the subject component replaces the panel's own Filters reference;
        // people and bill stage use the same pattern.
        builder.AddAttribute(36, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => Filters = value));
        // Kept so Update can forward a refresh to the subject component.
        builder.AddComponentReferenceCapture(37, component => _searchFilterSubject = (SearchFilterSubject)component);
        builder.CloseComponent();

        builder.OpenComponent<SearchFilterPeople>(38);
        builder.AddAttribute(39, "Filters", Filters);
        builder.AddAttribute(40, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => Filters = value));
        builder.CloseComponent();

        builder.OpenComponent<SearchFilterBillStage>(41);
        builder.AddAttribute(42, "Filters", Filters);
        builder.AddAttribute(43, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => Filters = value));
        builder.CloseComponent();

        builder.OpenElement(44, "div");
        builder.OpenElement(45, "button");
        builder.AddAttribute(46, "type", "submit");
        builder.AddAttribute(47, "class", "form-btn btn btn-primary btn-sm");
        builder.AddAttribute(48, "data-test-ref", "IndexApplyFilter");
        builder.AddContent(49, Content.Translate("Apply Filter", null));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Resets the fields and rewrites the query string but does not notify the parent.
    /// VideoSearch.HandleClear runs its own search afterwards.
    /// </summary>
    public async Task ClearFilters()
    {
        Filters.SetFieldsToDefault();
        await UpdateQueryParameters();
    }

    /// <summary>
    /// The filters are reset and the address rewritten before the parent is told to search, so that
    /// search sees the defaults. VideoSearch takes the false flag as "do not scroll".
    /// </summary>
    public async Task DefaultAndUpdate()
    {
        await ClearFilters();
        if (OnApply.HasDelegate)
        {
            await OnApply.InvokeAsync(false);
        }
        StateHasChanged();
    }

    /// <summary>
    /// Called by VideoSearch after it rebuilds the filter lists, so the panel and the subject
    /// component redraw with the new options.
    /// </summary>
    public void Update()
    {
        StateHasChanged();
        if(_searchFilterSubject != null)
        {
            _searchFilterSubject.Update();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The address is read only after the first render. The bill stage is stored under the key
        // Stage, matching UpdateQueryParameters.
        if (firstRender)
        {
            Filters.Keyword = HistoryService.GetQueryValue("Keyword");
            Filters.Subject = HistoryService.GetQueryValue("Subject");
            Filters.Person = HistoryService.GetQueryValue("Person");
            Filters.BillStage = HistoryService.GetQueryValue("Stage");

            // All four missing means the address carries no filter state, so defaults are applied
            // and written back. Otherwise the parent searches with the values just read, again
            // passing false.
            if (Filters.Keyword == null && Filters.Subject == null && Filters.Person == null && Filters.BillStage == null)
            {
                await DefaultAndUpdate();
            }
            else if (OnApply.HasDelegate)
            {
                await OnApply.InvokeAsync(false);
            }
        }
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Runs only after validation succeeds. The parent is told first, with true, and then the
    /// address is updated.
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
    /// Sets all four values first and then commits the query string in a single call.
    /// </summary>
    private async Task UpdateQueryParameters()
    {
        HistoryService.SetQueryValue("Keyword", Filters.Keyword);
        HistoryService.SetQueryValue("Subject", Filters.Subject);
        HistoryService.SetQueryValue("Person", Filters.Person);
        HistoryService.SetQueryValue("Stage", Filters.BillStage);
        await HistoryService.ReplaceQueryString();
    }

}
