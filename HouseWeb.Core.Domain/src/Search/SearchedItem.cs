/*
 * One search hit with its display fields, plus derived read-only properties kept out of JSON.
 * CurrentStage uses the current stage name when present, else picks the latest already-published
 * entry in BillStages. CurrentStageLabel and CurrentStageSymbol build on CurrentStage, the symbol
 * passing first through IsTerminated and then StageSymbolFromStageCode. DocumentTypeEnum and
 * DocumentTypeName turn the DocumentType string into an enum and a spaced label.
 */
namespace HouseWeb.Core.Domain.Models.Search;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using HouseWeb.Core.Domain.Models.OpenData;

public class SearchedItem
{
    public string Id { get; set; } = string.Empty;

    public string Title { get; set; }
    public string ShortTitle { get; set; }
    public string Url { get; set; }
    public string DocumentType { get; set; } = string.Empty;
    /// <summary>
    /// Parses DocumentType ignoring case; null when the text fails to parse.
    /// </summary>
    [JsonIgnore]
    public DocumentType? DocumentTypeEnum =>
        Enum.TryParse<DocumentType>(DocumentType, true, out var documentType) ? documentType : null;
    /// <summary>
    /// Inserts a space at each lower-to-upper case change, so SelectCommitteeReport becomes "Select
    /// Committee Report"; a null enum interpolates as an empty string, giving an empty name.
    /// </summary>
    [JsonIgnore]
    public string DocumentTypeName => Regex.Replace($"{DocumentTypeEnum}", "([a-z])([A-Z])", "$1 $2");
    /// <summary>
    /// Compared exactly with "Terminated" by the stage properties below, so case matters.
    /// </summary>
    public string Status { get; set; }
    public string Reference { get; set; }
    public string BillStage { get; set; }
    public string BillNumber { get; set; }
    public string BillTitle { get; set; }
    public string PartyName { get; set; }
    public string MemberName { get; set; }
    public string Shoulder { get; set; }
    public string ItemType { get; set; }
    public string ItemSubType { get; set; }
    public string SelectCommittee { get; set; }
    public int? ParliamentNumber { get; set; }
    public int? Sop { get; set; }
    public string AttachmentId { get; set; }
    public string AttachmentName { get; set; }
    public DateTime? PublicationDate { get; set; }
    public DateTime? LastModified { get; set; }
    public int? BillCurrentStageId { get; set; }
    public string BillCurrentStageCode { get; set; }
    public string BillCurrentStageName { get; set; }
    /// <summary>
    /// Starts as an empty list, so CurrentStage can query it without a null check unless it is set
    /// to null.
    /// </summary>
    public IList<BillStageSearchItem> BillStages { get; set; } = new List<BillStageSearchItem>();

    [JsonIgnore]
    public string CurrentStage
    {
        get
        {
            // A non-empty stage name wins outright; BillStages is consulted only when the name is
            // null or empty.
            if (!string.IsNullOrEmpty(BillCurrentStageName))
            {
                return BillCurrentStageName;
            }
            // Sorts by stage id then publication date and takes the last entry published before
            // the local time now; with stages 1 and 2 published and stage 3 dated ahead, stage 2's
            // name is returned. Gives null when no entry qualifies.
            return BillStages
                .OrderBy(bs => bs.BillStageId)
                .ThenBy(bs => bs.PublicationDate)
                .LastOrDefault(bs => bs.PublicationDate < DateTime.Now)?.BillStage;
        }
    }

    [JsonIgnore]
    public string CurrentStageLabel
    {
        get
        {
            // Royal Assent outranks a Terminated status, so a bill with both shows Royal Assent;
            // otherwise Terminated replaces the stage name.
            if (CurrentStage == "Royal Assent")
            {
                return CurrentStage;
            }
            if (Status == "Terminated")
            {
                return Status;
            }
            return CurrentStage;
        }
    }

    [JsonIgnore]
    public string CurrentStageSymbol
    {
        get
        {
            // IsTerminated also reports true at royal assent, handing back RA; a Terminated status
            // gives T, and only other bills reach the stage mapping.
            if (IsTerminated(out var terminatedStageCode))
            {
                return terminatedStageCode;
            }
            return StageSymbolFromStageCode(CurrentStage);
        }
    }

    private bool IsTerminated(out string terminatedStageCode)
    {
        // Set first so the out value holds T on every path; the royal assent check runs before the
        // status check so it takes precedence.
        terminatedStageCode = "T";
        if (CurrentStage == BillStageCode.RoyalAssent)
        {
            terminatedStageCode = "RA";
            return true;
        }
        return Status == "Terminated";
    }

    /// <summary>
    /// Maps a stage code to a short symbol, so SecondReading gives 2 and SelectCommittee gives SC;
    /// any value not matched returns IN, the same as Introduced.
    /// </summary>
    private string StageSymbolFromStageCode(string stageCode)
    {
        if (stageCode == BillStageCode.Introduced) return "IN";
        if (stageCode == BillStageCode.FirstReading) return "1";
        if (stageCode == BillStageCode.SelectCommittee) return "SC";
        if (stageCode == BillStageCode.SecondReading) return "2";
        if (stageCode == BillStageCode.CommitteeOfWholeHouse) return "CH";
        if (stageCode == BillStageCode.ThirdReading) return "3";
        return "IN";
    }

    public int OrderNumber { get; set; }
    public string TitleUrl { get; set; }
    public string Date { get; set; }
    public string Duration { get; set; }
    public IEnumerable<KeyValuePair<string, string>> Subject { get; set; }
    public IEnumerable<KeyValuePair<string, string>> People { get; set; }
    public IEnumerable<KeyValuePair<string, string>> State { get; set; }
    public string VimeoUrl { get; set; }
    public string ThumbnailUrl { get; set; }
    public string Author { get; set; }
    public DateTime? IobClosingDate { get; set; }
    /// <summary>
    /// Attached document details, excluded from JSON output.
    /// </summary>
    [JsonIgnore]
    public Document Details { get; set; }
}
