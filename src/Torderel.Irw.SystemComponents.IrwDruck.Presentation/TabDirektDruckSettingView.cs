/*
 * Builds a modal print dialog in code and ties it to the work item's state. OnLoad fills the
 * controls from three state entries: the settings object (created and stored if absent), the
 * printer list, and a flag set of offered exports. It also presets the button key to Cancel. Every
 * button, including the export button, ends in Choose. Choose writes the controls back into that
 * same settings object, stores the chosen job under the button key and closes the hosting form. A
 * caller therefore reads both keys after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    /// <summary>
    /// The dialog of a grid's direct print (TabDirektDruckWorkItem), shown modally in its SDI workspace: the printer,
    /// the number of copies and the orientation of the settings in the work item's state
    /// (TabellenDirektDruckSettings, the printers of PrinterList), and the output: the preview (from which the list is
    /// printed), printing, or one of the exports the work item offers (TabDirektDruckExportTypes). The button pressed
    /// goes back in the state (TabellenDirektDruckSettingsButton): its job, or Cancel when the dialog closes otherwise.
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckSettingSmartPart")]
    public class TabDirektDruckSettingView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>
        /// The settings key holds the object that OnLoad creates if missing and Choose changes in
        /// place. The button key holds either a DialogResult (Cancel) or a JobTypes value, so
        /// readers must check which type they got.
        /// </summary>
        private const string SettingsKey = "TabellenDirektDruckSettings";
        private const string ButtonKey = "TabellenDirektDruckSettingsButton";

        /// <summary>The exports the work item may offer, with the job each runs.</summary>
        private static readonly KeyValuePair<EnumTabDirektDruckExportType, KeyValuePair<string, JobTypes>>[] s_Exports =
        {
            Export(EnumTabDirektDruckExportType.PdfDatei, "PDF-Datei", JobTypes.Export_PDF),
            Export(EnumTabDirektDruckExportType.ExcelTabelle, "Excel-Tabelle", JobTypes.Export_XLS),
            Export(EnumTabDirektDruckExportType.WordTabelle, "Word-Tabelle", JobTypes.Export_DOC),
            Export(EnumTabDirektDruckExportType.TextDatei, "Textdatei", JobTypes.Export_TXT),
            Export(EnumTabDirektDruckExportType.PdfEmail, "PDF per E-Mail", JobTypes.PassTo_EMail)
        };

        /// <summary>
        /// Answers GetSmartPartInfo with the plain and the window info added in the constructor;
        /// the window info makes the workspace show the view as a fixed-size modal window centred
        /// on its parent.
        /// </summary>
        private readonly SmartPartInfoProvider infoProvider = new SmartPartInfoProvider();
        private readonly ComboBox printers = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
        /// <summary>
        /// OnLoad clamps the stored copy count into 1 to 99, because NumericUpDown throws when
        /// Value is set outside Minimum and Maximum.
        /// </summary>
        private readonly NumericUpDown copies = new NumericUpDown { Minimum = 1, Maximum = 99, Width = 60 };
        private readonly CheckBox landscape = new CheckBox { Text = "Querformat", AutoSize = true };
        private readonly ComboBox exports = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly Button exportButton = new Button { Text = "Exportieren", AutoSize = true };
        /// <summary>
        /// Kept in the same order as the combo's items, so Choose maps a combo index straight to
        /// its Printer.
        /// </summary>
        private List<Printer> printerList = new List<Printer>();

        public TabDirektDruckSettingView()
        {
            this.Size = new Size(460, 170);
            var windowInfo = new WindowSmartPartInfo { Title = "Liste drucken", Modal = true, MaximizeBox = false, MinimizeBox = false, ShowIcon = false, StartPosition = FormStartPosition.CenterParent };
            this.infoProvider.Items.Add(new SmartPartInfo { Title = "Liste drucken" });
            this.infoProvider.Items.Add(windowInfo);

            // A two-column table fills row by row: label and control pairs, then an empty label
            // that pushes the checkbox into the second column, then the export combo next to its
            // button.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Drucker", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(this.printers);
            layout.Controls.Add(new Label { Text = "Exemplare", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(this.copies);
            layout.Controls.Add(new Label());
            layout.Controls.Add(this.landscape);
            layout.Controls.Add(this.exports);
            layout.Controls.Add(this.exportButton);
            // With RightToLeft flow the first button added is the rightmost, so from left to right
            // the buttons read Seitenansicht, Drucken, Abbrechen.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // A null job makes Choose skip the settings and only close the form, so the button key
            // keeps the Cancel set in OnLoad.
            buttons.Controls.Add(this.Button("Abbrechen", null));
            buttons.Controls.Add(this.Button("Drucken", JobTypes.Print));
            buttons.Controls.Add(this.Button("Seitenansicht", JobTypes.PrintOrPreview));
            this.Controls.Add(layout);
            this.Controls.Add(buttons);
            // Items are KeyValuePair<string, JobTypes>, so the cast yields the export's job.
            // OnLoad selects an item whenever there is one, and disables the button when there is
            // none.
            this.exportButton.Click += (sender, e) => this.Choose(((KeyValuePair<string, JobTypes>)this.exports.SelectedItem).Value);
            this.exports.DisplayMember = "Key";
        }

        /// <summary>Not raised: the dialog's title and window do not change.</summary>
        public event EventHandler RefreshSmartPartInfo
        {
            // Handlers are dropped, so subscribing has no effect.
            add { }
            remove { }
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>Shows the settings and offers the exports; until a button is pressed the dialog counts as cancelled.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Storing the possibly new object back means Choose always finds a settings object
            // under the same key.
            var settings = (TabellenDirektDruckSettings)this.WorkItem.State[SettingsKey] ?? new TabellenDirektDruckSettings(true);
            this.WorkItem.State[SettingsKey] = settings;
            // Any way of closing the dialog that does not pass a job leaves this value in place.
            this.WorkItem.State[ButtonKey] = DialogResult.Cancel;
            // A missing or differently typed entry gives an empty list. Copying into a List gives
            // FindIndex and indexing.
            this.printerList = (this.WorkItem.State["PrinterList"] as IList<Printer> ?? new List<Printer>()).ToList();
            this.printers.Items.AddRange(this.printerList.Select(p => (object)p.DisplayName).ToArray());
            // FindIndex gives -1 for an unknown printer name, and Max then falls back to the first
            // printer. For example, a match at 2 gives 2, no match gives 0, and an empty list
            // gives -1, which means no selection.
            this.printers.SelectedIndex = Math.Max(this.printerList.FindIndex(p => p.SettingName == settings.PrinterName), this.printerList.Count > 0 ? 0 : -1);
            // For example, a stored 0 becomes 1 and a stored 150 becomes 99.
            this.copies.Value = Math.Max(1, Math.Min(99, settings.Exemplare));
            this.landscape.Checked = settings.PaperFormatQuer;
            // A missing entry counts as None, so no export is listed.
            var offered = (EnumTabDirektDruckExportType)(this.WorkItem.State["TabDirektDruckExportTypes"] ?? EnumTabDirektDruckExportType.None);
            // Keeps each export whose flag bits are all set, in array order. For example,
            // PdfDatei|TextDatei lists just those two.
            foreach (var export in s_Exports.Where(x => (offered & x.Key) == x.Key))
            {
                this.exports.Items.Add(export.Value);
            }

            // Preselects the last export job used; if that job is not listed, Max picks the first
            // item.
            int chosen = this.exports.Items.Cast<KeyValuePair<string, JobTypes>>().ToList().FindIndex(x => x.Value == settings.ExportJobType);
            this.exports.SelectedIndex = this.exports.Items.Count == 0 ? -1 : Math.Max(0, chosen);
            this.exports.Enabled = this.exportButton.Enabled = this.exports.Items.Count > 0;
        }

        /// <summary>Takes the settings, hands back the job (or Cancel) and closes the dialog.</summary>
        private void Choose(JobTypes? job)
        {
            if (job.HasValue)
            {
                // This is the same instance that OnLoad stored, so changing it updates the work
                // item's state directly.
                var settings = (TabellenDirektDruckSettings)this.WorkItem.State[SettingsKey];
                // With no printer selected, the previously stored printer name is kept.
                if (this.printers.SelectedIndex >= 0)
                {
                    settings.PrinterName = this.printerList[this.printers.SelectedIndex].SettingName;
                }

                settings.Exemplare = (int)this.copies.Value;
                settings.PaperFormatQuer = this.landscape.Checked;
                // Print and preview leave the remembered export job alone, so the next dialog
                // still preselects the last export.
                if (job.Value != JobTypes.Print && job.Value != JobTypes.PrintOrPreview)
                {
                    settings.ExportJobType = job.Value;
                }

                this.WorkItem.State[ButtonKey] = job.Value;
            }

            // Closing the hosting form ends the modal dialog. Without a form, the state is still
            // updated but nothing closes.
            Form form = this.FindForm();
            if (form != null)
            {
                form.Close();
            }
        }

        private Button Button(string text, JobTypes? job)
        {
            var button = new Button { Text = text, AutoSize = true };
            // Each lambda captures its own job, so one Choose method serves every button.
            button.Click += (sender, e) => this.Choose(job);
            return button;
        }

        private static KeyValuePair<EnumTabDirektDruckExportType, KeyValuePair<string, JobTypes>> Export(EnumTabDirektDruckExportType type, string text, JobTypes job)
        {
            return new KeyValuePair<EnumTabDirektDruckExportType, KeyValuePair<string, JobTypes>>(type, new KeyValuePair<string, JobTypes>(text, job));
        }
    }
}
