using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

/// <summary>
/// The reference details of a document: its bill number, shoulder number and status, each only
/// when it has one.
/// </summary>
public partial class ViewMetadata : ComponentBase
{
    [Parameter] public Document? Report { get; set; }

    [Inject] private ILanguageStore Content { get; set; } = default!;

    private IEnumerable<string> Parts()
    {
        if (!string.IsNullOrEmpty(Report?.BillNumber)) yield return $"{Content.Translate("Bill no.")} {Report.BillNumber}";
        if (!string.IsNullOrEmpty(Report?.ShoulderNumber)) yield return $"{Content.Translate("Shoulder no.")} {Report.ShoulderNumber}";
        if (!string.IsNullOrEmpty(Report?.Status)) yield return Content.Translate(Report.Status);
    }
}
