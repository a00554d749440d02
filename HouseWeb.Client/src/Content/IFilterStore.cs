using System.Collections.Generic;
using System.Threading.Tasks;
namespace HouseWeb.Client.Content
{
    /// <summary>
    /// Filter lists for the search pages. Each tuple is (Key, Value): the label shown first, then
    /// the value the search sends.
    /// </summary>
    public interface IFilterStore
    {
        List<(string Key, string Value)> ParliamentValues { get; set; }

        Dictionary<string, (string From, string To)> ParliamentDateRanges { get; set; }

        /// <summary>
        /// Each parliament key maps to an array of (Key, Value) options.
        /// </summary>
        Dictionary<string, (string Key, string Value)[]> ParliamentItemTypeRanges { get; set; }

        List<(string Key, string Value)> DatePeriods { get; set; }

        List<(string Key, string Value)> BillStages { get; set; }

        Dictionary<string, (string Key, string Value)[]> ParliamentCommitteeRanges_Bills { get; set; }

        /// <summary>
        /// DocumentTypes_Bills and ItemTypes_Papers have no setter, unlike the other lists.
        /// </summary>
        List<(string Key, string Value)> DocumentTypes_Bills { get; }

        List<(string Key, string Value)> ItemTypes_Papers { get; }
        
        List<(string Key, string Value)> Subjects { get; set; }

        List<(string Key, string Value)> People { get; set; }

        List<(string Key, string Value)> BillTerminatedReasons { get; set; }
        
        /// <summary>
        /// RefreshContent reloads the settable lists.
        /// </summary>
        Task RefreshContent();
    }
}
