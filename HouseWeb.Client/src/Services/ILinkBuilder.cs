/*
 * Declares builders that turn ids, a DocumentSet, document types or paths into link strings;
 * BuildListingLink instead returns both an HTTP path and a web path.
 */
using HouseWeb.Core.Domain.Models;

namespace HouseWeb.Client.Services
{
    public interface ILinkBuilder
    {
        string BuildAlertContentLink(DocumentSet set);

        string BuildAlertDocumentLink(string id);

        string BuildPetitionLink(string id);

        string BuildDeterminationLink(string itemData);

        /// <summary>
        /// Takes the document type as a string, while IDataStore.GetDocumentAsync takes the
        /// DocumentType enum.
        /// </summary>
        string BuildDocumentLink(string id, string documentType);

        (string httpPath, string webPath) BuildListingLink(string documentType);

        string BuildBriefingLink(string id);

        string BuildSelectCommitteeReportLink(string id);

        string BuildSubmissionsLink(string id);

        string BuildSubmissionsAdvicesLink(string url);

        string BuildHansardLink(string hansardId);

        string BuildBillOfRightsReportLink(string id);

        string BuildReserveBankOfNewZealandReportLink(string id);

        string ConvertToFullUrl(string path, bool includeLanguage = false);
    }
}
