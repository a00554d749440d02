/*
 * Shows the video search results and works out which items the current page covers from the
 * filters and result data.
 */
using System;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.Search.Video;

public partial class VideoList : ComponentBase
{
    [Parameter] public bool Loaded { get; set; }
    [Inject] ILanguageStore Content { get; set; } = null!;
    [Parameter] public SearchFilters Filters { get; set; } = new();
    [Parameter] public SearchedResults Data { get; set; } = new();

    public void Update()
    {
        StateHasChanged();
    }

    /// <summary>
    /// With Page 3 and PageSize 10 this gives 20; a null PageSize gives 0.
    /// </summary>
    private int Start => (this.Filters.Page - 1) * Data.PageSize ?? 0;

    /// <summary>
    /// With Page 3, PageSize 10 and 25 results this gives 25; a null PageSize caps it at 10.
    /// </summary>
    private int End => Math.Min(Data.TotalResults, this.Filters.Page * Data.PageSize ?? 10);
}
