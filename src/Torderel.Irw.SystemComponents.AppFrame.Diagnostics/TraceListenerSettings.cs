#region   Using directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// The filter and display choices of the trace listener window, persisted per user as XML in
    /// the same way as <see cref="ControlExplorerSettings"/>.
    /// </summary>
    [Serializable]
    public sealed class TraceListenerSettings
    {
        #region Constructors

        /// <summary>
        /// These defaults stay in effect whenever no usable settings file exists: every level but
        /// Verbose, all categories, 500 lines (the window's smallest line count), oldest first.
        /// </summary>
        public TraceListenerSettings()
        {
            Version = CurrentVersion;
            Verbose = false;
            Information = true;
            Warning = true;
            Error = true;
            Critical = true;
            Unknown = true;
            TraceAllCategories = true;
            DisableTracing = false;
            TraceSortOrder = SortOrder.Ascending;
            NumberOfTraceLines = 500;
            CategoryList = new List<TraceCategoryItem>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Bump when the stored layout changes incompatibly; Load ignores any file whose Version
        /// differs.
        /// </summary>
        private const int CurrentVersion = 1;

        public int Version { get; set; }

        public bool Verbose { get; set; }

        public bool Information { get; set; }

        public bool Warning { get; set; }

        public bool Error { get; set; }

        public bool Critical { get; set; }

        public bool Unknown { get; set; }

        public bool TraceAllCategories { get; set; }

        public bool DisableTracing { get; set; }

        public SortOrder TraceSortOrder { get; set; }

        public int NumberOfTraceLines { get; set; }

        /// <summary>
        /// The category prefixes listed in the window, each with whether it is traced when not all
        /// categories are.
        /// </summary>
        public List<TraceCategoryItem> CategoryList { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Overwrites this instance's values from the settings file; a missing file leaves the
        /// current values, an unreadable one is deleted.
        /// </summary>
        public void Load()
        {
            FileInfo configurationFile = new FileInfo(GetSettingsFile());
            if (!configurationFile.Exists)
            {
                return;
            }

            TraceListenerSettings settingsXml;
            try
            {
                using (FileStream fsRead = configurationFile.OpenRead())
                {
                    settingsXml = (TraceListenerSettings)new XmlSerializer(typeof(TraceListenerSettings)).Deserialize(fsRead);
                }
            }
            catch (InvalidOperationException)
            {
                configurationFile.Delete();
                return;
            }

            if (settingsXml.Version == CurrentVersion)
            {
                Verbose = settingsXml.Verbose;
                Information = settingsXml.Information;
                Warning = settingsXml.Warning;
                Error = settingsXml.Error;
                Critical = settingsXml.Critical;
                Unknown = settingsXml.Unknown;
                TraceAllCategories = settingsXml.TraceAllCategories;
                DisableTracing = settingsXml.DisableTracing;
                TraceSortOrder = settingsXml.TraceSortOrder;
                NumberOfTraceLines = settingsXml.NumberOfTraceLines;
                CategoryList = settingsXml.CategoryList ?? new List<TraceCategoryItem>();
            }
        }

        /// <summary>
        /// Overwrites the whole file.
        /// </summary>
        public void Save()
        {
            using (StreamWriter sw = new StreamWriter(GetSettingsFile(), false))
            {
                new XmlSerializer(typeof(TraceListenerSettings)).Serialize(sw, this);
            }
        }

        /// <summary>
        /// One file per user name in the temp folder.
        /// </summary>
        public static string GetSettingsFile()
        {
            return Path.Combine(Path.GetTempPath(), "TraceListenerSettings_" + Environment.UserName + ".xml");
        }

        #endregion
    }
}
