/*
 * Drives each search page as a user would. It navigates to an address, renders the page and waits
 * for the summary of its first search, then clicks, changes and submits through the renderer. It
 * checks the summary, the result rows and the query values the history service writes back.
 * Addresses with query values show how filters are restored, and invalid dates show how a search
 * is refused. The last tests check that a search keeps its sort when rerendered and that pages
 * leave the language store once left.
 */
using System.Reflection;
using AngleSharp.Dom;
using Bunit;
using HouseWeb.Client.Components.Search.Reports;
using HouseWeb.Client;
using HouseWeb.Client.Content;
using HouseWeb.Client.Layout;
using HouseWeb.Client.Components.Search.Hansard;
using HouseWeb.Client.Components.Search.SubmissionsAndAdvice;
using HouseWeb.Client.Components.Search.SupplementaryOrderPaper;
using HouseWeb.Client.Components.Search.Video;
using HouseWeb.Client.Pages;
using HouseWeb.Client.Pages.Sections;
using HouseWeb.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace HouseWeb.Tests.Pages;

/// <summary>
/// Each search page's job as a user meets it.
/// </summary>
public class SearchPagesTests : ClientContext
{
    public SearchPagesTests(ServerFixture server) : base(server) { }

    private static string Summary(IRenderedComponent<IComponent> cut) => cut.Find("[data-test-ref=SummaryText]").TextContent;

    /// <summary>
    /// Navigates first so the page reads its filters from that address on its first render, then
    /// returns the non-generic form so the helpers serve any page.
    /// </summary>
    private IRenderedComponent<IComponent> RenderAt<T>(string address, Action<ComponentParameterCollectionBuilder<T>> parameters = null) where T : IComponent
    {
        Navigation.NavigateTo(address);
        var cut = Render(parameters ?? (_ => { }));
        return (IRenderedComponent<IComponent>)cut;
    }

    // A test waits for a page's first search before it acts, so no answer to an earlier search
    // can land after its own.
    private static void WaitForSummary(IRenderedComponent<IComponent> cut, string expected) =>
        cut.WaitForAssertion(() => Assert.Equal(expected, Summary(cut)), Wait);

    /// <summary>
    /// Takes the first cell of each body row, which the tests treat as the title.
    /// </summary>
    private static IEnumerable<string> Titles(IRenderedComponent<IComponent> cut) =>
        cut.FindAll("table tbody tr td:first-child").Select(td => td.TextContent);

    // Each find and event runs on the renderer, so a search finishing in between can't replace
    // the element found.
    private static Task Click(IRenderedComponent<IComponent> cut, string selector, string text) =>
        cut.InvokeAsync(() => cut.FindAll(selector).First(e => e.TextContent.Trim() == text).Click());

    /// <summary>
    /// Runs on the renderer for the same reason as Click.
    /// </summary>
    private static Task Change(IRenderedComponent<IComponent> cut, string selector, string value) =>
        cut.InvokeAsync(() => cut.Find(selector).Change(value));

    private static Task Submit(IRenderedComponent<IComponent> cut) =>
        cut.InvokeAsync(() => cut.Find("form").Submit());

    [Fact]
    public async Task BillsAndLawsNarrowByCommitteeFromTheAddress()
    {
        // The committee comes only from the address, and the summary is awaited after the submit,
        // so the results shown are those of the HE search.
        var cut = RenderAt<BillsAndLawsSearch>("/bills-and-laws?Tab=All&SelectCommittee=HE");

        await Submit(cut);

        WaitForSummary(cut, "Displaying 1-2 of 2 for Health Committee");
    }

    [Fact]
    public async Task BillsAndLawsNarrowByDocumentTypeIntoTheAddress()
    {
        var cut = RenderAt<BillsAndLawsSearch>("/bills-and-laws?Tab=All");
        WaitForSummary(cut, "Displaying 1-6 of 6");

        // Finds the Local checkbox through its label's for attribute and ticks it. Submitting then
        // narrows the results to one and writes Document=Local into the address.
        await cut.InvokeAsync(() => cut.Find($"#{cut.FindAll("label.form-check-label").First(l => l.TextContent == "Local").GetAttribute("for")}").Change(true));
        await Submit(cut);

        WaitForSummary(cut, "Displaying 1-1 of 1 for Documents (Local)");
        cut.WaitForAssertion(() => Assert.Equal("Local", Service<IHistoryService>().GetQueryValue("Document")), Wait);
    }

