/*
 * Holds an optional location with its description and display order; every field is nullable.
 */
namespace HouseWeb.Core.Domain.Models;

public class DocumentLocation
{
    public string? Location { get; set; }
    public string? Description { get; set; }
    public int? DisplayOrder { get; set; }
}
