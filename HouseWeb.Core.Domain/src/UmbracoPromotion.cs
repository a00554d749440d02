/*
 * Promotion content listed under menu links, holding titled address and phone values, a location,
 * text, a URL and a media id, all as strings.
 */
namespace HouseWeb.Core.Domain.Models;

public class UmbracoPromotion
{
    public string AddressTitle { get; set; }
    public string Address { get; set; }
    public string Location { get; set; }
    public string PhoneTitle { get; set; }
    public string Phone { get; set; }
    public string Text { get; set; }
    public string Url { get; set; }
    public string MediaId { get; set; }
}
