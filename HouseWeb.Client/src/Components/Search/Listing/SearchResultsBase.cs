using System.Text.RegularExpressions;
using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Listing;

/// <summary>What SearchTable and SearchList share: the results, their columns and the sort</summary>
public abstract class SearchResultsBase : ComponentBase
{
    /// <summary>The filters, whose Column and Direction mark the current sort</summary>
    [Parameter] public SearchFilters Filters { get; set; } = new();

    /// <summary>The results to display</summary>
    [Parameter] public SearchedResults Data { get; set; } = new();

    /// <summary>The columns: label, the SearchedItem field shown, and whether it sorts</summary>
    [Parameter] public IList<(string Label, SearchColumn Column, bool Sortable)> Columns { get; set; } = Array.Empty<(string, SearchColumn, bool)>();

    /// <summary>Event fired when the user sorts on a column</summary>
    [Parameter] public EventCallback<(SearchColumn Column, SearchDirection Direction)> OnSort { get; set; }

    [Inject] protected ILinkBuilder Links { get; set; } = default!;

    [Inject] protected IFilterStore FilterLists { get; set; } = default!;

    [Inject] protected ILanguageStore Content { get; set; } = default!;

    /// <summary>The first result's link, captured as the results render</summary>
    protected ElementReference FirstResult;

    /// <summary>
    /// Moves focus to the first result's link, when the current results have one; the reference
    /// captured for earlier rows outlives them.
    /// </summary>
    public async Task FocusOnFirstResultAsync()
    {
        if (FirstResult.Context != null && Data.Results.Any())
        {
            await FirstResult.FocusAsync();
        }
    }

    /// <summary>
    /// A select committee report opens where ViewAssociation links it; any other item on its view
    /// page.
    /// </summary>
    protected string ItemLink(SearchedItem item) => item.DocumentTypeEnum == DocumentType.SelectCommitteeReport
        ? Links.BuildSelectCommitteeReportLink(item.Id)
        : Links.BuildDocumentLink(item.Id, item.DocumentType);

    /// <summary>
    /// The text of the SearchedItem field that a column names; a paper's sub type shows its label
    /// from the filter lists, and a type outside DocumentType is split into words as
    /// DocumentTypeName splits the others.
    /// </summary>
    protected string CellText(SearchedItem item, SearchColumn column) => column switch
    {
        SearchColumn.Title => item.Title,
        SearchColumn.Committee => item.SelectCommittee,
        SearchColumn.Document => string.IsNullOrEmpty(item.DocumentTypeName) ? Regex.Replace(item.DocumentType, "([a-z])([A-Z])", "$1 $2") : item.DocumentTypeName,
        SearchColumn.Item => item.ItemType,
        SearchColumn.Date => item.PublicationDate?.ToString("dd MMM yyyy") ?? item.Date,
        SearchColumn.Download => item.AttachmentName,
        SearchColumn.LastModified => item.LastModified?.ToString("dd MMM yyyy"),
        SearchColumn.Reference => item.Reference,
        SearchColumn.Stage => item.CurrentStageLabel,
        SearchColumn.Member => item.MemberName,
        SearchColumn.Party => item.PartyName,
        SearchColumn.BillNumber => item.BillNumber,
        SearchColumn.Shoulder => item.Shoulder,
        SearchColumn.SOP => item.Sop?.ToString(),
        SearchColumn.BillName => item.BillTitle,
        SearchColumn.SubType => FilterLists.ItemTypes_Papers.FirstOrDefault(x => x.Value == item.ItemSubType).Key ?? item.ItemSubType,
        SearchColumn.Author => item.Author,
        _ => string.Empty
    };
}
