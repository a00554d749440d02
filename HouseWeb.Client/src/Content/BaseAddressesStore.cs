using System.Net.Http.Json;
using HouseWeb.Core.Domain.Models;

namespace HouseWeb.Client.Content;

/// <summary>
/// Holds the base addresses of the site's sections, loaded from the server by RefreshContent. On a
/// failed load the addresses loaded before are kept.
/// </summary>
public class BaseAddressesStore : IBaseAddressesStore
{
    private readonly HttpClient _client;
    private readonly ILogger<BaseAddressesStore> _logger;
    private BaseAddresses _addresses = new();

    public BaseAddressesStore(HttpClient httpClient, ILogger<BaseAddressesStore> logger)
    {
        _client = httpClient;
        _logger = logger;
    }

    public string GetParliamentNz() => _addresses.ParliamentNz;

    public string GetBills() => _addresses.Bills;

    public string GetPetitions() => _addresses.Petitions;

    public string GetSelectCommittees() => _addresses.SelectCommittee;

    public async Task RefreshContent()
    {
        try
        {
            _addresses = await _client.GetFromJsonAsync<BaseAddresses>("/api/content/baseaddresses") ?? _addresses;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error loading base addresses");
        }
    }
}