    [Fact]
    public async Task BillsProposedLawsRestoreStageAndReasonThenSwitchTabs()
    {
        // Stage and reason are restored from the address. Switching to All Bills sets Tab to All
        // and drops Stage from the query.
        var cut = RenderAt<BillsProposedLawsSearch>("/bills-proposed-laws?Tab=Previous&Stage=Terminated&TerminatedReason=Divided");

        WaitForSummary(cut, "Displaying 1-1 of 1 for Terminated, Divided");
        Assert.Equal(new[] { "Healthy Waterways Omnibus Bill" }, Titles(cut));

        await Click(cut, ".nav-link", "All Bills");

        WaitForSummary(cut, "Displaying 1-6 of 6");
        Assert.Equal("All", Service<IHistoryService>().GetQueryValue("Tab"));
        Assert.Null(Service<IHistoryService>().GetQueryValue("Stage"));
    }

    [Fact]
    public async Task OralQuestionsStartOnTheCurrentParliamentAndTabsWidenIt()
    {
        var cut = RenderAt<OralQuestionsSearch>("/oral-questions");

        // The parliament that a Current tab locks is not named in the summary.
        WaitForSummary(cut, "Displaying 1-1 of 1");

        // The All Parliaments tab removes the lock and widens the results from one to two.
        await Click(cut, ".nav-link", "All Parliaments");

        WaitForSummary(cut, "Displaying 1-2 of 2");
    }

    [Fact]
    public async Task PapersSearchByKeywordRefuseFromAfterToAndSort()
    {
        var cut = RenderAt<PapersSearch>("/papers?Keyword=report&Tab=All");
        WaitForSummary(cut, "Displaying 1-7 of 7 for report");

        // Period 0 shows the date inputs. A From after To fails validation, so neither the summary
        // nor the address changes.
        await Change(cut, "[data-test-ref=DatePeriods] select", "0");
        await Change(cut, "[data-test-ref=DateFrom]", "2025-01-10");
        await Change(cut, "[data-test-ref=DateTo]", "2024-01-10");
        await Submit(cut);

        Assert.Contains("'To' date must be greater than or equal to 'From' date", cut.Find(".validation-message").TextContent);
        Assert.Equal("Displaying 1-7 of 7 for report", Summary(cut));
        Assert.Null(Service<IHistoryService>().GetQueryValue("From"));

        await Change(cut, "[data-test-ref=DateFrom]", "2024-11-01");
        await Change(cut, "[data-test-ref=DateTo]", "2024-11-30");
        await Submit(cut);
        // Valid dates run the search and write From back into the address in year-month-day form.
        WaitForSummary(cut, "Displaying 1-2 of 2 for report, 01 Nov 2024 - 30 Nov 2024");
        cut.WaitForAssertion(() => Assert.Equal("2024-11-01", Service<IHistoryService>().GetQueryValue("From")), Wait);

        await Change(cut, "[data-test-ref=DatePeriods] select", "");
        await Submit(cut);
        WaitForSummary(cut, "Displaying 1-7 of 7 for report");
        // Clicking the Title header sorts ascending. The small-screen select then sorts descending
        // through a Column:Direction value.
        await Click(cut, "th [role=button]", "Title");
        cut.WaitForAssertion(() => Assert.Equal(Titles(cut).Order(), Titles(cut)), Wait);

        await Change(cut, ".d-lg-none select", "Title:Desc");
        cut.WaitForAssertion(() => Assert.Equal(Titles(cut).OrderDescending(), Titles(cut)), Wait);
    }

    [Fact]
    public async Task PapersApplyThatFindsNothingAfterRowsKeepsItsFilters()
    {
        IRenderedComponent<IComponent> cut = null!;
        // As a browser does, focusing a result's link once no result is on the page throws.
        JSInterop.SetupVoid("Blazor._internal.domWrapper.focus", _ => cut.FindAll("table tbody tr").Count == 0)
            .SetException(new JSException("Unable to focus an invalid element."));
        // A filter in the address makes the panel's first pass one search, which no later one
        // can outrun.
        cut = RenderAt<PapersSearch>("/papers?Tab=All&From=2020-01-01");
        // Twelve results at ten to a page show 1-10 first; View all puts all twelve on one page.
        WaitForSummary(cut, "Displaying 1-10 of 12");
        await Click(cut, "[data-test-ref=ViewAll]", "View all");
        WaitForSummary(cut, "Displaying 1-12 of 12");

        // A keyword matching nothing must still show an empty summary and keep zzz in the address,
        // though the focus call made after the search throws once no rows remain.
        await Change(cut, "[data-test-ref=KeywordFilter]", "zzz");
        await Submit(cut);

        WaitForSummary(cut, "Displaying 0-0 of 0 for zzz");
        cut.WaitForAssertion(() => Assert.Equal("zzz", Service<IHistoryService>().GetQueryValue("Keyword")), Wait);
    }

