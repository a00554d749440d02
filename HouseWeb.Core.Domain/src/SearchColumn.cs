/*
 * Columns a search result list can sort on; SearchFilters defaults its Column to Date.
 */
namespace HouseWeb.Core.Domain.Models;

public enum SearchColumn
{
    Title,
    Committee,
    Document,
    Item,
    Date,
    Download,
    LastModified,
    Reference,
    Stage,
    Member,
    Party,
    BillNumber,
    Shoulder,
    SOP,
    BillName,
    SubType,
    Author
}
