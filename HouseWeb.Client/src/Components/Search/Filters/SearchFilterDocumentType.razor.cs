/*
 * Renders a fieldset with a translated legend and a FormMultiSelect whose options come from Values
 * and whose ticked set is Filters.DocumentTypes. When the multi-select reports a new set, the
 * handler writes it into the same SearchFilters instance and passes that instance to
 * FiltersChanged.
 */
namespace HouseWeb.Client.Components.Search.Filters;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Client.Components.Common;
using HouseWeb.Client.Content;
using System.Collections.Generic;

/// <summary>
/// Document type checkboxes; the ticked values are kept in Filters.DocumentTypes.
/// </summary>
public class SearchFilterDocumentType : ComponentBase
{
    [Inject] private ILanguageStore Content { get; set; }

    [Parameter] public IList<(string Label, string Value)> Values { get; set; } = new List<(string, string)>();

    [Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();

    [Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "fieldset");
        builder.AddAttribute(1, "class", "mb-3");
        builder.OpenElement(2, "legend");
        builder.AddAttribute(3, "class", "label-text");
        builder.AddContent(4, Content.Translate("Document type", null));
        builder.CloseElement();
        builder.OpenComponent<FormMultiSelect>(5);
        builder.AddAttribute(6, "MultiSelectValues", Values);
        builder.AddAttribute(7, "Values", Filters.DocumentTypes);
        builder.AddAttribute(8, "ValuesChanged", EventCallback.Factory.Create<IList<string>>(this, HandleValuesChanged));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private async Task HandleValuesChanged(IList<string> values)
    {
        // The list is stored as received, and Filters is changed in place, so the object the
        // parent passed in already holds the new types before the callback runs.
        Filters.DocumentTypes = values;
        await FiltersChanged.InvokeAsync(Filters);
    }
}
