/*
 * Holds a shared compiled regex that recognizes the column names InsVersion and DelVersion.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources
{
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources.SqlSmartCacheCommon.InsDelRegex")]
  internal static class SqlSmartCacheCommon
  {
    /// <summary>
    /// Matches only the whole name, in any letter case; group 1 succeeds only for the Del form, so
    /// callers can tell the two apart with Groups[1].Success.
    /// </summary>
    public static readonly Regex InsDelRegex = new Regex(@"^(?:Ins|(Del))Version$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
  }
}
