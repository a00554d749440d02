/*
 * Checks that a date is written day first in Māori with the Māori month name.
 */
using HouseWeb.Core.Domain.Models;

namespace HouseWeb.Tests.Domain;

public class MaoriTranslationsTests
{
    [Fact]
    public void DateUsesTheMaoriMonthName()
    {
        Assert.Equal("5 Poutū-te-rangi 2024", MaoriTranslations.TranslateDateToMaori(new DateTimeOffset(2024, 3, 5, 0, 0, 0, TimeSpan.Zero)));
    }
}
