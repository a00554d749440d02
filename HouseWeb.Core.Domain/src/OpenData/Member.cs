/*
 * Describes a member by name and form of address, optionally tied to a party, a bill and an order,
 * with Title as a read-only alias.
 */
namespace HouseWeb.Core.Domain.Models.OpenData;

using System;
using System.Text.Json.Serialization;

public class Member
{
    public Guid MemberId { get; set; } = Guid.Empty;
    public string PreferredFormOfAddress { get; set; } = string.Empty;
    public string SortedName { get; set; } = string.Empty;
    public string DisplayName { get; set; } = string.Empty;
    /// <summary>
    /// Left out of JSON so the address is written once, under PreferredFormOfAddress.
    /// </summary>
    [JsonIgnore]
    public string Title => PreferredFormOfAddress;
    public Guid? Id { get; set; }
    public bool? IsExecutive { get; set; }
    public bool? IsInCharge { get; set; }
    public Guid? PartyId { get; set; }
    public string PartyName { get; set; }
    public int? Order { get; set; }
    public int? VersionNumber { get; set; }
    public Guid? BillId { get; set; }

    /// <summary>
    /// Returns the preferred form of address, so formatting a Member as text shows it; this is
    /// empty when it was never set.
    /// </summary>
    public override string ToString()
    {
        return Title;
    }
}
