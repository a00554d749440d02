/*
 * A flat, mostly nullable record shared by every kind of document, with bill, question, ballot and
 * attachment fields side by side. Raw strings such as DocumentType and stage codes are kept as
 * given. Computed properties turn them into an enum, a spaced display name, per-stage dates, a
 * single sort date and the parts of an attachment name. The two JsonIgnore properties are left out
 * of JSON. System.Text.Json still writes the other get-only computed properties.
 */
using HouseWeb.Core.Domain.Models.OpenData;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace HouseWeb.Core.Domain.Models;

public class Document
{
    public Guid Id { get; set; }
    public string DocumentType { get; set; }
    public DateTimeOffset? StartDate { get; set; }

    /// <summary>
    /// Parsing ignores case, and Enum.TryParse also accepts numeric text. A null or unrecognised
    /// DocumentType yields null instead of throwing.
    /// </summary>
    [JsonIgnore]
    public DocumentType? DocumentTypeEnum
    {
        get
        {
            if (Enum.TryParse<DocumentType>(DocumentType, ignoreCase: true, out var value))
            {
                return value;
            }
            return null;
        }

    }

    /// <summary>
    /// Puts a space between each lowercase letter and the capital that follows it, so AbcDef
    /// becomes "Abc Def" while an all-capitals run such as XMLFile is left as is. A null enum
    /// interpolates to an empty string.
    /// </summary>
    [JsonIgnore]
    public string DocumentTypeName => Regex.Replace($"{DocumentTypeEnum}", "([a-z])([A-Z])", "$1 $2");

    public string Title { get; set; }
    public int? ParliamentNumber { get; set; }
    public string SubType { get; set; }
    public string SubTypeCode { get; set; }
    public string Body { get; set; }
    public string Status { get; set; }
    public string ShoulderNumber { get; set; }
    public string BusinessUnit { get; set; }
    public Guid? BillId { get; set; }
    public string BillTitle { get; set; }

    /// <summary>
    /// Each stage date is the StartDate of the first Stage whose StageCode equals the code exactly.
    /// It is null when no stage matches or Stages is empty, and it throws if Stages has been set to
    /// null.
    /// </summary>
    public DateTimeOffset? IntroducedDate => Stages.FirstOrDefault(s => s.StageCode == BillStageCode.Introduced)?.StartDate;
    public DateTimeOffset? FirstReadingDate => Stages.FirstOrDefault(s => s.StageCode == BillStageCode.FirstReading)?.StartDate;
    public DateTimeOffset? SelectCommitteeDate => Stages.FirstOrDefault(s => s.StageCode == BillStageCode.SelectCommittee)?.StartDate;
    public DateTimeOffset? SecondReadingDate => Stages.FirstOrDefault(s => s.StageCode == BillStageCode.SecondReading)?.StartDate;
    public DateTimeOffset? CommitteeOfWholeHouseDate => Stages.FirstOrDefault(s => s.StageCode == BillStageCode.CommitteeOfWholeHouse)?.StartDate;
    public DateTimeOffset? ThirdReadingDate => Stages.FirstOrDefault(s => s.StageCode == BillStageCode.ThirdReading)?.StartDate;
    public DateTimeOffset? RoyalAssentDate => Stages.FirstOrDefault(s => s.StageCode == BillStageCode.RoyalAssent)?.StartDate;
    public DateTimeOffset? WithdrawnDate { get; set; }

    public Member Member { get; set; }
    public int? Number { get; set; }
    public DateTimeOffset? ReleasedDate { get; set; }
    public string PurposeCode { get; set; }
    public string PurposeName { get; set; }
    public string TypeName { get; set; }
    public int? BillTypeId { get; set; }
    public string BillTypeCode { get; set; }
    public string BillTypeName { get; set; }
    public int? BillStatusId { get; set; }
    public string BillStatusCode { get; set; }
    public string BillStatusName { get; set; }
    public string BillLegislationUrl { get; set; }
    public string BillNumber { get; set; }
    public string Act { get; set; }
    public string AssentNumber { get; set; }
    public string TerminatedReasonName { get; set; }
    public string TerminatedReasonCode { get; set; }
    public int? TerminatedReasonId { get; set; }
    public ProposedMembersBillInfo ProposedMembersBillInfo { get; set; }
    public SelectCommitteeInfo SelectCommitteeInfo { get; set; }
    public ParentBill ParentBill { get; set; }
    public DateTimeOffset? ProposedDate { get; set; }
    public string Description { get; set; }
    public int? BillCurrentStageId { get; set; }
    public string BillCurrentStageCode { get; set; }
    public string BillCurrentStageName { get; set; }
    public string LegislationUrl { get; set; }
    public string SopLegislationUrl { get; set; }
    public DateTimeOffset? InitiationDate { get; set; }
    /// <summary>
    /// The list defaults are Array.Empty arrays, which are fixed-size, so calling Add on a default
    /// list throws until a real list is assigned.
    /// </summary>
    public IList<Member> Members { get; set; } = Array.Empty<Member>();
    public string ItemType { get; set; }
    public string ItemSubType { get; set; }
    public bool? HasSubmissions { get; set; }
    public bool PublicSubmissionCalled { get; set; }
    public DateTimeOffset? PublicSubmissionCalledDate { get; set; }
    public DateTimeOffset? PublicSubmissionCalledDeadline { get; set; }
    public IList<ChildBill> ChildBills { get; set; } = Array.Empty<ChildBill>();
    public IList<Member> SupportingMembers { get; set; } = Array.Empty<Member>();
    public IList<Stage> Stages { get; set; } = Array.Empty<Stage>();
    public DateTimeOffset? QuestionDate { get; set; }

    public Guid? AttachmentId { get; set; }
    public string AttachmentName { get; set; }
    public double? AttachmentSize { get; set; }

    public DateTimeOffset? LastUpdatedDate { get; set; }
    public DateTimeOffset? CreatedDate { get; set; }
    public DateTimeOffset? PresentedDate { get; set; }

    /// <summary>
    /// Takes the first non-null value in this order: ProposedDate, StartDate, then CreatedDate for
    /// "OralQuestion" (exact, case-sensitive) or LastUpdatedDate for any other type, and finally
    /// CreatedDate. For example, a bill with no proposed, start or last-updated date falls through
    /// to CreatedDate.
    /// </summary>
    public DateTimeOffset? DocumentDate => ProposedDate ?? StartDate ?? (DocumentType == "OralQuestion" ? CreatedDate : LastUpdatedDate) ?? CreatedDate;
    /// <summary>
    /// Defaults to 0, not null.
    /// </summary>
    public int? BallotSpace { get; set; } = 0;
    public IList<BallotItem> BillBallots { get; set; } = Array.Empty<BallotItem>();

    public IList<QuestionItem> Items { get; set; } = Array.Empty<QuestionItem>();

    /// <summary>
    /// Takes the extension, upper-cases it and removes the dot, so "report.pdf" gives "PDF". A name
    /// with no extension gives an empty string, and a null AttachmentName gives null.
    /// </summary>
    public string AttachmentType => Path.GetExtension(AttachmentName)?.ToUpper().Replace(".", "");

    /// <summary>
    /// Strips the folder and extension, so "docs/report.pdf" gives "report". A null name gives
    /// null.
    /// </summary>
    public string AttachmentFilename => Path.GetFileNameWithoutExtension(AttachmentName);

    public IList<DocumentAttachment> Attachments { get; set; } = Array.Empty<DocumentAttachment>();

    public IList<DocumentAssociation> Associations { get; set; } = Array.Empty<DocumentAssociation>();
}
