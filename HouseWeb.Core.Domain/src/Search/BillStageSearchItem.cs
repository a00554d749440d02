/*
 * A search record for one bill stage. Its strings default to empty and ParentIds to a new,
 * growable list, so none of them starts null.
 */
namespace HouseWeb.Core.Domain.Models.Search;

public class BillStageSearchItem
{
    public string Id { get; set; } = string.Empty;
    public string DocumentType { get; set; } = string.Empty;
    public string BillStage { get; set; } = string.Empty;
    public IList<string> ParentIds { get; set; } = new List<string>();
    public DateTime? PublicationDate { get; set; }
    public int? BillStageId { get; set; }
}
