/*
 * Renders a committee dropdown whose options depend on the parliament selected in Filters. The
 * options come from the CommitteeRanges parameter, keyed by parliament, and an "All" entry with an
 * empty value always comes first. The chosen committee is written straight into
 * Filters.SelectCommittee, and FiltersChanged is not raised.
 */
namespace HouseWeb.Client.Components.Search.Filters;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using System.Collections.Generic;
using HouseWeb.Client.Components.Common;
using HouseWeb.Client.Content;
using System;
using System.Linq;

public class SearchFilterCommittees : ComponentBase
{
    [Inject] private IFilterStore FilterLists { get; set; }

    [Inject] private ILanguageStore Content { get; set; }

    [Parameter] public SearchFilters Filters { get; set; } = new SearchFilters();

    /// <summary>
    /// Keys are parliament values. The empty-string key holds the list used when no parliament is
    /// selected.
    /// </summary>
    [Parameter] public Dictionary<string, (string Display, string Value)[]> CommitteeRanges { get; set; } = new();

    [Parameter] public EventCallback<SearchFilters> FiltersChanged { get; set; }

    /// <summary>
    /// Rebuilt on every read, so each render reflects the current Filters.Parliament.
    /// </summary>
    public List<(string Display, string Value)> FilteredCommitteeList
    {
        get
        {
            (string Display, string Value)[] allResult = new (string Display, string Value)[] { ("All", "") };

            // A null and an empty Parliament are treated alike and both look up the empty-string
            // key. Example: Parliament "P1" with CommitteeRanges["P1"] holding two committees
            // yields three options, with "All" first. A parliament with no matching key, or an
            // empty one with no empty-string key, yields only "All".
            if (String.IsNullOrEmpty(Filters.Parliament) && CommitteeRanges.ContainsKey(string.Empty))
            {
                return allResult.Concat(CommitteeRanges[string.Empty]).ToList();
            }
            else if (!String.IsNullOrEmpty(Filters.Parliament) && CommitteeRanges.ContainsKey(Filters.Parliament))
            {
                return allResult.Concat(CommitteeRanges[Filters.Parliament]).ToList();
            }
            else
            {
                return allResult.ToList();
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-3");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "form-control label-field");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "label-text");
        builder.AddContent(6, Content.Translate("Select Committee", null));
        builder.AddContent(7, " ");
        builder.OpenElement(8, "small");
        builder.AddAttribute(9, "class", "text-muted");
        builder.AddContent(10, "(");
        // Shows which parliament the committee list is scoped to, or "All" when none is set.
        builder.AddContent(11, String.IsNullOrEmpty(Filters.Parliament) ? "All" : Filters.Parliament);
        builder.AddContent(12, ")");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<FormDropDown>(13);
        builder.AddAttribute(14, "DropDownValues", FilteredCommitteeList);
        builder.AddAttribute(15, "Value", Filters.SelectCommittee);
        builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Filters.SelectCommittee = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
