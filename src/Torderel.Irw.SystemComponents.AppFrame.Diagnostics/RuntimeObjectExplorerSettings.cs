#region   Using directives
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Window placement and grid layout of the runtime object explorer, persisted per user as XML
    /// in the same way as <see cref="ControlExplorerSettings"/>.
    /// </summary>
    [Serializable]
    public sealed class RuntimeObjectExplorerSettings
    {
        #region Constructors

        /// <summary>
        /// These defaults stay in effect whenever no usable settings file exists or its version
        /// differs.
        /// </summary>
        public RuntimeObjectExplorerSettings()
        {
            Location = new Point(0, 0);
            Size = new Size(600, 700);
            WindowState = FormWindowState.Normal;
            Version = CurrentVersion;
            PropertyGridControlWidth = 120;
            HelpVisible = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Bump when the stored layout changes incompatibly; Load ignores any file whose Version
        /// differs.
        /// </summary>
        private const int CurrentVersion = 1;

        public Size Size { get; set; }

        public Point Location { get; set; }

        public int Revision { get; set; }

        public int Version { get; set; }

        public FormWindowState WindowState { get; set; }

        public int PropertyGridControlWidth { get; set; }

        public bool HelpVisible { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Overwrites this instance's values from the settings file; a missing file leaves the
        /// defaults untouched and an unreadable one is deleted.
        /// </summary>
        public void Load()
        {
            FileInfo configurationFile = new FileInfo(GetSettingsFile());
            if (!configurationFile.Exists)
            {
                return;
            }

            RuntimeObjectExplorerSettings settingsXml = null;
            try
            {
                using (FileStream fsRead = configurationFile.OpenRead())
                {
                    settingsXml = (RuntimeObjectExplorerSettings)new XmlSerializer(typeof(RuntimeObjectExplorerSettings)).Deserialize(fsRead);
                }
            }
            catch (InvalidOperationException)
            {
                configurationFile.Delete();
                return;
            }

            if (settingsXml.Version == CurrentVersion)
            {
                Size = settingsXml.Size;
                Location = settingsXml.Location;
                Revision = settingsXml.Revision;
                WindowState = settingsXml.WindowState;
                PropertyGridControlWidth = settingsXml.PropertyGridControlWidth;
                HelpVisible = settingsXml.HelpVisible;
            }
        }

        /// <summary>
        /// Overwrites the whole file; every save counts up the revision.
        /// </summary>
        public void Save()
        {
            using (StreamWriter sw = new StreamWriter(GetSettingsFile(), false))
            {
                Revision = Revision + 1;
                new XmlSerializer(typeof(RuntimeObjectExplorerSettings)).Serialize(sw, this);
            }
        }

        /// <summary>
        /// One file per user name in the temp folder.
        /// </summary>
        public static string GetSettingsFile()
        {
            return Path.Combine(Path.GetTempPath(), "RuntimeObjectExplorerSettings_" + Environment.UserName + ".xml");
        }

        #endregion
    }
}
