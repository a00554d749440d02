/*
 * Renders the terminated-reason dropdown, fed by the filter store's BillTerminatedReasons list,
 * inside a block that is hidden when HideTerminatedReason is true. A chosen reason is written
 * straight into the shared Filters object's TerminatedReason, and FiltersChanged is not raised
 * here.
 */
namespace HouseWeb.Client.Components.Search.Filters;

using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Client.Components.Common;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;

public class SearchFilterBillTerminatedReason : ComponentBase
{
    [Inject] private IFilterStore FilterLists { get; set; }

    [Inject] private ILanguageStore Content { get; set; }
    [Inject] private IHistoryService HistoryService { get; set; }

    [Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();

    [Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }

    [Parameter] public string TerminatedReason { get; set; } = String.Empty;

    [Parameter] public bool HideTerminatedReason { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-3");
        // With a bool value, Blazor writes the hidden attribute when the value is true and omits
        // it when false. The block stays in the markup either way, and only its visibility
        // changes.
        builder.AddAttribute(2, "hidden", HideTerminatedReason);
        builder.OpenElement(3, "label");
        builder.AddAttribute(4, "class", "form-control label-field");
        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", "label-text");
        builder.AddContent(7, Content.Translate("Reason", null));
        builder.CloseElement();
        builder.OpenComponent<FormDropDown>(8);
        builder.AddAttribute(9, "DropDownValues", FilterLists.BillTerminatedReasons);
        builder.AddAttribute(10, "Value", Filters.TerminatedReason);
        // Filters is the instance the parent passed, so this assignment is visible to the parent
        // without any callback.
        builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Filters.TerminatedReason = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
