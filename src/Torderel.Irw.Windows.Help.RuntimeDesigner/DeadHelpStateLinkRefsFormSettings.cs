using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work Class for save and load the position of DeadHelpStateLinkRefForm
    /// </summary>
    public sealed class DeadHelpStateLinkRefsFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public DeadHelpStateLinkRefsFormSettings()
        {
            // This stays null until a grid layout is saved. XmlSerializer uses this constructor,
            // so absent elements keep these defaults.
            this.GridHelpStateLinkRefs  = null;
            this.Revision               = 0;
            this.Location               = new System.Drawing.Point(0, 0);
            this.Size                   = new System.Drawing.Size(800, 550);
            this.WindowState            = FormWindowState.Normal;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load the Settings from XML-File
        /// </summary>
        public void Load()
        {
            FileStream settingsStream = null;

            try
            {
                // read file from xml and cast
                XmlSerializer setting = new XmlSerializer(typeof(DeadHelpStateLinkRefsFormSettings));
                // The path depends on the current user name.
                FileInfo settingsFile = new FileInfo(DeadHelpStateLinkRefsFormSettings.GetSettingsFile());
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // The inner catch deletes a file that cannot be deserialized. The
                        // properties are copied only after a successful read.
                        DeadHelpStateLinkRefsFormSettings loadSetting = (DeadHelpStateLinkRefsFormSettings)setting.Deserialize(settingsStream);

                        this.Size                   = loadSetting.Size;
                        this.Location               = loadSetting.Location;
                        this.Revision               = loadSetting.Revision;
                        // The grid settings may be null.
                        this.GridHelpStateLinkRefs  = loadSetting.GridHelpStateLinkRefs;
                        this.WindowState            = loadSetting.WindowState;
                    }
                    catch
                    {
                        // Settings File ist evtl. kaputt -> Löschen
                        settingsStream.Close();
                        settingsFile.Delete();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors outside deserialization are shown to the user and not rethrown.
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (settingsStream != null)
                {
                    settingsStream.Close();
                }
            }
        }

        /// <summary>
        /// Save the Settings to XML-File 
        /// </summary>
        public void Save()
        {
            StreamWriter stream = null;

            try
            {
                // write file to xml
                XmlSerializer setting = new XmlSerializer(typeof(DeadHelpStateLinkRefsFormSettings));
                // The false argument overwrites the existing file.
                stream = new StreamWriter(DeadHelpStateLinkRefsFormSettings.GetSettingsFile(), false);

                // Incremented first, so the written file carries the new revision.
                this.Revision++;
                setting.Serialize(stream, this);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        #endregion

        #region Public stateless Methods

        /// <summary>
        /// Find the Directory and the filename
        /// </summary>
        /// <returns>Full filename</returns>
        public static string GetSettingsFile()
        {
            // Get Path for my data
            string path = Path.GetTempPath();

            // The suffix here is appended directly after the user name, with no separator. Any
            // existing file on disk has exactly this name, so changing the string orphans
            // previously saved settings.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "DeadHelpStateLinkRefsFormSettings.xml";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or set of the Size in the main window
        /// </summary>
        public System.Drawing.Size Size
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Location in the main window
        /// </summary>
        public System.Drawing.Point Location
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Revision
        /// </summary>
        public int Revision
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Settings for GridHelpStateLinkRef.
        /// </summary>
        public GridSettings GridHelpStateLinkRefs
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the WindowState of the window.
        /// </summary>
        public FormWindowState WindowState
        {
            get;
            set;
        }

        #endregion
    }
}
