/*
 * Shared shape of ChildBill and ParentBill, so code can handle either kind of bill through the
 * same identity, stage, title and date properties.
 */
namespace HouseWeb.Core.Domain.Models.OpenData;

using System;

public interface IBill
{
    public Guid Id { get; set; }
    public Guid BillId { get; set; }
    public string BillNumber { get; set; }
    public int StageId { get; set; }
    public string StageCode { get; set; }
    public string StageName { get; set; }
    public string Title { get; set; }
    public DateTime? DividedDate { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? LastUpdatedDate { get; set; }
}
