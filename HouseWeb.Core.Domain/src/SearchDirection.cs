/*
 * Sort order for a search; SearchFilters defaults to Desc.
 */
namespace HouseWeb.Core.Domain.Models;

public enum SearchDirection
{
    Asc,
    Desc
}
