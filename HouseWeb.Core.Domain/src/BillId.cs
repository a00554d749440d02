/*
 * Pairs an identifier string with an IdType value.
 */
namespace HouseWeb.Core.Domain.Models;

public class BillId
{
    public string Id { get; set; }
    public IdType Type { get; set; }
}
