using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Drawing;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work Class for save and load the position of HelpStateSelectionForm
    /// </summary>
    public sealed class HelpStateSelectionFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public HelpStateSelectionFormSettings()
        {
            // XmlSerializer constructs the object through here, so elements missing from the XML
            // keep these values. This window's default size differs from the similar selection
            // windows.
            this.GridHelpState = null;
            this.Revision = 0;
            this.Location = new System.Drawing.Point(0, 0);
            this.Size     = new System.Drawing.Size(508, 408);
            this.WindowState = FormWindowState.Normal;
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpStateSelectionFormSettings));
                // The file path includes the user name.
                FileInfo settingsFile = new FileInfo(HelpStateSelectionFormSettings.GetSettingsFile());
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // Only a deserialization failure deletes the file. The copies run after a
                        // complete read.
                        HelpStateSelectionFormSettings loadSetting = (HelpStateSelectionFormSettings)setting.Deserialize(settingsStream);

                        this.Size               = loadSetting.Size;
                        this.Location           = loadSetting.Location;
                        this.Revision           = loadSetting.Revision;
                        // This may be null if no grid layout was saved.
                        this.GridHelpState = loadSetting.GridHelpState;
                        this.WindowState        = loadSetting.WindowState;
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
                // Other errors show a message and leave the defaults in place.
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpStateSelectionFormSettings));
                // The false argument replaces any existing file.
                stream = new StreamWriter(HelpStateSelectionFormSettings.GetSettingsFile(), false);

                // Incremented before writing, so the file holds the new count.
                this.Revision++;
                setting.Serialize(stream, this);
            }
            catch(Exception e)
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

            // The name is the temp path, "HRTD_", the user name and a fixed suffix.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_HelpStateSelectionFormSettings.xml";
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
        /// Get or set the Settings for GridHelpState.
        /// </summary>
        public GridSettings GridHelpState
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
