/*
 * Serves display text by key in English ("en") or Maori ("mi"), plus a phrase table that maps
 * English phrases to Maori. RefreshContent fetches both dictionaries and the table, then raises
 * OnLanguageChange; SetLanguage raises it too when the code changes, so subscribers can redraw. An
 * unknown key or language returns a "#!NO VALUE" marker string rather than throwing.
 */
using System.Text.Json;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Umbraco;

namespace HouseWeb.Client.Content;

public class LanguageStore : ILanguageStore
{
    public string Language { get; set; }
    
    private readonly HttpClient _client;
    private readonly string _contentPath;
    private IDictionary<string, string> _english;
    private IDictionary<string, string> _maori;
    private IDictionary<string, string> _translations;
    private ILogger<LanguageStore> _logger;

    public LanguageStore(HttpClient httpClient, ILogger<LanguageStore> logger, string language = "en")
    {
        Language = language;
        _client = httpClient;
        _contentPath = "/api/content/language";
        _english = new Dictionary<string, string>();
        _maori = new Dictionary<string, string>();
        _translations = new Dictionary<string, string>();
        _logger = logger;
    }

    public async Task RefreshContent()
    {
        _logger.LogInformation("Loading languages...");
        try
        {
            var response = await _client.GetAsync(_contentPath);
            // On a failure status both dictionaries stay as before, yet the phrase table still
            // loads and the change event still fires.
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                
                // Property names match case-insensitively.
                var result = JsonSerializer.Deserialize<LanguageContent>(json, new JsonSerializerOptions {PropertyNameCaseInsensitive = true});
                _english = result?.English ?? _english;
                _maori = result?.Maori ?? _maori;
            }

            // GetFromJsonAsync throws on a failure status; the catch then skips the notification.
            await LoadTranslationContent();
            
            // Fires with the current code even if it did not change, so subscribers pick up
            // freshly loaded text.
            NotifyStateChanged(Language);

        }
        catch (Exception ex)
        {
            _logger.LogError(ex,"Error loading languages");
        }
    }

    private async Task LoadTranslationContent()
    {
        var result = await _client.GetFromJsonAsync<Dictionary<string, string>>("/en-mi.json");
        _translations = result ?? _translations;
    }

    public void SetLanguage(string lang)
    {
        // Setting the same code again raises no event.
        if (Language != lang)
        {
            Language = lang;
            NotifyStateChanged(lang);
        }
    }

    public event Action<string> OnLanguageChange;
    private void NotifyStateChanged(string lang) => OnLanguageChange?.Invoke(lang);
    
    // Default language accessor
    public string this[string key]
    {
        get { return GetByLanguage(Language, key); }
    }
    
    // Specialist languages accessor
    public string GetByLanguage(string language, string key) => language switch
    {
        "en" when _english.ContainsKey(key) => _english[key],
        "mi" when _maori.ContainsKey(key) => _maori[key],
        _ => $"#!NO VALUE \"{language}\" \"{key}\""
    };
    
    // Append language
    public string GetMultiLanguage(string key) => GetByLanguage("mi", key) + " | " + GetByLanguage("en", key);

    // Placeholder translation engine
    public string Translate(string phrase, string lang = null)
    {
        if (lang == null) lang = Language;

        // "en" and any unrecognised code return the phrase unchanged; "mi" returns the table
        // entry, or the phrase itself when the table lacks it.
        return lang switch
        {
            "en" => phrase,
            "mi" when _translations.ContainsKey(phrase) => _translations[phrase],
            _ => phrase
        };
    }

    /// <summary>
    /// The entry must hold a JSON array of links; a missing key yields the marker text, which is
    /// not JSON, so Deserialize throws instead of returning the empty array.
    /// </summary>
    public UmbracoLink[] ContentToLinks(string key) => JsonSerializer.Deserialize<UmbracoLink[]>(this[key], new JsonSerializerOptions { PropertyNameCaseInsensitive = true}) ?? Array.Empty<UmbracoLink>();
}
