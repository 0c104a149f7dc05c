/*
 * Shows a date in a read-only text box laid over a NumericUpDown whose arrows step that date back
 * or forward by a month or a year. numUpDown_ValueChanged reads the date from the text box and
 * takes the direction by comparing the spinner's number with the previous one. It then moves the
 * date, checks it against MinValue or MaxValue and passes it to Value, which stores a short date
 * string and raises ValueChanged. In yearly mode steps walk a list of dates from the top-level
 * work item's job definition, with an initial date from the same definition following the list's
 * last entry.
 */
using System.Collections.Generic;



using System;
using System.Windows.Forms;
using BorderStyle = System.Windows.Forms.BorderStyle;
using System.Drawing;
using System.ComponentModel;


using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;

using Torderel.Framework.Windows.Controls;
namespace Torderel.Irw.SystemComponents.Reports.Selection.Presentation
{
    /// <summary>
    /// Eine DateUpdown
    /// </summary>
    public class DateTimeUpDown : Panel, IUIElement, ISupportInitialize, IExtendedDflContext
    {
        private Label lblBeschriftung;
        private bool m_Initializing;
        private bool SkinApplied = false;
        private Torderel.Framework.PresentationModel.Skinning.ISkinningManager m_SkinningManager;

        /// <summary>
        /// Upd down
        /// </summary>
        [FlagsAttribute]
        public enum InkrementTypen 
        { 
            /// <summary>
            /// Monatsweise
            /// </summary>
            Month = 1, 
            /// <summary>
            /// Jahresweise
            /// </summary>
            Year = 2 
        }

        /// <summary>
        /// Steps compare this with ==, so only exactly Month or Year moves the date; the default 0
        /// or Month|Year leaves the date unchanged and merely re-applies it.
        /// </summary>
        private InkrementTypen inkrementTyp;
        private object defaultValue;
        private object maxValue;
        private object minValue;
        /// <summary>
        /// Holds the short date string set by the Value setter; null until a parsable value
        /// arrives.
        /// </summary>
        private object value;
        private string labelText;
        /// <summary>
        /// Its text is the current date: each spinner step parses it back, so Datum and Value
        /// follow what it shows.
        /// </summary>
        private TextBox txtErgebnis;
        /// <summary>
        /// Its number carries no date meaning; only whether it went up or down is used, and within
        /// its range of -10000 to 10000 it stops raising changes once it reaches either end.
        /// </summary>
        private NumericUpDown numUpDown;
        /// <summary>
        /// Working date, overwritten from the text box at the start of every step.
        /// </summary>
        private DateTime Datum;
        /// <summary>
        /// The spinner's number after the last step, starting at 0; a new number below it means a
        /// step back.
        /// </summary>
        private decimal alterWert;
        private UIWorkItem WorkItem;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DateTimeUpDown()
            : base()
        {
            this.Visible = true;
            this.Enabled = true;
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        }

        private ISkinningManager SkinningManager
        {
            get
            {
                // The manager is looked up lazily from the work item's services and cached; it
                // stays null until OwnerWorkItem is set.
                if (m_SkinningManager == null && WorkItem != null)
                {
                    this.m_SkinningManager = WorkItem.Services.Get<ISkinningManager>();
                }
                return m_SkinningManager;
            }
        }

        private void ApplySkin(Control ctrl)
        {
            if (ctrl != null && SkinningManager != null)
            {
                this.SkinningManager.ApplySkin(ctrl);
                // SkinApplied stays false when no manager is available yet, so OwnerWorkItem can
                // still skin the spinner later.
                this.SkinApplied = true;
            }
        }

        #region IExtendedControl Member

        /// <summary>
        /// Inkrement-Typ
        /// </summary>
        public InkrementTypen InkrementTyp
        {
            get
            {
                return inkrementTyp;
            }
            set
            {
                inkrementTyp = value;
            }
        }

        /// <summary>
        /// BeginInit
        /// </summary>
        public void BeginInit()
        {
            m_Initializing = true;
        }

