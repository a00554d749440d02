/*
 * Renders a block with a days-left sentence and a button that opens the submissions page in a new
 * tab. The count comes straight from DaysLeft, the closing date from Submission, and the address
 * from ILinkBuilder.
 */
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View.Bill
{
    /// <summary>
    /// The link to make a submission on an open bill, with the days left until submissions close.
    /// </summary>
    public class ViewBillSubmissionsLink : ComponentBase
    {
        [Parameter] public Document? Bill { get; set; }

        [Parameter] public SearchedItem? Submission { get; set; }

        [Parameter] public double DaysLeft { get; set; }

        [Inject] private ILinkBuilder Links { get; set; } = default!;

        [Inject] private ILanguageStore Content { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "view-bill-submissions");
            builder.OpenElement(2, "p");
            builder.AddAttribute(3, "class", "mb-2");
            builder.AddAttribute(4, "data-test-ref", "SubmissionDaysLeft");
            // The singular text is used only when DaysLeft is exactly 1; the double is printed
            // unrounded, so 2.5 reads "2.5 days left to make a submission".
            builder.AddContent(5, $"{DaysLeft} {Content.Translate(DaysLeft == 1 ? "day left to make a submission" : "days left to make a submission")}");
            if (Submission?.IobClosingDate != null)
            {
                // The closing date is added only when Submission has one, written as a two-digit
                // day, an abbreviated month name and a four-digit year.
                builder.AddContent(6, $" ({Content.Translate("closes")} {Submission.IobClosingDate:dd MMM yyyy})");
            }
            builder.CloseElement();
            builder.OpenElement(7, "a");
            builder.AddAttribute(8, "class", "btn btn-primary btn-sm");
            // The link uses Submission.Id when it is set, otherwise the bill's Id as a string, and
            // an empty string when both are missing.
            builder.AddAttribute(9, "href", Links.BuildSubmissionsLink(Submission?.Id ?? Bill?.Id.ToString() ?? string.Empty));
            builder.AddAttribute(10, "target", "_blank");
            builder.AddContent(11, Content.Translate("Make a submission"));
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
