/*
 * The four kinds of bill this domain tells apart.
 */
namespace HouseWeb.Core.Domain.Models;

public enum BillType
{
    Government,
    Local,
    Members,
    Private
}
