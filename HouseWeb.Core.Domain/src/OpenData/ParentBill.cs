/*
 * A bill record implementing IBill plus its own ParentBillId, mirroring ChildBill; Guids start as
 * Guid.Empty, strings as empty and StageId as zero, while the three dates stay null until set.
 */
namespace HouseWeb.Core.Domain.Models.OpenData;

using System;

public class ParentBill : IBill
{
    public Guid Id { get; set; } = Guid.Empty;
    public Guid BillId { get; set; } = Guid.Empty;
    public Guid ParentBillId { get; set; } = Guid.Empty;
    public string BillNumber { get; set; } = string.Empty;
    public int StageId { get; set; } = default;
    public string StageCode { get; set; } = string.Empty;
    public string StageName { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public DateTime? DividedDate { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? LastUpdatedDate { get; set; }
}
