/*
 * Renders a checkbox list with one box per (label, value) pair and keeps the checked set in the
 * Values list supplied by the parent, capped at MaxSelected. During rendering, CheckboxChecked and
 * CheckboxDisabled give each box its state. A change on any box runs ToggleBox, which edits that
 * same Values list in place and hands the instance back through ValuesChanged.
 */
using Microsoft.AspNetCore.Components;
using System.Linq.Expressions;

namespace HouseWeb.Client.Components.Common
{
    public class FormMultiSelect : ComponentBase
    {
        [Parameter] public EventCallback<IList<string>> ValuesChanged { get; set; }
        [Parameter] public IList<(string label, string value)> MultiSelectValues { get; set; } = new List<(string label, string value)>();
        [Parameter] public IList<string> Values { get; set; } = new List<string>();

        [Parameter] public int MaxSelected { get; set; } = 5;

        /// <summary>
        /// With MaxSelected 5 and five values checked, any unchecked item returns true and is
        /// disabled, while the checked ones stay enabled so they can still be cleared.
        /// </summary>
        private bool CheckboxDisabled(string item)
        {
            return Values.Count() >= MaxSelected && !Values.Contains(item);
        }

        private bool CheckboxChecked(string item)
        {
            return Values.Contains(item);
        }

        /// <summary>
        /// Removes a checked item, or adds an unchecked one only while below the cap. ValuesChanged
        /// is raised afterwards even when nothing changed, such as an add attempted at the cap.
        /// </summary>
        private async Task ToggleBox(string item)
        {
            if (Values.Contains(item))
                Values.Remove(item);
            else if (Values.Count() < MaxSelected)
                Values.Add(item);

            await ValuesChanged.InvokeAsync(Values);
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "ul");
            __builder.AddAttribute(1, "class", "list-unstyled my-0");
            foreach (var item in MultiSelectValues)
            {
                __builder.OpenElement(2, "li");
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "form-check");
                __builder.OpenElement(5, "input");
                __builder.AddAttribute(6, "class", "form-check-input");
                __builder.AddAttribute(7, "checked", CheckboxChecked(item.value));
                __builder.AddAttribute(8, "type", "checkbox");
                __builder.AddAttribute(9, "disabled", CheckboxDisabled(item.value));
                __builder.AddAttribute(10, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, _ => ToggleBox(item.value)));
                // The id joins the item value with this instance's hash code, so two instances
                // showing the same values are less likely to share ids. The label's for attribute
                // builds the same string to link to this box.
                __builder.AddAttribute(11, "id", $"{item.value}_{this.GetHashCode()}");
                __builder.CloseElement();
                __builder.AddMarkupContent(12, "\n                ");
                __builder.OpenElement(13, "label");
                __builder.AddAttribute(14, "class", "form-check-label w-100");
                __builder.AddAttribute(15, "for", $"{item.value}_{this.GetHashCode()}");
                // The label text "Members'" is shown as "Member's"; every other label is shown
                // unchanged.
                __builder.AddContent(16, item.label == "Members'" ? "Member's" : item.label);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
