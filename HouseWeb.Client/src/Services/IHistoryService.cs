/*
 * Declares current-Uri access, synchronous get and set of query values by key, a synchronous query
 * load, and asynchronous replacement of the query string or whole URL.
 */
#nullable enable

using System.Net.Http;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.WebUtilities;

namespace HouseWeb.Client.Services
{
    public interface IHistoryService
    {
        string Uri { get; }

        string GetQueryValue(string key);

        void SetQueryValue(string key, string value);

        void LoadQueryString();

        Task ReplaceQueryString();

        Task ReplaceUrlAsync(string url);
    }
}
