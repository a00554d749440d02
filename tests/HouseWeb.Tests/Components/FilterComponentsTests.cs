/*
 * Renders each search filter component alone, with the real stores and a cascaded EditContext, and
 * checks the rules it applies to the SearchFilters it edits. Bill stages follow the tab in the
 * address, and a terminated reason appears and clears with the Terminated stage. Date periods
 * narrow only for a locked parliament, and choosing a parliament sets its term bounds while
 * periods set the dates. Item types follow the parliament, and a status choice replaces the list.
 * The reports panel applies only filters that pass validation.
 */
using Bunit;
using HouseWeb.Client.Components.Search.Filters;
using HouseWeb.Client.Components.Search.Reports;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace HouseWeb.Tests.Components;

/// <summary>
/// The filters' own rules, rendered with the real stores inside a form, as the panels hold them.
/// </summary>
public class FilterComponentsTests : ClientContext
{
    public FilterComponentsTests(ServerFixture server) : base(server) { }

    /// <summary>
    /// Cascades an EditContext over the given filters, as an EditForm would, then adds the test's
    /// own parameters. Tests pass the same object as Filters, so the component's edits can be read
    /// back from it.
    /// </summary>
    private IRenderedComponent<T> InForm<T>(SearchFilters filters, Action<ComponentParameterCollectionBuilder<T>> parameters) where T : IComponent =>
        Render<T>(p => { p.AddCascadingValue(new EditContext(filters)); parameters(p); });

    /// <summary>
    /// Returns the text of each option under the first element matching the selector, in document
    /// order.
    /// </summary>
    private static IEnumerable<string> Options<T>(IRenderedComponent<T> cut, string select = "select") where T : IComponent =>
        cut.Find(select).QuerySelectorAll("option").Select(o => o.TextContent);

    [Theory]
    [InlineData("Current", new[] { "All", "First Reading", "Select Committee", "Second Reading", "Committee of Whole House", "Third Reading", "Royal Assent" })]
    [InlineData("Previous", new[] { "All", "Royal Assent", "Terminated" })]
    public void BillStageListFollowsTheTab(string tab, string[] stages)
    {
        // No parameter names the tab, so the stage list can only come from the Tab value in the
        // address.
        Navigation.NavigateTo($"/bills-proposed-laws?Tab={tab}");

        var cut = InForm<SearchFilterBillStage>(new SearchFilters(), p => { });

        Assert.Equal(stages, Options(cut));
    }

    [Fact]
    public void TerminatedReasonShowsOnlyForTheTerminatedStageAndClearsWithIt()
    {
        Navigation.NavigateTo("/bills-proposed-laws?Tab=All");
        var filters = new SearchFilters();
        var cut = InForm<SearchFilterBillStage>(filters, p => p.Add(x => x.Filters, filters));
        // Before a stage is chosen, the reason block is in the markup but carries the hidden
        // attribute.
        Assert.True(cut.Find("div[hidden]").HasAttribute("hidden"));

        // The first select is the stage and the second is the terminated reason.
        cut.FindAll("select")[0].Change("Terminated");
        cut.FindAll("select")[1].Change("Lapsed");

        Assert.Empty(cut.FindAll("div[hidden]"));
        Assert.Equal(("Terminated", "Lapsed"), (filters.BillStage, filters.TerminatedReason));

        // Leaving Terminated sets TerminatedReason back to null as well as hiding the block.
        cut.FindAll("select")[0].Change("Royal Assent");

        Assert.Null(filters.TerminatedReason);
        Assert.NotEmpty(cut.FindAll("div[hidden]"));
    }

    [Fact]
    public void DatePeriodsAreLimitedOnlyForALockedParliament()
    {
        // An ended term keeps only All and Specified range. A running term that began 40 days ago
        // keeps the week and month periods and drops two of the six options an unlocked filter
        // shows.
        var ended = InForm<SearchFilterDatePeriod>(new SearchFilters(), p => p
            .Add(x => x.IsParliamentLocked, true).Add(x => x.RestrictedFrom, new DateTime(2020, 10, 17)).Add(x => x.RestrictedTo, new DateTime(2023, 10, 14)));
        var running = InForm<SearchFilterDatePeriod>(new SearchFilters(), p => p
            .Add(x => x.IsParliamentLocked, true).Add(x => x.RestrictedFrom, DateTime.Now.AddDays(-40)));
        var unlocked = InForm<SearchFilterDatePeriod>(new SearchFilters(), p => p
            .Add(x => x.RestrictedFrom, DateTime.Now.AddDays(-40)));

        Assert.Equal(new[] { "All", "Specified range" }, Options(ended));
        Assert.Equal(new[] { "All", "Within the last week", "Within the last month", "Specified range" }, Options(running));
        Assert.Equal(6, Options(unlocked).Count());
    }

