/*
 * Keeps the window and layout settings of a control explorer window and persists them as XML in a
 * per-user file in the temporary folder. The constructor supplies defaults, Load overwrites them
 * from the file when its Version matches CurrentVersion, and Save writes the whole object back
 * after bumping Revision. Load deletes a file that cannot be deserialized, and any other I/O error
 * surfaces as a message box rather than an exception.
 */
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
    /// XmlSerializer writes every public read/write property in Save, so a new setting must also be
    /// copied in Load to survive a round trip.
    /// </summary>
    [Serializable]
    public sealed class ControlExplorerSettings
    {
        #region Constructors

        /// <summary>
        /// XmlSerializer runs this constructor before applying elements, so a setting missing from
        /// the file keeps its default here.
        /// </summary>
        public ControlExplorerSettings()
        {
            Revision = 0;
            Location = new Point(0, 0);
            Size = new Size(800, 600);
            WindowState = FormWindowState.Normal;
            // A fresh instance carries CurrentVersion, so whatever it saves is accepted by the
            // next Load.
            Version = CurrentVersion;
            Pinned = false;
            FadeAwayChecked = true;
            FadeAwayValue = 5000;
            FilterVisible = false;
            OnlyVisibleControlsChecked = false;
            RefreshIntervallChecked = false;
            RefreshIntervallValue = 1;
            TrackFocusChecked = false;
            SplitterDistanceView = 377;
            SplitterDistanceFilter = 187;
            PropertyGridControlWidth = 120;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Load ignores files whose Version differs, so raising this value makes every older file
        /// fall back to defaults.
        /// </summary>
        private const int CurrentVersion = 1;

        public Size Size { get; set; }

        public Point Location { get; set; }

        public int Revision { get; set; }

        public int Version { get; set; }

        public FormWindowState WindowState { get; set; }

        public bool Pinned { get; set; }

        public bool FadeAwayChecked { get; set; }

        public bool RefreshIntervallChecked { get; set; }

        public bool TrackFocusChecked { get; set; }

        public bool OnlyVisibleControlsChecked { get; set; }

        public int FadeAwayValue { get; set; }

        public int RefreshIntervallValue { get; set; }

        public bool FilterVisible { get; set; }

        public int SplitterDistanceView { get; set; }

        public int SplitterDistanceFilter { get; set; }

        public int PropertyGridControlWidth { get; set; }


        #endregion

        #region Methods

        /// <summary>
        /// Deserializes into a separate instance and copies its values onto this one, so a missing
        /// file leaves every current value unchanged.
        /// </summary>
        public void Load()
        {
            FileStream fsRead = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof (ControlExplorerSettings));

                FileInfo configurationFile = new FileInfo(GetSettingsFile());
                if (configurationFile.Exists)
                {
                    fsRead = configurationFile.OpenRead();
                    try
                    {
                        ControlExplorerSettings settingsXml =
                            (ControlExplorerSettings)serializer.Deserialize(fsRead);
                        // A file with Version 0 is skipped rather than deleted; its values are
                        // lost only when the next Save overwrites it.
                        if (settingsXml.Version == CurrentVersion)
                        {
                            Version = settingsXml.Version;
                            Size = settingsXml.Size;
                            Location = settingsXml.Location;
                            Revision = settingsXml.Revision;
                            WindowState = settingsXml.WindowState;
                            Pinned = settingsXml.Pinned;
                            FadeAwayChecked = settingsXml.FadeAwayChecked;
                            FadeAwayValue = settingsXml.FadeAwayValue;
                            FilterVisible = settingsXml.FilterVisible;
                            OnlyVisibleControlsChecked = settingsXml.OnlyVisibleControlsChecked;
                            RefreshIntervallChecked = settingsXml.RefreshIntervallChecked;
                            RefreshIntervallValue = settingsXml.RefreshIntervallValue;
                            TrackFocusChecked = settingsXml.TrackFocusChecked;
                            SplitterDistanceView = settingsXml.SplitterDistanceView;
                            SplitterDistanceFilter = settingsXml.SplitterDistanceFilter;
                            PropertyGridControlWidth = settingsXml.PropertyGridControlWidth;
                        }
                    }
                    catch
                    {
                        // An unreadable file is deleted so later loads start from defaults; the
                        // stream is closed first, since an open file cannot be deleted.
                        fsRead.Close();
                        // Cleared so the finally block does not close the stream a second time.
                        fsRead = null;
                        configurationFile.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports failures from creating the serializer, opening the file, or the Delete
                // in the inner catch.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (fsRead != null)
                    fsRead.Close();
            }
        }

        /// <summary>
        /// Revision counts saves: an object holding Revision 3 writes 4 to the file and keeps 4 in
        /// memory.
        /// </summary>
        public void Save()
        {
            StreamWriter sw = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof (ControlExplorerSettings));
                // Passing false truncates any existing file instead of appending, so each save
                // fully replaces the previous XML.
                sw = new StreamWriter(GetSettingsFile(), false);
                Revision = Revision + 1;
                serializer.Serialize(sw, this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Path.GetTempPath ends with a directory separator, so plain concatenation yields a valid
        /// path, one file per user name.
        /// </summary>
        public static string GetSettingsFile()
        {
            return Path.GetTempPath() + "ControlExplorerSettings_" +
                   Environment.UserName + ".xml";
        }

        #endregion
    }
}
