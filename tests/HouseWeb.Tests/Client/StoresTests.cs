/*
 * Exercises the client's content stores with what the server fixture serves: the language store's
 * keyed content, Māori translation and change event, the menu store's menu per language, the
 * filter store's parliament lists and ranges, and the base addresses.
 */
using HouseWeb.Client.Content;

namespace HouseWeb.Tests.Client;

public class StoresTests : ClientContext
{
    public StoresTests(ServerFixture server) : base(server) { }

    [Fact]
    public void LanguageStoreLoadsTheContentAndTranslatesOnceMaoriIsChosen()
    {
        var content = Service<ILanguageStore>();
        string changedTo = null;
        content.OnLanguageChange += language => changedTo = language;

        // The indexer looks up a content key, while Translate maps a phrase and returns it as
        // given in English.
        Assert.Equal("Filter results", content["searchFilterTitle"]);
        Assert.Equal("Keyword", content.Translate("Keyword"));

        content.SetLanguage("mi");

        Assert.Equal("mi", changedTo);
        Assert.Equal("Kupu matua", content.Translate("Keyword"));
        // A phrase with no Māori entry comes back unchanged, unlike an unknown key on the indexer,
        // which gives a marker.
        Assert.Equal("Apply Filter", content.Translate("Apply Filter"));
        Assert.StartsWith("#!NO VALUE", content["noSuchKey"]);
    }

    [Fact]
    public void MenuStoreGivesTheMenuOfTheChosenLanguage()
    {
        var menu = Service<IMenuStore>();
        var english = menu.Navigation();

        Service<ILanguageStore>().SetLanguage("mi");

        Assert.NotEmpty(english.Menu);
        // After the switch Navigation returns a different object, so a caller holding the English
        // menu keeps it unchanged.
        Assert.NotSame(english, menu.Navigation());
        Assert.NotEmpty(menu.Navigation().Menu);
    }

    [Fact]
    public void FilterStoreLoadsParliamentsNewestFirstWithTheirTermsAndCommittees()
    {
        var filters = Service<IFilterStore>();

        // The empty value stands for All and comes first, then parliaments with the highest number
        // first.
        Assert.Equal(new[] { "", "54", "53" }, filters.ParliamentValues.Select(p => p.Value));
        Assert.Equal("All", filters.ParliamentValues[0].Key);
        Assert.Equal(("2020-10-17", "2023-10-14"), filters.ParliamentDateRanges["53"]);
        Assert.Equal("", filters.ParliamentDateRanges["54"].To);
        // The empty key holds the committees for All, and parliament 53 lacks JU, so each
        // parliament has its own committee list.
        Assert.Contains(("Health Committee", "HE"), filters.ParliamentCommitteeRanges_Bills[string.Empty]);
        Assert.DoesNotContain(filters.ParliamentCommitteeRanges_Bills["53"], c => c.Value == "JU");
    }

    [Fact]
    public void BaseAddressesStoreGivesTheServersAddresses()
    {
        var addresses = Service<IBaseAddressesStore>();

        Assert.StartsWith("https://", addresses.GetParliamentNz());
        Assert.StartsWith("https://", addresses.GetBills());
        Assert.StartsWith("https://", addresses.GetPetitions());
        Assert.StartsWith("https://", addresses.GetSelectCommittees());
    }
}
