/*
 * Checks that the link builder gives client paths for documents and listings, with a listing also
 * paired with its full site address. Hansard, petition, select committee and alert links are built
 * on the base addresses store. ConvertToFullUrl inserts the language segment only when asked and
 * the language store is set to mi.
 */
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models;

namespace HouseWeb.Tests.Client;

public class LinkBuilderTests : ClientContext
{
    public LinkBuilderTests(ServerFixture server) : base(server) { }

    [Fact]
    public void DocumentsAndListingsLinkToTheClientAndTheRestToTheSiteAddresses()
    {
        var links = Service<ILinkBuilder>();
        var addresses = Service<IBaseAddressesStore>();
        var site = addresses.GetParliamentNz().TrimEnd('/');

        Assert.Equal("/v/Bill/42", links.BuildDocumentLink("42", "Bill"));
        Assert.Equal(($"{site}/en/papers", "/papers"), links.BuildListingLink("Paper"));
        Assert.Equal("/bills-and-laws", links.BuildListingLink("Bill").webPath);
        // A Submission listing gets the root as its client path.
        Assert.Equal("/", links.BuildListingLink("Submission").webPath);
        Assert.Equal($"{site}/hansard/7", links.BuildHansardLink("7"));
        Assert.StartsWith(addresses.GetPetitions().TrimEnd('/'), links.BuildPetitionLink("3"));
        Assert.StartsWith(addresses.GetSelectCommittees().TrimEnd('/'), links.BuildSelectCommitteeReportLink("3"));
        Assert.Contains(nameof(DocumentSet.Papers), links.BuildAlertContentLink(DocumentSet.Papers));

        Service<ILanguageStore>().SetLanguage("mi");

        Assert.Equal($"{site}/mi/pb/papers", links.ConvertToFullUrl("/pb/papers", true));
        Assert.Equal($"{site}/pb/papers", links.ConvertToFullUrl("/pb/papers"));
    }
}
