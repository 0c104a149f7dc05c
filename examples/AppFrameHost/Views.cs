/*
 * Two smart part views of the customer example. KundeDetailView lays out three caption and text
 * box rows. When it loads, it binds the boxes to the Kunde stored in its work item's state under
 * the edit binding item key. It rebinds every time that state entry changes. KundenInfoView shows
 * a count and one line per customer, read again each time ShowRows is called, and gives the title
 * its host displays.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace AppFrameHost
{
    /// <summary>
    /// The detail part of the customer edit form: number (read only), name and town of the row being edited
    /// (the edit work item's binding item).
    /// </summary>
    [SmartPart(Key)]
    public class KundeDetailView : UserControlBase
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundeDetail";

        /// <summary>
        /// The state key that OnLoad reads and that the StateChanged handler filters on; it must
        /// match the key under which the edit work item stores the row being edited.
        /// </summary>
        private const string BindingItemKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditBindingItem";

        /// <summary>
        /// Read only, so the number can be shown but not typed over; its binding keeps the default
        /// update mode.
        /// </summary>
        private readonly TextBox nummer = new TextBox { ReadOnly = true, Name = "nummer" };
        private readonly TextBox name = new TextBox { Name = "name" };
        private readonly TextBox ort = new TextBox { Name = "ort" };

        public KundeDetailView()
        {
            // The table has two columns: a 90 pixel caption column and a text column that takes
            // the rest. Each AddRow call adds one auto-sized row, and a fourth row follows them.
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Nummer:", this.nummer);
            AddRow(table, "Name:", this.name);
            AddRow(table, "Ort:", this.ort);

            // The rest of the height stays below the rows (Mono stretches the last auto-sized row).
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            this.Controls.Add(table);
            this.Size = new Size(360, 120);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // The current value is bound first and later changes are followed. A missing entry or
            // one that is not a Kunde gives null, which leaves the boxes unbound.
            State state = this.WorkItem.State;
            this.Bind(state[BindingItemKey] as Kunde);
            state.StateChanged += (sender, args) =>
            {
                // Changes to any other key in the same state are ignored.
                if (args.Key == BindingItemKey)
                {
                    this.Bind(args.NewValue as Kunde);
                }
            };
        }

        private void Bind(Kunde kunde)
        {
            // Old bindings must be cleared before new ones are added. WinForms refuses a second
            // binding to the same "Text" property of a control, and the box would otherwise stay
            // tied to the previous Kunde.
            foreach (TextBox box in new[] { this.nummer, this.name, this.ort })
            {
                box.DataBindings.Clear();
            }

            if (kunde != null)
            {
                this.nummer.DataBindings.Add("Text", kunde, "Nummer");
                // With OnPropertyChanged each keystroke is written into the Kunde, not only when
                // the box is validated.
                this.name.DataBindings.Add("Text", kunde, "Name", false, DataSourceUpdateMode.OnPropertyChanged);
                this.ort.DataBindings.Add("Text", kunde, "Ort", false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control box)
        {
            // Each call appends one auto-sized row and two controls. The table fills cells left to
            // right, so the label lands in column 0 and the box in column 1 of the new row.
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            box.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(box);
        }
    }

    /// <summary>
    /// The start page's panel of the customers: how many there are and their names.
    /// </summary>
    [SmartPart(Key)]
    public class KundenInfoView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundenInfo";

        private readonly Label text = new Label { AutoSize = true, Name = "text" };

        public KundenInfoView()
        {
            // GrowAndShrink lets the control shrink again when the text gets shorter, not only
            // grow.
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.text);
        }

        /// <inheritdoc />
        public event System.EventHandler RefreshSmartPartInfo;

        /// <summary>The panel's title.</summary>
        public ISmartPartInfo GetSmartPartInfo(System.Type smartPartInfoType)
        {
            // The same title is returned whatever info type is asked for.
            return new SmartPartInfo { Title = "Kunden" };
        }

        /// <summary>Shows the rows as they are now.</summary>
        public void ShowRows()
        {
            var rows = KundenListe.Read();
            // Example: two rows give "2 Kunden" followed by two lines of the form "Nummer  Name,
            // Ort", each separated by a newline.
            this.text.Text = rows.Count + " Kunden\n" + string.Join("\n", rows.Select(r => r.Nummer + "  " + r.Name + ", " + r.Ort));
        }
    }
}
