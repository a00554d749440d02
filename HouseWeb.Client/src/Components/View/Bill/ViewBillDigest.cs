/*
 * Renders only a fixed level-3 heading naming the digest component; it takes no parameters or
 * data.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View.Bill
{
    public class ViewBillDigest : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>ViewBillDigest</h3>");
        }
    }
}
