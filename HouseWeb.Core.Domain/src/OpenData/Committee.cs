namespace HouseWeb.Core.Domain.Models.OpenData;

using System;

/// <summary>
/// A select committee that a bill is referred to.
/// </summary>
public class Committee
{
    public Guid Id { get; set; } = Guid.Empty;
    public string Name { get; set; } = string.Empty;
}
