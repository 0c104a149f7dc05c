using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    using Torderel.Framework.Windows.Controls;

    /// <summary>
    /// Work Class for save and load the position of HelpLinkRefsOrderAndConditionsForm
    /// </summary>
    public sealed class HelpLinkRefsOrderAndConditionsFormSettings
    {
        #region Constructor

        /// <summary>
        /// Construktor, set the default value
        /// </summary>
        public HelpLinkRefsOrderAndConditionsFormSettings()
        {
            // These two splitter defaults are pixel distances. Per the property comments, they are
            // measured from the second panel.
            this.SplitVerticDistance        = 555;
            this.SplitHorizDistance         = 141;

            this.Revision                   = 0;
            this.Location                   = new System.Drawing.Point(0, 0);
            this.Size                       = new System.Drawing.Size(800, 550);
            this.WindowState                = FormWindowState.Normal;
            // The column width defaults are in pixels, and their indices follow the grid's column
            // order. Column 0 of each grid starts narrow, at 20.
            this.PropGridConditionWidth     = 120;
            // Each grid column width is a separate int property, so XmlSerializer can store it as
            // its own element. Adding a column means adding a property here, a line in Load, and a
            // default in this constructor.
            this.ColumnWidthHelpLinkRef0    = 20;
            this.ColumnWidthHelpLinkRef1    = 250;
            this.ColumnWidthHelpLinkRef2    = 250;
            this.ColumnWidthHelpLinkRef3    = 350;
            this.ColumnWidthConditions0     = 20;
            this.ColumnWidthConditions1     = 100;
            this.ColumnWidthConditions2     = 100;
            this.ColumnWidthConditions3     = 150;
            this.ColumnWidthConditions4     = 150;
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
                XmlSerializer setting   = new XmlSerializer(typeof(HelpLinkRefsOrderAndConditionsFormSettings));
                // The path includes the user name, so users do not share this file.
                FileInfo settingsFile   = new FileInfo(HelpLinkRefsOrderAndConditionsFormSettings.GetSettingsFile());
                // Without a file, every value keeps its constructor default.
                if (settingsFile.Exists)
                {
                    settingsStream = settingsFile.OpenRead();

                    try
                    {
                        // Any exception here deletes the file, so a broken file costs the stored
                        // layout only once. All fields are assigned after the read has succeeded,
                        // so they never come partly from a failed file.
                        HelpLinkRefsOrderAndConditionsFormSettings loadSetting = (HelpLinkRefsOrderAndConditionsFormSettings)setting.Deserialize(settingsStream);

                        this.Size                       = loadSetting.Size;
                        this.Location                   = loadSetting.Location;
                        this.Revision                   = loadSetting.Revision;
                        this.SplitHorizDistance         = loadSetting.SplitHorizDistance;
                        this.SplitVerticDistance        = loadSetting.SplitVerticDistance;
                        this.WindowState                = loadSetting.WindowState;
                        this.PropGridConditionWidth     = loadSetting.PropGridConditionWidth;
                        // Every width property must be copied here. A property missing from this
                        // list is still saved, but stays at its default after Load.
                        this.ColumnWidthHelpLinkRef0    = loadSetting.ColumnWidthHelpLinkRef0;
                        this.ColumnWidthHelpLinkRef1    = loadSetting.ColumnWidthHelpLinkRef1;
                        this.ColumnWidthHelpLinkRef2    = loadSetting.ColumnWidthHelpLinkRef2;
                        this.ColumnWidthHelpLinkRef3    = loadSetting.ColumnWidthHelpLinkRef3;
                        this.ColumnWidthConditions0     = loadSetting.ColumnWidthConditions0;
                        this.ColumnWidthConditions1     = loadSetting.ColumnWidthConditions1;
                        this.ColumnWidthConditions2     = loadSetting.ColumnWidthConditions2;
                        this.ColumnWidthConditions3     = loadSetting.ColumnWidthConditions3;
                        this.ColumnWidthConditions4     = loadSetting.ColumnWidthConditions4;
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
                // Failures outside deserialization, for example an inaccessible file, only show a
                // message. Nothing is deleted in that case.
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
                XmlSerializer setting   = new XmlSerializer(typeof(HelpLinkRefsOrderAndConditionsFormSettings));
                // Overwrites the previous file completely.
                stream                  = new StreamWriter(HelpLinkRefsOrderAndConditionsFormSettings.GetSettingsFile(), false);

                // The revision is bumped before serializing, so the file holds the new value.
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

            // The file name is the temp path, "HRTD_", the user name and this window's suffix.
            return   path 
                        + "HRTD_"
                        + Environment.UserName 
                        + "_HelpLinkRefsOrderAndConditionsFormSettings.xml";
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
        /// Get or set the Position des Trennblocks des Splitters, 
        /// ist ein Abstand vom 2. Feld, nicht von der Breite der Form
        /// </summary>
        public int SplitVerticDistance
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

        /// <summary>
        /// Gets or sets the with of Propertyfield Style of HelpLink
        /// </summary>
        public int PropGridConditionWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Column 0 of grid HelpLinkRefs
        /// </summary>
        public int ColumnWidthHelpLinkRef0
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Column 1 of grid HelpLinkRefs
        /// </summary>
        public int ColumnWidthHelpLinkRef1
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Column 2 of grid HelpLinkRefs
        /// </summary>
        public int ColumnWidthHelpLinkRef2
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of Column 3 of grid HelpLinkRefs
        /// </summary>
        public int ColumnWidthHelpLinkRef3
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of column 0 of griid Conditions
        /// </summary>
        public int ColumnWidthConditions0
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of column 1 of griid Conditions
        /// </summary>
        public int ColumnWidthConditions1
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of column 2 of griid Conditions
        /// </summary>
        public int ColumnWidthConditions2
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of column 3 of griid Conditions
        /// </summary>
        public int ColumnWidthConditions3
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the with of column 4 of griid Conditions
        /// </summary>
        public int ColumnWidthConditions4
        {
            get;
            set;
        }
        #endregion
    }
}