        /// <summary>
        /// EndInit
        /// </summary>
        public void EndInit()
        {
            m_Initializing = false;
            // Children are built here, so LabelText and InkrementTyp assigned before EndInit are
            // already in place.
            ErstelleControl();
        }

        /// <summary>
        /// DEID
        /// </summary>
        public long DEID
        {
            get
            {
                throw (new NotImplementedException("DEID"));
            }
            set
            {
                throw (new NotImplementedException("DEID"));
            }
        }

        /// <summary>
        /// Default
        /// </summary>
        public object Default
        {
            set
            {
                this.defaultValue = value;
            }
        }

        /// <summary>
        /// Maximalwert
        /// </summary>
        public object MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
            }
        }

        /// <summary>
        /// Minimalwert
        /// </summary>
        public object MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
            }
        }

        /// <summary>
        /// Wertveränderung
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Wert
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                DateTime newV = new DateTime();
                // Anything whose text parses as a date is accepted, including the DateTime passed
                // by the step handler; null or unparsable values are ignored without raising
                // ValueChanged.
                if (value != null && DateTime.TryParse(value.ToString(), out newV))
                {
                    this.value = newV.ToShortDateString();
                    // This writes to the text box, so a parsable value can only be set once
                    // EndInit has created it.
                    txtErgebnis.Text = this.value.ToString();
                    Datum = newV;
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Label-Text
        /// </summary>
        public string LabelText
        {
            get
            {
                return labelText;
            }
            set
            {
                labelText = value;
            }
        }

        #endregion

        /// <summary>
        /// Control erstellen
        /// </summary>
        private void ErstelleControl()
        {
            // The year list and the initial date come from the job definition stored under this
            // key in the top-level work item's State; the lookup starts from the work item set
            // through OwnerWorkItem.
            Torderel.Irw.Kernel.WorkItemBase workItem = Torderel.Irw.Kernel.WorkItemBase.GetTopLevelWorkItem(WorkItem) as Torderel.Irw.Kernel.WorkItemBase;
            Torderel.Irw.SystemComponents.Reports.Kernel.JobDefinition jobDef = workItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as Torderel.Irw.SystemComponents.Reports.Kernel.JobDefinition;

            // The as cast yields null for anything that is not a list of DateTime values.
            AlleVorhandenenJahre = jobDef.Variablen["JahreGesamtDTAnlag"] as List<DateTime>;

            this.AutoSize = true;
            lblBeschriftung = new Label();

            if (!string.IsNullOrEmpty(this.LabelText))
            {
                // Without LabelText the label stays empty.
                lblBeschriftung.Text = this.LabelText;
                lblBeschriftung.Location = new System.Drawing.Point(0, 00);
            }

            lblBeschriftung.AutoSize = true;
            this.Controls.Add(lblBeschriftung);

            txtErgebnis = new TextBox();
            // The text box is added before the spinner, and earlier-added WinForms children lie on
            // top, so at this offset it covers the spinner's number field and only the arrows
            // show.
            txtErgebnis.Location = new System.Drawing.Point(2, 3);
            txtErgebnis.ReadOnly = true;
            // Entering the read-only box hands focus to the spinner, so arrow keys always step the
            // date.
            txtErgebnis.Enter += new EventHandler(txtErgebnis_Enter);
            txtErgebnis.BackColor = Color.White;
            txtErgebnis.BorderStyle = BorderStyle.None;
            txtErgebnis.Height = 16;
            this.Controls.Add(txtErgebnis);


            numUpDown = new NumericUpDown();
            numUpDown.Minimum = -10000;
            numUpDown.Maximum = 10000;
            numUpDown.ValueChanged += new EventHandler(numUpDown_ValueChanged);
            numUpDown.Location = new System.Drawing.Point(0, 0);


            // If no skinning manager is available yet, OwnerWorkItem skins the spinner later.
            if (!this.SkinApplied)
            {
                ApplySkin(numUpDown);
            }
            this.Controls.Add(numUpDown);
            DateTime neu;
            // Without a stored value the box starts at today's date.
            if (this.Value == null)
            {
                txtErgebnis.Text = DateTime.Now.ToShortDateString();
                Datum = DateTime.Now;
            }
            else
            {
                neu = new DateTime();
                if (DateTime.TryParse(this.Value.ToString(), out neu))
                {
                    txtErgebnis.Text = neu.ToShortDateString();
                    Datum = neu;
                }
            }

            System.DateTime dateValue;
            string abc = jobDef.Variablen["EinTagNachDemLetztenTagDesHoechstenWJInAnlag"].ToString();
            // If this text is not a date, TryParse leaves DateTime.MinValue, whose short date
            // string becomes the initial date.
            System.DateTime.TryParse(abc, out dateValue);
            initialeVorbelegung = dateValue.ToShortDateString();
        }

        void txtErgebnis_Enter(object sender, EventArgs e)
        {
            numUpDown.Focus();
        }


        /// <summary>
        /// List.IndexOf matches DateTime values exactly, time included; Datum comes from short date
        /// text and so is at midnight, which list entries must share to be found.
        /// </summary>
        private List<DateTime> AlleVorhandenenJahre;
        /// <summary>
        /// Compared as short date text, so the time of day plays no part in this match.
        /// </summary>
        private string initialeVorbelegung;

        private void numUpDown_ValueChanged(object sender, EventArgs e)
        {
            // If the box does not hold a date, the step is ignored and alterWert keeps its old
            // number.
            if (DateTime.TryParse(txtErgebnis.Text, out Datum))
            {
                if (alterWert > numUpDown.Value)
                {
                    if (InkrementTyp == InkrementTypen.Year)
                    {
                        // Example with list A, B, C and initial date I: from B a step back gives
                        // A; from A, at index 0, it gives one year before A; from I, which is not
                        // in the list, it gives C; from any other date not in the list, one year
                        // earlier.
                        int ii = AlleVorhandenenJahre.IndexOf(this.Datum);
                        if (ii > 0)
                        {
                            Datum = AlleVorhandenenJahre[ii - 1];
                        }
                        else if (ii == -1)
                        {
                            //bedeutet, daß  es kein gültiges Jahr in der Liste aller Jahre gibt und das aktuelle Wj der initialen Vorbelegung entspricht.  also zum vorherigen Jahr der Liste springen.
                            if (this.initialeVorbelegung == Datum.ToShortDateString())
                            {
                                // An empty list leaves Datum where it is.
                                if (AlleVorhandenenJahre.Count - 1 >= 0)
                                {
                                    Datum = AlleVorhandenenJahre[AlleVorhandenenJahre.Count - 1];
                                }
                            }
                            else
                            {
                                Datum = Datum.AddYears(-1);
                            }
                        }
                        else
                        {
                            Datum = Datum.AddYears(-1);
                        }
                    }
                    else if (InkrementTyp == InkrementTypen.Month)
                    {
                        Datum = Datum.AddMonths(-1);
                    }

                    // Datum has already moved when the bound is checked; a date below MinValue
                    // only focuses the spinner and keeps the text box and Value unchanged, and
                    // since the next step re-reads the text box the rejected date is dropped.
                    if (minValue != null && !string.IsNullOrEmpty(MinValue.ToString()))
                    {
                        DateTime min = new DateTime();
                        if (DateTime.TryParse(MinValue.ToString(), out min))
                        {
                            if (minValue != null && this.Datum < min)
                            {
                                numUpDown.Focus();
                            }
                            else
                            {
                                txtErgebnis.Text = Datum.ToShortDateString();
                                Value = Datum;
                            }
                        }
                    }
                    else
                    {
                        txtErgebnis.Text = Datum.ToShortDateString();
                        Value = Datum;
                    }
                }
                else
                {
                    if (InkrementTyp == InkrementTypen.Year)
                    {
                        int ii = AlleVorhandenenJahre.IndexOf(this.Datum);
                        if (ii >= 0 && ii < AlleVorhandenenJahre.Count - 1)
                        {
                            Datum = AlleVorhandenenJahre[ii + 1];
                        }
                        else if (ii > 0 && ii == AlleVorhandenenJahre.Count - 1)
                        {
                            // Bedeutet ungültiges Datum in der Liste aktueller WJ(Planjahr) , da das Wj der initialen Vorbelegung.  Deshalb das initiale Datum nehmen
                            DateTime initialDate;
                            System.DateTime.TryParse(initialeVorbelegung, out initialDate);
                            Datum = initialDate;
                        }
                        else
                        {
                            Datum = Datum.AddYears(+1);
                        }
                    }
                    else if (InkrementTyp == InkrementTypen.Month)
                    {
                        Datum = Datum.AddMonths(1);
                    }

                    // MaxValue works like MinValue in the other direction: a later date is not
                    // shown, and without a bound the moved date is shown and stored directly.
                    if (maxValue != null && !string.IsNullOrEmpty(maxValue.ToString()))
                    {
                        DateTime max = new DateTime();
                        if (DateTime.TryParse(this.MaxValue.ToString(), out max))
                        {
                            if (this.MaxValue != null && this.Datum > max)
                            {
                                numUpDown.Focus();
                            }
                            else
                            {
                                txtErgebnis.Text = Datum.ToShortDateString();
                                // Value parses this DateTime again, rewrites the text box with the
                                // same short date and raises ValueChanged.
                                Value = Datum;
                            }
                        }
                    }
                    else
                    {
                        txtErgebnis.Text = Datum.ToShortDateString();
                        Value = Datum;
                    }
                }
                // Updated after every parsed step, including one rejected by a bound, so the next
                // direction is taken from the spinner's current number.
                alterWert = numUpDown.Value;
            }
        }

        #region IExtendedControl Member

        /// <summary>
        /// Besitzendes WorkItem
        /// </summary>
        public UIWorkItem OwnerWorkItem
        {
            get
            {
                return WorkItem;
            }
            set
            {
                WorkItem = value;
                // If the spinner does not exist yet, ErstelleControl skins it during EndInit.
                if (this.WorkItem != null && !this.SkinApplied)
                {
                    if (numUpDown != null)
                    {
                        this.ApplySkin(this.numUpDown);
                    }
                }
            }
        }

        /// <summary>
        /// Dispose der Resourcen
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Skins are released while the manager is still known; the children remain in
            // Controls, which base.Dispose disposes, so this only detaches handlers and drops
            // references.
            if (m_SkinningManager != null)
            {
                m_SkinningManager.ReleaseSkin(this);
                m_SkinningManager.ReleaseSkin(this.numUpDown);
            }
            if (this.txtErgebnis != null)
            {
                this.txtErgebnis.Enter -= new EventHandler(txtErgebnis_Enter);
                this.txtErgebnis = null;
            }
            if (this.numUpDown != null)
            {
                this.numUpDown.ValueChanged -= new EventHandler(this.numUpDown_ValueChanged);
                this.numUpDown = null;
            }
            if (defaultValue != null)
            {
                defaultValue = null;
            }
            if (labelText != null)
            {
                labelText = null;
            }
            if (lblBeschriftung != null)
            {
                lblBeschriftung = null;
            }
            if (m_SkinningManager != null)
            {
                this.m_SkinningManager = null;
            }
            if (maxValue != null)
            {
                this.maxValue = null;
            }
            if (minValue != null)
            {
                this.minValue = null;
            }
            if (value != null)
            {
                this.value = null;
            }
            if (WorkItem != null)
            {
                this.WorkItem = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region IExtendedControl Member

        /// <summary>
        /// Gibt die Größe des Steuerelements an
        /// </summary>
        System.Drawing.Size IUIElement.Size
        {
            get
            {
                // Explicit IUIElement members that map straight to the control's Size, Visible and
                // Enabled.
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        /// <summary>
        /// Gibt an, ob das Object sichtbar ist.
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
        /// Gibt an, ob das Object aktiv ist.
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

        #endregion
    }
}
