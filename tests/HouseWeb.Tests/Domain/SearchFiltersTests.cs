/*
 * Checks that SetFieldsToDefault clears the search criteria and sets the page to 1. It leaves the
 * preset, tab, term start, sort column, direction and page size as they were.
 */
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Tests.Domain;

public class SearchFiltersTests
{
    [Fact]
    public void SetFieldsToDefaultClearsTheCriteriaAndKeepsTheSearchShape()
    {
        // Held in a variable so the test can see the caller's list is not emptied: Status gets a
        // new empty list rather than being cleared in place.
        var status = new List<string> { "Current" };
        var filters = new SearchFilters
        {
            DocumentPreset = DocumentSet.Bills, Keyword = "health", Parliament = "54", DatePeriod = "7",
            DateFrom = DateTime.Today, DateTo = DateTime.Today, BillStage = "Terminated", TerminatedReason = "Lapsed",
            Status = status, DocumentTypes = new List<string> { "Members" }, SelectCommittee = "HE",
            BillTab = "Current", RestrictedFrom = DateTime.Today, Column = SearchColumn.Title,
            Direction = SearchDirection.Asc, PageSize = 50, Page = 3
        };

        filters.SetFieldsToDefault();

        Assert.Null(filters.Keyword);
        Assert.Null(filters.Parliament);
        Assert.Null(filters.DatePeriod);
        Assert.Null(filters.DateFrom);
        Assert.Null(filters.BillStage);
        Assert.Null(filters.TerminatedReason);
        Assert.Null(filters.SelectCommittee);
        Assert.Empty(filters.Status);
        Assert.Empty(filters.DocumentTypes);
        Assert.Equal(1, filters.Page);
        Assert.Single(status);
        Assert.Equal(DocumentSet.Bills, filters.DocumentPreset);
        Assert.Equal("Current", filters.BillTab);
        Assert.Equal(DateTime.Today, filters.RestrictedFrom);
        Assert.Equal((SearchColumn.Title, SearchDirection.Asc, 50), (filters.Column, filters.Direction, filters.PageSize));
    }
}
