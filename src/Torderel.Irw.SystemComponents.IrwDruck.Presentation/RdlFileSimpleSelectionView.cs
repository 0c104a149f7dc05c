using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
   /// <summary>
   /// Auswahlansicht für Rdl-Dateien über eine XGridComboBox
   /// </summary>
   [ActionContext("View")]
   [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSimpleSelectionSmartPart")]
   public partial class RdlFileSimpleSelectionView : UserControlBase, ISmartPartInfoProvider
   {
      /// <summary>
      /// Event definieren, mit dem jemand die Liste zum reload ins Controller auslösen kann
      /// </summary>
      [EventPublication("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileSimpleSelectionView.UpdateListData", PublicationScope.WorkItem)]
      public event EventHandler<DataEventArgs<object>> EvenDataListeUpdate;

      /// <summary>
      /// Event für den Aufruf von NewDocument
      /// Ausgelöst wird dieser Event, wenn der Nutzer NeuLinkText (#Neu#) auswählt
      /// </summary>
      [EventPublication("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileSimpleSelectionView.NewDocument", PublicationScope.WorkItem)]
      public event EventHandler<DataEventArgs<object>> EventNewDocument;

      /// <summary>
      /// Event für den Aufruf von DocumentChanged
      /// Ausgelöst wird dieser Event, wenn der Nutzer ein Value in der XGridComboBox auswählt
      /// </summary>
      [EventPublication("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileSimpleSelectionView.DocumentChanged", PublicationScope.WorkItem)]
      public event EventHandler<DataEventArgs<object>> EventDocumentChanged;

      /// <summary>
      /// Handlers are wired here and unwired in Dispose in reverse order; keep both lists in step.
      /// </summary>
      public RdlFileSimpleSelectionView()
      {
         Tracer.Information(TraceCategories.Default, "RdlFileSimpleSelectionView: ctor");
         
            InitializeComponent();

            infoProvider.Items.Add(smartPartInfo1);
            infoProvider.Items.Add(windowSmartPartInfo1);
            CreateControlComplete += RdlFileSimpleSelectionView_CreateControlComplete;
            Loaded += RdlFileSimpleSelectionView_Loaded;

            mXGridComboBox.SelectedItemChanged += mXGridComboBox_SelectedItemChanged;
            mXGridComboBox.AddNewClicked += mXGridComboBox_AddNewClicked; 
            mXGridComboBox.BeforeShowDropDown += xGridComboBoxDokumentErsteSeite_BeforeShowDropDown;
            mXGridComboBox.AfterShowDropDown += mXGridComboBox_AfterShowDropDown;
            mXGridComboBox.SelectionConfirmed += xGridComboBoxDokumentErsteSeite_SelectionConfirmed;
            mXGridComboBox.Load += mXGridComboBox_Load;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing == true && IsDisposed == false)
         {
            // Controller is only subscribed once the view has loaded, so it may be null or not yet
            // attached here.
            if (Controller != null)
            {
               Controller.PropertyChanged -= OnControllerPropertyChanged;
            }

            mXGridComboBox.Load -= mXGridComboBox_Load;
            mXGridComboBox.SelectionConfirmed -= xGridComboBoxDokumentErsteSeite_SelectionConfirmed;
            mXGridComboBox.AfterShowDropDown -= mXGridComboBox_AfterShowDropDown;
            mXGridComboBox.BeforeShowDropDown -= xGridComboBoxDokumentErsteSeite_BeforeShowDropDown;
            mXGridComboBox.AddNewClicked -= mXGridComboBox_AddNewClicked;
            mXGridComboBox.SelectedItemChanged -= mXGridComboBox_SelectedItemChanged;
            Loaded -= RdlFileSimpleSelectionView_Loaded;
            CreateControlComplete -= RdlFileSimpleSelectionView_CreateControlComplete;
         }

         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      [CreateNew]
      public RdlFileSimpleSelectionController Controller { get; set; }

      #region ISmartPartInfoProvider Members

      public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
      {
         return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
      }

      #endregion

      public event EventHandler RefreshSmartPartInfo;

      private void FireRefreshSmartPartInfo()
      {
         EventHandler refreshDelegate = RefreshSmartPartInfo;

         if (refreshDelegate != null)
            refreshDelegate(this, EventArgs.Empty);
      }

      private int IndexSpalteGuid { get; set; }

      private int IndexSpalteName { get; set; }

      private int IndexSpalteHerkunft { get; set; }

      private bool IsViewLoaded { get; set; }

      private GridRow ItemSelected { get; set; }

      /// <summary>
      /// Holds no value of its own; reads and writes go straight to the controller's selected id.
      /// </summary>
      private Guid SelectedValueListItem
      {
         get
         {
            return this.Controller.SeletctedGuid;
         }
         set
         {
            this.Controller.SeletctedGuid = value;
         }
      }

      /// <summary>
      /// Breite der Spalte Herkunft
      /// </summary>
      private int BreiteSpalteHerkunft { get; set; }

      /// <summary>
      /// Flag ob im CBO "Keine Angabe" steht
      /// </summary>
      private bool IsKeineAngabe { get; set; }

      #region Layout

      private void ViewStartup()
      {
      }

      /// <summary>
      /// Parameter im Zusammenhang mit der grafischen Aufbereitung der Listenelemente
      /// </summary>
      private void SetListenLayout()
      {
         // Spalten anlegen
         mXGridComboBox.DropDownControl.MultiSelect = false;
         mXGridComboBox.ColumnHeadersVisible = true;
         // The three column indexes are only set on Loaded, so this must not run before that
         // handler.
         mXGridComboBox.DropDownControl.GetColumn(0, IndexSpalteHerkunft).Width = this.BreiteSpalteHerkunft;
         mXGridComboBox.DropDownControl.GetColumn(0, this.IndexSpalteName).Width = 500;
         mXGridComboBox.DropDownControl.GetColumn(0, this.IndexSpalteGuid).Visible = false;
         // Display and value members are taken from the column names at the fixed indexes, so the
         // table's column order must be origin, id, name.
         mXGridComboBox.DisplayMember = this.Controller.ListDokumente.Columns[this.IndexSpalteName].ColumnName;
         mXGridComboBox.ValueMember = this.Controller.ListDokumente.Columns[IndexSpalteGuid].ColumnName;
         mXGridComboBox.SearchColumnsOption = SearchColumnsOption.BindingMember;

         // den Button für das Addieren eines neu Eintrages einblenden, falls im ItemSource #Neu# als Bezeichnung steht
         if (string.IsNullOrEmpty(this.Controller.NeuLinkText))
         {
            mXGridComboBox.AddNewRow = false;
         }
         else
         {
            mXGridComboBox.AddNewRow = true;
            mXGridComboBox.AddNewRowPrompt = this.Controller.NeuLinkText;
         }

         if (IsKeineAngabe)
         {
            // A marker text rather than an id is set while the entry for a new document is active.
            mXGridComboBox.SelectedValue = "<Keine Angabe>";
         }
         else
         {
            mXGridComboBox.SelectedValue = this.SelectedValueListItem;
         }
      }

      /// <summary>
      /// Name der jeweiligen Zeile zurückliefern durch den eventuell Versatz durch das Herkunftsspalte
      /// </summary> 
      private String GetListenItemName(GridRow oRow)
      {
         Guard.ArgumentNotNull(oRow, "oRow");

         // Throws if the bound object is not a DataRowView or the cell is not a string.
         return (String)(oRow.BindedObject as DataRowView).Row.ItemArray[IndexSpalteName];
      }

      /// <summary>
      /// Guid der jeweiligen Zeile zurückliefern
      /// </summary> 
      private Guid GetListenItemGuid(GridRow oRow)
      {
         Guard.ArgumentNotNull(oRow, "oRow");

         return (Guid)(oRow.BindedObject as DataRowView).Row.ItemArray[IndexSpalteGuid];
      }

      /// <summary>
      /// Herkunft der jeweiligen Zeile zurückliefern
      /// </summary> 
      private char GetListenItemHerkunft(GridRow oRow)
      {
         Guard.ArgumentNotNull(oRow, "oRow");

         string str = (String)(oRow.BindedObject as DataRowView).Row.ItemArray[IndexSpalteHerkunft];
         // Only the first character of the origin text is used; an empty origin string throws.
         return str[0];
      }

      /// <summary>
      /// Name der jeweiligen Zeile zurückliefern durch den eventuell Versatz durch das Herkunftsspalte
      /// </summary> 
      private String GetListenItemName(DataRow oRow)
      {
         Guard.ArgumentNotNull(oRow, "oRow");

         return (String)oRow[IndexSpalteName];
      }

      /// <summary>
      /// Guid der jeweiligen Zeile zurückliefern
      /// </summary> 
      private Guid GetListenItemGuid(DataRow oRow)
      {
         Guard.ArgumentNotNull(oRow, "oRow");

         return (Guid)oRow[IndexSpalteGuid];
      }

      /// <summary>
      /// Herkunft der jeweiligen Zeile zurückliefern
      /// </summary> 
      private char GetListenItemHerkunft(DataRow oRow)
      {
         Guard.ArgumentNotNull(oRow, "oRow");

         string str = (string)oRow[IndexSpalteHerkunft];
         return str[0];
      }

      #endregion Layout

      private void EnableDisableControls()
      {
      }

      #region Dump

      /// <summary>
      /// Zeilendump
      /// </summary>
      private void DumpInfo(String strText)
      {
         DumpListe();
      }

      private void DumpListe()
      {
         #region Dump

         foreach (DataRow oRow in Controller.DatenListe.Tables[0].Rows)
         {
         }
         #endregion Dump
      }

      /// <summary>
      /// Ausgabe eine Zeile für Dump
      /// </summary>
      private void DumpRow(GridRow oRow, string strBemerkung)
      {

         if (oRow == null)
         {
            return;
         }


         foreach (GridCell oCell in oRow.GridCells)
         {
         }
      }

      /// <summary>
      /// Ausgabe eine Zeile für Dump
      /// </summary>
      private void DumpRow(DataRow oRow, string strBemerkung)
      {

         if (oRow == null)
         {
            return;
         }


         foreach (object obj in oRow.ItemArray)
         {
         }
      }

      /// <summary>
      /// Ausgabe eine Row mit der gegebenen Guid für Dump
      /// </summary>
      private void DumpRow(Guid oGuid, string strBemerkung)
      {
         Guid oGuidAusListe;

         foreach (DataRow oRow in Controller.ListDokumente.Rows)
         {
            // Assumes every row has a Guid in the id column; DBNull throws on the cast.
            oGuidAusListe = (Guid)oRow.ItemArray[IndexSpalteGuid];

            // gefundene DataRow mit der Guid ausgeben
            if (oGuid.Equals(oGuidAusListe))
            {
               DumpRow(oRow, strBemerkung);
               return;
            }
         }
      }
      #endregion Dump

      #region Event-Handling

      private void xGridComboBoxDokumentErsteSeite_BeforeShowDropDown(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Remember the current origin column width so SetListenLayout can restore it after the
         // data source is replaced.
         this.BreiteSpalteHerkunft = mXGridComboBox.DropDownControl.GetColumn(0, this.IndexSpalteHerkunft).Width;

         // Saved before the reload so the selection can be restored once the list is set again.
         if (mXGridComboBox.SelectedValue != null)
         {
            this.SelectedValueListItem = (Guid)mXGridComboBox.SelectedValue;
         }

         object oNull = "";

         // Hänge mich an ein Event dran, um mich von Aussen aufdatieren zu lassen
         this.EvenDataListeUpdate(this.Controller.WorkItem, new DataEventArgs<object>(oNull));

         // Setzen
         mXGridComboBox.DataSource = Controller.ListDokumente;

         // Rebinding resets columns, so widths, visibility and members must be applied again.
         SetListenLayout();
      }

      private void xGridComboBoxDokumentErsteSeite_SelectionConfirmed(object sender, EventArgs e)
      {
      }

      private void mXGridComboBox_Load(object sender, System.EventArgs e)
      {
      }

      private void mXGridComboBox_AddNewClicked(object sender, System.EventArgs e)
      {
         // Breite der Spalte Herkunft für die Anzeige vormerken
         this.BreiteSpalteHerkunft = this.mXGridComboBox.DropDownControl.GetColumn(0, this.IndexSpalteHerkunft).Width;

         // Keine Angabe im CBO anzeigen
         this.IsKeineAngabe = true;
         // The marker flag is set first so that selection changes caused here do not clear it via
         // SetListenLayout.
         this.mXGridComboBox.Text = "<Keine Angabe>";
         this.mXGridComboBox.SelectedValue = Guid.Empty;

         object oNull = "";

         // Hänge mich an ein Event dran, um mich von Aussen aufdatieren zu lassen
         this.EventNewDocument(this.Controller.WorkItem, new DataEventArgs<object>(oNull));
      }

      private void mXGridComboBox_AfterShowDropDown(object sender, System.EventArgs e)
      {
         if (IsKeineAngabe)
         {
            if (this.mXGridComboBox.Text.Equals("<Keine Angabe>"))
            {
            }
         }
         else
         {
            // Restores the remembered selection after the drop-down has opened and rebound.
            this.mXGridComboBox.SelectedValue = this.SelectedValueListItem;
         }
      }

      private void mXGridComboBox_SelectedItemChanged(object sender, System.EventArgs e)
      {
         // Ignores changes raised while data binding happens before load and when nothing is
         // selected.
         if (!this.IsViewLoaded || this.mXGridComboBox.SelectedValue == null)
         {
            return;
         }

         // Wurde der Wert im CBO geändert, dann liegt das Flag nicht mehr auf true
         this.IsKeineAngabe = false;

         // Same id as before means no change event is published; this also stops an echo when the
         // controller pushes a value.
         if (this.SelectedValueListItem.Equals((Guid)mXGridComboBox.SelectedValue))
         {
            return;
         }

         Controller.SeletctedGuid = (Guid)mXGridComboBox.SelectedValue;

         // Hänge mich an ein Event dran, um mich von Aussen über die Changes aufdatieren zu lassen
         this.EventDocumentChanged(this.Controller.WorkItem, new DataEventArgs<object>(mXGridComboBox.SelectedValue));
      }

      private void m_exAbschlusszweck_DoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
      {
      }

      private void RdlFileSimpleSelectionView_CreateControlComplete(object sender, EventArgs e)
      {
         ViewStartup();
      }

      private void RdlFileSimpleSelectionView_Loaded(object sender, EventArgs e)
      {
         // Fixed column order: origin 0, id 1, name 2. It must match the list table and be set
         // before SetListenLayout.
         this.IndexSpalteHerkunft = 0;
         this.IndexSpalteGuid = 1;
         this.IndexSpalteName = 2;

         string strText = Controller.LableText;
         if (string.IsNullOrEmpty(strText))
         {
            mLabel.Text = "";
            // The label is hidden when no text is given, so the grid takes the whole row.
            mLabel.Visible = false;
         }
         else
         {
            mLabel.Text = strText;
            
         }

         mXGridComboBox.DataSource = this.Controller.ListDokumente;
         SelectedValueListItem = Controller.SeletctedGuid;

         // Standard Breite für Spalte Herkunft
         this.BreiteSpalteHerkunft = 50;

         SetListenLayout();

         FireRefreshSmartPartInfo();
         // Set only after the initial layout so selection changes raised during setup are not
         // published.
         IsViewLoaded = true;

         ExtendedGrid xport = mXGridComboBox.DropDownControl;
         if (xport != null)
         {
            xport.AllowSort = true;
         }

         // Subscribed last, so controller pushes never reach a view that has not finished loading.
         Controller.PropertyChanged += OnControllerPropertyChanged;
      }

      private void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         switch (e.PropertyName)
         {
            // Also bei Refresh Update CBO.dropDown
            case "SelectedGuid": 

               IsKeineAngabe = false;
               // Clearing first forces the grid to take the value again even when it equals the
               // current one.
               mXGridComboBox.SelectedValue = null;

               mXGridComboBox.SelectedValue = SelectedValueListItem;
               break;
         }

      }
      #endregion Event-Handling
   }

}
