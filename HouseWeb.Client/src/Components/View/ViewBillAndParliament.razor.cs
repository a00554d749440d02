/*
 * Code-behind giving its markup a Document parameter, the injected language store and a Members
 * list drawn from that document.
 */
using System.Collections.Generic;
using System.Linq;

using HouseWeb.Client.Content;
using HouseWeb.Core.Domain;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;

using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

/// <summary>
///   Displays parts of the metadata for documents from the database.
/// </summary>
public partial class ViewBillAndParliament {
  [Parameter]
  public Document Document { get; set; }

  [Inject]
  private ILanguageStore Content { get; set; }

  /// <summary>
  ///   The list of Members to display.
  /// </summary>
  private IList<Member> Members() {
    // A null Document yields an empty list rather than null, so the markup can loop without
    // checks; a new list is built on every call.
    return Document?.Members.ToList() ?? new List<Member>();
  }
}
