/*
 * Draws search results as a stacked list for narrow screens, using the Columns, Data, Filters,
 * Content, ItemLink, CellText, OnSort and FirstResult members inherited from SearchResultsBase.
 * Above the list, when any column is sortable, a select offers every sortable column in both
 * directions. A pick is parsed back into a column and a direction and sent to OnSort, and the
 * parent runs the new search. Each result shows its title as a link, then one labelled line for
 * every other column.
 */
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.Search.Listing;

/// <summary>Renders search results as a list for small screens, with a sort choice</summary>
public class SearchList : SearchResultsBase
{
    /// <summary>Renders the sort choice and the list</summary>
    /// <param name="builder">The render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With no sortable column the select and its label are left out and only the list is
        // drawn.
        var sortable = Columns.Where(c => c.Sortable).ToList();
        if (sortable.Any())
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "form-control label-field mb-3");
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "label-text");
            builder.AddContent(4, Content.Translate("Sort by"));
            builder.CloseElement();
            builder.OpenElement(5, "select");
            builder.AddAttribute(6, "class", "form-control form-select");
            // Option values use the enum names joined by a colon, such as "Title:Asc", and the
            // select's value is built the same way so that the current sort shows as chosen.
            builder.AddAttribute(7, "value", $"{Filters.Column}:{Filters.Direction}");
            builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleSort));
            foreach (var column in sortable)
            {
                foreach (var direction in new[] { SearchDirection.Asc, SearchDirection.Desc })
                {
                    builder.OpenElement(9, "option");
                    builder.AddAttribute(10, "value", $"{column.Column}:{direction}");
                    // Two sortable columns give four options; at most one of them is selected, and
                    // none is when Filters.Column is not among the sortable columns.
                    builder.AddAttribute(11, "selected", column.Column == Filters.Column && direction == Filters.Direction);
                    builder.AddContent(12, $"{Content.Translate(column.Label)} ({Content.Translate(direction == SearchDirection.Asc ? "ascending" : "descending")})");
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(13, "ul");
        builder.AddAttribute(14, "class", "list-unstyled search-list");
        // Only the first result's link is captured into FirstResult so focus can move to the top
        // of fresh results; an empty result set captures nothing and leaves FirstResult unchanged.
        var first = true;
        foreach (var item in Data.Results)
        {
            builder.OpenElement(15, "li");
            builder.AddAttribute(16, "class", "border-bottom py-2");
            builder.OpenElement(17, "a");
            builder.AddAttribute(18, "class", "theme-link fw-bold");
            builder.AddAttribute(19, "href", ItemLink(item));
            if (first)
            {
                builder.AddElementReferenceCapture(20, value => FirstResult = value);
                first = false;
            }
            builder.AddContent(21, item.Title);
            builder.CloseElement();
            // Title is left out here because it is already the link text; every other column,
            // sortable or not, becomes its own labelled line.
            foreach (var column in Columns.Where(c => c.Column != SearchColumn.Title))
            {
                builder.OpenElement(22, "div");
                builder.OpenElement(23, "small");
                builder.AddAttribute(24, "class", "text-muted");
                builder.AddContent(25, Content.Translate(column.Label) + ": ");
                builder.CloseElement();
                builder.AddContent(26, CellText(item, column.Column));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>The chosen option is "Column:Direction"</summary>
    private async Task HandleSort(ChangeEventArgs args)
    {
        // A value that is null, does not split into exactly two parts, or names an unknown column
        // or direction is ignored, and OnSort is not called.
        var parts = (args.Value?.ToString() ?? string.Empty).Split(':');
        if (parts.Length == 2 && Enum.TryParse<SearchColumn>(parts[0], out var column) && Enum.TryParse<SearchDirection>(parts[1], out var direction))
        {
            await OnSort.InvokeAsync((column, direction));
        }
    }
}
