/*
 * Renders SearchSummary with given filters and a result total. Checks the sentence it builds,
 * which gives the shown range for the page and then each active filter by its display label. Also
 * checks whether the reset link is hidden.
 */
using Bunit;
using HouseWeb.Client.Components.Search.Listing;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Tests.Components;

public class SearchSummaryTests : ClientContext
{
    public SearchSummaryTests(ServerFixture server) : base(server) { }

    /// <summary>
    /// The total defaults to 12, so with ten results to a page, page 2 reads 11-12.
    /// </summary>
    private IRenderedComponent<SearchSummary> Summary(SearchFilters filters, int total = 12) =>
        Render<SearchSummary>(p => p.Add(x => x.Filters, filters).Add(x => x.Data, new SearchedResults { TotalResults = total }));

    [Fact]
    public void NamesThePageRangeAndEveryActiveFilterByItsLabel()
    {
        var cut = Summary(new SearchFilters
        {
            DocumentPreset = DocumentSet.Bills, Page = 2, Keyword = "water", BillStage = "Terminated", Parliament = "53",
            DatePeriod = "30", SelectCommittee = "HE", DocumentTypes = new List<string> { "Local", "Members" }, TerminatedReason = BillTerminatedReasonCode.NotAgreed
        });

        // Filters show as labels, not codes. Parliament 53 gets its ordinal and term years, period
        // 30 the month period, HE the committee name, Members an apostrophe, and the reason code
        // its words.
        Assert.Equal("Displaying 11-12 of 12 for water, Terminated, 53rd Parliament (2020 - 2023), Within the last month, " +
            "Health Committee, Documents (Local, Members'), Not Agreed", cut.Find("[data-test-ref=SummaryText]").TextContent);
        Assert.False(cut.Find("[data-test-ref=IndexResetFilters]").HasAttribute("hidden"));
    }

    [Fact]
    public void SpecifiedRangeLeavesOutAnEndAtTheTermBound()
    {
        var to = new DateTime(2023, 10, 14);
        // When DateTo equals RestrictedTo, the end of the range is left out and the text ends with
        // onwards; without RestrictedTo the same dates show both ends.
        var onwards = Summary(new SearchFilters { DatePeriod = "0", DateFrom = new DateTime(2022, 5, 3), DateTo = to, RestrictedTo = to });
        var range = Summary(new SearchFilters { DatePeriod = "0", DateFrom = new DateTime(2022, 5, 3), DateTo = to });

        Assert.EndsWith("for 03 May 2022 onwards", onwards.Find("[data-test-ref=SummaryText]").TextContent);
        Assert.EndsWith("for 03 May 2022 - 14 Oct 2023", range.Find("[data-test-ref=SummaryText]").TextContent);
    }

    [Fact]
    public void WithoutFiltersOrResultsItHidesTheReset()
    {
        var cut = Summary(new SearchFilters(), 0);

        // With no results the range reads 0-0 and nothing follows the total.
        Assert.Equal("Displaying 0-0 of 0", cut.Find("[data-test-ref=SummaryText]").TextContent);
        Assert.True(cut.Find("[data-test-ref=IndexResetFilters]").HasAttribute("hidden"));
    }
}
