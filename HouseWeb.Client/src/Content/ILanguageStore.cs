/*
 * Declares a store that holds the current language, exposes an OnLanguageChange event and looks up
 * phrases, links and indexed values by key.
 */
#nullable enable

using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using HouseWeb.Core.Domain.Models.Umbraco;

namespace HouseWeb.Client.Content
{
    public interface ILanguageStore
    {
        string Language { get; set; }

        void SetLanguage(string lang);

        event Action<string> OnLanguageChange;

        string GetByLanguage(string language, string key);

        string GetMultiLanguage(string key);

        /// <summary>
        /// Because lang is nullable and defaults to null, callers may leave it out.
        /// </summary>
        string Translate(string phrase, string? lang = null);

        UmbracoLink[] ContentToLinks(string key);

        string this[string key] { get; }

        Task RefreshContent();
    }
}
