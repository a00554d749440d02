/*
 * Renders the whole App at a route and checks that the router shows the right page inside the
 * layout, with a not-found message for an unknown path. Also checks that the layout's language
 * switch translates a search page's labels and sort headers into Māori and back.
 */
using Bunit;
using HouseWeb.Client;
using HouseWeb.Client.Layout;
using HouseWeb.Client.Pages.Sections;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Tests.Pages;

public class AppTests : ClientContext
{
    public AppTests(ServerFixture server) : base(server) { }

    [Theory]
    [InlineData("/", "Current Bills")]
    [InlineData("/papers", "Current Parliament")]
    [InlineData("/documents/MembersBillsBallot", "Displaying")]
    [InlineData("/v/Bill/1b000000-0000-4000-8000-000000000003", "Coastal Shipping Amendment Bill")]
    [InlineData("/nowhere", "Sorry, there is nothing at this address.")]
    public void RoutesOpenTheirPagesInTheLayout(string address, string shown)
    {
        Navigation.NavigateTo(address);

        var cut = Render<App>();

        // Pages fill in after asynchronous loads, so the text is waited for up to Wait rather than
        // checked once.
        cut.WaitForAssertion(() => Assert.Contains(shown, cut.Markup), Wait);
        Assert.NotNull(cut.Find("[data-test-ref=LanguageMaori]"));
    }

    [Fact]
    public async Task LanguageSwitchTranslatesTheLabels()
    {
        Navigation.NavigateTo("/papers");
        // MainLayout is given PapersSearch as its body by hand, so the language switch and the
        // page share one render tree as the router would build it.
        var cut = Render<MainLayout>(p => p.Add(x => x.Body, (RenderFragment)(b => { b.OpenComponent<PapersSearch>(0); b.CloseComponent(); })));
        cut.WaitForElement("[data-test-ref=KeywordFilter]", Wait);

        await cut.InvokeAsync(() => cut.Find("[data-test-ref=LanguageMaori]").Click());

        Assert.Contains("Kupu matua", cut.FindAll(".label-text").Select(l => l.TextContent));
        Assert.Contains("Pāremata", cut.FindAll(".label-text").Select(l => l.TextContent));
        Assert.Contains("Taitara", cut.FindAll(".sort-text").Select(l => l.TextContent));

        await cut.InvokeAsync(() => cut.Find("[data-test-ref=LanguageEnglish]").Click());

        Assert.Contains("Keyword", cut.FindAll(".label-text").Select(l => l.TextContent));
    }
}
