/*
 * Code-behind that only supplies its markup with the Document to show and the injected language
 * store.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain;
using HouseWeb.Core.Domain.Models;

using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

/// <summary>
///   Displays the contents of a document, and includes a sidebar
///   navigation.
/// </summary>
public partial class ViewContent {
  [Parameter]
  public Document Document { get; set; }

  [Inject]
  private ILanguageStore Content { get; set; }
}
