/*
 * A menu entry whose subPages hold further entries, forming a tree. Its strings default to empty
 * and both lists to fixed-size empty arrays.
 */
namespace HouseWeb.Core.Domain.Models.Umbraco;

public class UmbracoMenuLink
{
    public int NodeId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Blurb { get; set; } = string.Empty;
    public IList<UmbracoPromotion> Promotions { get; set; } = Array.Empty<UmbracoPromotion>();
    public string href { get; set; } = string.Empty;
    public IList<UmbracoMenuLink> subPages { get; set; } = Array.Empty<UmbracoMenuLink>();
}
