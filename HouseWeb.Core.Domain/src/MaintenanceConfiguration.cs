/*
 * Active defaults to false; Duration is a free-text string or null.
 */
namespace HouseWeb.Core.Domain.Models;

public class MaintenanceConfiguration
{
    public bool? Active { get; set; } = false;
    public string? Duration { get; set; }
}
