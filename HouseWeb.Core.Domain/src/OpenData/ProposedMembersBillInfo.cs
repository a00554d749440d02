/*
 * Describes a proposed member's bill: its title, members, optional ballot, how it was introduced
 * and its dates.
 */
namespace HouseWeb.Core.Domain.Models.OpenData;
    
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

public class ProposedMembersBillInfo
{
    public Guid Id { get; set; } = Guid.Empty;
    public Guid ProposedMembersBillId { get; set; } = Guid.Empty;
    public string Title { get; set; } = string.Empty;
    /// <summary>
    /// Starts as an empty array, which is fixed-size: calling Add on this default throws, so assign
    /// a new list before adding members.
    /// </summary>
    public IList<Member> Members { get; set; } = Array.Empty<Member>();
    public Guid? BallotId { get; set; }
    public Guid BillId { get; set; } = Guid.Empty;
    public int IntroducedTypeId { get; set; } = default;
    public string IntroducedTypeCode { get; set; } = string.Empty;
    /// <summary>
    /// Parses IntroducedTypeCode ignoring case, so "ballot" gives Ballot; empty or unparsable text
    /// gives null. Kept out of JSON since it is derived.
    /// </summary>
    [JsonIgnore]
    public IntroducedTypeCode? IntroducedTypeCodeEnum =>
        Enum.TryParse<IntroducedTypeCode>(IntroducedTypeCode, true, out var enumValue) ? enumValue : null;
    public string IntroducedTypeName { get; set; } = string.Empty;
    public DateTime? BallotDate { get; set; }
    public DateTime? IntroducedDate { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? LastUpdatedDate { get; set; }
}
