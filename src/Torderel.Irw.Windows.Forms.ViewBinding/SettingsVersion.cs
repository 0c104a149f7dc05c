using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// A version of stored settings: the settings key it was stored under.
    /// </summary>
    public class SettingsVersion
    {
        /// <summary>
        /// Initializes a new instance for the settings key.
        /// </summary>
        public SettingsVersion(string settingsKey)
        {
            Guard.ArgumentNotNullOrEmptyString(settingsKey, "settingsKey");
            this.SettingsKey = settingsKey;
        }

        /// <summary>
        /// Gets the settings key of the version.
        /// </summary>
        public string SettingsKey { get; private set; }
    }

    /// <summary>
    /// An earlier version of a grid's settings, with the column changes that lead from it to the present grid.
    /// </summary>
    public class GridSettingsVersion : SettingsVersion
    {
        private readonly List<ColumnSettingsChangeInformation> changes = new List<ColumnSettingsChangeInformation>();

        /// <summary>
        /// Initializes a new instance for the settings key of the earlier version.
        /// </summary>
        public GridSettingsVersion(string settingsKey)
            : base(settingsKey)
        {
        }

        /// <summary>
        /// Adds a column change.
        /// </summary>
        public void AddColumnSettingsChangeInformation(ColumnSettingsChangeInformation change)
        {
            Guard.ArgumentNotNull(change, "change");
            this.changes.Add(change);
        }

        /// <summary>
        /// Applies the column changes, in the order they were added, to settings stored under this version:
        /// a replacing column takes the key of the column it replaces; a new column is placed before or after
        /// the column beside it, as wide and as visible as that one (or always visible).
        /// </summary>
        internal void Transform(GridSettings settings)
        {
            foreach (ColumnSettingsChangeInformation change in this.changes)
            {
                GridColumnSettings beside = settings.Columns.FirstOrDefault(c => c.Key == change.ColumnKeyBeside);
                if (change.Replace)
                {
                    if (beside != null)
                    {
                        beside.Key = change.ColumnKeyNew;
                        beside.Visible |= change.AlwaysVisible;
                    }

                    continue;
                }

                if (settings.Columns.Any(c => c.Key == change.ColumnKeyNew))
                {
                    continue;
                }

                int displayIndex = beside == null
                    ? settings.Columns.Count
                    : beside.DisplayIndex + (change.InsertColumnOption == InsertColumnOption.After ? 1 : 0);
                foreach (GridColumnSettings column in settings.Columns.Where(c => c.DisplayIndex >= displayIndex))
                {
                    column.DisplayIndex++;
                }

                settings.Columns.Add(new GridColumnSettings
                {
                    Key = change.ColumnKeyNew,
                    Caption = change.ColumnKeyNew,
                    Width = beside == null ? 100 : beside.Width,
                    Visible = change.AlwaysVisible || beside == null || beside.Visible,
                    DisplayIndex = displayIndex,
                    SortIndex = -1,
                });
            }

            settings.IsDirty = true;
        }
    }

    /// <summary>
    /// The earlier versions of a grid's settings.
    /// </summary>
    public class SettingsVersionCollection : Collection<SettingsVersion>
    {
    }

    /// <summary>
    /// Reads a grid's settings: those of the present version, or else the newest earlier version that is stored,
    /// carried over to the present version's key.
    /// </summary>
    public static class GridSettingsTrafo
    {
        /// <summary>
        /// Reads the settings of the present version; when none are stored, the earlier versions are tried in
        /// the order of the collection, and the first one found is transformed, stored under the present key and
        /// returned.
        /// </summary>
        /// <returns>The settings, or null when no version is stored.</returns>
        public static GridSettings GetTransformedGridSettings(ISettingsManager settingsManager, string settingsContextKey, SettingsVersion currentVersion, SettingsVersionCollection obsoleteVersions)
        {
            Guard.ArgumentNotNull(settingsManager, "settingsManager");
            Guard.ArgumentNotNull(currentVersion, "currentVersion");
            string contextKey = SettingsControl.GetGridSettingsContextKey(settingsContextKey);
            GridSettings settings = settingsManager.ReadSettings<GridSettings>(contextKey, currentVersion.SettingsKey, true, NotPresentBehavior.ReturnNull);
            if (settings != null || obsoleteVersions == null)
            {
                return settings;
            }

            foreach (SettingsVersion version in obsoleteVersions)
            {
                GridSettings old = settingsManager.ReadSettings<GridSettings>(contextKey, version.SettingsKey, false, NotPresentBehavior.ReturnNull);
                if (old == null)
                {
                    continue;
                }

                var gridVersion = version as GridSettingsVersion;
                if (gridVersion != null)
                {
                    gridVersion.Transform(old);
                }

                old.Key = currentVersion.SettingsKey;
                settingsManager.WriteSettings(contextKey, old, currentVersion.SettingsKey);
                return old;
            }

            return null;
        }
    }
}
