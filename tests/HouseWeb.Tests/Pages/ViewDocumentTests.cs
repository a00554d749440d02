/*
 * Tests for the ViewDocument page, rendered against a server fixture, one per document kind. Each
 * test renders the page for a type and id through View, which waits for the heading. It then
 * checks headings, links, tables and attachment sizes in the markup. Ids are built by Id, so one
 * prefix and number name one fixture document across tests.
 */
using Bunit;
using HouseWeb.Client.Components.Search.Reports;
using HouseWeb.Client.Content;
using HouseWeb.Client.Pages;

namespace HouseWeb.Tests.Pages;

/// <summary>
/// The document view page, loading each kind of document from the server.
/// </summary>
public class ViewDocumentTests : ClientContext
{
    public ViewDocumentTests(ServerFixture server) : base(server) { }

    /// <summary>
    /// Waits for the h1 before returning, so assertions see the loaded document rather than the
    /// first render.
    /// </summary>
    private IRenderedComponent<ViewDocument> View(string type, string id)
    {
        var cut = Render<ViewDocument>(p => p.Add(x => x.Type, type).Add(x => x.Id, id));
        cut.WaitForElement("h1", Wait);
        return cut;
    }

    /// <summary>
    /// Builds a GUID-shaped id from a two-character prefix and a number padded to twelve digits;
    /// for example, Id("1b", 1) gives "1b000000-0000-4000-8000-000000000001".
    /// </summary>
    private static string Id(string prefix, int number) => $"{prefix}000000-0000-4000-8000-{number:D12}";

    /// <summary>
    /// Trims each match's text so whitespace in the markup does not break sequence comparisons.
    /// </summary>
    private static IEnumerable<string> Texts(IRenderedComponent<ViewDocument> cut, string selector) =>
        cut.FindAll(selector).Select(e => e.TextContent.Trim());

    [Fact]
    public void BillShowsHeaderTimelineDivisionAndLinks()
    {
        var cut = View("Bill", Id("1b", 1));
        var addresses = Service<IBaseAddressesStore>();

        Assert.Equal("Healthy Waterways Omnibus Bill", cut.Find("h1").TextContent);
        Assert.Equal("Government Bill", cut.Find("[data-test-ref=view-type-tag]").TextContent);
        Assert.Equal("/bills-and-laws", cut.Find(".view-header a").GetAttribute("href"));
        Assert.Equal(new[] { "Introduced", "First Reading", "Select Committee", "Bill Divided" },
            Texts(cut, "[data-test-ref=TimelineStage] h3"));
        Assert.Contains("Introduced on 5 March 2024", cut.Markup);
        var divided = cut.FindAll(".timeline-description a").Single();
        // The Bill Divided stage links with the numeric type "6", which the in-progress test also
        // passes to the page as the type.
        Assert.Equal($"/v/6/{Id("1b", 2)}", divided.GetAttribute("href"));
        Assert.Empty(cut.FindAll("[data-test-ref=TimelineNextStage]"));

        var links = cut.FindAll(".view-association-link").Select(a => a.GetAttribute("href")).ToList();
        // Base addresses are trimmed of a trailing slash, so the prefix check holds whether or not
        // the configured address ends with one.
        Assert.Contains(links, l => l.StartsWith(addresses.GetPetitions().TrimEnd('/')));
        Assert.Contains(links, l => l.StartsWith(addresses.GetSelectCommittees().TrimEnd('/') + "/report/"));
        Assert.Contains($"/v/Bill/{Id("1b", 2)}", links);
        // Expects at least one outside link that does not point at the configured parliament
        // address.
        Assert.Contains(links, l => l.StartsWith("https://") && !l.StartsWith(addresses.GetParliamentNz().TrimEnd('/')));
        // A very small attachment still shows two decimals rather than being hidden or rounded
        // away.
        Assert.Equal("TXT 0.00MB", cut.Find(".view-attachment .fst-italic").TextContent);
        Assert.Equal("3", cut.FindAll("th").Single(th => th.TextContent == "Number of supporting MPs (Total):").NextElementSibling!.TextContent);

        // The reports list loads on its own after the page, so it is polled with WaitForAssertion
        // instead of read at once.
        var reports = cut.FindComponent<ReportsSearch>();
        reports.WaitForAssertion(() => Assert.Equal(addresses.GetSelectCommittees().TrimEnd('/') + "/report/" + Id("9d", 1),
            reports.FindAll("table tbody a").First(a => a.TextContent.Contains("interim report")).GetAttribute("href")), Wait);
    }

