using System.Text.RegularExpressions;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

/// <summary>
/// A tag naming a document's type, e.g. "Oral Question"; a bill with a type name shows it, e.g.
/// "Government Bill". Nothing shows for a null type.
/// </summary>
public partial class ViewTypeTag : ComponentBase
{
    [Parameter] public DocumentType? Type { get; set; }

    [Parameter] public string? BillTypeName { get; set; }

    /// <summary>
    /// Attributes such as hidden that are passed on to the tag.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)] public IDictionary<string, object>? AdditionalAttributes { get; set; }

    [Inject] private ILanguageStore Content { get; set; } = default!;

    private string Label => Type == DocumentType.Bill && !string.IsNullOrEmpty(BillTypeName)
        ? $"{BillTypeName} Bill"
        : Regex.Replace($"{Type}", "([a-z])([A-Z])", "$1 $2");
}
