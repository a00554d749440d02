/*
 * Shows one form field's validation messages from the cascaded EditContext, passing each through
 * the language store's Translate and placing it in a "validation-message" div. The field is fixed
 * once from the For expression at initialization. The component subscribes to validation-state
 * changes so it re-renders whenever validation runs, and unsubscribes on dispose.
 */
using System;
using System.Linq.Expressions;

using HouseWeb.Client.Content;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components;

public class MultilingualValidationMessage<TValue> : ComponentBase, IDisposable {
  [Inject]
  private ILanguageStore Content { get; set; }

  [CascadingParameter]
  private EditContext EditContext { get; set; }

  [Parameter]
  public Expression<Func<TValue>> For { get; set; }

  private FieldIdentifier _fieldIdentifier;

  protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    // Without a cascaded EditContext the loop renders nothing.
    foreach (string message in EditContext?.GetValidationMessages(_fieldIdentifier) ?? Array.Empty<string>()) {
      __builder.OpenElement(0, "div");
      __builder.AddAttribute(1, "class", "validation-message");
      __builder.AddContent(2, Content.Translate(message));
      __builder.CloseElement();
    }
  }

  protected override void OnInitialized() {
    if (For is not null) {
      // If For is null, _fieldIdentifier keeps its default value.
      _fieldIdentifier = FieldIdentifier.Create(For);
    }

    if (EditContext is not null) {
      EditContext.OnValidationStateChanged += HandleValidationStateChanged;
    }
  }

  private void HandleValidationStateChanged(object o, ValidationStateChangedEventArgs args) {
    StateHasChanged();
  }

  public void Dispose() {
    if (EditContext is not null) {
      // Removing the handler stops the EditContext from keeping and calling this disposed
      // component.
      EditContext.OnValidationStateChanged -= HandleValidationStateChanged;
    }
  }
}
