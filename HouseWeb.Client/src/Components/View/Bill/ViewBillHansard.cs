/*
 * Renders only a fixed level-3 heading naming the Hansard component; it takes no parameters or
 * data.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View.Bill
{
    public class ViewBillHansard : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>ViewBillHansard</h3>");
        }
    }
}
