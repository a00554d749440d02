/*
 * Declares synchronous access to an UmbracoNavigation, an asynchronous content refresh, and
 * conversion of an UmbracoLink to a Uri.
 */
#nullable enable

using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using HouseWeb.Core.Domain.Models.Umbraco;

namespace HouseWeb.Client.Content
{
    public interface IMenuStore
    {
        UmbracoNavigation Navigation();

        Task RefreshContent();

        Uri LinkToUri(UmbracoLink link);
    }
}