    [Fact]
    public async Task HansardSearchesByKeyword()
    {
        var cut = RenderAt<HansardSearch>("/hansard");
        WaitForSummary(cut, "Displaying 1-3 of 3");

        await Change(cut, "[data-test-ref=KeywordFilter]", "omnibus");
        await Submit(cut);

        WaitForSummary(cut, "Displaying 1-1 of 1 for omnibus");
        // The second column holds the document type.
        Assert.Equal("Hansard Debate", cut.Find("table tbody td:nth-child(2)").TextContent);
        cut.WaitForAssertion(() => Assert.Equal("omnibus", Service<IHistoryService>().GetQueryValue("Keyword")), Wait);
    }

    [Theory]
    [InlineData("", 3, "Displaying 1-3 of 3")]
    [InlineData("?Keyword=PART 2", 1, "Displaying 1-1 of 1 for PART 2")]
    [InlineData("?Subject=Environment", 1, "Displaying 1-1 of 1 for Environment")]
    [InlineData("?Person=Priya Castellano", 1, "Displaying 1-1 of 1 for Priya Castellano")]
    [InlineData("?Stage=Third Reading", 1, "Displaying 1-1 of 1 for Third Reading")]
    public void VideosFilterTheFetchedVideos(string query, int count, string summary)
    {
        // Each query value narrows the three videos to one. The summary names the value, and the
        // count is the video tiles rendered.
        var cut = RenderAt<VideoSearch>("/videos" + query);

        WaitForSummary(cut, summary);
        cut.WaitForAssertion(() => Assert.Equal(count, cut.FindAll("[data-test-ref=BillVideo]").Count), Wait);
    }

    [Fact]
    public async Task SubmissionsAndAdviceNarrowByCommittee()
    {
        var cut = RenderAt<SubmissionsAndAdviceSearch>("/submissions-and-advice?SelectCommittee=TR");

        await Submit(cut);

        WaitForSummary(cut, "Displaying 1-1 of 1 for Transport and Infrastructure Committee");
    }

    [Fact]
    public async Task SupplementaryOrderPapersOfOneBill()
    {
        // BillId limits the search to one bill's papers and HideFilters hides the panel. The row
        // links to the paper's client view path.
        var cut = RenderAt<SupplementaryOrderPaperSearch>("/supplementary-order-papers",
            p => p.Add(x => x.BillId, Guid.Parse("1b000000-0000-4000-8000-000000000002")).Add(x => x.HideFilters, true));

        await Submit(cut);

        WaitForSummary(cut, "Displaying 1-1 of 1");
        Assert.Contains("Healthy Waterways (Drinking Water) Bill", cut.Find("table tbody").TextContent);
        Assert.Equal("/v/SupplementaryOrderPapers/6f000000-0000-4000-8000-000000000001", cut.Find("table tbody td a").GetAttribute("href"));
    }

