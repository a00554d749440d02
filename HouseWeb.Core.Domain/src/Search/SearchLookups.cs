/*
 * Option lists for search forms: the parliaments, and name/id pairs grouped under string keys for
 * committees and item types.
 */
namespace HouseWeb.Core.Domain.Models.Search;

using System.Collections.Generic;
using HouseWeb.Core.Domain.Models.OpenData;
using Parliament = HouseWeb.Core.Domain.Models.OpenData.Parliament;

public class SearchLookups
{
    public IList<Parliament> Parliaments { get; set; } = new List<Parliament>();
    public Dictionary<string, LookupPair[]> ParliamentCommitteeRanges_BBC { get; set; } = new();
    public Dictionary<string, LookupPair[]> ParliamentItemTypeRanges { get; set; } = new();
}

public class LookupPair
{
    public string Id { get; set; }
    public string Name { get; set; }

    /// <summary>
    /// Takes name before id, the reverse of the property order, so new LookupPair("Health", "12")
    /// sets Name to Health and Id to 12.
    /// </summary>
    public LookupPair(string name, string id)
    {
        Name = name;
        Id = id;
    }
}
