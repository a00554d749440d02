/*
 * Holds one UmbracoNavigation for each language, English and Maori.
 */
using HouseWeb.Core.Domain.Models.Umbraco;

namespace HouseWeb.Core.Domain.Models;

public class NavigationContent
{
	public UmbracoNavigation English { get; set; }
	public UmbracoNavigation Maori { get; set; }
}
