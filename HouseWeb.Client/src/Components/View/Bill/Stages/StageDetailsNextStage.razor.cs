/*
 * Derives the stage type and a divided-direction word from Stage whenever parameters change.
 */
using HouseWeb.Web.Client.Shared.Bills;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View.Bill.Stages
{
    public partial class StageDetailsNextStage
    {
        [Parameter] public BillStage Stage { get; set; }
        [Parameter] public Core.Domain.Models.Document BillDocument { get; set; }

        private StageType Type { get; set; }
        private string DividedTypeText { get; set; }

        protected override void OnParametersSet()
        {
            // A null Stage leaves the previous Type and text unchanged.
            if (Stage == null)
            {
                return;
            }

            Type = Stage.BillStageType.Type;
            // "from" only for Parent, otherwise "into".
            DividedTypeText = Stage.DividedType == DividedType.Parent ? "from" : "into";

            StateHasChanged();
        }
    }
}
