/*
 * Renders the bill-stage dropdown and, beneath it, the terminated-reason filter, both bound to one
 * shared SearchFilters object. Each time parameters are set, the stage options in the filter store
 * are replaced to match the Tab query value, and then the terminated-reason state is recomputed.
 * Picking a stage writes it to Filters and clears the reason fields unless the stage is
 * "Terminated". It then passes Filters to the parent through FiltersChanged.
 */
namespace HouseWeb.Client.Components.Search.Filters;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using HouseWeb.Client.Components.Common;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using System;
using System.Threading.Tasks;

public class SearchFilterBillStage : ComponentBase
{
    [Inject] private IFilterStore FilterLists { get; set; }

    [Inject] private ILanguageStore Content { get; set; }
    [Inject] private IHistoryService HistoryService { get; set; }

    [Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();

    [Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }
    /// <summary>
    /// Starts true. UpdateTerminatedReason sets it, and it is passed to the child reason filter on
    /// every render.
    /// </summary>
    private bool HideTerminatedReason { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-3");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "form-control label-field");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "label-text");
        builder.AddContent(6, Content.Translate("Stage", null));
        builder.CloseElement();
        builder.OpenComponent<FormDropDown>(7);
        // The options are the store list that OnParametersSet last assigned.
        builder.AddAttribute(8, "DropDownValues", FilterLists.BillStages);
        builder.AddAttribute(9, "Value", BoundBillStage);
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, value => BoundBillStage = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // The child receives the same Filters instance, so a reason it sets is already in this
        // component's Filters. Its FiltersChanged callback swaps in whatever instance it reports.
        builder.OpenComponent<SearchFilterBillTerminatedReason>(11);
        builder.AddAttribute(12, "HideTerminatedReason", HideTerminatedReason);
        builder.AddAttribute(13, "Filters", Filters);
        builder.AddAttribute(14, "FiltersChanged", EventCallback.Factory.Create<SearchFilters>(this, value => Filters = value));
        builder.CloseComponent();
    }

    protected override void OnParametersSet()
    {
        // Only "Current", "Previous" and "All" change the list. Any other or missing tab leaves
        // BillStages as the store already holds it.
        var tab = HistoryService.GetQueryValue("Tab");
        if (tab == "Current")
        {
            FilterLists.BillStages = new()
            {
                ("All", ""),
                ("First Reading", BillStageCode.FirstReading),
                ("Select Committee", BillStageCode.SelectCommittee),
                ("Second Reading", BillStageCode.SecondReading),
                ("Committee of Whole House", BillStageCode.CommitteeOfWholeHouse),
                ("Third Reading", BillStageCode.ThirdReading),
                ("Royal Assent", BillStageCode.RoyalAssent)
            };
        }
        else if (tab == "Previous")
        {
            // "Terminated" is a plain string rather than a BillStageCode, and it must match the
            // text that UpdateTerminatedReason compares against.
            FilterLists.BillStages = new()
            {
                ("All", ""),
                ("Royal Assent", BillStageCode.RoyalAssent),
                ("Terminated", "Terminated")
            };
        }
        else if (tab == "All")
        {
            FilterLists.BillStages = new()
            {
                ("All", ""),
                ("First Reading", BillStageCode.FirstReading),
                ("Select Committee", BillStageCode.SelectCommittee),
                ("Second Reading", BillStageCode.SecondReading),
                ("Committee of Whole House", BillStageCode.CommitteeOfWholeHouse),
                ("Third Reading", BillStageCode.ThirdReading),
                ("Royal Assent", BillStageCode.RoyalAssent),
                ("Terminated", "Terminated")
            };
        }

        // Runs on every parameter set, so a Filters object that arrives with a stage other than
        // "Terminated" has its reason fields cleared before rendering.
        UpdateTerminatedReason();
    }

    /// <summary>
    /// The dropdown writes through this property. Its setter hands the value to SetBillStageAsync
    /// instead of storing it directly.
    /// </summary>
    private string BoundBillStage
    {
        get => Filters.BillStage;
        set => SetBillStageAsync(value);
    }

    /// <summary>
    /// Stale reasons are cleared before FiltersChanged is raised, so the parent receives Filters
    /// with stage and reason already consistent.
    /// </summary>
    private async Task SetBillStageAsync(string value)
    {
        Filters.BillStage = value;
        UpdateTerminatedReason();
        await FiltersChanged.InvokeAsync(Filters);
    }

    private void UpdateTerminatedReason()
    {
        // Example: stage "Second Reading" gives hideReason true, so TerminatedReason becomes null
        // and TerminatedReasons becomes empty. Stage "Terminated" keeps both values and shows the
        // reason field.
        var hideReason = Filters.BillStage != "Terminated";

        if (hideReason)
        {
            Filters.TerminatedReason = null;
            Filters.TerminatedReasons = Array.Empty<string>();
        }

        HideTerminatedReason = hideReason;
    }
}
