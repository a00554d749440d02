/*
 * Renders a bill's section: a bordered block with the legislation links and, while submissions are
 * open, a submissions link with days remaining, then the bill's progress. Each time parameters are
 * set, it searches the data store for the bill's submissions and keeps the first hit. It then
 * derives the open or closed state and the days left from that hit's closing date, and re-renders.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View.Bill
{
    public class ViewBill : ComponentBase
    {
        [Parameter] public Document? Bill { get; set; }

        [Inject] private IDataStore Data { get; set; } = default!;
        [Inject] private ILanguageStore Content { get; set; } = default!;

        private SearchedItem? _submission { get; set; }
        private SearchedResults _results = new();
        private double _daysLeft = 0;
        /// <summary>
        /// Starts closed, so the submissions link stays hidden until a search finds a submission
        /// whose closing date has not passed.
        /// </summary>
        private bool _submissionsClosed = true;

        private bool HasBillLegislationUrl => !string.IsNullOrEmpty(Bill?.BillLegislationUrl);
        private bool HasSopLegislationUrl => !string.IsNullOrEmpty(Bill?.SopLegislationUrl);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // If only submissions are open, the legislation links component is still rendered
            // inside the block, with both URLs empty.
            var showLinks = HasBillLegislationUrl || HasSopLegislationUrl || !_submissionsClosed;

            if (showLinks)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "border-bottom");

                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "mb-4");
                builder.OpenComponent<ViewBillLegislationLinks>(4);
                builder.AddAttribute(5, "Bill", Bill);
                builder.CloseComponent();
                builder.CloseElement();

                if (!_submissionsClosed)
                {
                    builder.OpenElement(6, "div");
                    builder.AddAttribute(7, "class", "mb-4");
                    builder.OpenComponent<ViewBillSubmissionsLink>(8);
                    builder.AddAttribute(9, "Bill", Bill);
                    builder.AddAttribute(10, "Submission", _submission);
                    builder.AddAttribute(11, "DaysLeft", _daysLeft);
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            // The progress section is emitted in every case; fixed sequence numbers let the
            // renderer match elements across renders whichever branches run.
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "mb-4");
            builder.OpenComponent<ViewBillProgress>(14);
            builder.AddAttribute(15, "Bill", Bill);
            builder.CloseComponent();
            builder.CloseElement();
        }

        protected override async Task OnParametersSetAsync()
        {
            // A null Bill gives a null BillId filter; ids are compared upper-cased here and after
            // the search.
            var filters = new SearchFilters()
            {
                DocumentPreset = DocumentSet.Submissions,
                BillId = Bill?.Id.ToString().ToUpper()
            };

            // The search result arrives after the first render; StateHasChanged below shows the
            // submissions link.
            _results = await Data.V1SearchDocumentsAsync(filters);
            // A search for a bill that has since been replaced leaves the newer bill's submission.
            if (filters.BillId != Bill?.Id.ToString().ToUpper()) return;
            // Only the first result is used; with no results this is null and submissions count as
            // closed.
            _submission = _results.Results.FirstOrDefault();
            _submissionsClosed = UpdateSubmissionClosed();

            StateHasChanged();
        }

        private bool UpdateSubmissionClosed()
        {
            if (_submission == null)
            {
                return true;
            }

            // A null closing date yields 0 days, which counts as open with 0 days left.
            var diff = (_submission?.IobClosingDate - DateTimeOffset.Now)?.TotalDays ?? 0;
            var diffCeiling = Math.Ceiling(diff);

            // Set as a side effect before the render that passes it to the submissions link; it is
            // not reset when there is no submission.
            _daysLeft = Math.Max(0, diffCeiling);

            // Example: 2.3 days left gives 3, open; 0.5 days past gives -0, still open with 0
            // left; 1.2 days past gives -1, closed.
            return diffCeiling < 0;
        }
    }
}
