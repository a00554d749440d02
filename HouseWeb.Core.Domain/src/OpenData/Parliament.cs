/*
 * One parliament term: its number, name, display text, election date and an end date that may be
 * absent.
 */
namespace HouseWeb.Core.Domain.Models.OpenData;

using System;

public class Parliament
{
    public int Number { get; set; }
    public string Name { get; set; }
    public string NumberDateRangeDisplay { get; set; }
    public DateTime ElectionDate { get; set; }
    public DateTime? EndDate { get; set; }
}
