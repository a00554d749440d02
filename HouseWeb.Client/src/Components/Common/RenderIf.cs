/*
 * Renders its ChildContent only while If is true; when false nothing is rendered and the fragment
 * is never invoked.
 */
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Common
{
    public class RenderIf : ComponentBase
    {
        [Parameter] public bool If { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (If)
                __builder.AddContent(0, ChildContent);
        }
    }
}
