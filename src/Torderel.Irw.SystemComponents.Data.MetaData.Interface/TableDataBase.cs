/*
 * Classifies a database object from the prefix of its raw name as table, view, table-valued
 * function or unknown, and extracts an optional lower-cased project prefix. The classification is
 * computed on first use and cached. The regex matchers are tried in order and the first success
 * wins. Derived classes supply TableName, and RawTableName defaults to it.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;

using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    public abstract class TableDataBase
    {
        // Optional arbitrary, non-underscore string. Assumes there will be more things following the underscore. (u_xyz_abc)
        private const string ArbitraryProjectPrefixRegex = @"((?<prefix>[^_]+)_)?";

        /// <summary>
        /// Unknown and TableValuedFunction both report as View through Type.
        /// </summary>
        private enum TableIdentity : byte
        {
            Unknown = 0,
            View = 1,
            Table = 2,
            TableValuedFunction = 3
        }

        private struct TableIdentification
        {
            public readonly TableIdentity Id;
            public readonly string ProjectPrefix;

            public TableIdentification(TableIdentity id, string projectPrefix)
            {
                this.Id = id;
                this.ProjectPrefix = projectPrefix;
            }
        }

        // Proper usage of Compiled regex option is explicit in accordance with http://www.regular-expressions.info/dotnet.html.
        private const RegexOptions MatcherRegexOptions = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant;
        /// <summary>
        /// Order matters: "u_anl_x" hits the first matcher as Table with prefix "anl", and
        /// "v_t_kor_x" is a View with prefix "kor". "vft_irw_x" is a table-valued function. Any
        /// other "abc_" name reaches the last matcher as Unknown. A name with no underscore matches
        /// none and stays Unknown with an empty prefix.
        /// </summary>
        private static readonly TableIdentificationMatcher[] Matchers = new[]
        {
            new TableIdentificationMatcher(new Regex(@"^u_" + ArbitraryProjectPrefixRegex, MatcherRegexOptions), TableIdentity.Table),
            new TableIdentificationMatcher(new Regex(@"^(v_t|v)_" + ArbitraryProjectPrefixRegex + @"|^s_(?<prefix>anl)_", MatcherRegexOptions), TableIdentity.View),
            new TableIdentificationMatcher(new Regex(@"^vft_(?<prefix>irw|kor)_", MatcherRegexOptions), TableIdentity.TableValuedFunction),
            new TableIdentificationMatcher(new Regex(@"^[^_]+_" + ArbitraryProjectPrefixRegex, MatcherRegexOptions), TableIdentity.Unknown)
        };

        private readonly Lazy<TableIdentification> identification;

        /// <summary>
        /// The work is deferred because RawTableName is virtual and derived constructors set their
        /// fields after this base constructor. PublicationOnly lets racing threads each compute the
        /// value and keeps the first published one. ensureIdentity decides whether Unknown is
        /// asserted.
        /// </summary>
        protected TableDataBase(bool ensureIdentity = true)
        {
            this.identification = new Lazy<TableIdentification>(
                () => IdentifyTable(this.RawTableName, ensureIdentity),
                LazyThreadSafetyMode.PublicationOnly);
        }

        private TableIdentification Identification
        {
            get
            {
                return this.identification.Value;
            }
        }

        // Should return actual, physical name of table.
        public abstract string TableName { get; }

        public virtual string RawTableName
        {
            get
            {
                return this.TableName;
            }
        }

        public virtual bool IsTableValuedFunction
        {
            get
            {
                return this.Identification.Id == TableIdentity.TableValuedFunction;
            }
        }

        /// <summary>
        /// Only a Table identity gives TableTypes.Table; Unknown and table-valued functions map to
        /// View.
        /// </summary>
        public virtual TableTypes Type
        {
            get
            {
                return this.Identification.Id == TableIdentity.Table
                    ? TableTypes.Table
                    : TableTypes.View;
            }
        }

        private static TableIdentification IdentifyTable(string tbl, bool ensureIdentity)
        {
            var type = TableIdentity.Unknown;
            var projectPrefix = string.Empty;

            // Check for type of table.
            Match m;
            foreach (var matcher in Matchers)
            {
                m = matcher.Regex.Match(tbl);
                if (m.Success)
                {
                    type = matcher.Type;
                    // The optional group is empty when absent, so "u_x" yields "" while "u_KOR_x"
                    // yields "kor".
                    projectPrefix = m.Groups["prefix"].Value.ToLowerInvariant();

                    break;
                }
            }

            if (ensureIdentity)
            {
                // The assertion only reports; the Unknown identity is still returned.
                Trace.Assert(type != TableIdentity.Unknown, "Cannot identify type of \"" + tbl + "\", defaulting to View.");
            }

            return new TableIdentification(type, projectPrefix);
        }

        public virtual string ProjectPrefix
        {
            get
            {
                return this.Identification.ProjectPrefix;
            }
        }

        private struct TableIdentificationMatcher
        {
            public readonly Regex Regex;
            public readonly TableIdentity Type;

            public TableIdentificationMatcher(Regex regex, TableIdentity type)
            {
                this.Regex = regex;
                this.Type = type;
            }
        }
    }
}
