/*
 * Wraps the injected HttpClient with one method per content-server endpoint, using relative paths
 * against the client's base address. Document and report lookups go through GetOrNullAsync, which
 * turns a 404 into null and throws on any other failure status. Video and search calls return an
 * empty SearchedResults when the response body is JSON null.
 */
using System.Net;
using System.Net.Http.Json;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Client.Content;

/// <summary>
/// Fetches documents, reports, videos and search results from the content server. A document or
/// report the server does not have gives null.
/// </summary>
public class DataStore : IDataStore
{
    private readonly HttpClient _client;

    public DataStore(HttpClient httpClient)
    {
        _client = httpClient;
    }

    /// <summary>
    /// The id is escaped as a single path segment, so a slash or question mark inside it cannot
    /// change the route.
    /// </summary>
    public Task<SelectCommitteeReport> GetSelectCommitteeReportAsync(string id) =>
        GetOrNullAsync<SelectCommitteeReport>($"/api/selectcommitteereports/{Uri.EscapeDataString(id)}");

    public Task<Document> GetDocumentAsync(string id, DocumentType type) =>
        GetOrNullAsync<Document>($"/api/documents/{type}/{Uri.EscapeDataString(id)}");

    /// <summary>
    /// A null id is sent as an empty billId; GetFromJsonAsync throws on a failure status instead of
    /// returning null.
    /// </summary>
    public async Task<SearchedResults> GetBillVideosAsync(string id) =>
        await _client.GetFromJsonAsync<SearchedResults>($"/api/videos?billId={Uri.EscapeDataString(id ?? string.Empty)}") ?? new SearchedResults();

    public Task<string> GetNextSessionStringAsync() => _client.GetStringAsync("/api/content/nextsession");

    public Task<SearchedResults> SearchDocumentsAsync(SearchFilters filters) => PostSearchAsync("/api/search", filters);

    public Task<SearchedResults> V1SearchDocumentsAsync(SearchFilters filters) => PostSearchAsync("/api/v1/search", filters);

    private async Task<SearchedResults> PostSearchAsync(string path, SearchFilters filters)
    {
        // The filters go out as the JSON body, and a failure status throws before the body is
        // read.
        var response = await _client.PostAsJsonAsync(path, filters);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<SearchedResults>() ?? new SearchedResults();
    }

    private async Task<T> GetOrNullAsync<T>(string path) where T : class
    {
        var response = await _client.GetAsync(path);
        // Only 404 becomes null; every other non-success status throws from
        // EnsureSuccessStatusCode below.
        if (response.StatusCode == HttpStatusCode.NotFound)
        {
            return null;
        }

        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>();
    }
}
