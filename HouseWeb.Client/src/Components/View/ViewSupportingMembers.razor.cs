/*
 * Splits a document's supporting members into executive and non-executive lists, each sorted by
 * SortedName, for the markup to render.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.OpenData;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

public partial class ViewSupportingMembers : ComponentBase
{
    [Parameter] public Document? Document { get; set; }

    [Inject] private ILanguageStore Content { get; set; } = default!;

    private IList<Member> NonExecutives()
    {
        // A null IsExecutive counts as non-executive, and a null Document gives an empty list.
        return Document
            ?.SupportingMembers.Where(m => !(m.IsExecutive ?? false))
            .OrderBy(o => o.SortedName)
            .ToList() ?? new List<Member>();
    }

    private IList<Member> Executives()
    {
        // Only members whose IsExecutive is true are included here.
        return Document
            ?.SupportingMembers.Where(m => m.IsExecutive ?? false)
            .OrderBy(o => o.SortedName)
            .ToList() ?? new List<Member>();
    }
}
