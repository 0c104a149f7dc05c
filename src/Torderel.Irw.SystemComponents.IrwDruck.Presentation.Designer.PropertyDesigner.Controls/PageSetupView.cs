/*
 * Builds a modal page-setup dialog that edits the Page of the controller's report model in place:
 * paper format, orientation and the four margins. OnLoad reads the page from
 * Controller.ModelReport, fills the margin boxes, stores every value as a string snapshot, derives
 * the orientation and paper selection, and hooks the hosting form's FormClosing. Each edit is
 * written to the model at once: margins on Validated after PageSetup_Validating accepts them,
 * orientation by swapping width and height, and paper by assigning standard sizes. On closing,
 * unless the OK click set ds to OK, the snapshot is written back, which undoes all edits.
 * Controller must be set before the control loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.Controls
{
	/// <summary>
	/// Presentation für den Dialog, der zum Einstellen des Seitenranges im Drucklayout angezeigt wird.
	/// </summary>
	[SmartPartAttribute("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.PageSetupSmartPart")]
	[ActionContext("View")]
	public class PageSetupView : UserControlBase, IDesignerObserver, IPropertyDesignerControls, ISmartPartInfoProvider
    {
        /// <summary>
        /// Page of the controller's report model, assigned in OnLoad; every handler reads and
        /// writes it directly, so they all depend on OnLoad having run first.
        /// </summary>
        private Page m_Page;
        private int m_contentTyp;
        /// <summary>
        /// Set only by the OK and Abbrechen click handlers and starts as DialogResult.None, so
        /// closing the form in any way other than via OK makes PageSetupFormClosing restore the
        /// snapshot.
        /// </summary>
        private DialogResult ds;
        /// <summary>
        /// Page width and height as converter strings; OnLoad fills them from the model, then
        /// GetSelectedSize overwrites them with the portrait dimensions of the chosen format, where
        /// width is the shorter side.
        /// </summary>
        private string pageWidth = "";
        private string pageHeight = "";

        /// <summary>
        /// Single converter used for every conversion between text box strings and RDLSize values,
        /// in both directions.
        /// </summary>
        RDLSizeConverter rdlconverter = new RDLSizeConverter();

        private IrwDruckDesignerController controller;
        

        /// <summary>
        /// Shows validation messages beside the margin text boxes; setting an empty message clears
        /// the mark.
        /// </summary>
        private ErrorProvider er = new ErrorProvider();
        /// <summary>
        /// Snapshot strings are written once in OnLoad and read back only by PageSetupFormClosing
        /// to undo the changes.
        /// </summary>
        private string rePageWidth = "";
        private string rePageHeight = "";
        private string reLeftMargin = "";
        private string reRightMargin = "";
        private string reTopMargin = "";
        private string reBottomMargin = "";

        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        private WindowSmartPartInfo windowSmartPartInfo1;
        private Label m_labelRechts;
        private Label m_labelLinks;
        private TextBox m_textBoxRechts;
        private TextBox m_textBoxLinks;
        private Label m_labelUnten;
        private Label m_labelOben;
        private TextBox m_textBoxUnten;
        private TextBox m_textBoxOben;
        private Button m_buttonAbbrechen;
        private Button m_buttonOK;
        private ExtendedGroupBox m_GroupBoxSeitenränder;
        private TableLayoutPanel tableLayoutPanel1;
        private ExtendedGroupBox m_GroupBoxAbmessungen;
        private ExtendedGroupBox m_GroupBoxAusrichtung;
        private RadioButton m_RadioButtonQuerformat;
        private RadioButton m_RadioButtonHochformat;
        private ExtendedComboBox m_extendedComboBoxPapier;
        private SmartPartInfoProvider infoProvider;

		/// <summary>
		/// Standard-Konstruktor
		/// </summary>
		public PageSetupView()
		{
			Tracer.Information( TraceCategories.Default, "AusdruckEditorView: ctor" );
			InitializeComponent();
        }

        /// <summary>
        /// zeigt an, um welchen Inhaltstyp es sich handelt 
        /// </summary>
        /// <value>The type of the content.</value>
        public int ContentTyp
        {
            get
            {
                return m_contentTyp;
            }

            set
            {
                m_contentTyp = value;
            }
        }
       

		#region Dispose

		/// <summary>
		/// Releases the designer component container when disposing managed resources, then lets
		/// the base class dispose the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					// Freigabe Komponentencontainer
					components.Dispose();
				}
			}


			base.Dispose( disposing );
		}

		#endregion
		
		#region Properties

        /// <summary>
        /// Property für den Controller vom Typ IrwDruckDesignerController.
        /// Wird für die Kommunikation zwischen UI und Model benötigt.
        /// </summary>
        public IrwDruckDesignerController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                controller = value;
            }
        }

		#endregion


		#region ISmartPartInfoProvider-Implementierung

		public Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo GetSmartPartInfo( Type smartPartInfoType )
		{
			// infoProvider holds windowSmartPartInfo1 (modal window settings and title) and
			// smartPartInfo1, both added in InitializeComponent, so the result depends on which
			// info type is requested.
			return infoProvider.GetSmartPartInfo( smartPartInfoType );
		}

		/// <summary>
		/// Fires, when the information about the SmartPart (e.g. Title, Description etc.) have changed
		/// </summary>
		public event EventHandler RefreshSmartPartInfo;

		#endregion

        #region Methoden

        /// <summary>
        /// Zunächst werden alle Werte eingelesen und angezeigt. 
        /// Die Werte werden ebenfalls in den Sicherungsvariablen verstaut. 
        /// In PageSetupFormClosing müssen diese wiederhergestellt werden, falls der Dialog mit Abbrechen verlassen wird
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Controller must already be set; the page reference is fetched before any helper
            // below runs, because they all dereference m_Page.
            m_Page = Controller.ModelReport.Page;
            windowSmartPartInfo1.StartPosition = FormStartPosition.CenterParent;
            m_textBoxLinks.Text = rdlconverter.ConvertToString(m_Page.LeftMargin);
            m_textBoxRechts.Text = rdlconverter.ConvertToString(m_Page.RightMargin);
            m_textBoxUnten.Text = rdlconverter.ConvertToString(m_Page.BottomMargin);
            m_textBoxOben.Text = rdlconverter.ConvertToString(m_Page.TopMargin);
            // Width and height are kept only as strings in fields and are not shown in any text
            // box.
            pageWidth = rdlconverter.ConvertToString(m_Page.PageWidth);
            pageHeight = rdlconverter.ConvertToString(m_Page.PageHeight);
            // The snapshot is taken from the converter-formatted text, so restoring is a round
            // trip through the same converter.
            reLeftMargin = m_textBoxLinks.Text;
            reRightMargin = m_textBoxRechts.Text;
            reBottomMargin = m_textBoxUnten.Text;
            reTopMargin = m_textBoxOben.Text;
            rePageWidth = pageWidth;
            rePageHeight = pageHeight;
            // Both calls come after the snapshot, so any model changes they trigger through change
            // events are still undone when the dialog is cancelled.
            doHochQuer();
            setSelectedPaper();
			// FindForm is null while the control is not hosted in a form; in that case no
			// FormClosing handler is attached and nothing is restored on cancel.
			Form form = this.FindForm();
			if (form != null)
			{
				form.FormClosing += new FormClosingEventHandler(PageSetupFormClosing);
			}
             base.OnLoad(e);
        }

        /// <summary>
        /// falls der Dialog mit Abbrechen verlassen wird, werden alle in OnLoad gesicherten Werte wiederhergestellt
        /// </summary>
        private void PageSetupFormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers Cancel as well as None, so closing via the window's close box also reverts;
            // height and width are restored before the margins.
            if (ds != DialogResult.OK)
            {
                m_Page.PageHeight = (RDLSize)rdlconverter.ConvertFromString(rePageHeight);
                m_Page.PageWidth = (RDLSize)rdlconverter.ConvertFromString(rePageWidth);

                m_Page.LeftMargin =  (RDLSize)rdlconverter.ConvertFromString(reLeftMargin);
                m_Page.RightMargin = (RDLSize)rdlconverter.ConvertFromString(reRightMargin) ;
                m_Page.TopMargin = (RDLSize)rdlconverter.ConvertFromString(reTopMargin);
                m_Page.BottomMargin = (RDLSize)rdlconverter.ConvertFromString(reBottomMargin) ;
            }
            
        }

        
       

        /// <summary>
        /// prüft im Validating Event, ob der eingegebene Seitenrand eine gültige RDL-Größe im erlaubten Bereich ist
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageSetup_Validating(object sender, CancelEventArgs e)
        {
            // Shared by all four margin boxes, so sender is one of them.
            TextBox te = sender as TextBox;
            RDLSize size = new RDLSize(te.Text);
            if (! CheckValue(te))
            {
                ((TextBox)sender).SelectAll();
                er.SetError(te, "Ungültige Eingabe");
                // Cancelling keeps focus in the box and suppresses Validated, so the invalid text
                // never reaches the model.
                e.Cancel = true;
            }

            else
            {
                //der Seitenrand muss zwischen 0mm und 11557mm liegen
                if (size.ToMM() > 11557 || size.ToMM() < 0)

                {
                    er.SetError(te, "Der Seitenrand ist zu groß, er darf nur zwischen 0mm und 15577mm sein");
                    e.Cancel = true;
                    }
               
                else
                {
                    // An empty message removes the error mark left by an earlier failed input.
                    er.SetError(te, "");
                }
            }
        }

        /// <summary>
        /// setzt im Click-Event des OK-Buttons einen Wert, der dann im PageSetupFormClosing-Event abgefragt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonOK_Click(object sender, EventArgs e)
        {
            // Only records the choice; PageSetupFormClosing reads it later when the form closes.
            ds = DialogResult.OK;
        }

        /// <summary>
        /// Überprüft ob ein angegebener Wert eine RDLSize werden kann
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        private bool CheckValue(TextBox tb)
        {
            return rdlconverter.IsValid(tb.Text);
        }

        /// <summary>
        /// setzt im Click-Event des Abbrechen-Buttons einen Wert, der dann im PageSetupFormClosing-Event abgefragt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonAbbrechen_Click(object sender, EventArgs e)
        { 
            // Also reached through windowSmartPartInfo1.CancelButton, which points at this button.
            ds = DialogResult.Cancel;
        }

        /// <summary>
        /// Wird beim Laden des Dialogs aufgerufen, und setzt die aktuelle Ausrichtung im Drucklayout
        /// </summary>
        private void doHochQuer()
        {
            // Without both sizes the radio buttons keep their designer state.
            if (m_Page.PageHeight != null && m_Page.PageWidth != null)
            {
                // Portrait only if the height is strictly greater than the width, so a square page
                // counts as landscape; setting Checked raises CheckedChanged, but the radio state
                // then already matches the sizes, so no swap happens.
                m_RadioButtonHochformat.Checked = (m_Page.PageHeight.ToMM() > m_Page.PageWidth.ToMM());
                m_RadioButtonQuerformat.Checked = !m_RadioButtonHochformat.Checked;
            }
        }

        /// <summary>
        /// behandelt das Umsetzen der Werte für die Seitenhöhe/-breite bezogen auf die Ausrichtung im Drucklayout
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_RadioButtonHochformat_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons route here, and one click raises CheckedChanged on both;
            // whichever call comes first does the swap, and the second finds the sizes already
            // matching. Example: portrait 210 x 297 mm, clicking Querformat gives isNowHoch false,
            // and 297 > 210 swaps to width 297, height 210; the next call sees 210 > 297 false and
            // does nothing.
            bool isNowHoch;
            isNowHoch = m_RadioButtonHochformat.Checked;

            if (m_Page.PageHeight != null && m_Page.PageWidth != null)
            {

                if (isNowHoch && (m_Page.PageHeight.ToMM() < m_Page.PageWidth.ToMM()))
                {
                    RDLSize temp;
                    temp = m_Page.PageWidth;
                    m_Page.PageWidth = m_Page.PageHeight;

                    m_Page.PageHeight = temp;
                }

                if (!isNowHoch && (m_Page.PageHeight.ToMM() > m_Page.PageWidth.ToMM()))
                {
                    RDLSize temp;
                    temp = m_Page.PageHeight;
                    m_Page.PageHeight = m_Page.PageWidth;
                    m_Page.PageWidth = temp;
                }
            }
        }

        /// <summary>
        /// behandelt das Umsetzen der Werte für die Seitenhöhe/-breite bezogen auf die Ausrichtung im Drucklayout
        /// fällt mit der Hoch-Methode zusammen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_RadioButtonQuerformat_CheckedChanged(object sender, EventArgs e)
        {
            // Same logic, because the handler reads the Hochformat state rather than the sender.
            m_RadioButtonHochformat_CheckedChanged(sender, e);
        }


        /// <summary>
        /// Setzt die Breite/Höhe entsprechend dem im Dialog angegebenen Format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_extendedComboBoxPapier_SelectedItemChanged(object sender, EventArgs e)
        {
            // Fills pageWidth/pageHeight with the portrait strings of the chosen format before
            // they are applied.
            GetSelectedSize();
            //hoch und höher als breit
            if (m_RadioButtonHochformat.Checked && m_Page.PageHeight.ToMM() > m_Page.PageWidth.ToMM())
            {
                m_Page.PageHeight = (RDLSize) rdlconverter.ConvertFromString(pageHeight);
                m_Page.PageWidth = (RDLSize) rdlconverter.ConvertFromString(pageWidth);
            }
            //entweder hochbreiter oder Querformat
            else
            {
                m_Page.PageHeight = (RDLSize) rdlconverter.ConvertFromString(pageWidth);
                m_Page.PageWidth = (RDLSize) rdlconverter.ConvertFromString(pageHeight);
            }

        }

        /// <summary>
        /// Holt die Größen in mm zum jeweiligen Papierformat aus ComboBox
        /// </summary>
        private void GetSelectedSize()
        {
            //in abhängigkeit der DIN-Größe werden hier die Werte für die Breite/Höhe gesetzt
            switch (m_extendedComboBoxPapier.SelectedItem.ToString())
            {
                case "A3":
                    {

                        pageWidth = "29.70cm";
                        pageHeight = "42.00cm";
                    }
                    break;
                case "A4":
                    {

                        pageWidth = "21.00cm";
                        pageHeight = "29.70cm";
                    }
                    break;
                case "A5":
                    {

                        pageWidth = "14.80cm";
                        pageHeight = "21.00cm";
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// setzt beim Laden die aktuelle PapierGröße
        /// </summary>
        private void setSelectedPaper()
        {
            // The shorter side identifies the format, so portrait and landscape pages map to the
            // same entry.
            if (m_Page.PageWidth != null && m_Page.PageHeight != null)
            {
                if (m_Page.PageHeight.ToMM() > m_Page.PageWidth.ToMM())
                {
                    Set_m_extendedComboBoxPapier(m_Page.PageWidth);
                }

                else
                {
                    Set_m_extendedComboBoxPapier(m_Page.PageHeight);
                }
            }
            else
            {
                // Index 0 is "A5" given the item order A5, A4, A3 set in InitializeComponent.
                m_extendedComboBoxPapier.SelectedIndex = 0;
            }
        }

        private void Set_m_extendedComboBoxPapier(RDLSize size)
        {
            // Lower and upper bounds are exclusive; for example a short side of 297 mm selects A3,
            // 210 mm selects A4 and 148 mm selects A5.
            float sizemm = size.ToMM();
            //die kürzere Seite wird mit einem Toleranzbereich dem Papierformat zugeordnet, sonst wird A4 angezeigt
            if ((sizemm > 290) && (sizemm < 300))
            {
                m_extendedComboBoxPapier.SelectedIndex = (int)Papierformat.Anzeige_A3;
            }
            else
            {
                if ((sizemm > 200) && (sizemm < 220))
                {
                    m_extendedComboBoxPapier.SelectedIndex = (int)Papierformat.Anzeige_A4;
                }
                else
                {
                    if ((sizemm > 140) && (sizemm < 150))
                    {
                        m_extendedComboBoxPapier.SelectedIndex = (int)Papierformat.Anzeige_A5;
                    }
                    else
                    {
                        // Any other size falls back to index 1, which is "A4" in the item list.
                        m_extendedComboBoxPapier.SelectedIndex = 1;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// setzt beim Verlassen des Texteingabefeldet das Ergebnis neu 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textBoxLinks_Validated(object sender, EventArgs e)
        {
            // Runs only after PageSetup_Validating accepted the text; converting back and
            // reassigning shows the value in the converter's normalized form.
            m_Page.LeftMargin = (RDLSize)rdlconverter.ConvertFromString(m_textBoxLinks.Text);
            m_textBoxLinks.Text = rdlconverter.ConvertToString(m_Page.LeftMargin);
        }
        /// <summary>
        /// setzt beim Verlassen des Texteingabefeldet das Ergebnis neu 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textBoxRechts_Validated(object sender, EventArgs e)
        {
            // Same round trip as the left margin, for the right margin.
            m_Page.RightMargin = (RDLSize)rdlconverter.ConvertFromString(m_textBoxRechts.Text);
            m_textBoxRechts.Text = rdlconverter.ConvertToString(m_Page.RightMargin);
        }
        /// <summary>
        /// setzt beim Verlassen des Texteingabefeldet das Ergebnis neu 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textBoxOben_Validated(object sender, EventArgs e)
        {
            // Same round trip, for the top margin.
            m_Page.TopMargin = (RDLSize)rdlconverter.ConvertFromString(m_textBoxOben.Text);
            m_textBoxOben.Text = rdlconverter.ConvertToString(m_Page.TopMargin);
        }
        /// <summary>
        /// setzt beim Verlassen des Texteingabefeldet das Ergebnis neu 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textBoxUnten_Validated(object sender, EventArgs e)
        {
            // Same round trip, for the bottom margin.
            m_Page.BottomMargin = (RDLSize)rdlconverter.ConvertFromString(m_textBoxUnten.Text);
            m_textBoxUnten.Text = rdlconverter.ConvertToString(m_Page.BottomMargin);
        }

        #region IPropertyDesignerControls-Implementierung
        /// <summary>
        /// Setzt den Controller, der auf die Daten des Models zugreifen kann und diese 
        /// gegebenenfalls aktualisiert an das UI weitergeben kann.
        /// </summary>
        public object ControllerIrwDruck
        {
            get
            {
                // Shares the field behind Controller; assigning an object of another type sets the
                // controller to null.
                return controller as IrwDruckDesignerController;
            }
            set
            {
                controller = value as IrwDruckDesignerController;

            }
        }
        #endregion

        //fire the event, when smart part info changed
        private void FireRefreshSmartPartInfo()
        {
            // Raises RefreshSmartPartInfo only when it has subscribers.
            if (this.RefreshSmartPartInfo != null)
            {
                RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// wird benötigt, ist aber schon abgelöst worden
        /// </summary>
        /// <param name="value"></param>
        public void EditValue(object value)
        {
            // Both EditValue overloads throw NotSupportedException, so callers must not use this
            // control as a value editor.
            throw new NotSupportedException();
        }

        public void EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Separate from ds; no code in this class reads or writes it, and it does not drive the
        /// restore on close.
        /// </summary>
        public DialogResult DialogResult
        {
            get;
            set;
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// The event wiring made here connects the handlers: Validating and Validated on all four
        /// margin boxes, CheckedChanged on both radio buttons and SelectedItemChanged on the combo
        /// box. The order of the items A5, A4, A3 fixes the indices used when the paper is
        /// preselected, and only the Abbrechen button carries a DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.windowSmartPartInfo1 = new WindowSmartPartInfo();
            this.m_buttonOK = new Button();
            this.m_buttonAbbrechen = new Button();
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.m_labelRechts = new Label();
            this.m_labelLinks = new Label();
            this.m_textBoxRechts = new TextBox();
            this.m_textBoxLinks = new TextBox();
            this.m_labelUnten = new Label();
            this.m_labelOben = new Label();
            this.m_textBoxUnten = new TextBox();
            this.m_textBoxOben = new TextBox();
            this.m_GroupBoxSeitenränder = new ExtendedGroupBox();
            this.m_GroupBoxAusrichtung = new ExtendedGroupBox();
            this.m_RadioButtonQuerformat = new RadioButton();
            this.m_RadioButtonHochformat = new RadioButton();
            this.m_GroupBoxAbmessungen = new ExtendedGroupBox();
            this.m_extendedComboBoxPapier = new ExtendedComboBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.m_GroupBoxSeitenränder.SuspendLayout();
            this.m_GroupBoxAusrichtung.SuspendLayout();
            this.m_GroupBoxAbmessungen.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // windowSmartPartInfo1
            // 
            this.windowSmartPartInfo1.AcceptButton = this.m_buttonOK;
            this.windowSmartPartInfo1.CancelButton = this.m_buttonAbbrechen;
            this.windowSmartPartInfo1.Description = "";
            this.windowSmartPartInfo1.MaximizeBox = false;
            this.windowSmartPartInfo1.MinimizeBox = false;
            this.windowSmartPartInfo1.Modal = true;
            this.windowSmartPartInfo1.ShowIcon = false;
            this.windowSmartPartInfo1.ShowInTaskbar = false;
            this.windowSmartPartInfo1.StartPosition = FormStartPosition.CenterParent;
            this.windowSmartPartInfo1.Title = "Seite einrichten";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);
            // 
            // m_buttonOK
            // 
            this.m_buttonOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_buttonOK.Location = new Point(229, 339);
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.Size = new Size(75, 22);
            this.m_buttonOK.TabIndex = 4;
            this.m_buttonOK.Text = "OK";
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new EventHandler(this.m_buttonOK_Click);
            // 
            // m_buttonAbbrechen
            // 
            this.m_buttonAbbrechen.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_buttonAbbrechen.DialogResult = DialogResult.Cancel;
            this.m_buttonAbbrechen.Location = new Point(315, 339);
            this.m_buttonAbbrechen.Name = "m_buttonAbbrechen";
            this.m_buttonAbbrechen.Size = new Size(71, 22);
            this.m_buttonAbbrechen.TabIndex = 5;
            this.m_buttonAbbrechen.Text = "Abbrechen";
            this.m_buttonAbbrechen.UseVisualStyleBackColor = true;
            this.m_buttonAbbrechen.Click += new EventHandler(this.m_buttonAbbrechen_Click);
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "AusdruckEditor";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // m_labelRechts
            // 
            this.m_labelRechts.AutoSize = true;
            this.m_labelRechts.ForeColor = Color.FromArgb(60, 60, 60);
            this.m_labelRechts.Location = new Point(175, 36);
            this.m_labelRechts.Name = "m_labelRechts";
            this.m_labelRechts.Size = new Size(44, 13);
            this.m_labelRechts.TabIndex = 5;
            this.m_labelRechts.Text = "Rechts:";
            // 
            // m_labelLinks
            // 
            this.m_labelLinks.AutoSize = true;
            this.m_labelLinks.ForeColor = Color.FromArgb(60, 60, 60);
            this.m_labelLinks.Location = new Point(7, 36);
            this.m_labelLinks.Name = "m_labelLinks";
            this.m_labelLinks.Size = new Size(35, 13);
            this.m_labelLinks.TabIndex = 4;
            this.m_labelLinks.Text = "Links:";
            // 
            // m_textBoxRechts
            // 
            this.m_textBoxRechts.BackColor = Color.White;
            this.m_textBoxRechts.Location = new Point(226, 33);
            this.m_textBoxRechts.Name = "m_textBoxRechts";
            this.m_textBoxRechts.Size = new Size(100, 20);
            this.m_textBoxRechts.TabIndex = 1;
            this.m_textBoxRechts.Validating += new CancelEventHandler(this.PageSetup_Validating);
            this.m_textBoxRechts.Validated += new EventHandler(this.m_textBoxRechts_Validated);
            // 
            // m_textBoxLinks
            // 
            this.m_textBoxLinks.BackColor = Color.White;
            this.m_textBoxLinks.Location = new Point(49, 33);
            this.m_textBoxLinks.Name = "m_textBoxLinks";
            this.m_textBoxLinks.Size = new Size(100, 20);
            this.m_textBoxLinks.TabIndex = 0;
            this.m_textBoxLinks.Validating += new CancelEventHandler(this.PageSetup_Validating);
            this.m_textBoxLinks.Validated += new EventHandler(this.m_textBoxLinks_Validated);
            // 
            // m_labelUnten
            // 
            this.m_labelUnten.AutoSize = true;
            this.m_labelUnten.ForeColor = Color.FromArgb(60, 60, 60);
            this.m_labelUnten.Location = new Point(175, 62);
            this.m_labelUnten.Name = "m_labelUnten";
            this.m_labelUnten.Size = new Size(39, 13);
            this.m_labelUnten.TabIndex = 7;
            this.m_labelUnten.Text = "Unten:";
            // 
            // m_labelOben
            // 
            this.m_labelOben.AutoSize = true;
            this.m_labelOben.ForeColor = Color.FromArgb(60, 60, 60);
            this.m_labelOben.Location = new Point(7, 62);
            this.m_labelOben.Name = "m_labelOben";
            this.m_labelOben.Size = new Size(36, 13);
            this.m_labelOben.TabIndex = 6;
            this.m_labelOben.Text = "Oben:";
            // 
            // m_textBoxUnten
            // 
            this.m_textBoxUnten.BackColor = Color.White;
            this.m_textBoxUnten.Location = new Point(226, 59);
            this.m_textBoxUnten.Name = "m_textBoxUnten";
            this.m_textBoxUnten.Size = new Size(100, 20);
            this.m_textBoxUnten.TabIndex = 3;
            this.m_textBoxUnten.Validating += new CancelEventHandler(this.PageSetup_Validating);
            this.m_textBoxUnten.Validated += new EventHandler(this.m_textBoxUnten_Validated);
            // 
            // m_textBoxOben
            // 
            this.m_textBoxOben.BackColor = Color.White;
            this.m_textBoxOben.Location = new Point(49, 59);
            this.m_textBoxOben.Name = "m_textBoxOben";
            this.m_textBoxOben.Size = new Size(100, 20);
            this.m_textBoxOben.TabIndex = 2;
            this.m_textBoxOben.Validating += new CancelEventHandler(this.PageSetup_Validating);
            this.m_textBoxOben.Validated += new EventHandler(this.m_textBoxOben_Validated);
            // 
            // m_GroupBoxSeitenränder
            // 
            this.m_GroupBoxSeitenränder.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.m_GroupBoxSeitenränder, 2);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_labelRechts);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_textBoxUnten);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_labelLinks);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_textBoxOben);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_textBoxRechts);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_labelOben);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_textBoxLinks);
            this.m_GroupBoxSeitenränder.Controls.Add(this.m_labelUnten);
            this.m_GroupBoxSeitenränder.Location = new Point(24, 173);
            this.m_GroupBoxSeitenränder.Name = "m_GroupBoxSeitenränder";
            this.m_GroupBoxSeitenränder.Size = new Size(362, 87);
            this.m_GroupBoxSeitenränder.TabIndex = 3;
            this.m_GroupBoxSeitenränder.Text = "Seitenränder";
            // 
            // m_GroupBoxAusrichtung
            // 
            this.m_GroupBoxAusrichtung.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.m_GroupBoxAusrichtung, 2);
            this.m_GroupBoxAusrichtung.Controls.Add(this.m_RadioButtonQuerformat);
            this.m_GroupBoxAusrichtung.Controls.Add(this.m_RadioButtonHochformat);
            this.m_GroupBoxAusrichtung.Location = new Point(24, 99);
            this.m_GroupBoxAusrichtung.Name = "m_GroupBoxAusrichtung";
            this.m_GroupBoxAusrichtung.Size = new Size(362, 68);
            this.m_GroupBoxAusrichtung.TabIndex = 2;
            this.m_GroupBoxAusrichtung.Text = "Ausrichtung";
            // 
            // m_RadioButtonQuerformat
            // 
            this.m_RadioButtonQuerformat.AutoSize = true;
            this.m_RadioButtonQuerformat.ForeColor = Color.Black;
            this.m_RadioButtonQuerformat.Location = new Point(137, 32);
            this.m_RadioButtonQuerformat.Name = "m_RadioButtonQuerformat";
            this.m_RadioButtonQuerformat.Size = new Size(77, 17);
            this.m_RadioButtonQuerformat.TabIndex = 1;
            this.m_RadioButtonQuerformat.TabStop = true;
            this.m_RadioButtonQuerformat.Text = "Querformat";
            this.m_RadioButtonQuerformat.UseVisualStyleBackColor = true;
            this.m_RadioButtonQuerformat.CheckedChanged += new EventHandler(this.m_RadioButtonQuerformat_CheckedChanged);
            // 
            // m_RadioButtonHochformat
            // 
            this.m_RadioButtonHochformat.AutoSize = true;
            this.m_RadioButtonHochformat.Location = new Point(10, 32);
            this.m_RadioButtonHochformat.Name = "m_RadioButtonHochformat";
            this.m_RadioButtonHochformat.Size = new Size(80, 17);
            this.m_RadioButtonHochformat.TabIndex = 0;
            this.m_RadioButtonHochformat.TabStop = true;
            this.m_RadioButtonHochformat.Text = "Hochformat";
            this.m_RadioButtonHochformat.UseVisualStyleBackColor = true;
            this.m_RadioButtonHochformat.CheckedChanged += new EventHandler(this.m_RadioButtonHochformat_CheckedChanged);
            // 
            // m_GroupBoxAbmessungen
            // 
            this.m_GroupBoxAbmessungen.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.m_GroupBoxAbmessungen, 2);
            this.m_GroupBoxAbmessungen.Controls.Add(this.m_extendedComboBoxPapier);
            this.m_GroupBoxAbmessungen.Location = new Point(24, 23);
            this.m_GroupBoxAbmessungen.Name = "m_GroupBoxAbmessungen";
            this.m_GroupBoxAbmessungen.Size = new Size(362, 69);
            this.m_GroupBoxAbmessungen.TabIndex = 1;
            this.m_GroupBoxAbmessungen.Text = "Papier";
            // 
            // m_extendedComboBoxPapier
            // 
            this.m_extendedComboBoxPapier.CaptionAlign = CaptionAlignment.Left;
            this.m_extendedComboBoxPapier.DropDownStyle = ExtendedComboBox.ExtendedComboBoxStyle.DropDownList;
            this.m_extendedComboBoxPapier.Items.AddRange(new object[] {
            "A5",
            "A4",
            "A3"});
            this.m_extendedComboBoxPapier.Location = new Point(10, 26);
            this.m_extendedComboBoxPapier.Name = "m_extendedComboBoxPapier";
            this.m_extendedComboBoxPapier.Size = new Size(150, 23);
            this.m_extendedComboBoxPapier.TabIndex = 0;
            this.m_extendedComboBoxPapier.SelectedItemChanged += new EventHandler(this.m_extendedComboBoxPapier_SelectedItemChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 13F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 82F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.m_GroupBoxAbmessungen, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_GroupBoxSeitenränder, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_GroupBoxAusrichtung, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_buttonOK, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_buttonAbbrechen, 3, 4);
            this.tableLayoutPanel1.Location = new Point(0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 76F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 74F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 94F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 13F));
            this.tableLayoutPanel1.Size = new Size(413, 377);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // PageSetupView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximumSize = new Size(464, 382);
            this.MinimumSize = new Size(416, 382);
            this.Name = "PageSetupView";
            this.Size = new Size(416, 382);
            this.m_GroupBoxSeitenränder.ResumeLayout(false);
            this.m_GroupBoxSeitenränder.PerformLayout();
            this.m_GroupBoxAusrichtung.ResumeLayout(false);
            this.m_GroupBoxAusrichtung.PerformLayout();
            this.m_GroupBoxAbmessungen.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
