/*
 * Shows a drop-down of accounting areas inside a panel, built from a quote-and-semicolon delimited
 * Range string, and keeps the chosen area number in Value. Range, Value and AktiverBereichAnzeigen
 * are assigned first. EndInit then creates the ExtendedGridComboBox, skins it and fills it through
 * SetzeDataSource, which builds the list at most once and only while the panel is visible. A
 * user's choice flows from combo_SelectedValueChanged into Value, which raises ValueChanged, while
 * an outside assignment to Value moves the combo's selection. The work item from OwnerWorkItem
 * supplies the skinning and main-context services, and CheckeBereich compares the choice with the
 * main context's area.
 */
using System;
using System.ComponentModel;
using System.Data;

using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Selection.Presentation
{
    /// <summary>
    /// Combobox für die Auswahl des Abrechnungsbereiches.
    /// </summary>
    public class BereichsCombo : Panel, IUIElement, ISupportInitialize, IExtendedDflContext
    {
        private bool m_Initializing = false;
        /// <summary>
        /// Created only in ErstelleControl, so it is null until EndInit runs; members reached
        /// outside that path check it for null first.
        /// </summary>
        private ExtendedGridComboBox combo;
        private object m_vorhandeneBereiche = null;
        /// <summary>
        /// Area of the main context as text, reread on each CheckeBereich call and compared with
        /// the number of the selected row.
        /// </summary>
        private string eingestellterBereich = null;
        /// <summary>
        /// Becomes true only once ApplySkin actually reached a skinning manager, so ErstelleControl
        /// and OwnerWorkItem can each try to skin the combo without doing it twice.
        /// </summary>
        private bool SkinApplied = false;
        private Torderel.Framework.PresentationModel.Skinning.ISkinningManager m_SkinningManager;
        private IMainContextManager mainContextManagerFld = null;
        /// <summary>
        /// Set through OwnerWorkItem; while it is null no services are fetched, so skinning and the
        /// area check are skipped.
        /// </summary>
        private UIWorkItem WorkItem;

        /// <summary>
        /// Der Konstruktor des BereichsCombo beim Aufruf in Code.
        /// </summary>
        public BereichsCombo()
            : base()
        {
            // AutoSize lets the panel follow the combo, whose width SetzeDataSource sets from the
            // longest area name.
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.AutoSize = true;
        }

        #region ISupportInitialize Member

        /// <summary>
        /// Methode, die zu Beginn der Initialisierung aufgerufen wird
        /// </summary>
        public void BeginInit()
        {
            m_Initializing = true;
        }

        /// <summary>
        /// Methode die am Ende der Initialisierung aufgerufen wird
        /// </summary>
        public void EndInit()
        {
            // The combo is built here rather than in the constructor, so the values assigned
            // between BeginInit and EndInit, such as Range, Value and AktiverBereichAnzeigen, are
            // already in place when the list is filled and the first row is selected.
            m_Initializing = false;
            ErstelleControl();
        }
        #endregion

        /// <summary>
        /// Eigenschaft, die die Liste der vorhandenen Bereiche angibt.
        /// </summary>
        public object VorhandeneBereiche
        {
            get
            {
                return m_vorhandeneBereiche;
            }
            set
            {
                m_vorhandeneBereiche = value;
            }
        }

        /// <summary>
        /// Starts as the integer -1; comparisons use its text, so it matches the "-1" value of the
        /// "Aktiver Bereich" row, and the Value setter only ever replaces it with strings.
        /// </summary>
        private object m_Value = -1;
        private object m_Default;
        /// <summary>
        /// Raw text of the area list, parsed into rows by SetzeDataSource and searched as plain
        /// text by SetzeDataSource and the Value setter.
        /// </summary>
        private object m_Range;
        /// <summary>
        /// When true, SetzeDataSource puts an "Aktiver Bereich" row with value "-1" first, and that
        /// row becomes the fallback selection for values not found in Range.
        /// </summary>
        private bool m_AktiverBereich = true;
        private bool m_ZeigeAbweichungen;

        /// <summary>
        /// The manager is looked up lazily from the work item's services and cached; before
        /// OwnerWorkItem is set this returns null.
        /// </summary>
        private ISkinningManager SkinningManager
        {
            get
            {
                if (m_SkinningManager == null && WorkItem != null)
                {
                    this.m_SkinningManager = WorkItem.Services.Get<ISkinningManager>();
                }
                return m_SkinningManager;
            }
        }

        private void ApplySkin(Control ctrl)
        {
            // SkinApplied stays false when no manager is available yet, so a later OwnerWorkItem
            // assignment can still skin the combo.
            if (ctrl != null && SkinningManager != null)
            {
                this.SkinningManager.ApplySkin(ctrl);
                this.SkinApplied = true;
            }
        }

        private void ErstelleControl()
        {
            combo = new ExtendedGridComboBox();
            combo.Location = new System.Drawing.Point(0, 0);   // define default location

            combo.Name = "cboBereiche";
           
            combo.AutoSize = true;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            // CreateControl makes the combo create its handle before it is skinned and bound to
            // data.
            combo.CreateControl();
            if (!SkinApplied)
            {
                ApplySkin(combo);
            }
            this.Controls.Add(combo);
            // Does nothing here when the panel is hidden or Range is unset; the Visible setter
            // calls it again later.
            SetzeDataSource();
            // CheckeBereich needs the work item's services, so without one the deviation check
            // waits for OwnerWorkItem.
            if (WorkItem != null)
            {
                CheckeBereich();
            }
        }    

        private void SetzeDataSource()
        {
            // Because DataSource must still be null, the list is built at most once; changing
            // Range afterwards does not rebuild it.
            if (m_Range != null && this.Visible == true && this.combo != null && this.combo.DataSource == null)
            {
                // The label is never added to the panel; it only measures the longest area name,
                // and its width plus 20 becomes the combo width.
                Label l = new Label();
                l.AutoSize = true;
                // Starting at -1 makes the first accepted name, even one left empty after quote
                // stripping, the first candidate for the widest text.
                int max = -1;
                DataTable dt = new DataTable();
                dt.Locale = CultureInfo.CurrentCulture;
                dt.Namespace = "Bereiche";
                dt.Columns.Add("Bezeichnung", Type.GetType("System.String"));
                dt.Columns.Add("Rechnungslegungszweck", Type.GetType("System.String"));
                if (m_AktiverBereich == true)
                {
                    dt.Rows.Add(new object[2] { "Aktiver Bereich", "-1" });
                }

                // Entries are separated by a comma together with the quotes around it, so each
                // such pair is turned into '~' first; a Range text of "A;x;10","B;y;20" splits
                // into A;x;10 and B;y;20 with one stray quote left at each outer end, which the
                // steps below remove.
                char[] trenner = new char[1] { '~' };
                string range = m_Range.ToString();
                string newRange = range.Replace("\",\"", "~");
                string[] differenz = newRange.Split(trenner);

                foreach (string bereich in differenz)
                {
                    if (!string.IsNullOrEmpty(bereich))
                    {
                        char[] tr = new char[1] { ';' };
                        String[] vorname = bereich.Split(tr);
                        // Only entries whose first three ';' parts are all non-empty become rows;
                        // the middle part is checked but neither shown nor stored.
                        if (!string.IsNullOrEmpty(vorname[0]) && !string.IsNullOrEmpty(vorname[1]) && !string.IsNullOrEmpty(vorname[2]))
                        {
                            string bereichsName1 = vorname[0];
                            // Removes the quote left at the start of the first entry's name.
                            if (bereichsName1.IndexOf(@"""") == 0)
                            {
                                bereichsName1 = bereichsName1.Substring(1);
                            }
                            // Commas are removed from the number, and a quote left at its end by
                            // the last entry is cut off, so B;y;20 with its trailing quote yields
                            // the row value 20.
                            string bereichsnummer = vorname[2].Replace(",", "");
                            if (bereichsnummer.IndexOf(@"""") == bereichsnummer.Length - 1)
                            {
                                bereichsnummer = bereichsnummer.Substring(0, bereichsnummer.Length - 1);
                            }
                            dt.Rows.Add(new object[2] { bereichsName1, bereichsnummer });

                            // Keeps the longest name in the measuring label.
                            if (bereichsName1.Length > max)
                            {
                                max = bereichsName1.Length;
                                l.Text = bereichsName1;
                            }
                        }

                    }
                }

                // The table is bound through a DataSet; DisplayMember and ValueMember name its two
                // columns, so SelectedValue is the area number as a string.
                DataSet ds = new DataSet();
                ds.Locale = CultureInfo.CurrentCulture;
                ds.Tables.Add(dt);
                combo.DataSource = ds;

                combo.DisplayMember = "Bezeichnung";
                combo.ValueMember = "Rechnungslegungszweck";
                combo.Width = l.Width + 20;
                combo.InputPrompt = "";
                // The handler is attached after binding, so binding itself does not reach Value;
                // the selections made below do, but the "-1" default then matches m_Value's text
                // and raises no ValueChanged.
                combo.SelectedValueChanged += new EventHandler(combo_SelectedValueChanged);

                if (m_Value != null)
                {
                    // The current value is looked up as plain text anywhere in the raw Range
                    // string, so "1", for instance, is also found inside "10".
                    int index = m_Range.ToString().IndexOf(m_Value.ToString());
                    if (index == -1)
                    {
                        var rows = combo.DropDownControl.GetRows();
                        // A value missing from Range falls back to the "Aktiver Bereich" row, but
                        // only when that row is shown; otherwise the combo keeps its current
                        // selection.
                        if (rows != null && rows.Count > 0 && m_AktiverBereich)
                        {
                            combo.SelectedValue = "-1";
                        }
                    }
                    else
                    {
                        // If setting the selection throws, the exception is swallowed and the
                        // combo keeps whatever it had selected.
                        try
                        {
                            combo.SelectedValue = m_Value.ToString();
                        }
                        catch (Exception)
                        {
                            //PATRIX-B-45668 Entgegen unserer Erwartung konnte der Wert des Combo nicht gesetzt werden, Index ist außerhalb der Grenzen des Arrays
                        }
                    }
                }
                else if (m_AktiverBereich == true)
                {
                    combo.SelectedValue = "-1";
                }

                if (combo.DropDownControl != null)
                {
                    // Hides the number column in the drop-down grid so only names are listed,
                    // while the column still serves as ValueMember.
                    GridColumn col = combo.DropDownControl.GetColumn(0, "Rechnungslegungszweck");
                    if (col != null)
                        col.Visible = false;
                }
            }
        }

        private void CheckeBereich()
        {
            // The main context is read on every call, so a change of its area is picked up at the
            // next selection.
            mainContextManagerFld = this.WorkItem.Services.Get<IMainContextManager>();
            this.eingestellterBereich = mainContextManagerFld.MainContext.Rechnungslegungszweck.ToString();

            if (combo != null && combo.SelectedItem != null)
            {
                string rlz = ((DataRowView)combo.SelectedItem).Row["Rechnungslegungszweck"].ToString();

                // With ZeigeAbweichungen false the background is left as it is; otherwise a
                // highlight colour marks a selection whose number differs from the main context's
                // area and white marks a match, so the "-1" row is highlighted unless that area's
                // text is also "-1".
                if (this.m_ZeigeAbweichungen)
                {
                    if (rlz != this.eingestellterBereich)
                    {
                        this.combo.BackColor = Color.FromArgb(253, 205, 129);
                    }
                    else
                    {
                        this.combo.BackColor = Color.White;
                    }
                }
            }
        }

        private void combo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.combo.SelectedItem != null)
            {
                // The area number is read from the bound row and passed to the Value setter, which
                // raises ValueChanged only when the text differs from the stored one.
                string rlz = ((DataRowView)combo.SelectedItem).Row["Rechnungslegungszweck"].ToString();
                Value = rlz;
                if (WorkItem != null)
                {
                    CheckeBereich();
                }
            }
        }

        #region IControlExtension Member

        /// <summary>
        /// Eigenschaft, die angibt, ob das Steuerelement sichtbar ist.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Being declared with new, this runs only when the property is set through a
                // BereichsCombo reference; it fills a list that EndInit skipped because the panel
                // was hidden.
                base.Visible = value;
                SetzeDataSource();
            }
        }

        /// <summary>
        /// Eigentschaft, die angibt, ob das Steuerelement aktiv ist.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }        

        /// <summary>
        /// Ereignis, das ausgelöst wird, wenn der Wert des Steuerelements geändert wird.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Eigenschaft, die den Wert des Steuerelements angibt.
        /// </summary>
        public object Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                // Only non-null strings are accepted; other types are ignored, as is any
                // assignment after Dispose has set m_Value to null.
                if (value != null && value is string)
                {
                    if (m_Value != null)
                    {
                        // Values are compared as text, so the initial integer -1 and the string
                        // "-1" count as equal and raise nothing.
                        if (m_Value.ToString() != value.ToString())
                        {
                            m_Value = value;
                            // ValueChanged is raised before the combo is moved; moving it calls
                            // combo_SelectedValueChanged, which passes the same text back into
                            // this setter, where the text comparison stops it.
                            if (this.ValueChanged != null)
                            {
                                this.ValueChanged(this, EventArgs.Empty);
                            }
                            // Before EndInit, or while Range is unset, only m_Value changes;
                            // SetzeDataSource selects it when the list is built.
                            if (m_Range != null)
                            {
                                int index = m_Range.ToString().IndexOf(m_Value.ToString());
                                if (index == -1)
                                {
                                    // Same fallback as in SetzeDataSource: a value not found in
                                    // the Range text selects the "-1" row when that row is shown.
                                    var rows = combo != null ? combo.DropDownControl.GetRows() : null;
                                    if (rows != null && rows.Count > 0 && m_AktiverBereich)
                                    {
                                        combo.SelectedValue = "-1";
                                    }
                                }
                                else if (combo != null)
                                {
                                    combo.SelectedValue = m_Value.ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Eigenschaft, die den Default-Wert des Steuerelements angibt.
        /// </summary>
        public object Default
        {
            get
            {
                return m_Default.ToString();
            }
            set
            {
                if (value != null && value is string)
                {
                    m_Default = value.ToString();
                }
            }
        }

        /// <summary>
        /// Eigenschaft, die die Liste der möglichen Bereiche der Combobox angibt. Die Einträge
        /// bestehen aus durch ';' getrennten Teilen mit der Bezeichnung an erster und der
        /// Bereichsnummer an dritter Stelle.
        /// </summary>
        public object Range
        {
            get
            {
                // Only strings are taken; since the list is built once, a new Range matters only
                // if it arrives before SetzeDataSource fills the combo.
                return m_Range.ToString();
            }
            set
            {
                if (value != null && value is string)
                {
                    m_Range = value.ToString();
                }
            }
        }

        /// <summary>
        /// Wert, der angibt, ob der Aktive Bereich mit angezeigt werden soll.
        /// </summary>
        public object AktiverBereichAnzeigen
        {
            get
            {
                return m_AktiverBereich.ToString();
            }
            set
            {
                if (value != null)
                {
                    if (value is string || value is bool)
                    {
                        // Convert.ToBoolean accepts a bool or the strings "True" and "False" in
                        // any letter case; the flag is read when the list is built and when a
                        // value is missing from Range.
                        m_AktiverBereich = Convert.ToBoolean(value);
                    }
                }
            }
        }

        /// <summary>
        /// Eigenschaft, die bestimmt, ob Abweichungen zum eingestellten Bereich gezeigt werden sollen
        /// oder nicht.
        /// </summary>
        public object ZeigeAbweichungen
        {
            get
            {
                return this.m_ZeigeAbweichungen.ToString();
            }
            set
            {
                if (value != null)
                {
                    if (value is string || value is bool)
                    {
                        // Read by CheckeBereich, so a change shows at the next selection or
                        // OwnerWorkItem assignment.
                        this.m_ZeigeAbweichungen = Convert.ToBoolean(value);
                    }
                }
            }
        }

        private object minValue;

        /// <summary>
        /// Die minimal zulässige DEValue.
        /// </summary>
        public object MinValue
        {
            get
            {
                return this.minValue;
            }
            set
            {
                this.minValue = value;
            }
        }

        private object maxValue;

        /// <summary>
        /// Die maximal zulässige DEValue.
        /// </summary>
        public object MaxValue
        {
            get
            {
                return this.maxValue;
            }
            set
            {
                this.maxValue = value;
            }
        }

        private long deid;

        /// <summary>
        /// DEID des Steuerelements.
        /// </summary>
        public long DEID
        {
            get
            {
                return this.deid;
            }
            set
            {
                this.deid = value;
            }
        }

        #endregion

        #region IExtendedControl Member

        /// <summary>
        /// Eigenschaft, die das WorkItem angibt, in dem das Steuerelement erzeugt wurde.
        /// </summary>
        public UIWorkItem OwnerWorkItem
        {
            get
            {
                return WorkItem;
            }
            set
            {
                // The work item can arrive before or after EndInit; if the combo already exists,
                // the skin and the area check that ErstelleControl skipped are done here.
                WorkItem = value;

                if (WorkItem != null)
                {
                    if (!SkinApplied)
                    {
                        if (combo != null)
                        {
                            ApplySkin(combo);
                        }
                    }
                    if (combo != null)
                    {
                        CheckeBereich();
                    }
                }
            }
        }

        /// <summary>
        /// Dispose-Methode
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Runs the same way whether disposing is true or false; the skins are released while
            // the manager is still known, and it is dropped further down.
            if (m_SkinningManager != null)
            {
                m_SkinningManager.ReleaseSkin(this);
                m_SkinningManager.ReleaseSkin((object)combo);
            }
            WorkItem = null;
            
            if (combo != null)
            {
                // A new delegate for the same method and instance compares equal, so this removes
                // the handler attached in SetzeDataSource.
                combo.SelectedValueChanged -= new EventHandler(combo_SelectedValueChanged);
                combo.Dispose();
                combo = null;
            }
            if (m_Default != null)
            {
                m_Default = null;
            }
            if (m_Range != null)
            {
                m_Range = null;
            }
            if (m_SkinningManager != null)
            {
                m_SkinningManager = null;
            }
            // With m_Value null, later Value assignments are ignored by the setter's null check.
            if (m_Value != null)
            {
                this.m_Value = null;
            }
            if (m_vorhandeneBereiche != null)
            {
                m_vorhandeneBereiche = null;
            }
            if (maxValue != null)
            {
                this.maxValue = null;
            }
            if (minValue != null)
            {
                this.minValue = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BereichsCombo
            // 
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ResumeLayout(false);

        }
        #endregion

        #region IExtendedControl Member

        System.Drawing.Size IUIElement.Size
        {
            get
            {
                // Explicit IUIElement member that maps straight to the control's Size.
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        #endregion
    }


}
