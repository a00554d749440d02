/*
 * Draws search results as a striped table, with one SearchTableHeader per column and one row per
 * result holding a cell for each column. Sorting lives in the headers, which receive the current
 * Filters column and direction and the inherited OnSort callback, so a click goes straight up to
 * the parent page. One cell in every row links to the item, and the link in the top row is
 * captured into FirstResult for focusing.
 */
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.Search.Listing;

/// <summary>Renders search results as a table with sortable heads</summary>
public class SearchTable : SearchResultsBase
{
    /// <summary>Renders the table</summary>
    /// <param name="builder">The render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "table");
        builder.AddAttribute(1, "class", "table table-striped search-table");
        builder.OpenElement(2, "thead");
        builder.OpenElement(3, "tr");
        foreach (var column in Columns)
        {
            builder.OpenComponent<SearchTableHeader>(4);
            // Keyed by the language too, so the head redraws its translated label when it changes.
            builder.SetKey((Content.Language, column.Column));
            builder.AddAttribute(5, "Label", column.Label);
            builder.AddAttribute(6, "Column", (SearchColumn?)column.Column);
            builder.AddAttribute(7, "Selected", (SearchColumn?)Filters.Column);
            builder.AddAttribute(8, "Direction", Filters.Direction);
            builder.AddAttribute(9, "CanSort", column.Sortable);
            // OnSort is forwarded unchanged, so a header raises the parent's callback directly and
            // this table does nothing in between.
            builder.AddAttribute(10, "OnSort", OnSort);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "tbody");
        // Columns with no Title link their first cell, so every row opens its item.
        var linked = Columns.Any(c => c.Column == SearchColumn.Title) ? SearchColumn.Title : Columns.FirstOrDefault().Column;
        // first is cleared after the first linked cell, so only the top row's link reaches
        // FirstResult.
        var first = true;
        foreach (var item in Data.Results)
        {
            builder.OpenElement(12, "tr");
            foreach (var column in Columns)
            {
                builder.OpenElement(13, "td");
                // Exactly one cell per row holds the link. For example, with the columns
                // BillNumber and Stage and no Title, every BillNumber cell is linked.
                if (column.Column == linked)
                {
                    builder.OpenElement(14, "a");
                    builder.AddAttribute(15, "class", "theme-link");
                    builder.AddAttribute(16, "href", ItemLink(item));
                    if (first)
                    {
                        builder.AddElementReferenceCapture(17, value => FirstResult = value);
                        first = false;
                    }
                    builder.AddContent(18, CellText(item, column.Column));
                    builder.CloseElement();
                }
                else
                {
                    // Unlinked cells get CellText as plain text directly inside the td.
                    builder.AddContent(19, CellText(item, column.Column));
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
