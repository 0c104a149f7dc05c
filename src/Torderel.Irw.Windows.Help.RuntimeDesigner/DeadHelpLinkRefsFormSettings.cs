using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Drawing;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work-Class for save and load the position of DeadHelpLinkRefForm
    /// </summary>
    public sealed class DeadHelpLinkRefsFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public DeadHelpLinkRefsFormSettings()
        {
            // These are the defaults for first open or after an unreadable file has been deleted.
            // They also fill any element missing from the XML.
            this.Size                       = new System.Drawing.Size(800, 550);
            this.Location                   = new System.Drawing.Point(0, 0);
            this.Revision                   = 0;
            // The splitter distance is in pixels. Per the property comment, it counts from the
            // second panel.
            this.SplitHorizDistance         = 347;
            this.GridHelpLinkRefs           = null;
            this.PropGridHelpLinkRefWidth   = 120;
            this.WindowState                = FormWindowState.Normal;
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
                XmlSerializer setting = new XmlSerializer(typeof(DeadHelpLinkRefsFormSettings));
                // The file name is unique for each user.
                FileInfo settingsFile = new FileInfo(DeadHelpLinkRefsFormSettings.GetSettingsFile());
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // A deserialization failure deletes the file, so the next open uses the
                        // defaults. The fields below are assigned only after a full read.
                        DeadHelpLinkRefsFormSettings loadSetting = (DeadHelpLinkRefsFormSettings)setting.Deserialize(settingsStream);

                        this.Size                       = loadSetting.Size;
                        this.Location                   = loadSetting.Location;
                        this.Revision                   = loadSetting.Revision;
                        this.SplitHorizDistance         = loadSetting.SplitHorizDistance;
                        // This may be null when no grid layout was stored.
                        this.GridHelpLinkRefs           = loadSetting.GridHelpLinkRefs;
                        this.PropGridHelpLinkRefWidth   = loadSetting.PropGridHelpLinkRefWidth;
                        this.WindowState                = loadSetting.WindowState;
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
                // Other errors are reported and swallowed, and the existing values stay.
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
                XmlSerializer setting = new XmlSerializer(typeof(DeadHelpLinkRefsFormSettings));
                // Overwrites the previous file.
                stream = new StreamWriter(DeadHelpLinkRefsFormSettings.GetSettingsFile(), false);

                this.Revision++;
                // The file receives the incremented revision.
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

            // The path is the temp folder, "HRTD_", the user name and this window's suffix.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_DeadHelpLinkRefsFormSettings.xml";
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
        /// Get or set the Position des Trennblocks des Splitters, 
        /// ist ein Abstand vom 2. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitHorizDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Settings for GridHelpLinkRef.
        /// </summary>
        public GridSettings GridHelpLinkRefs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Propertyfield Text of HelpLinkRef
        /// </summary>
        public int PropGridHelpLinkRefWidth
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
