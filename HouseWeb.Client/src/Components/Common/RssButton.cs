/*
 * Renders a link that opens the RSS feed of the given document set in a new tab, with a translated
 * label, and renders nothing when no set or the Empty set is given.
 */
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Common
{
    /// <summary>
    /// A link to the RSS feed of a document set on the parliament site. Nothing is rendered for no
    /// set or the Empty set.
    /// </summary>
    public class RssButton : ComponentBase
    {
        [Parameter] public DocumentSet? DocumentSet { get; set; }

        [Inject] private ILinkBuilder Links { get; set; }

        [Inject] private ILanguageStore Content { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (DocumentSet is null or Core.Domain.Models.DocumentSet.Empty)
                return;

            // The sequence numbers are fixed constants, so Blazor's diff matches elements across
            // renders.
            __builder.OpenElement(0, "a");
            __builder.AddAttribute(1, "class", "btn btn-link theme-link btn-icon");
            // The set's enum name becomes the path segment, and ConvertToFullUrl puts it on the
            // site base address with no language segment.
            __builder.AddAttribute(2, "href", Links.ConvertToFullUrl($"/rss/{DocumentSet}"));
            __builder.AddAttribute(3, "target", "_blank");
            __builder.AddAttribute(4, "data-test-ref", "RssButton");
            __builder.AddMarkupContent(5, "<ion-icon aria-hidden=\"true\" name=\"logo-rss\"></ion-icon>");
            __builder.OpenElement(6, "span");
            __builder.AddContent(7, Content.Translate("RSS"));
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
