/*
 * Holds four address strings; none has a default, so any that are not set stay null.
 */
namespace HouseWeb.Core.Domain.Models;

public class BaseAddresses
{
    public string ParliamentNz { get; set; }
    public string Bills { get; set; }
    public string Petitions { get; set; }
    public string SelectCommittee { get; set; }
}
