/*
 * Formats a date as the day, the Maori month name and the year by looking up the English month
 * name in a fixed table.
 */
using System.Globalization;

namespace HouseWeb.Core.Domain.Models;

public static class MaoriTranslations
{
  public static string TranslateDateToMaori(DateTimeOffset dateTime)
  {
    // Invariant culture keeps the month name in English whatever the current culture, so it always
    // matches one of the twelve keys. For example, day 5 of March becomes "5 Poutū-te-rangi"
    // followed by the year.
    var month = dateTime.ToString("MMMM", CultureInfo.InvariantCulture);
    return $"{dateTime.Day} {EnglishToMaoriMonths[month]} {dateTime.Year}";
  }

  /// <summary>
  /// A public, mutable static field, so any change to it affects every later translation.
  /// </summary>
  public static Dictionary<string, string> EnglishToMaoriMonths = new() {
    {"January", "Kohitātea"},
    {"February","Hui-tanguru"},
    {"March","Poutū-te-rangi"},
    {"April","Paenga-whāwhā"},
    {"May","Haratua"},
    {"June","Pipiri"},
    {"July","Hōngongoi"},
    {"August","Here-turi-kōkā"},
    {"September","Mahuru"},
    {"October","Whiringa-ā-nuku"},
    {"November","Whiringa-ā-rangi"},
    {"December","Hakihea"}
  };
}
