/*
 * Renders one external link button with a bell icon and a translated label that opens Url in a new
 * tab; the output is empty when Url is null or empty.
 */
using HouseWeb.Client.Content;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Common
{
    /// <summary>
    /// A link to sign up for alerts at Url. Nothing is rendered without a Url.
    /// </summary>
    public class NotificationButton : ComponentBase
    {
        [Parameter] public string Url { get; set; }

        [Inject] private ILanguageStore Content { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (string.IsNullOrEmpty(Url))
                return;

            __builder.OpenElement(0, "a");
            __builder.AddAttribute(1, "class", "btn btn-link theme-link btn-icon");
            __builder.AddAttribute(2, "href", Url);
            __builder.AddAttribute(3, "target", "_blank");
            // Tests find the button through this fixed attribute, which does not change with the
            // translated text.
            __builder.AddAttribute(4, "data-test-ref", "NotificationButton");
            // The icon is hidden from screen readers, so the translated span text alone names the
            // link.
            __builder.AddMarkupContent(5, "<ion-icon aria-hidden=\"true\" name=\"notifications-outline\"></ion-icon>");
            __builder.OpenElement(6, "span");
            __builder.AddContent(7, Content.Translate("Get alerts"));
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
