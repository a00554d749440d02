/*
 * Checks that the history service reads query values from the current address and keeps edits in a
 * pending copy. ReplaceQueryString then writes that copy to the browser through
 * history.replaceState without navigating, so the navigation manager's Uri stays as it was. A
 * later real navigation replaces the pending values. An edit made from a LocationChanged handler
 * registered before the service must outlive the service's own handling of that change.
 */
using Bunit;
using HouseWeb.Client.Services;

namespace HouseWeb.Tests.Client;

public class HistoryServiceTests : ClientContext
{
    public HistoryServiceTests(ServerFixture server) : base(server) { }

    [Fact]
    public async Task KeepsRemovesAndRewritesQueryValuesInPlace()
    {
        Navigation.NavigateTo("/papers?Keyword=water&Tab=Current");
        var history = Service<IHistoryService>();

        Assert.Equal("water", history.GetQueryValue("Keyword"));
        Assert.Null(history.GetQueryValue("Period"));

        // An empty value removes Keyword from the query rather than writing an empty Keyword
        // entry.
        history.SetQueryValue("Keyword", "");
        history.SetQueryValue("Period", "7");
        await history.ReplaceQueryString();

        // The query parts are sorted before comparing, so the assertion does not depend on the
        // order the service writes them in.
        Assert.Equal(new[] { "Period=7", "Tab=Current" }, new Uri(history.Uri).Query.TrimStart('?').Split('&').Order());
        Assert.Equal(history.Uri, JSInterop.Invocations["history.replaceState"].Last().Arguments[2]);
        Assert.Equal("http://localhost/papers?Keyword=water&Tab=Current", Navigation.Uri);

        Navigation.NavigateTo("/hansard?Keyword=debate");

        Assert.Equal("debate", history.GetQueryValue("Keyword"));
        Assert.Null(history.GetQueryValue("Tab"));
    }

    [Fact]
    public void ARewriteMadeAsANavigationRendersOutlivesItsLocationChanged()
    {
        IHistoryService history = null!;
        // As the router does, the page renders and writes its tab before the service hears of it.
        Navigation.LocationChanged += (_, _) =>
        {
            history.SetQueryValue("Tab", "Current");
            _ = history.ReplaceQueryString();
        };
        history = Service<IHistoryService>();

        Navigation.NavigateTo("/papers");

        Assert.Equal("Current", history.GetQueryValue("Tab"));
    }
}
