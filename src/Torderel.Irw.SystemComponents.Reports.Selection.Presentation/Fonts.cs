/*
 * A panel for choosing a font family and a font size, whose child controls are created only in
 * EndInit. FontSizeInPercent, MinFontSize and MaxFontSize are read there, so they shape the
 * controls only if set before EndInit. The family list comes from the installed fonts; its
 * selection flows through gridSchriften_SelectedValueChanged into FontRC, which raises
 * FontRCChanged. The size appears either as a numeric up-down in percent mode or as a combo of
 * standard point sizes, and either control writes into FontSizeRC, which raises FontSizeRCChanged.
 * Default values act only while the matching RC value is null, and the IUIElement members hold a
 * string value and raise ValueChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Drawing.Text;
using System.Drawing;

using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.Windows.Controls;

using Torderel.Irw.SystemComponents.Reports.Interface;


namespace Torderel.Irw.SystemComponents.Reports.Selection.Presentation
{
    /// <summary>
    /// UI-Element Fonts
    /// </summary>
    public class Fonts : Panel, IUIElement, System.ComponentModel.ISupportInitialize, IExtendedDflContext
    {
        #region Fields

        /// <summary>
        /// Gibt an, ob die Initialisierung gerade läuft
        /// </summary>
        private bool m_Initializing = false;

        /// <summary>
        /// UI-Element für die Schriftartauswahl
        /// </summary>
        private ExtendedGridComboBox gridSchriften;

        /// <summary>
        /// UI-Element für die Schriftgrössen
        /// </summary>
        private ExtendedGridComboBox cboGroesse;

        /// <summary>
        /// UI-Element für die Schriftgrössen in Prozent
        /// </summary>
        private NumericUpDown upDownSchriftGroesse;

        /// <summary>
        /// Event wird aufgerufen wenn die Schriftart in der übergeordneten Komponente geändert wird (durch Auswahl einer anderen Schriftart)
        /// </summary>
        public event EventHandler FontRCChanged;

        /// <summary>
        /// Inhalt des FontRC RCs
        /// </summary>
        private object m_FontRC;

        /// <summary>
        /// Event wird aufgerufen wenn die Schriftgröße in der übergeordneten Komponente geändert wird (durch Auswahl einer anderen Schriftgröße)
        /// </summary>
        public event EventHandler FontSizeRCChanged;

        /// <summary>
        /// Inhalt des FontSizeRC RCs
        /// </summary>
        private object m_FontSizeRC;

        /// <summary>
        /// Inhalt des RCs zum default Schriftart
        /// </summary>
        private object m_DefaultFont;

        /// <summary>
        /// Inhalt des RCs zum default Schriftgröße
        /// </summary>
        private object m_DefaultFontSize;
        /// <summary>
        ///  Gibt die Minimale Schriftgrösse an
        /// </summary>
        private object minFontSize;
        /// <summary>
        ///  Gibt die Maximale Schriftgrösse an
        /// </summary>
        private object maxFontSize;

        /// <summary>
        /// Gibt an ob die Schriftgrösse als prozentual Wert angezeigt werden soll
        /// </summary>
        private object fontSizeInPercent;

        /// <summary>
        /// Meldet ob der Skin bereits angewendet wurde
        /// </summary>
        private bool SkinApplied = false;

        /// <summary>
        /// Steuert die Skins
        /// </summary>
        private ISkinningManager m_SkinningManager;

        #endregion

        #region IDisposable Member

        /// <summary>
        /// Releases the resources used by the component.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Skins freigeben
            if (m_SkinningManager != null)
            {
                // Uses the field rather than the SkinningManager property, so disposal never
                // fetches a manager from the WorkItem; every existing child is released whether or
                // not a skin reached it.
                m_SkinningManager.ReleaseSkin(this);
                // Skin für Drop-Down List
                if (gridSchriften != null) m_SkinningManager.ReleaseSkin(gridSchriften);
                if (cboGroesse != null) m_SkinningManager.ReleaseSkin(cboGroesse);
                if (upDownSchriftGroesse != null) m_SkinningManager.ReleaseSkin(upDownSchriftGroesse);
            }

            if (WorkItem != null)
            {
                WorkItem = null;
            }
            if (gridSchriften != null)
            {

                // Handlers are detached before each control is disposed, so no handler of this
                // panel runs on a control being torn down.
                gridSchriften.SelectedValueChanged -= gridSchriften_SelectedValueChanged;
                gridSchriften.Dispose();
                gridSchriften = null;
            }

            if (cboGroesse != null)
            {
                // The same handler hangs on both Leave and SelectedValueChanged, so both
                // subscriptions are removed.
                cboGroesse.Leave -= cboGroesse_SelectedValueChanged;
                cboGroesse.SelectedValueChanged -= cboGroesse_SelectedValueChanged;
                cboGroesse.Dispose();
                cboGroesse = null;
            }

            if (upDownSchriftGroesse != null)
            {

                upDownSchriftGroesse.Leave -= upDownSchriftGroesse_ValueChanged;
                upDownSchriftGroesse.ValueChanged -= upDownSchriftGroesse_ValueChanged;
                upDownSchriftGroesse.Dispose();
                upDownSchriftGroesse = null;
            }

            if (m_Default != null) m_Default = null;

            if (m_DefaultFont != null) m_DefaultFont = null;

            if (m_DefaultFontSize != null) m_DefaultFontSize = null;

            if (m_FontRC != null) m_FontRC = null;

            if (m_FontSizeRC != null) m_FontSizeRC = null;

            if (m_SkinningManager != null) m_SkinningManager = null;

            if (m_Value != null) m_Value = null;

            if (maxFontSize != null) maxFontSize = null;

            if (maxValue != null) maxValue = null;

            if (minFontSize != null) minFontSize = null;

            if (minValue != null) minValue = null;

            base.Dispose(disposing);
        }
        #endregion

        #region UpDown Events
        /// <summary>
        /// Convert.ToString turns the decimal 120 into "120"; FontSizeRC compares by text, so an
        /// unchanged value, as sent again on Leave, raises no event.
        /// </summary>
        private void upDownSchriftGroesse_ValueChanged(Object sender, EventArgs e)
        {
            FontSizeRC = Convert.ToString(upDownSchriftGroesse.Value);
        }
        #endregion

        #region ISupportInitialize Member

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public void BeginInit()
        {
            m_Initializing = true;
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit()
        {
            m_Initializing = false;
            // The size control type and its list depend on FontSizeInPercent, MinFontSize and
            // MaxFontSize at this moment; changing them later does not rebuild anything.
            ErstelleSchriftControl();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialisiert eine neue Instanz der Methode Fonts
        /// </summary>
        public Fonts()
        {
            Enabled = true;
            Padding = new Padding(0, 0, 0, 0);
            // AutoSize lets the panel grow to fit the two controls EndInit places side by side.
            AutoSize = true;
        }

        #endregion

        #region Properties

        #region FontRC FontSizeRC DefaultFont DefaultFontSize

        /// <summary>
        /// Inhalt des FontRC RCs
        /// </summary>
        public object FontRC
        {
            get
            {
                return this.m_FontRC;
            }
            set
            {
                // Both sides are object, so this compares references; the grid is used without a
                // null check, so this setter requires EndInit to have run.
                if (m_FontRC != value)
                {
                    m_FontRC = value;
                    gridSchriften.SelectedValue = m_FontRC;
                    // DefaultFont applies a value to the grid only while m_FontRC is null, which
                    // it no longer is here, so this only keeps the default equal to the chosen
                    // font.
                    DefaultFont = m_FontRC;
                }
                // Raised on every assignment, including one that changes nothing.
                if (FontRCChanged != null) FontRCChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Inhalt des FontSizeRC RCs
        /// </summary>
        public object FontSizeRC
        {
            get
            {
                return m_FontSizeRC;
            }
            set
            {
                // Compares text, so 12, 12.0 and "12" all count as equal; a null value throws at
                // ToString, so callers must pass a non-null value.
                if (m_FontSizeRC == null || m_FontSizeRC.ToString() != value.ToString())
                {
                    m_FontSizeRC = value;
                    int fontsize = 8;
                    // int.TryParse assigns 0 to fontsize when parsing fails, so text such as "abc"
                    // reaches the controls as 0 rather than 8.
                    int.TryParse(m_FontSizeRC.ToString(), out fontsize);

                    if (fontSizeInPercent != null && Convert.ToBoolean(fontSizeInPercent))
                    {
                        // The handler is detached while the control is updated so the assignment
                        // does not call back into this setter; the combo below is handled the same
                        // way.
                        upDownSchriftGroesse.ValueChanged -= upDownSchriftGroesse_ValueChanged;
                        upDownSchriftGroesse.Value = Convert.ToDecimal(fontsize);
                        upDownSchriftGroesse.ValueChanged += upDownSchriftGroesse_ValueChanged;
                    }
                    else
                    {
                        cboGroesse.SelectedValueChanged -= cboGroesse_SelectedValueChanged;
                        // The parsed integer goes in as a string, e.g. 14 becomes "14", matching
                        // the string Name column of the size table.
                        cboGroesse.SelectedValue = fontsize.ToString();
                        cboGroesse.SelectedValueChanged += cboGroesse_SelectedValueChanged;
                    }

                    // Writes the field directly instead of going through DefaultFontSize, so no
                    // control is updated a second time.
                    m_DefaultFontSize = m_FontSizeRC;
                    if (FontSizeRCChanged != null) FontSizeRCChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Inhalt des RCs zum default Schriftart
        /// </summary>
        public object DefaultFont
        {
            get
            {
                return this.m_DefaultFont;
            }
            set
            {
                // Before the grid exists, the value is only stored and applied when the grid is built.
                if (m_DefaultFont != value)
                {
                    m_DefaultFont = value;
                    // An explicit FontRC always wins; before EndInit the value is only stored and
                    // ErstelleSchriftControl selects it when it builds the grid.
                    if (m_FontRC == null && gridSchriften != null)
                    {
                        gridSchriften.SelectedValue = m_DefaultFont;
                    }
                }
            }
        }

        /// <summary>
        /// Inhalt des RCs zum default Schriftgröße
        /// </summary>
        public object DefaultFontSize
        {
            get
            {
                return this.m_DefaultFontSize;
            }
            set
            {
                if (m_DefaultFontSize != value)
                {
                    m_DefaultFontSize = value;
                    // Takes effect only while FontSizeRC is null; before EndInit both size
                    // controls are null, so the value is just stored for ErstelleSchriftControl to
                    // select in the combo.
                    if (m_FontSizeRC == null)
                    {
                        if (fontSizeInPercent != null && Convert.ToBoolean(fontSizeInPercent) && upDownSchriftGroesse != null)
                        {
                            // Convert.ToInt16 accepts values like 100 or "100"; NumericUpDown
                            // throws when the value lies outside its Minimum and Maximum.
                            upDownSchriftGroesse.Value = Convert.ToInt16(m_DefaultFontSize);

                        }
                        else
                        {
                            if (cboGroesse != null)
                            {
                                cboGroesse.SelectedValue = m_DefaultFontSize;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gibt die Minimale Schriftgrösse an
        /// </summary>
        public object MinFontSize
        {
            get
            {
                return minFontSize;
            }
            set
            {
                // Read in list mode via int.TryParse on its text and in percent mode via
                // Convert.ToInt16, in both cases only while EndInit builds the controls.
                minFontSize = value;
            }
        }

        /// <summary>
        /// Gibt die Maximale Schriftgrösse an
        /// </summary>
        public object MaxFontSize
        {
            get
            {
                return maxFontSize;
            }
            set
            {
                maxFontSize = value;
            }
        }

        /// <summary>
        /// Gibt an ob die Schriftgrösse als prozentual Wert angezeigt werden soll
        /// </summary>
        public object FontSizeInPercent
        {
            get
            {
                return fontSizeInPercent;
            }
            set
            {
                // Converted with Convert.ToBoolean, so true, "True" or a nonzero number select
                // percent mode; EndInit and both size setters branch on it.
                fontSizeInPercent = value;
            }
        }


        #endregion

        /// <summary>
        /// Holt den Skin Manager aus der WorkItem
        /// </summary>
        private ISkinningManager SkinningManager
        {
            get
            {
                // Fetched lazily and cached: without a WorkItem it stays null and ApplySkin does
                // nothing, and once fetched, a later WorkItem does not replace it.
                if (m_SkinningManager == null && WorkItem != null)
                    m_SkinningManager = (ISkinningManager)WorkItem.Services.Get<ISkinningManager>();
                return m_SkinningManager;
            }
        }

        /// <summary>
        /// Setzt den Skin für das übergebene Control
        /// </summary>
        /// <param name="ctrl"></param>
        private void ApplySkin(Control ctrl)
        {
            if (ctrl != null && SkinningManager != null)
            {
                SkinningManager.ApplySkin(ctrl);
                // Set after the first successful skin; later calls in ErstelleSchriftControl are
                // guarded by !SkinApplied, so with a manager available only gridSchriften is
                // skinned there.
                SkinApplied = true;
            }
        }

        #endregion

        #region UI

        /// <summary>
        /// Erstellt das Control an der gewünschten Position
        /// </summary>
        private void ErstelleSchriftControl()
        {
            gridSchriften = new ExtendedGridComboBox();
            gridSchriften.Name = "Schriften";
            gridSchriften.CreateControl();
            gridSchriften.Location = new System.Drawing.Point(0, 0);
            gridSchriften.Width = 130;
            gridSchriften.SelectedValueChanged += gridSchriften_SelectedValueChanged;
            gridSchriften.DropDownStyle = ComboBoxStyle.DropDownList;
            if (!SkinApplied && gridSchriften != null) ApplySkin(gridSchriften);

            Controls.Add(gridSchriften);

            // One row per installed font family, holding the family name and a fixed sample string
            // for the second column.
            InstalledFontCollection fc = new InstalledFontCollection();
            FontFamily[] allFonts = fc.Families;
            int font_count = allFonts.Length;
            DataSet ds_schriften = new DataSet();
            DataTable tb_schriften = new DataTable();
            tb_schriften.TableName = "Schriftarten";

            tb_schriften.Columns.Add("Name", System.Type.GetType("System.String"));
            tb_schriften.Columns.Add("Darstellung", System.Type.GetType("System.String"));

            ds_schriften.Tables.Add(tb_schriften);

            for (int i = 0; i < font_count; i++)
            {
                ds_schriften.Tables["Schriftarten"].Rows.Add(new object[] { allFonts[i].Name, "Beispieltext" });
            }


            gridSchriften.DataSource = ds_schriften.Tables["Schriftarten"];
            gridSchriften.DisplayMember = "Name";
            // Rows of grid level 0: each name cell is drawn in Arial, while the sample cell is
            // drawn in the font it names, so the drop-down previews every family.
            IList<GridRow> rows = gridSchriften.DropDownControl.GetRows(0);

            foreach (GridRow row in rows)
            {
                row.GridCellsEx["Name"].FontName = "Arial";
                row.GridCellsEx["Darstellung"].FontName = row.GridCellsEx["Name"].Text;
            }

            GridColumn col = gridSchriften.DropDownControl.GetColumn(0, "Name");
            GridColumn col2 = gridSchriften.DropDownControl.GetColumn(0, "Darstellung");
            // Each drop-down column is 150 wide, while the closed combo itself is 130 wide.
            col.Width = 150;
            col2.Width = 150;

            // Selection precedence is FontRC, then m_DefaultFont, then "Arial" whenever
            // SelectedValue is still null after that.
            if (FontRC != null)
            {
                gridSchriften.SelectedValue = FontRC.ToString();
            }
            else if (m_DefaultFont != null)
            { gridSchriften.SelectedValue = m_DefaultFont.ToString(); }

            if (gridSchriften.SelectedValue == null)
                gridSchriften.SelectedValue = "Arial";

            // Schriftgröße in Prozent
            if (fontSizeInPercent != null && Convert.ToBoolean(fontSizeInPercent))
            {
                // Percent mode: a numeric up-down to the right of the font grid, ranging from 10
                // to 200 unless MinFontSize or MaxFontSize supply other bounds.
                upDownSchriftGroesse = new NumericUpDown() { Name = "Groesse" };
                upDownSchriftGroesse.CreateControl();
                upDownSchriftGroesse.Location = new System.Drawing.Point(gridSchriften.Width + 15, 0);
                upDownSchriftGroesse.Size = new System.Drawing.Size(45, 25);

                // Convert.ToInt16 accepts values such as 150 or "150"; a value beyond the Int16
                // range throws OverflowException.
                upDownSchriftGroesse.Maximum = maxFontSize == null ? 200 : Convert.ToInt16(maxFontSize);
                upDownSchriftGroesse.Minimum = minFontSize == null ? 10 : Convert.ToInt16(minFontSize);

                upDownSchriftGroesse.ValueChanged += upDownSchriftGroesse_ValueChanged;
                // Leave reuses the value handler, so leaving the control sends its current value
                // to FontSizeRC even when nothing changed.
                upDownSchriftGroesse.Leave += upDownSchriftGroesse_ValueChanged;
                if (!SkinApplied && upDownSchriftGroesse != null) ApplySkin(upDownSchriftGroesse);

                Controls.Add(upDownSchriftGroesse);
            }
            else
            {
                DataSet ds_groesse = new DataSet();
                ds_groesse.Locale = CultureInfo.CurrentCulture;

                ds_groesse.Tables.Add("Schriftgroesse");
                ds_groesse.Tables["Schriftgroesse"].Columns.Add("Name", System.Type.GetType("System.String"));


                // No bounds at all: the full list of 18 standard sizes from 6 to 72.
                if (minFontSize == null && maxFontSize == null)
                {
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(6);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(7);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(8);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(9);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(10);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(11);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(12);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(14);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(16);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(18);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(20);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(22);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(24);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(26);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(28);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(36);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(48);
                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(72);


                }
                else
                {
                    // Candidate sizes; each branch below keeps those inside the parsed bounds, in
                    // ascending order.
                    List<int> fontsizes = new List<int>();
                    fontsizes.Add(6);
                    fontsizes.Add(7);
                    fontsizes.Add(8);
                    fontsizes.Add(9);
                    fontsizes.Add(10);
                    fontsizes.Add(11);
                    fontsizes.Add(12);
                    fontsizes.Add(14);
                    fontsizes.Add(16);
                    fontsizes.Add(18);
                    fontsizes.Add(20);
                    fontsizes.Add(22);
                    fontsizes.Add(24);
                    fontsizes.Add(26);
                    fontsizes.Add(28);
                    fontsizes.Add(36);
                    fontsizes.Add(48);
                    fontsizes.Add(72);

                    int minfont = -1;
                    int maxfont = -1;

                    bool minTry = false;
                    bool maxTry = false;

                    // Bounds are read from their text, so one that is not an integer string counts
                    // as absent; MinFontSize "x" with MaxFontSize 12 takes the max-only branch.
                    if (minFontSize != null)
                    {
                        minTry = int.TryParse(minFontSize.ToString(), out minfont);
                    }
                    if (maxFontSize != null)
                    {
                        maxTry = int.TryParse(maxFontSize.ToString(), out maxfont);
                    }

                    // Beides übergeben
                    if (minTry)
                    {
                        if (maxTry)
                        {

                            // With min 9 and max 20 this lists 9, 10, 11, 12, 14, 16, 18 and 20; a
                            // min above the max lists nothing.
                            for (int i = minfont; i <= Convert.ToInt32(maxFontSize); i++)
                            {
                                if (fontsizes.Contains(i))
                                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(i);
                            }
                        }
                    }
                    // Nur die Min-Size übergeben  
                    if (minTry && !maxTry)
                    {

                        // Runs up to the largest listed size, 72; a min of 30 yields 36, 48 and
                        // 72.
                        for (int i = Convert.ToInt32(minFontSize); i <= fontsizes[(fontsizes.Count - 1)]; i++)
                        {
                            if (fontsizes.Contains(i))
                                ds_groesse.Tables["Schriftgroesse"].Rows.Add(i);
                        }
                    }

                    // Nur die Max-Size übergeben  
                    if (!minTry)
                    {
                        if (maxTry)
                        {

                            // Starts at 1, below every listed size; a max of 10 yields 6, 7, 8, 9
                            // and 10.
                            for (int i = 1; i <= Convert.ToInt32(maxFontSize); i++)
                            {
                                if (fontsizes.Contains(i))
                                    ds_groesse.Tables["Schriftgroesse"].Rows.Add(i);
                            }
                        }
                    }
                    // Keines von beidem übergeben  
                    if (!minTry && !maxTry)
                    {
                        // Reached when a bound is non-null but neither parses, e.g. both are
                        // non-numeric text; the full list is used as in the first branch.
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(6);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(7);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(8);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(9);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(10);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(11);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(12);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(14);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(16);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(18);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(20);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(22);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(24);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(26);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(28);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(36);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(48);
                        ds_groesse.Tables["Schriftgroesse"].Rows.Add(72);
                    }
                }


                cboGroesse = new ExtendedGridComboBox();
                cboGroesse.Name = "Groesse";
                cboGroesse.CreateControl();

                // Placed 15 pixels right of the 130-wide font grid, the same spot the percent
                // up-down takes.
                cboGroesse.Location = new System.Drawing.Point(gridSchriften.Width + 15, 0);

                cboGroesse.SelectedValueChanged += cboGroesse_SelectedValueChanged;
                // Leave is routed to the same handler, so text typed into the combo is checked
                // when focus leaves it.
                cboGroesse.Leave += cboGroesse_SelectedValueChanged;
                if (!SkinApplied && cboGroesse != null) ApplySkin(cboGroesse);

                Controls.Add(cboGroesse);

                cboGroesse.DataSource = ds_groesse;
                cboGroesse.DisplayMember = "Name";

                GridColumn colname = cboGroesse.DropDownControl.GetColumn(0, "Name");
                colname.Width = 30;


                // The precedence is FontSizeRC, then m_DefaultFontSize, then "8", then the first row
                // of the list. When min and max exclude 8, the first listed size is used.
                if (FontSizeRC != null)
                {
                    cboGroesse.SelectedValue = FontSizeRC.ToString();
                }
                else if (m_DefaultFontSize != null)
                {
                    cboGroesse.SelectedValue = m_DefaultFontSize.ToString();
                }

                if (cboGroesse.SelectedValue == null)
                {
                    cboGroesse.SelectedValue = "8";
                    // Also setting FontSizeRC makes "8" the current size and raises
                    // FontSizeRCChanged.
                    FontSizeRC = "8";
                }

                if (cboGroesse.SelectedValue == null)
                {
                    // Reads the Name cell of the first row of grid level 0, so this needs the size
                    // list to hold at least one row.
                    string strDefault = cboGroesse.DropDownControl.GetRows(0)[0].GridCellsEx["Name"].Value.ToString();
                    cboGroesse.SelectedValue = strDefault;
                    FontSizeRC = strDefault;
                }
                // With a manager available, gridSchriften was already skinned and SkinApplied is
                // true, so this block runs only without a manager, when ApplySkin does nothing.
                if (!SkinApplied)
                {
                    ApplySkin(gridSchriften);
                    ApplySkin(cboGroesse);
                }
            }
        }


        #region cboGroesse
        private void cboGroesse_SelectedValueChanged(object sender, EventArgs e)
        {
            // A dot is turned into a comma before parsing with the current culture, so under a
            // comma-decimal culture typed "10.5" reads as 10.5.
            string toConvert = cboGroesse.Text;
            toConvert = toConvert.Replace(".", ",");
            double number = -1;

            if (double.TryParse(toConvert, out number))
            {
                // Accepts only whole and half sizes: 10.5 % 0.5 is 0 and is stored, while 10.3
                // leaves a remainder and the combo is reset to the current FontSizeRC.
                if ((number % 0.5) == 0)
                {
                    // Stores a double; because FontSizeRC compares text, picking the current size,
                    // e.g. 12 against "12", raises no event.
                    FontSizeRC = number;
                }
                else { cboGroesse.SelectedValue = FontSizeRC.ToString(); }

            }
            else
            {
                // Text that is not a number is discarded: an integer FontSizeRC is reselected in
                // the list, otherwise its text is written back into the box. Every path here calls
                // FontSizeRC.ToString, so FontSizeRC must be non-null.
                int number2 = 0;

                if (int.TryParse(FontSizeRC.ToString(), out number2))
                {
                    cboGroesse.SelectedValue = FontSizeRC.ToString();
                }
                else
                {
                    cboGroesse.Text = FontSizeRC.ToString();
                }

            }

        }
        #endregion

        #region gridSchriften

        private void gridSchriften_SelectedValueChanged(object sender, EventArgs e)
        {
            // Requires a selected value; passing it to FontRC raises FontRCChanged.
            FontRC = gridSchriften.SelectedValue.ToString();
        }


        #endregion

        /// <summary>
        /// Initialisiert das Layout des Panels
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ResumeLayout(false);
        }

        #endregion

        #region IUIElement Member

        #region fields

        /// <summary>
        /// Event handles ValueChanged
        /// </summary>
        public event EventHandler ValueChanged
        {
            // Custom accessors store subscribers in changingVal, which the Value setter invokes.
            add
            {
                changingVal += value;
            }

            remove
            {
                changingVal -= value;
            }
        }

        /// <summary>
        /// Inhalt der Value Eigenschaft
        /// </summary>
        private object m_Value = null;

        /// <summary>
        /// Inhalt der Default Eigenschaft
        /// </summary>
        private object m_Default = null;

        /// <summary>
        /// Inhalt der MinValue Eigenschaft
        /// </summary>
        private object minValue = null;

        /// <summary>
        /// Inhalt der MaxValue Eigenschaft
        /// </summary>
        private object maxValue = null;

        /// <summary>
        /// Inhalt der DEID Eigenschaft
        /// </summary>
        private long deid = 0;

        /// <summary>
        /// Backing delegate for ValueChanged; null while nobody subscribes, which Value checks
        /// before invoking.
        /// </summary>
        private EventHandler changingVal;
        #endregion

        /// <summary>
        /// Gibt den im UIElement dargestellten Wert an bzw. setzt diesen.
        /// </summary>
        public object Value
        {
            get
            {
                return this.m_Value;
            }
            set
            {
                // Only non-null strings are accepted, anything else is ignored without error; the
                // event fires on every accepted assignment, even when the string is unchanged.
                if (value != null)
                {
                    if (value is string)
                    {
                        this.m_Value = value;
                        if (changingVal != null) changingVal(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gibt den Defaultwert der Komponente an bzw. setzt diesen.
        /// </summary>
        public object Default
        {
            // This returns null until a string default has been assigned.
            get { return this.m_Default == null ? null : this.m_Default.ToString(); }
            set
            {
                // Same filter as Value: non-string values are ignored, and no event is raised
                // here.
                if (value != null)
                {
                    if (value is string)
                    {
                        this.m_Default = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Gibt den Minimalwert des UIElements an bzw. setzt diesen.
        /// </summary>
        public object MinValue
        {
            // Stored as given; the font size bounds come from MinFontSize and MaxFontSize instead.
            get { return this.minValue; }
            set { this.minValue = value; }
        }

        /// <summary>
        /// Gibt den Maximalwert des UIElements an bzw. setzt diesen.
        /// </summary>
        public object MaxValue
        {
            get { return this.maxValue; }
            set { this.maxValue = value; }
        }

        /// <summary>
        /// Gibt die Datenelement-ID des Datenelements an, dem dieses 
        /// UIElement zugewiesen ist. bzw. setzt diese.
        /// </summary>
        public long DEID
        {
            get { return this.deid; }
            set { this.deid = value; }
        }

        /// <summary>
        /// Gibt die Größe des Elements an bzw. setzt diese.
        /// </summary>
        Size IUIElement.Size
        {
            get
            {
                // These explicit interface members forward to the inherited Control properties, so
                // setting them through IUIElement acts like setting them directly.
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        /// <summary>
        /// Gibt die Sichtbarkeit des UIElements an bzw. setzt diese.
        /// </summary>
        bool IUIElement.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        /// <summary>
        /// Gibt die Aktivität des UIElements an bzw. setzt diesen.
        /// </summary>
        bool IUIElement.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        /// <summary>
        /// Gibt das WorkItem des UIElements an bzw. setzt dieses.
        /// </summary>
        public UIWorkItem OwnerWorkItem
        {
            get
            {
                return WorkItem;
            }
            set
            {
                // Only the reference is stored; SkinningManager looks up its service on first use,
                // so a WorkItem set after that lookup does not change skinning.
                WorkItem = value;
            }
        }

        #endregion

        /// <summary>
        /// Internal representation of Control of the WorkItem
        /// </summary>
        private UIWorkItem WorkItem;
    }
}
