/*
 * Holds one determination day record as plain settable properties keyed by a Guid, with no
 * behaviour of its own.
 */
namespace HouseWeb.Core.Domain.Models.Determinations;

using System;

public class DeterminationDay
{
    public Guid DeterminationDayId { get; set; }
    public string Status { get; set; }
    public string State { get; set; }
    public string Description { get; set; }
    public string StandingOrderNumber { get; set; }
}
