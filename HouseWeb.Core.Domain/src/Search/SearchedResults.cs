/*
 * One page of search hits with the overall total count; Page defaults to 1 and PageSize may be
 * absent.
 */
namespace HouseWeb.Core.Domain.Models.Search;

using System.Collections.Generic;

public class SearchedResults
{
    public int Page { get; set; } = 1;
    public int? PageSize { get; set; }
    public int TotalResults { get; set; }
    public IList<SearchedItem> Results { get; set; } = new List<SearchedItem>();
}
