/*
 * Appends a SQL Server OPTION (FAST n) hint to plain-text commands. The keyword checks run on an
 * upper-cased, trimmed copy of the text, and the hint is appended to the original CommandText. The
 * command is left unchanged when its text suggests a batch, a transaction, DDL, an existing OPTION
 * clause or a comment.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Torderel.Framework.Diagnostics.RealTimeTracing;

#endregion

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  public static class AsyncCommandHelper
  {
    internal static void SetFastOption(this SqlCommand self, int n)
    {
      // Stored procedure and table-direct commands are returned unchanged.
      if(CommandType.Text != self.CommandType)
      {
        return;
      }

      // Upper-casing makes every keyword check case-insensitive. The checks match substrings, so
      // an identifier such as CATEGORY contains GO and also stops the hint.
      string text = self.CommandText.ToUpperInvariant().Trim();

      if(string.IsNullOrEmpty(text))
      {
        // Text that is empty or only whitespace is rejected after trimming.
        throw new ArgumentException("Empty CommandText").TraceException();
      }

      // Each check skips the hint when the keyword appears after the first character; a match at
      // index 0 is not treated as a reason to skip, except for BEGIN, COMMIT, ROLLBACK, CREATE, ALTER
      // and DROP.
      if(0 < text.IndexOf("SELECT", StringComparison.Ordinal))
      {
        return;
      }

      if(0 < text.IndexOf("USE", StringComparison.Ordinal))
      {
        return;
      }

      if(0 < text.IndexOf("GO", StringComparison.Ordinal))
      {
        return;
      }

      if(0 < text.IndexOf(";", StringComparison.Ordinal))
      {
        return;
      }

      if(0 <= text.IndexOf("BEGIN", StringComparison.Ordinal))
      {
        return;
      }

      if(0 < text.IndexOf("END", StringComparison.Ordinal))
      {
        return;
      }

      if(0 < text.IndexOf("TRANS", StringComparison.Ordinal))
      {
        return;
      }

      if(0 <= text.IndexOf("COMMIT", StringComparison.Ordinal))
      {
        return;
      }

      if(0 <= text.IndexOf("ROLLBACK", StringComparison.Ordinal))
      {
        return;
      }

      if(0 <= text.IndexOf("CREATE", StringComparison.Ordinal))
      {
        return;
      }

      if(0 <= text.IndexOf("ALTER", StringComparison.Ordinal))
      {
        return;
      }

      if(0 <= text.IndexOf("DROP", StringComparison.Ordinal))
      {
        return;
      }

      if(0 < text.IndexOf("OPTION", StringComparison.Ordinal))
      {
        return;
      }

      if(0 < text.IndexOf("--", StringComparison.Ordinal))
      {
        return;
      }

      // For example, "select * from t" with n = 10 passes every check and becomes "select * from t
      // OPTION (FAST 10)".
      self.CommandText = string.Format(CultureInfo.InvariantCulture, "{0} OPTION (FAST {1})", self.CommandText, n);
    }
  }
}
