/*
 * Renders a nav holding an ordered list of at most two breadcrumb items, each added only when its
 * Show flag is true, so with both flags false the output is an empty list inside the nav. The
 * homepage item uses HomepageLink exactly as given, while the current-page item builds its href by
 * putting a slash in front of CurrentPagePath.
 */
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Common
{
    /// <summary>
    /// A breadcrumb trail: the homepage link, then the current page's link at CurrentPagePath
    /// within this site. Each part shows only when asked for.
    /// </summary>
    public class Breadcrumbs : ComponentBase
    {
        [Parameter] public bool ShowHomepageLink { get; set; }
        [Parameter] public string HomepageTitle { get; set; } = string.Empty;
        [Parameter] public string HomepageLink { get; set; } = string.Empty;
        [Parameter] public bool ShowCurrentPageLink { get; set; }
        [Parameter] public string CurrentPageTitle { get; set; } = string.Empty;
        [Parameter] public string CurrentPagePath { get; set; } = string.Empty;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Sequence numbers belong to positions in this code, not to rendered items, so the
            // renderer can match the current-page item between renders even when the homepage item
            // is skipped.
            __builder.OpenElement(0, "nav");
            __builder.AddAttribute(1, "aria-label", "breadcrumb");
            __builder.OpenElement(2, "ol");
            __builder.AddAttribute(3, "class", "breadcrumb mb-2");
            if (ShowHomepageLink)
            {
                __builder.OpenElement(4, "li");
                __builder.AddAttribute(5, "class", "breadcrumb-item");
                __builder.OpenElement(6, "a");
                __builder.AddAttribute(7, "href", HomepageLink);
                __builder.AddContent(8, HomepageTitle);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            if (ShowCurrentPageLink)
            {
                __builder.OpenElement(9, "li");
                __builder.AddAttribute(10, "class", "breadcrumb-item");
                __builder.OpenElement(11, "a");
                // CurrentPagePath is taken without a leading slash: "bills/123" gives "/bills/123"
                // and an empty path gives "/", while a path that already starts with a slash would
                // end up with two.
                __builder.AddAttribute(12, "href", "/" + CurrentPagePath);
                __builder.AddContent(13, CurrentPageTitle);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