    [Fact]
    public async Task DocumentSetPagesAndViewsAll()
    {
        var cut = RenderAt<Documents>("/documents/Papers", p => p.Add(x => x.Set, "Papers"));
        WaitForSummary(cut, "Displaying 1-10 of 12");

        // Page 2 of 12 at ten to a page holds two rows, shown as 11-12.
        await Click(cut, ".page-link", "2");
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("table tbody tr").Count), Wait);
        Assert.Equal("Displaying 11-12 of 12", Summary(cut));

        await Click(cut, "[data-test-ref=ViewAll]", "View all");
        WaitForSummary(cut, "Displaying 1-12 of 12");
        Assert.Empty(cut.FindAll(".page-link"));

        // Another set's page, as the menu opens it, gets a search of its own.
        var search = cut.FindComponent<BasicDocumentSearch>().Instance;
        ((IRenderedComponent<Documents>)cut).Render(p => p.Add(x => x.Set, "MembersBillsBallot"));
        // Rerendering Documents with another Set must replace the BasicDocumentSearch instance, so
        // the new set's search does not carry the old one's state.
        Assert.NotSame(search, cut.FindComponent<BasicDocumentSearch>().Instance);
    }

    [Theory]
    [InlineData("/bills-and-laws?Keyword=health", "health", "Displaying 1-1 of 1 for health")]
    [InlineData("/bills-proposed-laws?Tab=All&Document=Members", null, "Displaying 1-1 of 1 for Documents (Members')")]
    [InlineData("/oral-questions?From=5-1-2024", null, "Displaying 1-1 of 1")]
    [InlineData("/documents/Papers?Keyword=report", "report", "Displaying 1-7 of 7 for report")]
    [InlineData("/hansard?Keyword=omnibus", "omnibus", "Displaying 1-1 of 1 for omnibus")]
    [InlineData("/supplementary-order-papers?Keyword=health&To=x", "health", "Displaying 1-1 of 1 for health")]
    public void AnAddressFillsTheFiltersAndItsFirstSearchPassingOverABadDate(string address, string keyword, string summary)
    {
        // App routes each address. Values that are not dates, such as From=5-1-2024 or To=x, are
        // passed over rather than stopping the first search, and the keyword input shows the
        // address's keyword.
        var cut = RenderAt<App>(address);

        WaitForSummary(cut, summary);
        if (keyword != null) Assert.Equal(keyword, cut.Find("[data-test-ref=KeywordFilter]").GetAttribute("value"));
    }

    [Fact]
    public async Task ABillsReportsAreListedTenToAPage()
    {
        var bill = await Service<IDataStore>().GetDocumentAsync("1b000000-0000-4000-8000-000000000001", Core.Domain.Models.DocumentType.Bill);
        // Repeating the comma-separated report list six times yields twelve rows: ten on page one
        // and two on page two.
        bill.SelectCommitteeInfo.ReportIds = string.Join(",", Enumerable.Repeat(bill.SelectCommitteeInfo.ReportIds, 6));
        var cut = Render<ReportsSearch>(p => p.Add(x => x.Bill, bill));
        cut.WaitForAssertion(() => Assert.Equal(10, cut.FindAll("table tbody tr").Count), Wait);

        await cut.InvokeAsync(() => cut.FindAll(".page-link").First(e => e.TextContent.Trim() == "2").Click());

        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("table tbody tr").Count), Wait);
    }

    /// <summary>
    /// Renders a search, sorts by its first column header and then rerenders it with its parameters
    /// passed again. aria-sort must still read ascending, so a parameter pass does not reset the
    /// sort.
    /// </summary>
    private async Task SortThenTakeParametersAgain<T>() where T : IComponent
    {
        var cut = (IRenderedComponent<IComponent>)Render<T>();
        cut.WaitForElement("table tbody tr", Wait);

        await cut.InvokeAsync(() => cut.Find("th [role=button]").Click());
        cut.WaitForAssertion(() => Assert.Equal("ascending", cut.Find("th").GetAttribute("aria-sort")), Wait);
        ((IRenderedComponent<T>)cut).Render();

        Assert.Equal("ascending", cut.Find("th").GetAttribute("aria-sort"));
    }

    [Fact]
    public async Task SearchesKeepTheirSortWhenTheirParentPassesParametersAgain()
    {
        await SortThenTakeParametersAgain<HansardSearch>();
        await SortThenTakeParametersAgain<SubmissionsAndAdviceSearch>();
        await SortThenTakeParametersAgain<SupplementaryOrderPaperSearch>();
        await SortThenTakeParametersAgain<BasicDocumentSearch>();
    }

    [Fact]
    public void PagesLetGoOfTheLanguageStoreWhenTheyAreLeft()
    {
        var store = Service<ILanguageStore>();
        // Reads the event's private backing field by reflection to see which objects are still
        // subscribed to language changes.
        var handlers = typeof(LanguageStore).GetField(nameof(store.OnLanguageChange), BindingFlags.Instance | BindingFlags.NonPublic)!;
        var cut = RenderAt<App>("/bills-and-laws");
        // Visits each page in turn and waits for it to finish loading, ending on a bill's page,
        // whose reports search subscribes.
        foreach (var address in new[] { "/bills-proposed-laws", "/oral-questions", "/papers", "/documents/Papers", "/v/Bill/1b000000-0000-4000-8000-000000000001" })
        {
            cut.InvokeAsync(() => Navigation.NavigateTo(address));
            cut.WaitForAssertion(() => Assert.DoesNotContain("Loading...", cut.Markup), Wait);
        }
        cut.WaitForAssertion(() => Assert.Contains("Select committee reports", cut.Markup), Wait);
        Assert.Contains(((Delegate)handlers.GetValue(store)!).GetInvocationList(), h => h.Target is ReportsSearch);

        // After moving to an unknown address only MainLayout is still subscribed, so every page
        // and search let go when it was left.
        cut.InvokeAsync(() => Navigation.NavigateTo("/nowhere"));

        cut.WaitForAssertion(() => Assert.Contains("Sorry, there is nothing at this address.", cut.Markup), Wait);
        Assert.All(((Delegate)handlers.GetValue(store)!).GetInvocationList(), h => Assert.IsType<MainLayout>(h.Target));
    }
}
