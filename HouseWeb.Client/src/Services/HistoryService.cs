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
    private string _uri;

    /// <summary>
    /// The navigation address the values were last loaded from. The router may render the next
    /// page before LocationChanged reaches this service, so every read first checks it.
    /// </summary>
    private string _navigationUri;

    public HistoryService(NavigationManager navigation, IJSRuntime jsRuntime)
    {
        _navigation = navigation;
        _jsRuntime = jsRuntime;
        _navigation.LocationChanged += HandleLocationChanged;
    }

    public string Uri
    {
        get
        {
            Sync();
            return _uri;
        }
    }

    /// <summary>
    /// An absent key gives null.
    /// </summary>
    public string GetQueryValue(string key)
    {
        Sync();
        return _query.TryGetValue(key, out var value) ? value.ToString() : null;
    }

    /// <summary>
    /// A null or empty value removes the key.
    /// </summary>
    public void SetQueryValue(string key, string value)
    {
        Sync();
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
        _query = QueryHelpers.ParseQuery(new Uri(_uri ?? _navigation.Uri).Query);
    }

    public Task ReplaceQueryString()
    {
        var path = Uri.Split('?', '#')[0];
        return ReplaceUrlAsync(QueryHelpers.AddQueryString(path, _query));
    }

    public async Task ReplaceUrlAsync(string url)
    {
        Sync();
        _uri = _navigation.ToAbsoluteUri(url).ToString();
        LoadQueryString();
        // In the browser the call is made at once, so a caller's next step already sees the new
        // address.
        if (_jsRuntime is IJSInProcessRuntime inProcess)
        {
            inProcess.InvokeVoid("history.replaceState", null, "", Uri);
            return;
        }

        await _jsRuntime.InvokeVoidAsync("history.replaceState", null, "", Uri);
    }

    /// <summary>
    /// A navigation already loaded on a read while its page rendered keeps any rewrite made since.
    /// </summary>
    private void HandleLocationChanged(object sender, LocationChangedEventArgs args)
    {
        if (args.Location != _navigationUri)
        {
            _navigationUri = null;
        }
    }

    private void Sync()
    {
        if (_navigationUri == _navigation.Uri)
        {
            return;
        }

        _navigationUri = _navigation.Uri;
        _uri = _navigationUri;
        LoadQueryString();
    }
}
