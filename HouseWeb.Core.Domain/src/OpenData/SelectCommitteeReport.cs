namespace HouseWeb.Core.Domain.Models.OpenData;

using System;

/// <summary>
/// A select committee's report on a bill, listed by ReportsSearch.
/// </summary>
public class SelectCommitteeReport
{
    public Guid Id { get; set; } = Guid.Empty;
    public string Title { get; set; } = string.Empty;
    /// <summary>
    /// The name of the committee that presented the report.
    /// </summary>
    public string ReportedBy { get; set; } = string.Empty;
    public DateTime? PresentedCalendarDate { get; set; }
}
