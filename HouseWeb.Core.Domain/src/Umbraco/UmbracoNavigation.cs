/*
 * Navigation for one language: a root href that defaults to "/", a menu tree, five named links and
 * optional session times with an urgency flag.
 */
namespace HouseWeb.Core.Domain.Models.Umbraco;

public class UmbracoNavigation
{
    public int Id { get; set; }
    public string href { get; set; } = "/";
    public IList<UmbracoMenuLink> Menu { get; set; } = Array.Empty<UmbracoMenuLink>();
    public UmbracoLink WatchLink { get; set; }
    public UmbracoLink CalendarLink { get; set; }
    public UmbracoLink AudioLink { get; set; }
    public UmbracoLink SearchLink { get; set; }
    public UmbracoLink AdvancedSearchLink { get; set; }
    /// <summary>
    /// The session fields are nullable, so missing session data stays null rather than taking a
    /// default time.
    /// </summary>
    public DateTimeOffset? SessionStart { get; set; }
    public DateTimeOffset? SessionEnd { get; set; }
    public bool? SessionUnderUrgency { get; set; }
}
