using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work Class for save and load the position of HelpLinkManagementForm
    /// </summary>
    public sealed class HelpLinkManagementFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public HelpLinkManagementFormSettings()
        {
            // These defaults cover first open and deleted files. Elements absent from the XML keep
            // these values, because XmlSerializer creates the object through this constructor.
            this.PropGridHelpLinkRefWidth    = 120;
            this.PropGridHelpLinkWidth       = 120;
            this.GridHelpStateLinkRef        = null;
            this.GridHelpLinkRef             = null;
            this.GridHelpLink                = null;
            // Both vertical splitters default to the same distance. Per the property comments, the
            // distances count from the second panel.
            this.SplitVerticTwoDistance      = 472;
            this.SplitVerticOneDistance      = 472;
            this.SplitHorizTwoDistance       = 106;
            this.SplitHorizOneDistance       = 221;
            this.Revision                    = 0;
            this.Location                    = new System.Drawing.Point(0, 0);
            this.Size                        = new System.Drawing.Size(800, 550);
            this.WindowState                 = FormWindowState.Normal;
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpLinkManagementFormSettings));
                // The file name is unique for each user and each window class.
                FileInfo settingsFile = new FileInfo(HelpLinkManagementFormSettings.GetSettingsFile());
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // A failed deserialization deletes the file. The assignments below happen
                        // only after a complete read.
                        HelpLinkManagementFormSettings loadSetting = (HelpLinkManagementFormSettings)setting.Deserialize(settingsStream);

                        this.Size                       = loadSetting.Size;
                        this.Location                   = loadSetting.Location;
                        this.Revision                   = loadSetting.Revision;
                        this.SplitHorizOneDistance      = loadSetting.SplitHorizOneDistance;
                        this.SplitHorizTwoDistance      = loadSetting.SplitHorizTwoDistance;
                        this.SplitVerticOneDistance     = loadSetting.SplitVerticOneDistance;
                        this.SplitVerticTwoDistance     = loadSetting.SplitVerticTwoDistance;
                        // The three grid settings objects may each be null if no layout was saved,
                        // which is why each is checked before use below.
                        this.GridHelpLink               = loadSetting.GridHelpLink;
                        this.GridHelpLinkRef            = loadSetting.GridHelpLinkRef;
                        this.GridHelpStateLinkRef       = loadSetting.GridHelpStateLinkRef;
                        this.PropGridHelpLinkRefWidth   = loadSetting.PropGridHelpLinkRefWidth;
                        this.PropGridHelpLinkWidth      = loadSetting.PropGridHelpLinkWidth;
                        this.WindowState                = loadSetting.WindowState;

                        // FilterVisible is always set to true after loading, whatever the file
                        // stored, so the filter rows of these grids always start visible.
                        if (this.GridHelpLink != null)
                        {
                            this.GridHelpLink.FilterVisible = true;
                        }
                        if (this.GridHelpLinkRef != null)
                        {
                            this.GridHelpLinkRef.FilterVisible = true;
                        }
                        if (this.GridHelpStateLinkRef != null)
                        {
                            this.GridHelpStateLinkRef.FilterVisible = true;
                        }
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
                // Other errors only show a message, and the defaults remain.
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
                XmlSerializer setting = new XmlSerializer(typeof(HelpLinkManagementFormSettings));
                // Replaces any earlier file.
                stream = new StreamWriter(HelpLinkManagementFormSettings.GetSettingsFile(), false);

                // The stored revision is the count after this save.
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

            // The path is the temp folder, "HRTD_", the user name and the suffix.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_HelpLinkManagementFormSettings.xml";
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
        /// Get or set the Position des Trennblocks des Splitter1, 
        /// ist ein Abstand vom 2. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitHorizOneDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des Splitter2, 
        /// ist ein Abstand vom 2. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitHorizTwoDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des Splitter1, 
        /// ist ein Abstand vom 2. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitVerticOneDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des Splitter2, 
        /// ist ein Abstand vom 2. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitVerticTwoDistance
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
        /// Get or set the Settings for GridHelpLinkRef.
        /// </summary>
        public GridSettings GridHelpLinkRef
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Settings for GridHelpStateLinkRef.
        /// </summary>
        public GridSettings GridHelpStateLinkRef
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Propertyfield HelpLink
        /// </summary>
        public int PropGridHelpLinkWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Propertyfield HelpLinkRef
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
