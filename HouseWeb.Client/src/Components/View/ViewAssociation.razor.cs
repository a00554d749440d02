/*
 * Turns a document association into a link for the component's markup by matching its target
 * document type to a link builder method, and records whether the type tag should be hidden.
 * tagHidden is only updated when GetAssociationUrl runs, so it reflects the association as of the
 * last call.
 */
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

public partial class ViewAssociation : ComponentBase
{
    [Parameter] public DocumentAssociation? Association { get; set; }

    [Inject] private ILinkBuilder Links { get; set; } = default!;

    private bool tagHidden;

    private string GetAssociationUrl()
    {
        // The tag is hidden for a missing association or an "Unknown" type, the same cases that
        // skip the link builder.
        tagHidden = Association == null || Association.TargetDocumentType == "Unknown";

        if (Association == null)
        {
            return "#";
        }

        // Type matches are exact, case-sensitive string comparisons.
        if (Association.TargetDocumentType == "Unknown")
        {
            // Unknown types link straight to the item's own URL.
            return Association.ItemUrl.ToString();
        }

        if (Association.TargetDocumentType == "Petition")
        {
            return Links.BuildPetitionLink(Association.ItemId.ToString() ?? string.Empty);
        }

        if (Association.TargetDocumentType == "DeterminationItem")
        {
            // Determination links are built from ItemData rather than ItemId.
            return Links.BuildDeterminationLink(Association.ItemData);
        }

        if (Association.TargetDocumentType == "SelectCommitteeReport")
        {
            return Links.BuildSelectCommitteeReportLink(Association.ItemId.ToString() ?? string.Empty);
        }

        if (Association.TargetDocumentType == "BillOfRightsReport")
        {
            return Links.BuildBillOfRightsReportLink(Association.ItemId.ToString() ?? string.Empty);
        }

        if (Association.TargetDocumentType == "Briefing")
        {
            return Links.BuildBriefingLink(Association.ItemId.ToString() ?? string.Empty);
        }

        if (Association.TargetDocumentType == "ReserveBankOfNewZealandReport")
        {
            return Links.BuildReserveBankOfNewZealandReportLink(Association.ItemId.ToString() ?? string.Empty);
        }

        // Any other type, including a null one, gets a generic document link, with an empty string
        // standing in for a null type.
        return Links.BuildDocumentLink(Association.ItemId.ToString() ?? string.Empty, Association.TargetDocumentType ?? string.Empty);
    }
}
