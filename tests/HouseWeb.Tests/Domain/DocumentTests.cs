/*
 * Checks Document's derived dates. Each stage date comes from the first stage in the list with
 * that code, and is null when no stage has it. DocumentDate falls back through its candidate dates
 * in an order that depends on DocumentType.
 */
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;

namespace HouseWeb.Tests.Domain;

public class DocumentTests
{
    private static readonly DateTimeOffset First = new(2024, 3, 5, 0, 0, 0, TimeSpan.Zero);
    private static readonly DateTimeOffset Second = First.AddDays(7);

    [Fact]
    public void StageDatesComeFromTheFirstStageOfEachCodeAndAreNullWhenMissing()
    {
        var document = new Document
        {
            Stages = new List<Stage>
            {
                new() { StageCode = BillStageCode.Introduced, StartDate = First },
                new() { StageCode = BillStageCode.FirstReading, StartDate = Second },
                new() { StageCode = BillStageCode.FirstReading, StartDate = Second.AddDays(1) }
            }
        };

        Assert.Equal(First, document.IntroducedDate);
        // Of the two FirstReading stages, the one listed first wins, not the one a day later.
        Assert.Equal(Second, document.FirstReadingDate);
        Assert.Null(document.RoyalAssentDate);
    }

    [Fact]
    public void DocumentDateFallsBackInOrder()
    {
        var document = new Document { ProposedDate = First, StartDate = Second, CreatedDate = Second, LastUpdatedDate = Second };
        Assert.Equal(First, document.DocumentDate);

        document.ProposedDate = null;
        document.StartDate = null;
        document.LastUpdatedDate = First;
        // With ProposedDate and StartDate gone, LastUpdatedDate comes before CreatedDate.
        Assert.Equal(First, document.DocumentDate);

        // For OralQuestion, LastUpdatedDate is passed over and CreatedDate is taken.
        document.DocumentType = "OralQuestion";
        Assert.Equal(Second, document.DocumentDate);

        document.DocumentType = "Paper";
        document.LastUpdatedDate = null;
        Assert.Equal(Second, document.DocumentDate);
    }
}
