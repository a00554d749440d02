/*
 * Holds a named, typed binary payload; Content starts as BinaryData.Empty rather than null.
 */
namespace HouseWeb.Core.Domain.Models;

public class Attachment
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string ContentType { get; set; }
    public BinaryData Content { get; set; } = BinaryData.Empty;
}
