/*
 * A link whose Name falls back to Title when no name has been set.
 */
namespace HouseWeb.Core.Domain.Models.Umbraco;

public class UmbracoLink
{
    private string name { get; set; }
    public string Name
    {
        get
        {
            // Setting Name back to null brings the fallback to Title into effect again.
            return name ?? Title;
        }
        set
        {
            name = value;
        }
    }
    public string Title { get; set; }
    public string Target { get; set; }
    public string url { get; set; }
}
