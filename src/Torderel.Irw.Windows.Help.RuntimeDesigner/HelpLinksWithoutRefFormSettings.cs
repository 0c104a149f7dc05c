using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work Class for save and load the position of HelpLinksWithoutRefForm
    /// </summary>
    public sealed class HelpLinksWithoutRefFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public HelpLinksWithoutRefFormSettings()
        {
            // These defaults apply on first open and whenever the file is missing or deleted as
            // unreadable. XmlSerializer also relies on them for any element absent from the XML.
            this.PropGridHelpLinkWidth  = 120;
            this.GridHelpLink           = null;
            // This is the splitter distance in pixels. Per the property comment, it is measured
            // from the second panel, not from the form width.
            this.SplitHorizDistance     = 298;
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpLinksWithoutRefFormSettings));
                // The file name is unique for each window class and each user, so windows never
                // read each other's settings.
                FileInfo settingsFile = new FileInfo(HelpLinksWithoutRefFormSettings.GetSettingsFile());
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // A deserialization failure goes to the inner catch, which deletes the
                        // file so that the next open starts from the defaults. The values below
                        // are copied only after a successful read.
                        HelpLinksWithoutRefFormSettings loadSetting = (HelpLinksWithoutRefFormSettings)setting.Deserialize(settingsStream);

                        this.Size                   = loadSetting.Size;
                        this.Location               = loadSetting.Location;
                        this.Revision               = loadSetting.Revision;
                        this.SplitHorizDistance     = loadSetting.SplitHorizDistance;
                        this.PropGridHelpLinkWidth  = loadSetting.PropGridHelpLinkWidth;
                        // This is null when the file holds no grid layout. Callers must check for
                        // null before applying it.
                        this.GridHelpLink           = loadSetting.GridHelpLink;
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
                // Other I/O errors only show a message. The constructor defaults remain in effect.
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpLinksWithoutRefFormSettings));
                // Overwrites rather than appends, so the file never holds two documents.
                stream = new StreamWriter(HelpLinksWithoutRefFormSettings.GetSettingsFile(), false);

                // The new revision is written into the file. After n saves since the file was
                // created, the file holds n.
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

            // Path.GetTempPath already ends with a separator, so plain concatenation yields a
            // valid full path.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_HelpLinksWithoutRefFormSettings.xml";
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
        /// Get or set the Settings for GridHelpLink.
        /// </summary>
        public GridSettings GridHelpLink
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Propertyfield Text of HelpLink
        /// </summary>
        public int PropGridHelpLinkWidth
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
