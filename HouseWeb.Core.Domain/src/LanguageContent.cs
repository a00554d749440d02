/*
 * Stores one content key with separate English and Maori string dictionaries.
 */
namespace HouseWeb.Core.Domain.Models;

public class LanguageContent
{
    public string ContentKey { get; set; }
    public DateTime? LastModififed { get; set; }
    public IDictionary<string, string> English { get; set; }
    public IDictionary<string, string> Maori { get; set; }

    /// <summary>
    /// Both constructors create new empty dictionaries, so neither language starts null. This one
    /// sets ContentKey to an empty string, and the other takes the key as given.
    /// </summary>
    public LanguageContent()
    {
        ContentKey = string.Empty;
        English = new Dictionary<string, string>();
        Maori = new Dictionary<string, string>();
    }
    public LanguageContent(string key)
    {
        ContentKey = key;
        English = new Dictionary<string, string>();
        Maori = new Dictionary<string, string>();
    }
}
