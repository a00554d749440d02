/*
 * Wraps a string InputSelect as a dropdown with two-way binding. The parent supplies Value and
 * ValueChanged, and each (label, value) pair in DropDownValues becomes one option. A selection in
 * the inner select is not stored here: it passes through BoundValue back to the parent's
 * ValueChanged callback.
 */
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Common
{
    public class FormDropDown : ComponentBase
    {
        [Parameter] public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public List<(string label, string value)> DropDownValues { get; set; } = new ();

        [Parameter]
        public string Value { get; set; } = string.Empty;

        /// <summary>
        /// Reads come straight from the Value parameter. Writes raise ValueChanged without awaiting
        /// it, so the shown selection changes only when the parent renders this component again
        /// with a new Value.
        /// </summary>
        private string BoundValue
        {
            get => Value;
            set => ValueChanged.InvokeAsync(value);
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputSelect<string>>(0);
            __builder.AddAttribute(1, "class", "form-control form-select form-select-custom");
            __builder.AddAttribute(2, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BoundValue));
            // When the inner select changes, its new value is assigned to BoundValue, which
            // forwards it to the parent.
            __builder.AddAttribute(3, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => BoundValue = __value, BoundValue))));
            // InputSelect needs ValueExpression to name the bound field for its cascading
            // EditContext, so this component has to sit inside an EditForm or other EditContext
            // provider.
            __builder.AddAttribute(4, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => BoundValue));
            __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Options keep list order, with label as the visible text and value as the
                // selected string. An empty list renders a select with no options.
                foreach ((string label, string value) in DropDownValues)
                {
                    __builder2.OpenElement(6, "option");
                    __builder2.AddAttribute(7, "value", value);
                    __builder2.AddContent(8, label);
                    __builder2.CloseElement();
                }
            }
                                        ));
            __builder.CloseComponent();
        }
    }
}
