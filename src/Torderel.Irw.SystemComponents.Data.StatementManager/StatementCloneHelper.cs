/*
 * Clones statement parts while keeping data sources that are shared inside a statement shared in
 * the copy. CloneDataSource records each source under the hash of its DataSourceKeyBuilder key and
 * returns one clone per key. Sources that can take a helper clone their own parts back through
 * this instance. When an alias map is supplied, cloned sources get short t0, t1 aliases recorded
 * in that map, and nested select statements share the map through a new helper that has its own
 * source list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    #region StatementCloneHelper

    internal class StatementCloneHelper : IDataSourceCloneHelper
    {
        private sealed class DataSourceInfo
        {
            public IDataSource Original
            {
                get;
                set;
            }

            public IDataSource Clone
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Null when aliases are not renamed; the keys are alias hash codes, and the map may be
        /// shared with nested helpers.
        /// </summary>
        private readonly Dictionary<int, string> aliasReplacings;
        /// <summary>
        /// Keyed by the hash code of each source's DataSourceKeyBuilder key, separately for each
        /// helper instance.
        /// </summary>
        private readonly Dictionary<int, DataSourceInfo> srcList = new Dictionary<int, DataSourceInfo>();

        public StatementCloneHelper(Dictionary<int, string> aliasReplacings)
        {
            this.aliasReplacings = aliasReplacings;
        }

        private IDataSource CloneDataSource(IDataSource src)
        {
            IDataSource clone = null;

            if (src != null)
            {
                DataSourceInfo info;

                int key = DataSourceKeyBuilder.BuildSourceKey(src).GetHashCode();

                if (srcList.TryGetValue(key, out info))
                {
                    // The entry can still lack a clone when this key is met again while its first
                    // clone is being made.
                    if (info.Clone == null)
                    {
                        info.Clone = CloneDataSourceWithoutOptimization(info.Original);
                    }
                    clone = info.Clone;
                }
                else
                {
                    DataSourceInfo newInfo = new DataSourceInfo { Original = src, Clone = null };

                    srcList.Add(key, newInfo);

                    clone = CloneDataSourceWithoutOptimization(src);
                    // Keeps a clone that a nested call stored for the same key during the line
                    // above.
                    if (newInfo.Clone == null)
                    {
                        newInfo.Clone = clone;
                    }
                }
            }

            return clone;
        }

        private IDataSource CloneDataSourceWithoutOptimization(IDataSource src)
        {
            IDataSource clone = null;

            if (src != null)
            {
                IDataSourceCloneHelpable scph = src as IDataSourceCloneHelpable;
                if (scph != null)
                {
                    // Passing this helper lets the source clone its inner parts with the same
                    // source list and alias map.
                    clone = (IDataSource)scph.Clone(this);
                }
                else
                {
                    clone = src.Clone();
                }

                if (aliasReplacings != null)
                {
                    int key = src.Alias.GetHashCode();

                    if (aliasReplacings.ContainsKey(key))
                    {
                        clone.Alias = (DataSourceAlias)aliasReplacings[key];
                    }
                    else
                    {
                        // Example: with three entries in the map, alias "Orders" becomes "t3".
                        // Alias "ab" keeps its name because "t3" is not strictly shorter. Either
                        // way the pair is added, so the next new alias gets "t4".
                        string beauty = "t" + aliasReplacings.Count.ToString(NumberFormatInfo.InvariantInfo);
                        if (beauty.Length < src.Alias.Length)
                        {
                            clone.Alias = (DataSourceAlias)beauty;
                        }
                        else
                        {
                            clone.Alias = src.Alias;
                        }
                        aliasReplacings.Add(key, (string)clone.Alias);
                    }
                }
            }

            return clone;
        }

        #region ICloneHelper Elements

        /// <summary>
        /// Items are checked in this order: nested select statements, data sources, helper-aware
        /// items, plain ICloneable items, and finally anything else, which is returned as the same
        /// reference; null comes back as null.
        /// </summary>
        public T Clone<T>(T itemToClone)
        {
            T retValue;
            IExtendedSelectStatement extSel = itemToClone as IExtendedSelectStatement;
            if (extSel != null)
            {
                // The nested statement gets a new source list, so its sources are not merged with
                // the outer ones, but its aliases continue the same numbering.
                var cloneHelper = new StatementCloneHelper(aliasReplacings);
                retValue = (T)(object)extSel.Clone((ICloneHelper)cloneHelper);
            }
            else
            {
                IDataSource dataSource = itemToClone as IDataSource;
                if (dataSource != null)
                {
                    retValue = (T)(object)CloneDataSource(dataSource);
                }
                else
                {
                    IDataSourceCloneHelpable dataSourceHelpable = itemToClone as IDataSourceCloneHelpable;
                    if (dataSourceHelpable != null)
                    {
                        retValue = (T)dataSourceHelpable.Clone(this);
                    }
                    else
                    {
                        ICloneable cloneable = itemToClone as ICloneable;
                        if (cloneable != null)
                        {
                            // With renaming on, only strings may take the plain ICloneable path;
                            // anything else raises UnbeautifyableException.
                            if (aliasReplacings != null && !IsBeautifyable(cloneable))
                            {
                                throw new UnbeautifyableException(string.Concat("The item ", itemToClone, " could not be beautified"));
                            }
                            retValue = (T)cloneable.Clone();
                        }
                        else
                        {
                            retValue = itemToClone;
                        }
                    }
                }
            }

            return retValue;
        }

        private static bool IsBeautifyable(ICloneable cloneable)
        {
            return cloneable is string;
        }

        #endregion ICloneHelper Elements
    }

    #endregion StatementCloneHelper
}
