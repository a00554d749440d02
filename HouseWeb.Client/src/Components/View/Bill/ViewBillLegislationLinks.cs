/*
 * Renders up to two outline buttons that open in a new tab, one for the bill and one for its
 * supplementary order papers. Each button is skipped when its URL is null or empty, and both are
 * skipped when Bill is null.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View.Bill
{
    /// <summary>
    /// Links to the bill and its supplementary order papers on the legislation site, each only
    /// when the bill has its address.
    /// </summary>
    public class ViewBillLegislationLinks : ComponentBase
    {
        [Parameter] public Document? Bill { get; set; }

        [Inject] private ILanguageStore Content { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderLink(builder, 0, Bill?.BillLegislationUrl, "View the bill on the legislation website");
            RenderLink(builder, 1, Bill?.SopLegislationUrl, "View supplementary order papers on the legislation website");
        }

        private void RenderLink(RenderTreeBuilder builder, int sequence, string? url, string label)
        {
            if (string.IsNullOrEmpty(url))
                return;

            // Each link sits in a region opened with its own sequence, 0 or 1, so the inner
            // numbers 0 to 4 shared by both calls stay distinct and the renderer can tell the two
            // links apart when one of them is absent.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "class", "btn btn-outline-primary btn-sm me-2 mb-2");
            builder.AddAttribute(2, "href", url);
            builder.AddAttribute(3, "target", "_blank");
            builder.AddContent(4, Content.Translate(label));
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
