/*
 * Links a document to a target item and keeps the target type as raw text. The enum and spaced
 * display name are derived the same way Document derives its own, and both are left out of JSON.
 */
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace HouseWeb.Core.Domain.Models;

public class DocumentAssociation
{
    public Guid? ItemId { get; set; }
    public Guid? TargetDocumentId { get; set; }
    public string? TargetDocumentType { get; set; }
    public string? ItemDisplayName { get; set; }
    public Uri? ItemUrl { get; set; }
    public string? ItemData { get; set; }

    [JsonIgnore]
    public DocumentType? TargetDocumentTypeEnum
    {
        get
        {
            // Matching is case-insensitive; a null or unrecognised type yields null.
            if (Enum.TryParse<DocumentType>(TargetDocumentType, ignoreCase: true, out var value))
            {
                return value;
            }
            return null;
        }

    }

    [JsonIgnore]
    public string TargetDocumentTypeName => Regex.Replace($"{TargetDocumentTypeEnum}", "([a-z])([A-Z])", "$1 $2");
}
