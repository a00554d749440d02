using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;

namespace HouseWeb.Client.Services;

/// <summary>
/// Builds links: documents open on this client's own view page, /v/{documentType}/{id}, and
/// listings on its search pages; everything else is on the parliament site's addresses.
/// </summary>
public class LinkBuilder : ILinkBuilder
{
    private readonly IBaseAddressesStore _addresses;
    private readonly ILanguageStore _language;

    public LinkBuilder(IBaseAddressesStore addresses, ILanguageStore language)
    {
        _addresses = addresses;
        _language = language;
    }

    public string BuildAlertContentLink(DocumentSet set) => ConvertToFullUrl($"/alerts/?set={set}");

    public string BuildAlertDocumentLink(string id) => ConvertToFullUrl($"/alerts/?document={id}");

    public string BuildPetitionLink(string id) => $"{Trim(_addresses.GetPetitions())}/petition/{id}";

    public string BuildDeterminationLink(string itemData) => ConvertToFullUrl($"/determinations/{itemData}");

    public string BuildDocumentLink(string id, string documentType) => $"/v/{documentType}/{id}";

    /// <summary>
    /// The web path is this client's search page for the type; the HTTP path is the same listing
    /// as a full address.
    /// </summary>
    public (string httpPath, string webPath) BuildListingLink(string documentType)
    {
        var type = Enum.TryParse<DocumentType>(documentType, true, out var parsed) ? parsed : DocumentType.Unknown;
        var webPath = type switch
        {
            DocumentType.Bill or DocumentType.GovernmentBill or DocumentType.LocalAndPrivateBills => "/bills-and-laws",
            DocumentType.Paper => "/papers",
            DocumentType.OralQuestion => "/oral-questions",
            DocumentType.SupplementaryOrderPapers => "/supplementary-order-papers",
            DocumentType.ProposedMembersBill => "/documents/ProposedMembersBill",
            DocumentType.MembersBillsBallot => "/documents/MembersBillsBallot",
            _ => "/"
        };
        return (ConvertToFullUrl(webPath, true), webPath);
    }

    public string BuildBriefingLink(string id) => $"{Trim(_addresses.GetSelectCommittees())}/briefing/{id}";

    public string BuildSelectCommitteeReportLink(string id) => $"{Trim(_addresses.GetSelectCommittees())}/report/{id}";

    public string BuildSubmissionsLink(string id) => $"{Trim(_addresses.GetSelectCommittees())}/make-a-submission/{id}";

    public string BuildSubmissionsAdvicesLink(string url) => $"{Trim(_addresses.GetSelectCommittees())}/{url?.TrimStart('/')}";

    public string BuildHansardLink(string hansardId) => ConvertToFullUrl($"/hansard/{hansardId}");

    public string BuildBillOfRightsReportLink(string id) => ConvertToFullUrl($"/bill-of-rights-report/{id}");

    public string BuildReserveBankOfNewZealandReportLink(string id) => ConvertToFullUrl($"/reserve-bank-report/{id}");

    /// <summary>
    /// "/pb/papers" gives e.g. "https://site/pb/papers", or "https://site/mi/pb/papers" with the
    /// language included.
    /// </summary>
    public string ConvertToFullUrl(string path, bool includeLanguage = false) =>
        Trim(_addresses.GetParliamentNz()) + (includeLanguage ? "/" + _language.Language : "") + "/" + path.TrimStart('/');

    private static string Trim(string address) => (address ?? string.Empty).TrimEnd('/');
}
