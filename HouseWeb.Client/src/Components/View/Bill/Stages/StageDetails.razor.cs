/*
 * Copies the bill stage's type, the document's proposed members bill info and a direction word
 * into private state each time parameters arrive, for the markup to render. HasDetails depends on
 * Type, so it reflects the last non-null Stage.
 */
using HouseWeb.Core.Domain.Models.OpenData;
using HouseWeb.Web.Client.Shared.Bills;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View.Bill.Stages
{
    public partial class StageDetails
    {
        [Parameter] public Core.Domain.Models.Document BillDocument { get; set; }
        [Parameter] public BillStage Stage { get; set; }

        private StageType Type { get; set; }
        private ProposedMembersBillInfo ProposedMembersBillInfo { get; set; }
        private string DividedTypeText { get; set; }

        private bool HasDetails
        {
            get
            {
                // Only a royal assent stage can lack details. It has them when the stage carries a
                // calendar date or the document has a non-empty Act.
                if (Type == StageType.ROYAL_ASSENT)
                {
                    if (Stage != null && Stage.CalendarDate != null)
                    {
                        return true;
                    }

                    if (!string.IsNullOrEmpty(BillDocument.Act))
                    {
                        return true;
                    }

                    return false;
                }

                return true;
            }
        }

        protected override void OnParametersSet()
        {
            // With a null Stage the earlier values stay as they were.
            if (Stage != null)
            {
                Type = Stage.BillStageType.Type;
                ProposedMembersBillInfo = BillDocument.ProposedMembersBillInfo;
                // Only Parent gives "from"; any other DividedType gives "into".
                DividedTypeText = Stage.DividedType == DividedType.Parent ? "from" : "into";

                StateHasChanged();
            }
        }
    }
}
