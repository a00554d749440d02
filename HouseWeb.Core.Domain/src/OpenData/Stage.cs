namespace HouseWeb.Core.Domain.Models.OpenData;

using System;

/// <summary>
/// One stage a bill has reached. StageCode holds a BillStageCode text, and StartDate is the
/// calendar date the stage began.
/// </summary>
public class Stage
{
    public string StageCode { get; set; } = string.Empty;
    public string StageName { get; set; } = string.Empty;
    public DateTimeOffset? StartDate { get; set; }
    public DateTimeOffset? SittingDate { get; set; }
    /// <summary>
    /// Who divided the bill, set only on a "Bill Divided" stage.
    /// </summary>
    public string DividedBy { get; set; } = string.Empty;
}
