/*
 * Builds a bill's progress timeline from Bill.Stages. BillStages maps every stage with a known
 * code, in StartDate order, to a label and a fresh BillStage, and NextStage works out the
 * following stage type from the highest type reached. The render step writes a heading, then one
 * item per mapped step with a translated title and a StageDetails component, and, when there is a
 * next stage, a muted item naming it with a StageDetailsNextStage component. Stage types are
 * compared and incremented as enum values, so the next stage is always the StageType member one
 * above the current one.
 */
using HouseWeb.Client.Components.View.Bill.Stages;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using HouseWeb.Web.Client.Shared.Bills;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View.Bill
{
    /// <summary>
    /// A bill's progress as a timeline: each stage it has reached, in date order, with its details,
    /// then the stage after the current one while the bill is still before Royal Assent and not
    /// terminated.
    /// </summary>
    public class ViewBillProgress : ComponentBase
    {
        /// <summary>
        /// The stage codes of the timeline, in their order; other codes are not shown.
        /// </summary>
        private static readonly (string Code, StageType Type)[] StageCodes =
        {
            (BillStageCode.Introduced, StageType.INTRODUCED),
            (BillStageCode.FirstReading, StageType.FIRST_READING),
            (BillStageCode.SelectCommittee, StageType.SELECT_COMMITTEE),
            (BillStageCode.SecondReading, StageType.SECOND_READING),
            (BillStageCode.CommitteeOfWholeHouse, StageType.COMMITTEE_OF_WHOLE_HOUSE),
            (BillStageCode.ThirdReading, StageType.THIRD_READING),
            (BillStageCode.RoyalAssent, StageType.ROYAL_ASSENT),
            (BillStageCode.Divided, StageType.BILL_DIVIDED)
        };

        [Parameter] public Document? Bill { get; set; }

        [Inject] private ILanguageStore Content { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // ToList runs the iterator once, so the rendered items and NextStage work from the
            // same steps.
            var stages = BillStages().ToList();
            var next = NextStage(stages);

            builder.OpenElement(0, "h2");
            builder.AddAttribute(1, "class", "mb-3");
            builder.AddContent(2, Content.Translate("Progress of the bill"));
            builder.CloseElement();
            builder.OpenElement(3, "ol");
            builder.AddAttribute(4, "class", "timeline list-unstyled");
            foreach (var (label, stage) in stages)
            {
                builder.OpenElement(5, "li");
                builder.AddAttribute(6, "class", "timeline-stage");
                builder.AddAttribute(7, "data-test-ref", "TimelineStage");
                builder.OpenElement(8, "h3");
                builder.AddAttribute(9, "class", "h5 timeline-title");
                builder.AddContent(10, Content.Translate(label));
                builder.CloseElement();
                builder.OpenComponent<StageDetails>(11);
                builder.AddAttribute(12, "BillDocument", Bill);
                builder.AddAttribute(13, "Stage", stage);
                builder.CloseComponent();
                builder.CloseElement();
            }
            if (next != null)
            {
                builder.OpenElement(14, "li");
                builder.AddAttribute(15, "class", "timeline-stage timeline-next");
                builder.AddAttribute(16, "data-test-ref", "TimelineNextStage");
                builder.OpenElement(17, "h3");
                builder.AddAttribute(18, "class", "h5 timeline-title text-muted");
                // The heading shows the translated code of the first StageCodes entry with the
                // next type; First requires such an entry to exist.
                builder.AddContent(19, $"{Content.Translate("Next stage")}: {Content.Translate(StageCodes.First(s => s.Type == next.BillStageType.Type).Code)}");
                builder.CloseElement();
                builder.OpenComponent<StageDetailsNextStage>(20);
                builder.AddAttribute(21, "BillDocument", Bill);
                builder.AddAttribute(22, "Stage", next);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// One step per known stage; a divided stage gives one step for the parent bill and one
        /// for each child bill.
        /// </summary>
        private IEnumerable<(string Label, BillStage Stage)> BillStages()
        {
            // A null Bill or null Stages gives no steps; stages without a StartDate sort first,
            // and stages with equal dates keep their original order.
            foreach (var stage in (Bill?.Stages ?? Array.Empty<Stage>()).OrderBy(s => s.StartDate))
            {
                // When no code matches, FirstOrDefault gives a tuple whose Code is null, so the
                // check below drops stages the timeline does not know.
                var code = StageCodes.FirstOrDefault(s => s.Code == stage.StageCode);
                if (code.Code == null)
                    continue;

                // The stage's own name is preferred as the label; an empty name falls back to the
                // raw code, which is then translated like any other label.
                var label = string.IsNullOrEmpty(stage.StageName) ? stage.StageCode : stage.StageName;
                if (code.Type != StageType.BILL_DIVIDED)
                {
                    yield return (label, NewStage(stage, code.Type));
                    continue;
                }

                // This line is reached only when Bill has stages, so Bill is not null here. A
                // parent step is added only when the parent link has a non-empty id, then one step
                // for each child; a parent with two children gives three steps sharing one label.
                if (Bill.ParentBill != null && Bill.ParentBill.ParentBillId != Guid.Empty)
                {
                    yield return (label, Divided(NewStage(stage, code.Type), DividedType.Parent, Bill.ParentBill.ParentBillId, Bill.ParentBill.Title));
                }
                foreach (var child in Bill.ChildBills)
                {
                    // NewStage runs again for each child because Divided changes the object it
                    // receives, so each step needs its own BillStage.
                    yield return (label, Divided(NewStage(stage, code.Type), DividedType.Child, child.ChildBillId, child.Title));
                }
            }
        }

        /// <summary>
        /// Copies the dates and DividedBy into a new BillStage of the given type.
        /// </summary>
        private static BillStage NewStage(Stage stage, StageType type) => new()
        {
            BillStageType = new BillStageType { Type = type },
            CalendarDate = stage.StartDate?.DateTime,
            SittingDate = (stage.SittingDate ?? stage.StartDate)?.DateTime,
            DividedBy = stage.DividedBy
        };

        /// <summary>
        /// Sets the divided fields on the stage it is given and returns that same object rather
        /// than a copy.
        /// </summary>
        private static BillStage Divided(BillStage stage, DividedType type, Guid id, string title)
        {
            stage.DividedType = type;
            stage.DividedId = id;
            stage.DividedTitle = title;
            return stage;
        }

        /// <summary>
        /// The stage after the latest one reached, or null once the bill has Royal Assent or is
        /// terminated.
        /// </summary>
        private BillStage? NextStage(IList<(string Label, BillStage Stage)> stages)
        {
            // Divided steps are ignored, and with no other steps the current type is INTRODUCED;
            // Max then picks the highest StageType value, so with no steps the next stage is
            // INTRODUCED + 1.
            var current = stages.Select(s => s.Stage.BillStageType.Type).Where(t => t != StageType.BILL_DIVIDED).DefaultIfEmpty(StageType.INTRODUCED).Max();
            // There is no next stage for a missing bill, for a Status of exactly "Terminated", or
            // for a current type whose value is ROYAL_ASSENT or higher.
            if (Bill == null || Bill.Status == "Terminated" || current >= StageType.ROYAL_ASSENT)
                return null;

            // Only the type is set; the next stage carries no dates and no divided fields.
            return new BillStage { BillStageType = new BillStageType { Type = current + 1 } };
        }
    }
}
