using HouseWeb.Client.Content;
using HouseWeb.Client.Services;
using HouseWeb.Core.Domain.Models;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.Search.Listing;

/// <summary>Renders search results as a table with sortable heads</summary>
public class SearchTable : ComponentBase
{
    /// <summary>The filters, whose Column and Direction mark the current sort</summary>
    [Parameter] public SearchFilters Filters { get; set; } = new();

    /// <summary>The results to display</summary>
    [Parameter] public SearchedResults Data { get; set; } = new();

    /// <summary>The columns: label, the SearchedItem field shown, and whether it sorts</summary>
    [Parameter] public IList<(string Label, SearchColumn Column, bool Sortable)> Columns { get; set; } = Array.Empty<(string, SearchColumn, bool)>();

    /// <summary>Event fired when the user sorts on a column</summary>
    [Parameter] public EventCallback<(SearchColumn Column, SearchDirection Direction)> OnSort { get; set; }

    [Inject] private ILinkBuilder Links { get; set; } = default!;

    [Inject] private IFilterStore FilterLists { get; set; } = default!;

    [Inject] private ILanguageStore Content { get; set; } = default!;

    private ElementReference _firstResult;

    /// <summary>Renders the table</summary>
    /// <param name="builder">The render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "table");
        builder.AddAttribute(1, "class", "table table-striped search-table");
        builder.OpenElement(2, "thead");
        builder.OpenElement(3, "tr");
        foreach (var column in Columns)
        {
            builder.OpenComponent<SearchTableHeader>(4);
            // Keyed by the language too, so the head redraws its translated label when it changes.
            builder.SetKey((Content.Language, column.Column));
            builder.AddAttribute(5, "Label", column.Label);
            builder.AddAttribute(6, "Column", (SearchColumn?)column.Column);
            builder.AddAttribute(7, "Selected", (SearchColumn?)Filters.Column);
            builder.AddAttribute(8, "Direction", Filters.Direction);
            builder.AddAttribute(9, "CanSort", column.Sortable);
            builder.AddAttribute(10, "OnSort", OnSort);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "tbody");
        var first = true;
        foreach (var item in Data.Results)
        {
            builder.OpenElement(12, "tr");
            foreach (var column in Columns)
            {
                builder.OpenElement(13, "td");
                if (column.Column == SearchColumn.Title)
                {
                    builder.OpenElement(14, "a");
                    builder.AddAttribute(15, "class", "theme-link");
                    builder.AddAttribute(16, "href", Links.BuildDocumentLink(item.Id, item.DocumentType));
                    if (first)
                    {
                        builder.AddElementReferenceCapture(17, value => _firstResult = value);
                        first = false;
                    }
                    builder.AddContent(18, item.Title);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddContent(19, CellText(item, column.Column, FilterLists));
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>Moves focus to the first result's title link, when there is one</summary>
    public async Task FocusOnFirstResultAsync()
    {
        if (_firstResult.Context != null)
        {
            await _firstResult.FocusAsync();
        }
    }

    /// <summary>
    /// The text of the SearchedItem field that a column names; a paper's sub type shows its label
    /// from the filter lists.
    /// </summary>
    internal static string CellText(SearchedItem item, SearchColumn column, IFilterStore filterLists) => column switch
    {
        SearchColumn.Title => item.Title,
        SearchColumn.Committee => item.SelectCommittee,
        SearchColumn.Document => string.IsNullOrEmpty(item.DocumentTypeName) ? item.DocumentType : item.DocumentTypeName,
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
        SearchColumn.SubType => filterLists.ItemTypes_Papers.FirstOrDefault(x => x.Value == item.ItemSubType).Key ?? item.ItemSubType,
        SearchColumn.Author => item.Author,
        _ => string.Empty
    };
}
