using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Windows.Forms;
    using System.Drawing;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work-Class for save and load the position of RuntimeDesigner
    /// </summary>
    public sealed class RuntimeDesignerFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public RuntimeDesignerFormSettings()
        {
            // These defaults apply on first open, after an unreadable file has been deleted, and
            // to any element missing from the XML. XmlSerializer calls this constructor before it
            // reads the file.
            this.GridHelpLinkStateRefSettings       = null;
            this.GridHelpLinkRefSettings            = null;
            this.PropGridHelpLinkStateLabelWidth    = 120;
            this.PropGridHelpLinkRefLabelWidth      = 120;
            this.PropGridHelpLinkLabelWidth         = 120;
            // The splitter distances below are in pixels. Per the property comments, some count
            // from the first panel and SplitVerticalDistance from the second.
            this.SplitControlTreeDistance           = 370;
            this.SplitHelpStateTwoPanel2Collapsed   = false;
            this.SplitHelpStateTwoPanel1Collapsed   = false;
            this.SplitHelpStateTwoDistance          = 87;
            // This is the only splitter panel collapsed by default, so panel 2 of splitHelpState
            // starts hidden until the user opens it and that state is saved.
            this.SplitHelpStatePanel2Collapsed      = true;
            this.SplitHelpStatePanel1Collapsed      = false;
            this.SplitHelpStateDistance             = 69;
            this.SplitHelpLinkPanel2Collapsed       = false;
            this.SplitHelpLinkPanel1Collapsed       = false;
            this.SplitHelpLinkDistance              = 67;
            this.SplitHelpLinkRefPanel2Collapsed    = false;
            this.SplitHelpLinkRefPanel1Collapsed    = false;
            // This distance property has no "Distance" suffix in its name. The name is also the
            // XML element name, so renaming it makes the stored value load as this default.
            this.SplitHelpLinkRef                   = 105;
            this.SplitVerticalDistance              = 350;
            this.SplitVerticalPanel2Collapsed       = false;
            this.SplitVerticalPanel1Collapsed       = false;
            this.Size                               = new System.Drawing.Size(800, 600);
            this.Revision                           = 0;
            this.Location                           = new System.Drawing.Point(0, 0);
            // The window starts unpinned unless a saved file says otherwise.
            this.Pinned                             = false;
            this.WindowState                        = FormWindowState.Normal;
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
                XmlSerializer setting = new XmlSerializer(typeof(RuntimeDesignerFormSettings));
                // The file name is unique for each user and each window.
                FileInfo settingsFile = new FileInfo(RuntimeDesignerFormSettings.GetSettingsFile());
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // A deserialization failure deletes the file and leaves every property at
                        // its previous value. Each property is copied only after the full read.
                        RuntimeDesignerFormSettings loadSetting = (RuntimeDesignerFormSettings)setting.Deserialize(settingsStream);

                        // Every serialized property must appear in this list. One that is left out
                        // is still written by Save, but always comes back at its default after
                        // Load.
                        this.Revision                           = loadSetting.Revision;
                        this.Pinned                             = loadSetting.Pinned;
                        this.Location                           = loadSetting.Location;
                        this.Size                               = loadSetting.Size;
                        this.SplitVerticalDistance              = loadSetting.SplitVerticalDistance;
                        this.SplitVerticalPanel1Collapsed       = loadSetting.SplitVerticalPanel1Collapsed;
                        this.SplitVerticalPanel2Collapsed       = loadSetting.SplitVerticalPanel2Collapsed;
                        this.SplitHelpLinkRef                   = loadSetting.SplitHelpLinkRef;
                        this.SplitHelpLinkRefPanel1Collapsed    = loadSetting.SplitHelpLinkRefPanel1Collapsed;
                        this.SplitHelpLinkRefPanel2Collapsed    = loadSetting.SplitHelpLinkRefPanel2Collapsed;
                        this.SplitHelpLinkDistance              = loadSetting.SplitHelpLinkDistance;
                        this.SplitHelpLinkPanel1Collapsed       = loadSetting.SplitHelpLinkPanel1Collapsed;
                        this.SplitHelpLinkPanel2Collapsed       = loadSetting.SplitHelpLinkPanel2Collapsed;
                        this.SplitHelpStateDistance             = loadSetting.SplitHelpStateDistance;
                        this.SplitHelpStatePanel1Collapsed      = loadSetting.SplitHelpStatePanel1Collapsed;
                        this.SplitHelpStatePanel2Collapsed      = loadSetting.SplitHelpStatePanel2Collapsed;
                        this.SplitHelpStateTwoDistance          = loadSetting.SplitHelpStateTwoDistance;
                        this.SplitHelpStateTwoPanel1Collapsed   = loadSetting.SplitHelpStateTwoPanel1Collapsed;
                        this.SplitHelpStateTwoPanel2Collapsed   = loadSetting.SplitHelpStateTwoPanel2Collapsed;
                        this.SplitControlTreeDistance           = loadSetting.SplitControlTreeDistance;
                        this.PropGridHelpLinkLabelWidth         = loadSetting.PropGridHelpLinkLabelWidth;
                        this.PropGridHelpLinkRefLabelWidth      = loadSetting.PropGridHelpLinkRefLabelWidth;
                        this.PropGridHelpLinkStateLabelWidth    = loadSetting.PropGridHelpLinkStateLabelWidth;
                        this.GridHelpLinkRefSettings            = loadSetting.GridHelpLinkRefSettings;
                        this.GridHelpLinkStateRefSettings       = loadSetting.GridHelpLinkStateRefSettings;
                        this.WindowState                        = loadSetting.WindowState;

                        // FilterVisible is forced to true after every load, overriding the stored
                        // value, so both grids always open with their filter visible. The null
                        // checks cover files that hold no grid layout.
                        if (this.GridHelpLinkRefSettings != null)
                        {
                            this.GridHelpLinkRefSettings.FilterVisible = true;
                        }

                        if (this.GridHelpLinkStateRefSettings != null)
                        {
                            this.GridHelpLinkStateRefSettings.FilterVisible = true;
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
                // Errors outside deserialization, such as an inaccessible temp folder, are only
                // shown. The file is not deleted in that case.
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
                XmlSerializer setting = new XmlSerializer(typeof(RuntimeDesignerFormSettings));
                // The false argument overwrites the whole file.
                stream = new StreamWriter(RuntimeDesignerFormSettings.GetSettingsFile(), false);

                // The revision counter rises by one on each save and is written with the new
                // value.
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

            // The path is the temp folder, "HRTD_", the user name and this window's suffix.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_RuntimeDesignerFormSettings.xml";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or set the Pinned State of the window.
        /// </summary>
        public bool Pinned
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
        /// Get or set of the Size in the main window
        /// </summary>
        public System.Drawing.Size Size
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel1Collapsed property of splitVertical
        /// </summary>
        public bool SplitVerticalPanel1Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel2Collapsed property of splitVertical
        /// </summary>
        public bool SplitVerticalPanel2Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des SplitterwithControltree, 
        /// ist ein Abstand vom 2. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitVerticalDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des SplitterwithHelpLinkRef, 
        /// ist ein Abstand vom 1. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitHelpLinkRef
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel1Collapsed property of splitHelpLinkRef
        /// </summary>
        public bool SplitHelpLinkRefPanel1Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel2Collapsed property of splitHelpLinkRef
        /// </summary>
        public bool SplitHelpLinkRefPanel2Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des SplitterwithHelpLink, 
        /// ist ein Abstand vom 1. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitHelpLinkDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel1Collapsed property of splitHelpLink
        /// </summary>
        public bool SplitHelpLinkPanel1Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel2Collapsed property of splitHelpLink
        /// </summary>
        public bool SplitHelpLinkPanel2Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des SplitterwithHelpState, 
        /// ist ein Abstand vom 1. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitHelpStateDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel1Collapsed property of splitHelpState
        /// </summary>
        public bool SplitHelpStatePanel1Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel2Collapsed property of splitHelpState
        /// </summary>
        public bool SplitHelpStatePanel2Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des SplitterwithHelpState2, 
        /// ist ein Abstand vom 1. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitHelpStateTwoDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel1Collapsed property of splitHelpState2
        /// </summary>
        public bool SplitHelpStateTwoPanel1Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Panel2Collapsed property of splitHelpState2
        /// </summary>
        public bool SplitHelpStateTwoPanel2Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Position des Trennblocks des SplitterwithControltree, 
        /// ist ein Abstand vom 1. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitControlTreeDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Propertyfield of HelpLink
        /// </summary>
        public int PropGridHelpLinkLabelWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Propertyfield of HelpLinkRef
        /// </summary>
        public int PropGridHelpLinkRefLabelWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Propertyfield of HelpLinkStateRef
        /// </summary>
        public int PropGridHelpLinkStateLabelWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Settings for GridHelpLinkRef.
        /// </summary>
        public GridSettings GridHelpLinkRefSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the Settings for GridHelpLinkStateRef.
        /// </summary>
        public GridSettings GridHelpLinkStateRefSettings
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
