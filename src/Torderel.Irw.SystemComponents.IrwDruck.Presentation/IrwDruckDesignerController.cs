using System;
using System.ComponentModel;
using System.Drawing;
using Torderel.Framework.StateModel;
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    /// <summary>
    /// The controller of Workflow layer of the compound component that manages the report definition.
    /// The used view must be of type IIrwDruckView. The derived view should called IrwDruckXXXView.
    /// The controller can also be named this way.
    /// </summary>
    /// <remarks>
    /// To attach to the event PropertyChanged of an instance of a controller defined by user,
    ///  notice, that initially this event has no attached delegate operators. This member is not initialized
    ///  in general, that's why the event is not created automatically by the underlying parent class ControllerBase.
    /// An example of occurrence of this requirement is the IrwDruckInfoController class.
    /// </remarks>
    public class IrwDruckDesignerController : ControllerBase, INotifyPropertyChanged, IIrwDruckDesignerController
    {
        #region State keys

        /// <summary>
        /// These keys address the shared state store; other components reading the same entries
        /// must use identical strings.
        /// </summary>
        private const string ReportStateKey = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report";
        private const string ModelReportStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.m_ModelReport";
        private const string SelectionStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.SelectionReportElementsChanged";
        private const string HoveredReportElementStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.HoveredReportElement";
        /// <summary>
        /// Both the Report setter and SetReport write this key, with opposite values.
        /// </summary>
        private const string ReportChangedStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportChanged";
        private const string WithLinkbarStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.WithLinkbar";
        private const string ApplicationStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Application";
        private const string ReportNameStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportName";
        private const string ModalStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Modal";
        private const string PageBackgroundImageStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.PageBackgroundImage";
        private const string EditBackgroundImageStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.EditBackgroundImage";
        private const string InsertReportItemStateKey = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.InsertReportItem";

        #endregion State keys

        #region Events

        /// <summary>
        /// The event that occurs if an edit of element caused an action to Application.
        /// </summary>
        [EventPublication(InternalShares.EventConstants.ActionEdit, PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> ActionEvent;
        #region Fire-Methoden

        internal void FireAction(string s)
        {
            // The string payload is wrapped so subscribers receive it through DataEventArgs.
            if (ActionEvent != null) ActionEvent(this, new DataEventArgs<string>(s));
        }
        #endregion Fire-Methoden

        #endregion Events

        #region Events
        /// <summary>
        /// Event (masked with "SelectedReportElementsChanged")
        ///  for the selection changed of the report element in the report element grid
        /// </summary>
        [EventPublication(InternalShares.EventConstants.SelectedReportElementsChanged, PublicationScope.Application)]
        public event EventHandler<EventArgs> SelectedReportElementsChanged;
        
        /// <summary>
        /// Event only for custom report hovered over element.
        /// </summary>
        [EventPublication(InternalShares.EventConstants.ReportElementHovered, PublicationScope.Application)]
        public event EventHandler<EventArgs> ReportElementHovered;

        /// <summary>
        /// Event occurs if report from external instanced.
        /// </summary>
        [EventPublication(InternalShares.EventConstants.ReportModelChanged, PublicationScope.Application)]
        public event EventHandler<EventArgs> ReportModelChanged;
        
        #endregion

        #region Overriden Methods

        /// <summary>
        /// The clean up that marked <see cref="ControllerBase.IsDisposed"/> to true.
        /// </summary>
        /// <param name="disposing">If true, it is a definitive disposal.</param>
        /// <remarks>In this method it is assumed that it is <c>not</c> executed in the disposal phase
        ///  of the hosting container, because the event aggregator is disposed at same time from its host.
        ///  In such a case the event aggregator is a disposed twice. Due to its implementation as singleton
        ///  instance its okay but recommended.
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            // the event handlers are connected to the view or view element, which holds also the subscription of its controller
            //  to its contained instances.
            if (disposing && !this.IsDisposed)
            {
                // Dropping the subscribers here keeps the view from being held alive through this
                // controller after disposal.
                ActionEvent = null;
                SelectedReportElementsChanged = null;
                ReportElementHovered = null;
                ReportModelChanged = null;
                // InsertReportItemChange has no publication attribute, so it is cleared here
                // together with the published events.
                InsertReportItemChange = null;
            }
            // The base call runs even on a second Dispose, so repeated disposal must be tolerated
            // by ControllerBase.
            base.Dispose(disposing);
        }
        #endregion Public Methods

        #region State

        private Report m_Report;

        [StateChanged(ReportStateKey, ThreadOption.UserInterface)]
        public void OnStateRDLReportChanged(object sender, StateChangedEventArgs e)
        {
            // Assigning through the property writes the same instance back, but the reference
            // check stops a loop because the value no longer differs.
            Report = State[ReportStateKey] as Report;
        }

        [State(ReportStateKey)]
        public Report Report
        {
            get
            {
                return m_Report;
            }
            set
            {
                // Reference comparison: assigning the same instance again neither touches the
                // state nor raises PropertyChanged.
                if (value != m_Report)
                {
                    m_Report = value;
                    if (State != null)
                    {
                        State[ReportStateKey] = m_Report;
                        // A report set through this property counts as unchanged; SetReport is the
                        // path that marks it changed.
                        State[ReportChangedStateKey] = false;
                    }
                    // Raised after the state is written, so listeners already see the new report
                    // in the store.
                    NotifyPropertyChanged("Report");
                }
            }
        }

        private RDL.Model.Report m_ModelReport;
        [State(ModelReportStateKey)]
        public RDL.Model.Report ModelReport
        {
            get
            {
                return m_ModelReport;
            }
            set
            {
                // Unlike Report, this setter raises no notification; ReportModelChanged comes only
                // from the state handler below.
                if (value != m_ModelReport)
                {
                    m_ModelReport = value;
                    if (State != null)
                        State[ModelReportStateKey] = m_ModelReport;
                }
            }
        }

        [StateChanged(ModelReportStateKey, ThreadOption.UserInterface)]
        public void OnStateRDLModelReportChanged(object sender, StateChangedEventArgs e)
        {
            // The assignment rewrites the store only when the instance differs, so the store
            // change that triggered this does not loop.
            ModelReport = State[ModelReportStateKey] as RDL.Model.Report;

            // Wird ausgeführt, wenn der Report ausgetauscht wird.
            // Lädt nach dem Austausch das Object wieder neu.
            if (ReportModelChanged != null)
                ReportModelChanged(sender, e);
        }

        [StateChanged(SelectionStateKey, ThreadOption.UserInterface)]
        public void OnStateReportSelectionChanged(object sender, StateChangedEventArgs e)
        {
            // A missing or wrongly typed entry yields null, which the setter turns into an empty
            // array.
            SelectedReportElements = State[SelectionStateKey] as RDL.Model.ReportBase[];
            if (SelectedReportElementsChanged != null)
                SelectedReportElementsChanged(sender, e);
        }

        /// <summary>
        /// Starts empty, so readers never see null here.
        /// </summary>
        private RDL.Model.ReportBase[] m_SelectedReportElements = new RDL.Model.ReportBase[0];
        [State(SelectionStateKey)]
        public RDL.Model.ReportBase[] SelectedReportElements
        {
            get
            {
                return m_SelectedReportElements;
            }
            set
            {
                if (value != m_SelectedReportElements)
                {
                    // Null is normalised to an empty array; callers may rely on
                    // SelectedReportElements never being null.
                    if (value == null)
                        value = new RDL.Model.ReportBase[0];
                    m_SelectedReportElements = value;
                    if (State != null)
                        State[SelectionStateKey] = m_SelectedReportElements;
                }
            }
        }

        private RDL.Model.ReportElement m_HoveredReportElement;
        [State(HoveredReportElementStateKey)]
        public RDL.Model.ReportElement HoveredReportElement
        {
            get
            {
                return m_HoveredReportElement;
            }
            set
            {
                // Hovering the same element again raises no event, which avoids repeated
                // notifications while the mouse moves inside one element.
                if (value != this.HoveredReportElement)
                {
                    m_HoveredReportElement = value;
                    if (State != null)
                        State[HoveredReportElementStateKey] = m_HoveredReportElement;
                    if (ReportElementHovered != null)
                        ReportElementHovered(m_HoveredReportElement, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Set the report. Used to exchange the report from e.g. preview.
        /// </summary>
        /// <param name="report">The report to replace</param>
        internal void SetReport(Report report)
        {
            // Goes around the Report property, so no PropertyChanged is raised for an exchange
            // from the preview.
            if (report != this.m_Report)
            {
                m_Report = report;
                if (State != null)
                {
                    State[ReportStateKey] = m_Report;
                    // An exchanged report is flagged as changed in the store, though
                    // m_reportChanged is left as it was.
                    State[ReportChangedStateKey] = true;
                }
            }
        }
        #endregion State

        #region Properties

        public bool WithLinkbar
        {
            get
            {
                // Without a state store the link bar counts as off.
                if (State == null)
                    return false;

                // A missing entry reads as false; any stored value must be convertible to bool.
                return Convert.ToBoolean(State[WithLinkbarStateKey] ?? false);
            }
        }

        public bool RenameAktiv
        {
            get;
            set;
        }
        /// <summary>
        /// Waren beim Laden der Definition Änderungen sichtbar?
        ///  wird in RDLEngine beim Laden des Reportes gesetzt, damit die Meldung kommt, wenn, Anwendung in gewiesser
        ///   Zeit - was man beim Test von Editor nur tut - nicht mehr bedient wird.
        ///   Einfaches Anzeigen im Schema, MasterRows schließen und wieder öffnen genügt, also nur Veränderungen,
        ///   die mit den Controllern der Schemaingenieure durchgeführt werden.
        /// </summary>
        public bool ReportChanged
        {
            get
            {
                return m_reportChanged;
            }
            set
            {
                // The store is written before the field, and the notification is raised even when
                // the value did not change.
                if (State != null)
                    State[ReportChangedStateKey] = value;
                m_reportChanged = value;
                NotifyPropertyChanged("ReportChanged");
            }
        }
        /// <summary>
        /// For notification that <c>m_reportChanged</c> has been changed.
        /// </summary>
        private bool m_reportChanged;

        /// <summary>
        /// Called from the engine on changed report after import from word template.
        /// </summary>
        public void ReportChangedImportWord()
        {
            // Listeners recognise this notification by the name "ReportImportWord", although no
            // such property exists.
            NotifyPropertyChanged("ReportImportWord");
        }

        /// <summary>
        /// Event zum Austausch eines Elements im Report mit einem anderen
        ///  z.Z. nur eingesetzt wenn man sich im ChartEditorView befindet und das Element ReportChart
        ///  ist dann kann man mit dieser Funktion dieses Element gegen ein anderes RDL-ReportElement austauschen.
        /// </summary>
        public event EventHandler<EventArgs> InsertReportItemChange;

        /// <summary>
        /// Gets or sets the m_InsertReportItem
        ///  z.Z. nur eingesetzt wenn man sich im ChartEditorView befindet und das Element ReportChart
        ///  ist dann kann man mit dieser Funktion dieses Element gegen ein anderes RDL-ReportElement austauschen.
        /// </summary>
        /// <value>The m_ InsertReportItem.</value>
        [State(InsertReportItemStateKey)]
        public object InsertReportItem
        {
            get { return m_InsertReportItem; }
            set
            {
                // Every assignment raises InsertReportItemChange, even when the same value is set
                // again.
                m_InsertReportItem = value;
                if (InsertReportItemChange != null)
                    InsertReportItemChange(this, new EventArgs());
            }
        }
        /// <summary>
        /// 
        /// m_InsertReportItem
        /// </summary>
        private object m_InsertReportItem;
        /// <summary>
        /// Modal/nicht Modal anzeigen
        /// </summary>
        [State(ModalStateKey)]
        public bool Modal { get; set; }

        /// <summary>
        /// Setzen der Hintergrundgrafik
        /// </summary>
        [State(PageBackgroundImageStateKey)]
        public Image PageBackgroundImage { get; set; }

        /// <summary>
        /// Zustand der Hintergrundgrafik beim Editieren
        /// </summary>
        [State(EditBackgroundImageStateKey)]
        public bool EditBackgroundImage { get; set; }

        #endregion Properties

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Ereignis wenn eine Eigenschaft angepasst wird
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Wird bei einer Änderung einer Eigenschaft aufgerufen.
        /// </summary>
        /// <param name="propertyName">Name der Eigenschaft</param>
        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            InvokePropertyChanged(args);
        }
        /// <summary>
        /// löst das Property Changed Ereignis aus
        /// </summary>
        /// <param name="e">Programmaufrufargumente für die aktuelle Prozedur</param>
        private void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            // The delegate is copied first so a subscriber detaching between the check and the
            // call cannot cause a null call.
            PropertyChangedEventHandler localPropertyChanged = PropertyChanged;
            if (localPropertyChanged != null)
            {
                localPropertyChanged(this, e);
            }
        }

        #endregion

         /// <summary>
        /// Setzt im SystemState den Namen der Anwendung.
        /// </summary>
        [State(ApplicationStateKey)]
        public string Application { get; set; }

        /// <summary>
        /// Setzt im SystemState den Namen des Reportes
        /// </summary>
        [State(ReportNameStateKey)]
        public string ReportName { get; set; }
    }
}
