/*
 * Supplies the details view with a document and the injected language store for its text.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

public partial class ViewDetails : ComponentBase
{
    [Parameter] public Document? Document { get; set; }

    [Inject] private ILanguageStore Content { get; set; } = default!;
}
