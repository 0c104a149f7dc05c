using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work Class for save and load the position of HelpLinkSelectionForm
    /// </summary>
    public sealed class HelpLinkSelectionFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public HelpLinkSelectionFormSettings()
        {
            // This stays null until a layout has been saved. XmlSerializer creates the object
            // through this constructor, so elements missing from the XML keep these values.
            this.GridHelpLinks          = null;
            this.Revision               = 0;
            this.Location               = new System.Drawing.Point(0, 0);
            this.Size                   = new System.Drawing.Size(500, 400);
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpLinkSelectionFormSettings));
                // The file path includes the user name, so each user has a separate settings file.
                FileInfo settingsFile = new FileInfo(HelpLinkSelectionFormSettings.GetSettingsFile());
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // The inner catch handles only deserialization failures; it deletes the
                        // file so that later opens fall back to the defaults. The copies below run
                        // only after a complete read.
                        HelpLinkSelectionFormSettings loadSetting = (HelpLinkSelectionFormSettings)setting.Deserialize(settingsStream);

                        this.Size                   = loadSetting.Size;
                        this.Location               = loadSetting.Location;
                        this.Revision               = loadSetting.Revision;
                        // The grid settings may be null if none were stored.
                        this.GridHelpLinks          = loadSetting.GridHelpLinks;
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
                // Errors outside deserialization, such as a locked file, are reported but not
                // rethrown. The current values stay unchanged.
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpLinkSelectionFormSettings));
                // The false argument replaces any existing file.
                stream = new StreamWriter(HelpLinkSelectionFormSettings.GetSettingsFile(), false);

                // Incremented before writing, so the saved file holds the post-save count.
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

            // The name is the temp folder, "HRTD_", the user name, then a fixed suffix unique to
            // this window.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_HelpLinkSelectionFormSettings.xml";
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
        /// Get or set the Settings for GridHelpLinks.
        /// </summary>
        public GridSettings GridHelpLinks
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