    [Fact]
    public void BillInProgressShowsItsNextStageAndTheDaysLeftToMakeASubmission()
    {
        var cut = View("6", Id("1b", 5));
        // Math.Ceiling rounds a part day up; for example, 10.2 days left becomes 11, matching the
        // page's count of whole days.
        var daysLeft = Math.Ceiling(((DateTimeOffset)new DateTime(2030, 6, 30) - DateTimeOffset.Now).TotalDays);

        Assert.Contains("Next stage: Second Reading", cut.Find("[data-test-ref=TimelineNextStage]").TextContent);
        // The submission count appears later than the heading, so it is polled.
        cut.WaitForAssertion(() => Assert.StartsWith($"{daysLeft} days left to make a submission",
            cut.Find("[data-test-ref=SubmissionDaysLeft]").TextContent), Wait);
    }

    [Fact]
    public void PaperShowsItsDownloadAndAttachmentsWithSizes()
    {
        var cut = View("Paper", Id("2a", 1));

        Assert.Equal($"/download/Paper/{Id("af", 1)}", cut.Find(".view-download a").GetAttribute("href"));
        // The download title shows the size to one decimal (1.2MB), while the attachment list for
        // the same file shows two (1.19MB).
        Assert.Contains("[PDF 1.2MB]", cut.Find(".view-download-title").TextContent);
        Assert.Equal(new[] { "PDF 1.19MB", "TXT 0.00MB" }, Texts(cut, ".view-attachment .fst-italic"));
    }

    [Fact]
    public void BallotShowsTheDrawnBillsInOrder()
    {
        var cut = View("MembersBillsBallot", Id("5e", 1));

        var drawn = cut.FindAll("[data-test-ref=view-table-drawn] tbody tr");
        // The first cell of each drawn row holds the draw order, so a gap such as 1 then 3 is
        // expected as shown.
        Assert.Equal(new[] { "1", "3" }, drawn.Select(r => r.QuerySelector("td").TextContent));
        Assert.StartsWith("/v/ProposedMembersBill/", drawn[0].QuerySelector("a").GetAttribute("href"));
        Assert.Equal(3, cut.FindAll("[data-test-ref=view-table-proposals] tbody tr").Count);
    }

    [Fact]
    public void OralQuestionShowsQuestionsToMinistersAndToMembers()
    {
        var cut = View("OralQuestion", Id("3c", 1));

        Assert.Equal(new[] { "Questions to Ministers", "Question to Member" }, Texts(cut, ".view-oral-question h3"));
        Assert.Contains("to the Minister of Health", cut.Find(".view-oral-question ol li").TextContent);
    }

    [Fact]
    public void ProposedMembersBillSplitsItsSupportersByExecutive()
    {
        var cut = View("ProposedMembersBill", Id("4d", 2));

        // Row texts include the closing total row, so each list ends with its count.
        Assert.Equal(new[] { "Priya Castellano", "Tom Kavanagh", "Total: 2" }, Texts(cut, "[data-test-ref=view-table-non-executive] tbody tr"));
        Assert.Equal(new[] { "Hon Marcus Holloway", "Total: 1" }, Texts(cut, "[data-test-ref=view-table-executive] tbody tr"));
    }

    [Fact]
    public void UnknownDocumentSaysSo()
    {
        // Rendered directly instead of through View, because a document that is not found shows an
        // alert rather than an h1.
        var cut = Render<ViewDocument>(p => p.Add(x => x.Type, "Bill").Add(x => x.Id, Guid.Empty.ToString()));

        cut.WaitForAssertion(() => Assert.Equal("This document could not be found.", cut.Find("[role=alert]").TextContent), Wait);
    }
}
