namespace HouseWeb.Core.Domain.Helpers;

using System;
using System.Globalization;

/// <summary>
/// Formats dates for display, for example 5 March 2024 becomes "5 March 2024".
/// </summary>
public static class DateFormatter
{
    /// <summary>
    /// A null date gives an empty string.
    /// </summary>
    public static string FormatDateToString(DateTime? date)
    {
        return date?.ToString("d MMMM yyyy", CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
