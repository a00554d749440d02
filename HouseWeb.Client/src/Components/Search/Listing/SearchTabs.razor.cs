using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace HouseWeb.Client.Components.Search.Listing;

/// <summary>Tabs available to apply various filters to search.</summary>
public class SearchTabs : ComponentBase
{
    /// <summary>IHistoryService</summary>
    [Inject] private IHistoryService HistoryService { get; set; } = default!;

    /// <summary>IFilterStore</summary>
    [Inject] private IFilterStore FilterLists { get; set; } = default!;

    /// <summary>ILanguageStore</summary>
    [Inject] private ILanguageStore Content { get; set; } = default!;

    /// <summary>The selected tab value</summary>
    public string Tab { get; set; } = string.Empty;

    /// <summary>Indicates if the model filter column should be displayed</summary>
    [Parameter] public bool AllowFilterColumn { get; set; } = true;

    /// <summary>Event emitted when the tab selected changes</summary>
    [Parameter]
    public EventCallback<string> OnTabChange { get; set; }

    /// <summary>Event emitted when the tab is initialized based on the url</summary>
    [Parameter] public EventCallback<string> OnTabInitialized { get; set; }

    /// <summary>Tabs to display</summary>
    [Parameter] public (string Tab, string Label)[] Values { get; set; } = Array.Empty<(string, string)>();

    /// <summary>Renders the tabs and the mobile tab dropdown</summary>
    /// <param name="builder">The render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row search-tab-row");

        builder.OpenElement(2, "div");
        // Without the filter column, both columns span the full row on every screen size.
        builder.AddAttribute(3, "class", "col-12 " + (AllowFilterColumn ? "col-lg-3" : ""));
        builder.CloseElement();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-12 " + (AllowFilterColumn ? "col-lg-9" : ""));

        builder.OpenElement(6, "ul");
        builder.AddAttribute(7, "class", "nav nav-tabs search-tab");

        builder.OpenElement(8, "li");
        builder.AddAttribute(9, "class", "nav-item d-block d-lg-none position-relative");

        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "class", "nav-link");
        builder.AddAttribute(12, "type", "button");
        builder.AddAttribute(13, "id", "tabmobile");
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleDropdown));
        builder.AddAttribute(15, "aria-label", "Select tab");
        builder.AddAttribute(16, "aria-expanded", showDropdown);
        builder.AddMarkupContent(17, "<ion-icon aria-hidden=\"true\" class=\"icon\" name=\"chevron-down-outline\"></ion-icon>");
        builder.CloseElement();

        builder.OpenElement(18, "ul");
        builder.AddAttribute(19, "class", "dropdown-menu " + (showDropdown ? "show" : ""));
        builder.AddAttribute(20, "aria-labelledby", "tabmobile");

        // The mobile dropdown lists only the tabs other than the current one. The current tab
        // shows through the layout instead.
        foreach (var tab in Values.Where(t => t.Tab != Tab))
        {
            builder.OpenElement(21, "li");
            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "class", "dropdown-item");
            // foreach gives each iteration its own tab variable, so each button's lambda switches
            // to its own tab.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTab(tab.Tab)));
            builder.AddContent(25, Content.Translate(tab.Label, null));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        foreach (var tab in Values)
        {
            builder.OpenElement(26, "li");
            builder.AddAttribute(27, "class", "nav-item " + (Tab == tab.Tab ? "selected" : ""));
            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "class", "nav-link " + (Tab.Equals(tab.Tab) ? "active" : ""));
            builder.AddAttribute(30, "aria-current", Tab == tab.Tab);
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTab(tab.Tab)));
            builder.AddContent(32, Content.Translate(tab.Label, null));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>Called each time the SearchTabs receives its parameters</summary>
    /// <param name="parameters">The ParameterView describing the parameters being passed to the component.</param>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        // Tab is re-read from the address every time parameters arrive, so the address wins over
        // local state. A parent re-render resets Tab to whatever the query holds.
        Tab = HistoryService.GetQueryValue("Tab");
        return base.SetParametersAsync(parameters);
    }

    /// <summary>Determine if the tab should be set to the first tab</summary>
    protected override async Task OnInitializedAsync()
    {
        // With no "Tab" in the address, the first entry of Values is used. If Values is empty, the
        // tab is an empty string. The choice is written back to the address so later parameter
        // updates read the same tab.
        if (string.IsNullOrEmpty(Tab))
        {
            Tab = Values.Select(x => x.Tab).FirstOrDefault() ?? string.Empty;
            HistoryService.SetQueryValue("Tab", Tab);
            await HistoryService.ReplaceQueryString();
        }

        // Raised once per initialization, after the default is resolved. The parent receives a
        // non-empty tab whenever Values has entries.
        if (OnTabInitialized.HasDelegate)
        {
            await OnTabInitialized.InvokeAsync(Tab);
        }
    }

    /// <summary>Handle the tab being changed</summary>
    /// <param name="tab">The new tab</param>
    private async Task HandleTab(string tab)
    {
        // The dropdown closes before the awaits, so the re-render after the click hides the menu.
        showDropdown = false;
        Tab = tab;
        // The address is updated before the parent is notified. If the parent re-renders,
        // SetParametersAsync then reads the new tab rather than the old one.
        HistoryService.SetQueryValue("Tab", Tab);
        await HistoryService.ReplaceQueryString();

        if (OnTabChange.HasDelegate)
        {
            await OnTabChange.InvokeAsync(Tab);
        }
    }

    /// <summary>Indicates if the dropdown should be displayed</summary>
    private bool showDropdown;

    /// <summary>Toggle the tab dropdown</summary>
    private void HandleDropdown()
    {
        showDropdown = !showDropdown;
    }
}
