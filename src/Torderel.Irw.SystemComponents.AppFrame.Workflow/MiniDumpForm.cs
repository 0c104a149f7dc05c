using System;
using System.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Kernel.Exceptions;
using Torderel.Irw.SystemComponents.AppFrame.Workflow.Properties;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Auswahl des MiniDumpTypes und Erstellung MiniDump
    /// </summary>
    public partial class MiniDumpForm : Form
    {
        #region Fields (4)

        /// <summary>
        /// Set once in the constructor. It ends with a backslash so the file name can be appended
        /// without a separator.
        /// </summary>
        private readonly string dumpFolder = string.Empty;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MiniDumpForm()
        {
            // Formularfelder und -eigenschaften einrichten
            this.InitializeComponent();

            // Dialogelemente initialisieren
            this.Init();

            // Log-Verzeichis für DumpFile aus IRWProgramm-Informationen erstellen (Programmierstandard).
            this.dumpFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\TORDEREL\LOG\IRW12100\";
        }

        #endregion Constructors

        #region Methods (6)

        // Private Methods (6)

        /// <summary>
        /// Dialogfelder mit Werten füllen.
        /// </summary>
        private void Init()
        {
            // Every enum value becomes a combo item as the boxed enum itself. That way the
            // SelectedItem assignment below matches by value.
            Array enums = Enum.GetValues(typeof (MiniDumpTypes));
            foreach (MiniDumpTypes type in enums)
            {
                this.comboBoxType.Items.Add(type);
            }
            // If the configured type is not among the items, nothing is selected and Text stays
            // empty.
            this.comboBoxType.SelectedItem = MiniDump.GetConfiguredMiniDumpType();
        }

        /// <summary>
        /// Cancel-Button geklickt
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">EventArgs</param>
        private void ButtonCancelClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK-Button geklickt
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">EventArgs</param>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            // With DropDownList style, Text is the selected enum's ToString(), which
            // GetMiniDumpTypeFromString maps back. No selection gives an empty Text, which maps to
            // None.
            this.CreateMiniDump(GetMiniDumpTypeFromString(this.comboBoxType.Text));
            this.Close();
        }

        /// <summary>
        /// Liefer MiniDumTyp anhand von dessen Bezeichnung vom Typ String zurück.
        /// </summary>
        /// <param name="miniDumpTypeAsString">Bezeichnung des MiniDumeTyps als String</param>
        /// <returns>Gefundener MiniDumpTyp</returns>
        private static MiniDumpTypes GetMiniDumpTypeFromString(string miniDumpTypeAsString)
        {
            if (!string.IsNullOrEmpty(miniDumpTypeAsString))
            {
                Array enums = Enum.GetValues(typeof (MiniDumpTypes));
                foreach (MiniDumpTypes type in enums)
                {
                    if (type.ToString() == miniDumpTypeAsString)
                    {
                        return type;
                    }
                }
            }
            // Empty or unknown names fall back to None rather than throwing.
            return MiniDumpTypes.None;
        }

        /// <summary>
        /// Dateinamen generieren und MiniDump erstellen
        /// </summary>
        /// <param name="miniDumpType">der anzufertigende MiniDumpTyp</param>
        private void CreateMiniDump(MiniDumpTypes miniDumpType)
        {
            // Dateinamen im gewünschte Format generiert; HHmmss ohne eigenen Seperatoren sonst Leerzeichen eingefügt!
            var miniDumpFile = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}{1}_Dump_{2}_{3:HHmmss}.dmp", this.dumpFolder, ApplicationInstance.Profile, DateTimeHelper.ConvertDateTimeToJJJJMMTT(DateTime.Now), DateTime.Now);

            // The cursor is restored in finally, so an exception from CreateDump or the message
            // box does not leave the wait cursor showing.
            Cursor holdCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Passing no exception writes a dump of the current state without exception
                // context. A false return shows the error box instead.
                if (MiniDump.CreateDump(miniDumpFile, (Exception) null, miniDumpType))
                {
                    var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resource.CreateDumpFileSucceededFormat, miniDumpFile);
                    // Only Yes copies the path. No and Cancel both just close the dialog.
                    DialogResult result = MessageBox.Show(message, Resource.CreateDumpFile, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.Yes)
                    {
                        Clipboard.Clear();
                        Clipboard.SetText(miniDumpFile);
                    }
                }
                else
                {
                    MessageBox.Show(Resource.ErrorCreatingDumpFile, Resource.CreateDumpFile, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            finally
            {
                Cursor.Current = holdCursor;
            }
        }

        #endregion Methods
    }
}
