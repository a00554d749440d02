/*
 * Declares getters for four address strings plus an asynchronous RefreshContent.
 */
namespace HouseWeb.Client.Content
{
    public interface IBaseAddressesStore
    {
        string GetParliamentNz();
        string GetBills();
        string GetPetitions();
        string GetSelectCommittees();
        Task RefreshContent();
    }
}
