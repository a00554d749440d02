/*
 * One ballot entry, with its position, title, optional bill links and members; Members defaults to
 * an empty array.
 */
using HouseWeb.Core.Domain.Models.OpenData;

namespace HouseWeb.Core.Domain.Models;

public class BallotItem
{
    public int Index { get; set; }
    public string Title { get; set; } = string.Empty;
    public Guid? ProposedMembersBillId { get; set; }
    public Guid? BillId { get; set; }
    public IEnumerable<Member> Members { get; set; } = Array.Empty<Member>();
    /// <summary>
    /// These default to false and 0 rather than null, even though both types allow null.
    /// </summary>
    public bool? Drawn { get; set; } = false;
    public int? DrawnOrder { get; set; } = 0;
}
