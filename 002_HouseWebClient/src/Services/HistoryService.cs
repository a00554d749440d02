using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using Microsoft.JSInterop;

namespace HouseWeb.Client.Services;

/// <summary>
/// Keeps the query values of the current address. Rewrites go through the browser's
/// history.replaceState, so the address changes in place with no navigation and the page is not
/// rebuilt; a real navigation loads the new address's values.
/// </summary>
public class HistoryService : IHistoryService
{
    private readonly NavigationManager _navigation;
    private readonly IJSRuntime _jsRuntime;
    private Dictionary<string, StringValues> _query = new();

    public HistoryService(NavigationManager navigation, IJSRuntime jsRuntime)
    {
        _navigation = navigation;
        _jsRuntime = jsRuntime;
        Uri = navigation.Uri;
        LoadQueryString();
        _navigation.LocationChanged += HandleLocationChanged;
    }

    public string Uri { get; private set; }

    /// <summary>
    /// An absent key gives null.
    /// </summary>
    public string GetQueryValue(string key) => _query.TryGetValue(key, out var value) ? value.ToString() : null;

    /// <summary>
    /// A null or empty value removes the key.
    /// </summary>
    public void SetQueryValue(string key, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            _query.Remove(key);
        }
        else
        {
            _query[key] = value;
        }
    }

    public void LoadQueryString()
    {
        _query = QueryHelpers.ParseQuery(new Uri(Uri).Query);
    }

    public Task ReplaceQueryString()
    {
        var path = Uri.Split('?', '#')[0];
        return ReplaceUrlAsync(QueryHelpers.AddQueryString(path, _query));
    }

    public async Task ReplaceUrlAsync(string url)
    {
        Uri = _navigation.ToAbsoluteUri(url).ToString();
        LoadQueryString();
        await _jsRuntime.InvokeVoidAsync("history.replaceState", null, "", Uri);
    }

    private void HandleLocationChanged(object sender, LocationChangedEventArgs args)
    {
        Uri = args.Location;
        LoadQueryString();
    }
}
