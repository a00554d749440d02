/*
 * Describes one attached file. AttachmentType and AttachmentFilename split AttachmentName exactly
 * as Document's same-named properties do.
 */
namespace HouseWeb.Core.Domain.Models;

public class DocumentAttachment
{
    public Guid? AttachmentId { get; set; }
    public string AttachmentName { get; set; }
    public double? AttachmentSize { get; set; }

    public string AttachmentType => Path.GetExtension(AttachmentName)?.ToUpper().Replace(".", "");

    public string AttachmentFilename => Path.GetFileNameWithoutExtension(AttachmentName);

}
