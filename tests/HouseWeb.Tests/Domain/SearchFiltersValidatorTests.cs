/*
 * Checks SearchFiltersValidator's date rules. A From or To outside the RestrictedFrom to
 * RestrictedTo span fails with its own message, and To before From fails. Missing dates or a
 * missing term raise nothing.
 */
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Core.Domain.Validators;

namespace HouseWeb.Tests.Domain;

public class SearchFiltersValidatorTests
{
    private static readonly DateTime TermStart = new(2020, 10, 17);
    private static readonly DateTime TermEnd = new(2023, 10, 14);

    /// <summary>
    /// Returns only the messages, in the order the validator reports them.
    /// </summary>
    private static IEnumerable<string> Errors(SearchFilters filters) =>
        new SearchFiltersValidator().Validate(filters).Errors.Select(e => e.ErrorMessage);

    [Fact]
    public void DatesWithinTheTermAndInOrderPass()
    {
        var filters = new SearchFilters { RestrictedFrom = TermStart, RestrictedTo = TermEnd, DateFrom = TermStart, DateTo = TermStart };

        Assert.Empty(Errors(filters));
    }

    [Fact]
    public void DatesOutsideTheTermFailEachBound()
    {
        var filters = new SearchFilters { RestrictedFrom = TermStart, RestrictedTo = TermEnd, DateFrom = TermStart.AddDays(-1), DateTo = TermEnd.AddDays(1) };

        // Both bounds fail at once, and the To message comes before the From one, so this
        // assertion depends on the order of the rules.
        Assert.Equal(new[]
        {
            "The 'To' date must be within the parliamentary term",
            "The 'From' date must be within the parliamentary term"
        }, Errors(filters));
    }

    [Fact]
    public void ToBeforeFromFails()
    {
        var filters = new SearchFilters { DateFrom = TermEnd, DateTo = TermStart };

        Assert.Equal(new[] { "'To' date must be greater than or equal to 'From' date" }, Errors(filters));
    }

    [Fact]
    public void OpenEndsAndNoTermPass()
    {
        Assert.Empty(Errors(new SearchFilters { RestrictedFrom = TermStart, RestrictedTo = TermEnd }));
        // A To with no From and no term has nothing to be compared with.
        Assert.Empty(Errors(new SearchFilters { DateTo = TermStart }));
    }
}