    [Fact]
    public void ParliamentSetsTheTermAndPeriodsSetTheDates()
    {
        var filters = new SearchFilters();
        var cut = InForm<SearchFilterDateRange>(filters, p => p.Add(x => x.Filters, filters));

        // Choosing parliament 53 copies that term's start and end from the filter store into
        // RestrictedFrom and RestrictedTo.
        cut.Find("[data-test-ref=Parliament] select").Change("53");
        Assert.Equal(("53", new DateTime(2020, 10, 17), new DateTime(2023, 10, 14)), (filters.Parliament, filters.RestrictedFrom, filters.RestrictedTo));

        // Period 0 is Specified range; it seeds DateFrom and DateTo with the term bounds and shows
        // the date inputs.
        cut.Find("[data-test-ref=DatePeriods] select").Change("0");
        Assert.Equal((filters.RestrictedFrom, filters.RestrictedTo), (filters.DateFrom, filters.DateTo));
        Assert.NotNull(cut.Find("[data-test-ref=DateFrom]"));

        // With the parliament back to All, RestrictedTo is null. Period 30 then sets DateFrom to
        // 30 days before today and DateTo to today, and shows no date inputs.
        cut.Find("[data-test-ref=Parliament] select").Change("");
        cut.Find("[data-test-ref=DatePeriods] select").Change("30");
        Assert.Equal((DateTime.Today.AddDays(-30), DateTime.Today, (DateTime?)null), (filters.DateFrom, filters.DateTo, filters.RestrictedTo));
        Assert.Empty(cut.FindAll("[data-test-ref=DateFrom]"));

        // The empty period clears both dates.
        cut.Find("[data-test-ref=DatePeriods] select").Change("");
        Assert.Equal((null, null), (filters.DateFrom, filters.DateTo));
    }

    [Fact]
    public void ItemTypesFollowTheParliament()
    {
        var filters = new SearchFilters { Parliament = "53" };
        var cut = InForm<SearchFilterItemType>(filters, p => p.Add(x => x.Filters, filters));

        Assert.Equal("All", Options(cut).First());
        // After the leading All, the options are the filter store's item type keys for parliament
        // 53, in the store's order, and the label names the parliament in brackets.
        Assert.Equal(Service<HouseWeb.Client.Content.IFilterStore>().ParliamentItemTypeRanges["53"].Select(x => x.Key), Options(cut).Skip(1));
        Assert.Contains("(53)", cut.Find(".label-text").TextContent);
    }

    [Fact]
    public void StatusChoiceReplacesTheStatusList()
    {
        var filters = new SearchFilters();
        var cut = InForm<SearchFilterStatus>(filters, p => p
            .Add(x => x.Filters, filters).Add(x => x.Statuses, new List<(string, string)> { ("Current", "Current"), ("Not current", "Not current") }));

        // One chosen status becomes a one-item list replacing Status, and the empty choice leaves
        // it empty.
        cut.Find("select").Change("Not current");
        Assert.Equal(new[] { "Not current" }, filters.Status);

        cut.Find("select").Change("");
        Assert.Empty(filters.Status);
    }

    [Fact]
    public void ReportsFilterPanelAppliesValidFiltersOnly()
    {
        var filters = new SearchFilters();
        var applied = 0;
        // OnApply counts each apply. The panel is rendered without InForm because it holds its own
        // form.
        var cut = Render<ReportsFilterPanel>(p => p.Add(x => x.Filters, filters).Add(x => x.OnApply, (bool _) => applied++));

        // The first select is the parliament; choosing 54 fills the last select with that
        // parliament's committees.
        cut.Find("select").Change("54");
        cut.Find("form").Submit();
        Assert.Equal(1, applied);
        Assert.Contains("Health Committee", cut.FindAll("select").Last().TextContent);

        // With From after To the form fails validation, so submitting does not call OnApply and
        // the count stays at 1.
        filters.DateFrom = new DateTime(2024, 2, 1);
        filters.DateTo = new DateTime(2024, 1, 1);
        cut.Find("form").Submit();
        Assert.Equal(1, applied);
    }
}
