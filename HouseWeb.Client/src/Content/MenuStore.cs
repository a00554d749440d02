/*
 * Loads English and Maori navigation trees and returns the one that matches the language store's
 * current code, defaulting to English for any other code. LinkToUri turns a stored link into a
 * Uri, resolving relative links against the "websiteUrl" language entry.
 */
using System.Net.Http.Json;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Umbraco;

namespace HouseWeb.Client.Content;

public class MenuStore : IMenuStore
{
    private readonly HttpClient _client;
    private readonly ILanguageStore _language;
    private readonly ILogger<MenuStore> _logger;
    private readonly string _contentPath;
    
    private UmbracoNavigation _english = new ();
    private UmbracoNavigation _maori = new ();

    public MenuStore(HttpClient httpClient, ILanguageStore language, ILogger<MenuStore> logger)
    {
        _client = httpClient;
        _language = language;
        _logger = logger;
        _contentPath = "/api/content/navigation";
    }
    
    public async Task RefreshContent()
    {
        // Load from server
        _logger.LogInformation("Loading menu...");
        try
        {
            var result = await _client.GetFromJsonAsync<NavigationContent>(_contentPath);
            
            // A null result resets both trees to empty; an exception skips these lines and keeps
            // the previous trees.
            _english = result?.English ?? new UmbracoNavigation();
            _maori = result?.Maori ?? new UmbracoNavigation();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error loading menu");
        }
    }

    public UmbracoNavigation Navigation()
    {
        return _language.Language switch
        {
            "en" => _english,
            "mi" => _maori,
            _ => _english
        };
    }

    /// <summary>
    /// A null link gives the relative "#". A url starting with "http", https included, is taken as
    /// absolute; any other is resolved against websiteUrl, which must parse as an absolute URI or
    /// the constructor throws.
    /// </summary>
    public Uri LinkToUri(UmbracoLink link)
    {
        // Bad input, return placeholder link
        if (link == null) return new Uri("#", UriKind.Relative);
        
        // Full URL?
        if (link.url.StartsWith("http")) return new Uri(link.url);
        
        // Local URL
        return new Uri(new Uri(_language["websiteUrl"]), link.url);
    }
    
}
