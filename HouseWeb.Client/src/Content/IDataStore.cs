/*
 * Declares the asynchronous reads for documents, committee reports, bill videos, the next-session
 * text and document searches.
 */
using System.Net.Http.Json;
using System.Text.Json;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using HouseWeb.Core.Domain.Models.Umbraco;
using HouseWeb.Core.Domain.Models.Search;
using System.Net.Http;
using System.Threading.Tasks;

namespace HouseWeb.Client.Content
{
    public interface IDataStore
    {
        Task<SelectCommitteeReport> GetSelectCommitteeReportAsync(string id);

        Task<Document> GetDocumentAsync(string id, DocumentType type);

        Task<SearchedResults> GetBillVideosAsync(string id);

        Task<string> GetNextSessionStringAsync();

        Task<SearchedResults> SearchDocumentsAsync(SearchFilters filters);

        /// <summary>
        /// Uses the same SearchFilters input and SearchedResults type as SearchDocumentsAsync, so
        /// callers can switch between the two searches unchanged.
        /// </summary>
        Task<SearchedResults> V1SearchDocumentsAsync(SearchFilters filters);
    }
}
