using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work Class for save and load the position of SelectActionsForm
    /// </summary>
    public sealed class SelectActionsFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public SelectActionsFormSettings()
        {
            // XmlSerializer builds the object through this constructor before it reads the file,
            // so any element missing from the XML keeps the default set here. A settings file from
            // a build with fewer properties still loads, with the new values at these defaults.
            this.GridActions        = null;
            this.Revision           = 0;
            this.Location           = new System.Drawing.Point(0, 0);
            // This is the size used on first open, or after an unreadable file has been deleted.
            this.Size               = new System.Drawing.Size(500, 400);
            this.WindowState        = FormWindowState.Normal;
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
                XmlSerializer setting = new XmlSerializer(typeof(SelectActionsFormSettings));
                // The path depends on the current user name, so each user reads only the file
                // written under that name.
                FileInfo settingsFile = new FileInfo(SelectActionsFormSettings.GetSettingsFile());
                // If there is no file, the method returns quietly and every property keeps the
                // value it had before the call.
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // A file that cannot be deserialized, for example a truncated or
                        // hand-edited one, lands in the inner catch. The values are copied only
                        // after the whole file has been read, so a failed read never leaves this
                        // object half overwritten.
                        SelectActionsFormSettings loadSetting = (SelectActionsFormSettings)setting.Deserialize(settingsStream);

                        this.Size               = loadSetting.Size;
                        this.Location           = loadSetting.Location;
                        this.Revision           = loadSetting.Revision;
                        // The grid settings object from the file is taken over as it is. It is
                        // null when no grid layout was ever saved.
                        this.GridActions        = loadSetting.GridActions;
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
                // This handles failures outside deserialization, such as the temp folder or the
                // file being unreadable. The user sees the message, and the defaults stay in
                // place.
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
                XmlSerializer setting = new XmlSerializer(typeof(SelectActionsFormSettings));
                // The false argument overwrites any earlier file instead of appending to it, so
                // the file always holds exactly one serialized object.
                stream = new StreamWriter(SelectActionsFormSettings.GetSettingsFile(), false);

                // The counter goes up before serializing, so the file carries the new count. It
                // starts at 0 and counts up by one on each save.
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

            // The result is the temp folder plus "HRTD_", the user name and a fixed suffix.
            // Path.GetTempPath ends with a separator, so no separator is added here.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_SelectActionsFormSettings.xml";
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
        /// Get or set the Settings for GridActions.
        /// </summary>
        public GridSettings GridActions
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
