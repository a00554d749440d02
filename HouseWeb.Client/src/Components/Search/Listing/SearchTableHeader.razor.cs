/*
 * Renders one column header of a results table. When CanSort is true, the header is a focusable
 * button that reports a new column and direction through OnSort; otherwise it is a plain header
 * that is skipped when tabbing. The header compares its Column with the parent's Selected column
 * to decide the aria-sort value, which caret icon to show and which direction to send.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace HouseWeb.Client.Components.Search.Listing;

/// <summary>Renders a table head that supports sorting</summary>
public class SearchTableHeader : ComponentBase
{
    /// <summary>The currently selected column</summary>
    [Parameter] public SearchColumn? Selected { get; set; }

    /// <summary>The label to display on the table head</summary>
    [Parameter] public string? Label { get; set; }

    /// <summary>The column design this table header displays data for, set to null to disable sorting</summary>
    [Parameter] public SearchColumn? Column { get; set; }

    /// <summary>The direction to display</summary>
    [Parameter] public SearchDirection Direction { get; set; }

    /// <summary>Event fired when the user chooses to sort based on this column</summary>
    [Parameter] public EventCallback<(SearchColumn Column, SearchDirection Direction)> OnSort { get; set; }

    /// <summary>Indicates if the user can sort based on this column</summary>
    [Parameter] public bool CanSort { get; set; } = true;

    /// <summary>Renders the table head</summary>
    /// <param name="builder">The render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // CanSort alone picks the layout. A null Column still gets the sortable markup, but
        // HandleSort then returns without raising OnSort.
        if (CanSort)
        {
            builder.OpenElement(0, "th");
            builder.AddAttribute(1, "class", "table-header");
            builder.AddAttribute(2, "scope", "col");
            // Blazor omits an attribute whose value is null, so only the selected column carries
            // aria-sort.
            builder.AddAttribute(3, "aria-sort",
                Column == Selected
                    ? Direction == SearchDirection.Asc ? "ascending" : "descending"
                    : null);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex align-items-center");
            // Both a mouse click and a key press go to the same HandleSort, so keyboard users can
            // sort from the focused header.
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleSort));
            builder.AddAttribute(7, "onkeypress", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleSort));
            builder.AddAttribute(8, "tabindex", "0");
            builder.AddAttribute(9, "role", "button");

            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "sort-text");
            builder.AddContent(12, Content.Translate(Label ?? string.Empty, null));
            builder.CloseElement();

            // Unselected columns show both carets stacked to signal they can be sorted; the
            // selected column shows a single caret for its current direction.
            if (Column == Selected)
            {
                builder.OpenElement(13, "ion-icon");
                builder.AddAttribute(14, "aria-hidden", "true");
                builder.AddAttribute(15, "name", Direction == SearchDirection.Asc ? "caret-up-outline" : "caret-down-outline");
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(16,
                    "<span class=\"sort-default\"><ion-icon aria-hidden=\"true\" name=\"caret-up-outline\" class=\"sort-icon\"></ion-icon>\n" +
                    "<ion-icon aria-hidden=\"true\" name=\"caret-down-outline\"></ion-icon></span>");
            }

            builder.CloseElement();
            builder.CloseElement();
            // Returning here keeps the non-sortable markup below from also being emitted. Its
            // sequence numbers start at 17, so the two branches never share numbers.
            return;
        }

        builder.OpenElement(17, "th");
        builder.AddAttribute(18, "class", "table-header no-hover");
        builder.AddAttribute(19, "scope", "col");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "d-flex align-items-center");
        // A tabindex of -1 keeps this header out of the tab order.
        builder.AddAttribute(22, "tabindex", "-1");

        builder.OpenElement(23, "span");
        builder.AddAttribute(24, "class", "sort-text");
        builder.AddContent(25, Content.Translate(Label ?? string.Empty, null));
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task HandleSort()
    {
        // With no column there is nothing to sort by, so OnSort is never raised.
        if (!Column.HasValue)
        {
            return;
        }

        // For example, if Selected is Date and Direction is Asc, clicking Date sends Desc, while
        // clicking Title sends Asc.
        Direction = Column == Selected
                        ? Direction == SearchDirection.Asc
                              ? SearchDirection.Desc
                              : SearchDirection.Asc
                        : SearchDirection.Asc;

        // OnSort is raised only when the parent has bound a handler.
        if (OnSort.HasDelegate)
        {
            await OnSort.InvokeAsync((Column.Value, Direction));
        }
    }

    /// <summary>ILanguageStore</summary>
    [Inject]
    private ILanguageStore Content { get; set; } = default!;
}
