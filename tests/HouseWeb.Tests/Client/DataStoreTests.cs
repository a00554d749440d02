/*
 * Runs IDataStore against the server fixture and checks its answers against the fixture's seeded
 * data: six bills, two of them matching "waterways", two videos for DividedBill and three for an
 * empty bill id. Each test uses the service resolved through ClientContext.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Tests.Client;

public class DataStoreTests : ClientContext
{
    private const string DividedBill = "1b000000-0000-4000-8000-000000000001";

    public DataStoreTests(ServerFixture server) : base(server) { }

    private IDataStore Data => Service<IDataStore>();

    [Fact]
    public async Task SearchesWithFiltersSortingAndPaging()
    {
        var all = await Data.SearchDocumentsAsync(new SearchFilters { DocumentPreset = DocumentSet.Bills });
        // The keyword is lowercase while the titles checked below contain "Waterways", so the
        // search is expected to match regardless of case.
        var health = await Data.V1SearchDocumentsAsync(new SearchFilters { DocumentPreset = DocumentSet.Bills, Keyword = "waterways" });
        var secondPage = await Data.SearchDocumentsAsync(new SearchFilters
        {
            DocumentPreset = DocumentSet.Bills, Column = SearchColumn.Title, Direction = SearchDirection.Asc, PageSize = 4, Page = 2
        });

        Assert.Equal(6, all.TotalResults);
        Assert.Equal(2, health.TotalResults);
        Assert.All(health.Results, item => Assert.Contains("Waterways", item.Title));
        Assert.Equal(6, secondPage.TotalResults);
        Assert.Equal(2, secondPage.Results.Count);
        // With six results and a page size of four, page 2 holds the last two titles in ascending
        // order, and the expected list is built by sorting all titles and skipping four.
        Assert.Equal(all.Results.Select(r => r.Title).Order().Skip(4), secondPage.Results.Select(r => r.Title));
    }

    [Fact]
    public async Task GetsADocumentAndNullForAnUnknownOne()
    {
        var bill = await Data.GetDocumentAsync(DividedBill, DocumentType.Bill);

        Assert.Equal("Healthy Waterways Omnibus Bill", bill.Title);
        Assert.NotEmpty(bill.Stages);
        Assert.NotNull(bill.IntroducedDate);
        // An id with no matching bill gives null rather than an exception.
        Assert.Null(await Data.GetDocumentAsync(Guid.Empty.ToString(), DocumentType.Bill));
    }

    [Fact]
    public async Task GetsReportsVideosAndTheNextSession()
    {
        var report = await Data.GetSelectCommitteeReportAsync("9d000000-0000-4000-8000-000000000001");

        Assert.Equal("Health Committee", report.ReportedBy);
        // An id that is not a GUID also gives null, so the server is expected to answer it with a
        // 404.
        Assert.Null(await Data.GetSelectCommitteeReportAsync("not-an-id"));
        Assert.Equal(2, (await Data.GetBillVideosAsync(DividedBill)).TotalResults);
        // An empty id still returns results, three here, rather than an error.
        Assert.Equal(3, (await Data.GetBillVideosAsync("")).TotalResults);
        Assert.False(string.IsNullOrWhiteSpace(await Data.GetNextSessionStringAsync()));
    }
}
