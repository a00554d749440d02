using System.Collections.Generic;
using System.Threading.Tasks;
namespace HouseWeb.Client.Content
{
    /// <summary>
    /// Filter lists for the search pages. Each tuple puts Value before Key, so positional
    /// deconstruction must follow that order.
    /// </summary>
    public interface IFilterStore
    {
        List<(string Value, string Key)> ParliamentValues { get; set; }

        Dictionary<string, (string From, string To)> ParliamentDateRanges { get; set; }

        /// <summary>
        /// Each parliament key maps to an array of From/To ranges.
        /// </summary>
        Dictionary<string, (string From, string To)[]> ParliamentItemTypeRanges { get; set; }

        List<(string Value, string Key)> DatePeriods { get; set; }

        List<(string Value, string Key)> BillStages { get; set; }

        Dictionary<string, (string From, string To)[]> ParliamentCommitteeRanges_Bills { get; set; }

        /// <summary>
        /// DocumentTypes_Bills and ItemTypes_Papers have no setter, unlike the other lists.
        /// </summary>
        List<(string Value, string Key)> DocumentTypes_Bills { get; }

        List<(string Value, string Key)> ItemTypes_Papers { get; }
        
        List<(string Value, string Key)> Subjects { get; set; }

        List<(string Value, string Key)> People { get; set; }

        List<(string Value, string Key)> BillTerminatedReasons { get; set; }
        
        /// <summary>
        /// RefreshContent reloads the settable lists.
        /// </summary>
        Task RefreshContent();
    }
}
