/*
 * Select committee details for a bill: whether submissions were called, their and the report's due
 * dates, report ids and the committees involved.
 */
namespace HouseWeb.Core.Domain.Models.OpenData;

using System;
using System.Collections.Generic;

public class SelectCommitteeInfo
{
    public Guid Id { get; set; } = Guid.Empty;
    public bool SubmissionCalled { get; set; }
    public string ReportIds { get; set; } = string.Empty;
    public DateTime? ReportDueDate { get; set; }
    public DateTime? SubmissionDueDate { get; set; }
    public Guid BillId { get; set; } = Guid.Empty;
    public DateTime? CreatedDate { get; set; }
    public DateTime? LastUpdatedDate { get; set; }
    /// <summary>
    /// Defaults to an empty fixed-size array, so calling Add on it throws; replace it with a list
    /// first.
    /// </summary>
    public IList<Committee> Committees { get; set; } = Array.Empty<Committee>();
}
