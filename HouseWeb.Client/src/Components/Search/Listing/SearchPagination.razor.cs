using HouseWeb.Client.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace HouseWeb.Client.Components.Search.Listing;

/// <summary>Page links for search results, with an optional view all button</summary>
public class SearchPagination : ComponentBase
{
    /// <summary>The current page, counting from one</summary>
    [Parameter] public int Page { get; set; } = 1;

    /// <summary>The number of results on a page</summary>
    [Parameter] public int PageSize { get; set; } = 10;

    /// <summary>The number of results over all pages</summary>
    [Parameter] public int TotalResults { get; set; }

    /// <summary>Event fired with the page the user chooses</summary>
    [Parameter] public EventCallback<int> OnPage { get; set; }

    /// <summary>Indicates if the view all button should be shown; unset, it is shown when OnViewAll is handed</summary>
    [Parameter] public bool? ShowViewAll { get; set; }

    /// <summary>Event fired when the user chooses to view all results</summary>
    [Parameter] public EventCallback OnViewAll { get; set; }

    [Inject] private ILanguageStore Content { get; set; } = default!;

    /// <summary>A page size below one counts as one page holding every result</summary>
    private int PageCount => PageSize < 1 ? 1 : (TotalResults + PageSize - 1) / PageSize;

    /// <summary>Renders the page links, two either side of the current page</summary>
    /// <param name="builder">The render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, "class", "d-flex align-items-center gap-3 my-3");
        builder.AddAttribute(2, "aria-label", Content.Translate("Pagination"));
        if (PageCount > 1)
        {
            builder.OpenElement(3, "ul");
            builder.AddAttribute(4, "class", "pagination mb-0");
            RenderPageLink(builder, 5, Page - 1, Content.Translate("Previous"), Page <= 1);
            for (var page = Math.Max(1, Page - 2); page <= Math.Min(PageCount, Page + 2); page++)
            {
                RenderPageLink(builder, 6, page, page.ToString(), page == Page);
            }
            RenderPageLink(builder, 7, Page + 1, Content.Translate("Next"), Page >= PageCount);
            builder.CloseElement();
        }
        if ((ShowViewAll ?? OnViewAll.HasDelegate) && TotalResults > PageSize)
        {
            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "type", "button");
            builder.AddAttribute(10, "class", "btn btn-link theme-link");
            builder.AddAttribute(11, "data-test-ref", "ViewAll");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnViewAll.InvokeAsync()));
            builder.AddContent(13, Content.Translate("View all"));
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderPageLink(RenderTreeBuilder builder, int sequence, int page, string label, bool disabled)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", "page-item" + (page == Page ? " active" : disabled ? " disabled" : ""));
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "type", "button");
        builder.AddAttribute(4, "class", "page-link");
        builder.AddAttribute(5, "disabled", disabled);
        builder.AddAttribute(6, "aria-current", page == Page ? "page" : null);
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnPage.InvokeAsync(page)));
        builder.AddContent(8, label);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
