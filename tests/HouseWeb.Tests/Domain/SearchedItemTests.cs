/*
 * Checks how SearchedItem picks and shows a bill's current stage. An explicit BillCurrentStageName
 * wins; otherwise the latest stage already published is used. Label and symbol rank Royal Assent
 * above a Terminated status, and Terminated above the stage itself.
 */
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Tests.Domain;

public class SearchedItemTests
{
    /// <summary>
    /// daysAgo is subtracted from now, so a negative value puts the publication in the future.
    /// </summary>
    private static BillStageSearchItem Stage(string stage, int id, int daysAgo) =>
        new() { BillStage = stage, BillStageId = id, PublicationDate = DateTime.Now.AddDays(-daysAgo) };

    [Fact]
    public void CurrentStageIsTheExplicitNameOrTheLastPublishedStage()
    {
        var item = new SearchedItem
        {
            BillStages = new List<BillStageSearchItem>
            {
                Stage(BillStageCode.SelectCommittee, 3, 5),
                Stage(BillStageCode.SecondReading, 4, -5),
                Stage(BillStageCode.FirstReading, 2, 10)
            }
        };
        // Second Reading lies five days ahead, so it is not yet published. Of the rest, Select
        // Committee, five days ago, is newer than First Reading, ten days ago.
        Assert.Equal(BillStageCode.SelectCommittee, item.CurrentStage);

        item.BillCurrentStageName = BillStageCode.ThirdReading;
        Assert.Equal(BillStageCode.ThirdReading, item.CurrentStage);

        // With no name and no stages the stage is null.
        Assert.Null(new SearchedItem().CurrentStage);
    }

    [Fact]
    public void RoyalAssentOutranksTerminatedInLabelAndSymbol()
    {
        var item = new SearchedItem { BillCurrentStageName = BillStageCode.RoyalAssent, Status = "Terminated" };

        Assert.Equal("Royal Assent", item.CurrentStageLabel);
        Assert.Equal("RA", item.CurrentStageSymbol);
    }

    [Fact]
    public void TerminatedBillShowsTerminated()
    {
        var item = new SearchedItem { BillCurrentStageName = BillStageCode.SecondReading, Status = "Terminated" };

        Assert.Equal("Terminated", item.CurrentStageLabel);
        Assert.Equal("T", item.CurrentStageSymbol);
    }

    [Theory]
    [InlineData("First Reading", "1")]
    [InlineData("Committee of whole House", "CH")]
    [InlineData("Unknown stage", "IN")]
    public void StageSymbolFollowsTheStageCode(string stage, string symbol)
    {
        var item = new SearchedItem { BillCurrentStageName = stage, Status = "Current" };

        Assert.Equal(stage, item.CurrentStageLabel);
        Assert.Equal(symbol, item.CurrentStageSymbol);
    }
}
