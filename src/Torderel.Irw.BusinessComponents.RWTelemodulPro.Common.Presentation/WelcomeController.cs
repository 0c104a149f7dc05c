/*
 * Mirrors entries of the shared work-item state into bindable properties for the welcome view, and
 * turns view actions into published work-item events. OnStateChanged receives state changes on the
 * UI thread and casts each new value to the matching property. Most cases end in a PropertyChanged
 * whose name is a full state-key string, and that string is what the view must listen for. Two
 * keys get extra handling: a new case list first gets database ids through ITmVerwaltungService
 * when the options enable database transfer, and new tax data is taken over only when IsBmjAllowed
 * approves the customer info it carries. In the other direction, the view calls the internal
 * Broadcast methods, which raise event-broker topics with the work item as sender unless it is
 * terminating.
 */
using System;
using System.ComponentModel;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
	/// <summary>
	/// Dieser Controller verbindet die View mit dem State
	/// </summary>
	public class WelcomeController : ControllerBase, INotifyPropertyChanged
	{

		#region private / protected fields
		/// <summary>
		/// Holds the last tax data accepted from state. It is only replaced when IsBmjAllowed
		/// approves the customer info of the new value, so it can lag behind the state entry.
		/// </summary>
		private Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData stateDataLoaded;
    /// <summary>
    /// Starts as an empty list so the view has something to bind before the first TmCaseList state
    /// change arrives; OnStateChanged later replaces it with the list taken from state.
    /// </summary>
    private BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase> tmCaseList=new BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>();
		/// <summary>
		/// Fetched from the work-item services on the first case-list change that needs database
		/// ids, then reused for later changes.
		/// </summary>
		private ITmVerwaltungService tmVerwaltungService;

		private string filename;
		private string elsterInfo;
		private string zertifikatsGueltigkeit;
	

		// Progressdialog
    private TmProgressInfo tmProgressInfo = new TmProgressInfo();
		private string tmUpdate;
		/// <summary>
		/// Position and maximum pairs for the init and update progress dialogs; the view receives
		/// each value as its own change notification.
		/// </summary>
		private int ericInitProgressDialogPos;
		private int ericInitProgressDialogMax;
		private int ericUpdateProgressDialogPos;
		private int ericUpdateProgressDialogMax;
		private int ericCloseProgressDialog;
		/// <summary>
		/// Set only from the EricTransferStatus state key and passed through unchanged.
		/// </summary>
		private string ericTransferStatus;
		private string tmTestmerker;
		private bool tmRefresh;
		#endregion

		/// <summary>
		/// This setter raises no notification. The ElsterInfo case in OnStateChanged raises it
		/// after assigning, so setting the property anywhere else does not reach the view.
		/// </summary>
		public string ElsterInfo
		{
			get { return this.elsterInfo; }
			set { this.elsterInfo = value; }
		}

		/// <summary>
		/// As with ElsterInfo, a change reaches the view only through the notification raised in
		/// OnStateChanged.
		/// </summary>
		public string ZertifikatsGueltigkeit
		{
			get { return this.zertifikatsGueltigkeit; }
			set { this.zertifikatsGueltigkeit = value; }
		}

		/// <summary>
		/// Each notifying setter names the full state key, not the C# property name, in
		/// PropertyChangedEventArgs, and it fires on every assignment even when the value is
		/// unchanged. The view must subscribe by that exact string, so changing a name here alone
		/// silently stops the update.
		/// </summary>
		public int EricInitProgressDialogPosProp
		{
			get { return this.ericInitProgressDialogPos; }
			set
			{
				this.ericInitProgressDialogPos = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogPos"));
				}
			}
		}

		public int EricInitProgressDialogMaxProp
		{
			get { return this.ericInitProgressDialogMax; }
			set
			{
				this.ericInitProgressDialogMax = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogMax"));
				}
			}
		}

		public int EricUpdateProgressDialogPosProp
		{
			get { return this.ericUpdateProgressDialogPos; }
			set
			{
				this.ericUpdateProgressDialogPos = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogPos"));
				}
			}
		}

		public int EricUpdateProgressDialogMaxProp
		{
			get { return this.ericUpdateProgressDialogMax; }
			set
			{
				this.ericUpdateProgressDialogMax = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogMax"));
				}
			}
		}

		public int EricCloseProgressDialog
		{
			get { return this.ericCloseProgressDialog; }
			set
			{
				this.ericCloseProgressDialog = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricCloseProgressDialog"));
				}
			}
		}

		public string EricTransferStatus
		{
			get { return this.ericTransferStatus; }
			set
			{
				this.ericTransferStatus = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricTransferStatus"));
				}
			}
		}

    /// <summary>
    /// The reference check only skips a redundant assignment. PropertyChanged is raised on every
    /// set, so the view refreshes even when the same object is assigned again.
    /// </summary>
    public Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData StateDataLoaded
    {
       get { return this.stateDataLoaded; }
       set
       {
          if (!object.ReferenceEquals(this.stateDataLoaded, value))
          {
             this.stateDataLoaded = value;
          }
          if (PropertyChanged != null)
          {
            PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"));
          }
       }
    } 

    /// <summary>
    /// Reassigning the same list still notifies. OnStateChanged relies on this: it writes ids into
    /// the items of the incoming list and then assigns it, so the view reloads rows whose contents
    /// changed.
    /// </summary>
    public BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase> TmCaseList
    {
      get { return this.tmCaseList; }
      set
      {
          if (!object.ReferenceEquals(this.tmCaseList, value))
          {
             this.tmCaseList = value;
          }
          if (PropertyChanged != null)
          {
            PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"));
          }
      }
    }

    public string Filename
    {
      get { return this.filename; }
      set 
      {
        this.filename = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"));
        } 
      }
    }
		public string TmUpdate
		{
			get { return this.tmUpdate; }
			set
			{
				this.tmUpdate = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmUpdate"));
				}
			}
		}
        
		/// <summary>
		/// Plain setter without notification; the three progress-dialog cases in OnStateChanged
		/// raise their own notification after using it.
		/// </summary>
		public TmProgressInfo TmProgressInfoValue
		{
			get { return this.tmProgressInfo; }
			set
			{
				this.tmProgressInfo = value;
			}
		}

		public string TmTestmerker
		{
			get { return this.tmTestmerker; }
			set
			{
				this.tmTestmerker = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmTestmerker"));
				}
			}
		}

		public bool TmRefresh
		{
			get { return this.tmRefresh; }
			set
			{
				this.tmRefresh = value;
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmRefresh"));
				}
			}
		}

		/// <summary>
		/// Published through the event broker with WorkItem scope, so subscribers are matched by
		/// the topic string. BroadcastUebertragenClicked raises it with a payload of true.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.ButtonUebertragen", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<Boolean>> ButtonUebertragen;

		/// <summary>
		/// Carries the string passed to BroadcastFileLoaded; FallLoaded below carries the TMCase
		/// passed to BroadcastFallLoaded.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.FileLoaded", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<String>> FileLoaded;

		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.FallLoaded", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>> FallLoaded;

		/// <summary>
		/// This event and every event after it carry String.Empty as payload, so subscribers learn
		/// only which topic fired.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PreviewClicked", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<String>> PreviewClicked;

		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckClicked", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<String>> CheckClicked;

		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CloseClicked", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<String>> CloseClicked;

		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CtrlF12Clicked", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<String>> CtrlF12Clicked;

		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckForUpdateClicked", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<String>> CheckForUpdateClicked;

		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.ShowLogDataClicked", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<String>> ShowLogDataClicked;

    [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.VerschluesselnClicked", PublicationScope.WorkItem)]
    public event EventHandler<DataEventArgs<String>> VerschluesselnClicked;

    [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.EntschluesselnClicked", PublicationScope.WorkItem)]
    public event EventHandler<DataEventArgs<String>> EntschluesselnClicked;

    [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.HelpClicked", PublicationScope.WorkItem)]
    public event EventHandler<DataEventArgs<String>> HelpClicked;

    /// <summary>
    /// The event name and the topic name differ here and for the next two events, so subscribers
    /// have to use the topic string, not the event name.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.DataAccessTest", PublicationScope.WorkItem)]
    public event EventHandler<DataEventArgs<String>> DataAccessTestClicked;

	[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckForInternet", PublicationScope.WorkItem)]
	public event EventHandler<DataEventArgs<String>> CheckForInternetClicked;

	[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckForELSTERServer", PublicationScope.WorkItem)]
	public event EventHandler<DataEventArgs<String>> CheckForELSTERServerClicked;

	[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetOptionenMix", PublicationScope.WorkItem)]
	public event EventHandler<DataEventArgs<String>> GetOptionenMix;

	/// <summary>
	/// Raised by StartSelectionWorkitem, which follows the same gate as the Broadcast methods.
	/// </summary>
	[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetSelectionWorkitem", PublicationScope.WorkItem)]
	public event EventHandler<DataEventArgs<String>> GetSelectionWorkitem;

		#region Methoden
		protected override void Dispose(bool disposing)
		{
			if (disposing && !IsDisposed)
			{

			}
			base.Dispose(disposing);
		}
		#endregion


		#region INotifyPropertyChanged Member

		/// <summary>
		/// Raised by the notifying setters and directly by several OnStateChanged cases; with no
		/// subscriber attached, every raise is skipped by the null checks.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Subscribes to each listed state key with delivery on the UI thread, so the setters and
		/// the notifications they raise run where the bound view can be updated directly. The
		/// "State." segment in some keys must match exactly the key the state writers use, or the
		/// change never arrives.
		/// </summary>
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogMax", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricCloseProgressDialog", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmCloseProgressDialog", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmInitProgressDialog", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdateProgressDialog", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogPos", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogMax", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogPos", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.ZertifikatsGueltigkeit", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdate", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.EricTransferStatus", ThreadOption.UserInterface)]
		[StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.ElsterInfo", ThreadOption.UserInterface)]
		public void OnStateChanged(object sender, StateChangedEventArgs e)
		{
			// Throws for a null argument before any key is read; e.NewValue itself may be null and
			// is cast separately in each case.
			Guard.ArgumentNotNull(e, "e");

			switch (e.Key)
			{
				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList":
					// A value of another type stored under this key throws InvalidCastException
					// here; a null value passes the cast.
					BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase> value = (BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>)e.NewValue;

					// Database ids are looked up only when the combined options are present in
					// state and enable database data transfer; otherwise the list goes to the view
					// unchanged.
					if (base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"] != null)
					{
						Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAlle lModul = (Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAlle)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"];
						if (lModul != null)
						{
							if (lModul.OptionenAllgemein.CheckDatenuebergabeDatenbank)
							{
								// The service is resolved once and cached in the field. If the
								// work item provides none, the lookup is skipped and retried on
								// the next list change.
								if (this.tmVerwaltungService == null)
								{
									this.tmVerwaltungService = this.WorkItem.Services.Get<ITmVerwaltungService>();
								}
								if (this.tmVerwaltungService != null)
								{
									// One context is used for all lookups of this list.
									Torderel.Irw.Kernel.Context context = ((WorkItemBase)this.WorkItem).Context;
									foreach (Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase item in value)
									{
										// A new query object is built for each case and filled
										// from its file name, client ids, year and fiscal-year
										// start, which together serve as the lookup key.
										Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.ITmVerwaltung tmDbItem = new Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung();
										tmDbItem.Dateiname = item.Fall;
										tmDbItem.MdtId = item.MdtId;
										tmDbItem.Berater = item.Berater;
										tmDbItem.Mandant = item.Mandant;
										tmDbItem.Jahr = item.Jahr;
										tmDbItem.WJ = item.WjBegin;

										// Only cases still marked -1 are looked up, so cases that
										// already have an id cost no database call. If the lookup
										// also returns -1, the case stays unmatched and its
										// counter is left alone. Otherwise the counter is read
										// from tmDbItem after GetExistingId returns, so it takes
										// whatever the call left in that object.
										if (item.Id == -1)
										{
											item.Id = tmVerwaltungService.GetExistingId(context, tmDbItem);
											if (item.Id != -1)
											{
												item.UebermittlungsZaehler = tmDbItem.UebermittlungsZaehler;
											}
										}
									}
								}
							}
						}
					}

					// Assigned even when no ids were resolved; the setter notifies the view in
					// every case.
					this.TmCaseList = value;

					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded":
					Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData lStateDataLoaded = null;
					// Stays true when the cast fails, when the data is null or when it carries no
					// customer info. In those cases the value, possibly null, is still passed on
					// to the view.
					bool lFrageBeiUnverschluesselt = true;
					try
					{
						// A failing cast is logged as critical and leaves the local null instead
						// of ending the handler.
						lStateDataLoaded = (Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData)e.NewValue;
					}
					catch (Exception ex)
					{
						Tracer.Critical(TraceCategories.Default, ex.Message);
					}

					if (lStateDataLoaded != null)
					{
						string lKundeninfo = lStateDataLoaded.GetKundenInfo();
						if (lKundeninfo != null)
						{
							// Customer info is read as three slash-separated numbers. For example,
							// "12/345/6" gives 12, 345 and 6, while any other part count, such as
							// "12/345", leaves all three at -1. A part that does not parse becomes
							// 0, because int.TryParse writes 0 on failure, so "12/ab/6" gives 12,
							// 0 and 6.
							string[] x = lKundeninfo.Split('/');
							int nBerater = -1;
							int nMandant = -1;
							int nJahr = -1;

							if (x.Length > 0)
							{
								if (x.Length == 3)
								{
									int.TryParse(x[0], out nBerater);
									int.TryParse(x[1], out nMandant);
									int.TryParse(x[2], out nJahr);
								}
							}

							// The numbers convert to nullable ints, so -1 and 0 arrive at the
							// service as values, never as null.
							lFrageBeiUnverschluesselt = IsBmjAllowed(nBerater, nMandant, nJahr);
						}
					}

					// When the data is refused, the view keeps the previously accepted data and
					// gets no notification.
					if (lFrageBeiUnverschluesselt)
					{
						this.StateDataLoaded = lStateDataLoaded;
					}

					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename":
					// The simple keys follow one pattern: the value is cast to the property type
					// and assigned, and the property setter raises the notification. A value of
					// another type throws InvalidCastException, and a null value for an int or
					// bool key also fails, because unboxing null is not possible.
					this.Filename = (string)e.NewValue;
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogPos":
					this.EricInitProgressDialogPosProp = (int)e.NewValue;
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogMax":
					this.EricInitProgressDialogMaxProp = (int)e.NewValue;
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogPos":
					this.EricUpdateProgressDialogPosProp = (int)e.NewValue;
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogMax":
					this.EricUpdateProgressDialogMaxProp = (int)e.NewValue;
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricCloseProgressDialog":
					this.EricCloseProgressDialog = (int)e.NewValue;
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdate":
					this.TmUpdate = (string)e.NewValue;
					break;

				// All three progress-dialog keys store into the same TmProgressInfo field. Only
				// the name in the raised notification tells the view whether the init, update or
				// close key fired.
				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmInitProgressDialog":
					this.TmProgressInfoValue = (TmProgressInfo)e.NewValue;
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmInitProgressDialog"));
					}
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmCloseProgressDialog":
					this.TmProgressInfoValue = (TmProgressInfo)e.NewValue;
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCloseProgressDialog"));
					}
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdateProgressDialog":
					this.TmProgressInfoValue = (TmProgressInfo)e.NewValue;
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmUpdateProgressDialog"));
					}
					break;

				// Raised here because the ElsterInfo setter does not notify. As with every
				// ".State." key, the notification name drops that segment of the state key.
				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.ElsterInfo":
					this.ElsterInfo = (string)e.NewValue;
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ElsterInfo"));
					}
					break;

				// Same pattern as ElsterInfo: assign without notification, then raise the
				// shortened name.
				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.ZertifikatsGueltigkeit":
					this.ZertifikatsGueltigkeit = (string)e.NewValue;
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ZertifikatsGueltigkeit"));
					}
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker":
					this.TmTestmerker = (string)e.NewValue;
					break;

				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh":
					// Unboxed to bool, so only a boolean value is valid under this key.
					this.TmRefresh = (bool)e.NewValue;
					break;
				case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.EricTransferStatus":
					this.EricTransferStatus = (string)e.NewValue;
					break;
			}
		}


        /// <summary>
        /// Returns true unless the work item offers an ITmVerwaltungService that answers otherwise,
        /// so a missing work item or service never blocks loading. The service receives -1 for a
        /// missing part and 0 for an unparsable one, and decides what those mean.
        /// </summary>
        internal bool IsBmjAllowed(int? berater,int? mandant, int? jahr)
        {
            bool lRet=true;
            if (this.WorkItem != null)
            {
                ITmVerwaltungService lService = this.WorkItem.Services.Get<ITmVerwaltungService>();
                if (lService != null)
                {
                    lRet = lService.IsBmjAllowed(berater, mandant, jahr);
                }
            }
            return lRet;
        }

		/// <summary>
		/// Every Broadcast method follows this pattern: nothing is published once the work item is
		/// terminating or when no subscriber is attached, and the sender is the work item, not the
		/// controller. This.WorkItem is read without a null check, so these methods may only be
		/// called while the controller is attached to a work item.
		/// </summary>
		internal void BroadcastUebertragenClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.ButtonUebertragen != null)
				{
					this.ButtonUebertragen(this.WorkItem, new DataEventArgs<bool>(true));
				}
			}
		}

		/// <summary>
		/// Passes p unchanged as the FileLoaded payload.
		/// </summary>
		internal void BroadcastFileLoaded(string p)
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.FileLoaded != null)
				{
					this.FileLoaded(this.WorkItem, new DataEventArgs<String>(p));
				}
			}
		}

		internal void BroadcastPreviewClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.PreviewClicked != null)
				{
					String lNull = String.Empty;
					this.PreviewClicked(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

		internal void BroadcastCheckClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.CheckClicked != null)
				{
					String lNull = String.Empty;
					this.CheckClicked(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

		internal void BroadcastCheckForUpdateClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.CheckForUpdateClicked != null)
				{
					String lNull = String.Empty;
					this.CheckForUpdateClicked(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

		internal void BroadcastShowLogDataClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.ShowLogDataClicked != null)
				{
					String lNull = String.Empty;
					this.ShowLogDataClicked(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

    internal void BroadcastVerschluesselnClicked()
    {
      if (this.WorkItem.Status != WorkItemStatus.Terminating)
      {
        if (this.VerschluesselnClicked != null)
        {
          string lNull = String.Empty;
          this.VerschluesselnClicked(this.WorkItem, new DataEventArgs<String>(lNull));
        }
      }
    }


    internal void BroadcastEntschluesselnClicked()
    {
      if (this.WorkItem.Status != WorkItemStatus.Terminating)
      {
        if (this.EntschluesselnClicked != null)
        {
          string lNull = String.Empty;
          this.EntschluesselnClicked(this.WorkItem, new DataEventArgs<String>(lNull));
        }
      }
    }

    internal void BroadcastHelpClicked()
    {
      if (this.WorkItem.Status != WorkItemStatus.Terminating)
      {
        if (this.HelpClicked != null)
        {
          string lNull = String.Empty;
          this.HelpClicked(this.WorkItem, new DataEventArgs<String>(lNull));
        }
      }
    }

    internal void BroadcastDataAccessTestClicked()
    {
      if (this.WorkItem.Status != WorkItemStatus.Terminating)
      {
        if (this.DataAccessTestClicked != null)
        {
          string lNull = String.Empty;
          this.DataAccessTestClicked(this.WorkItem, new DataEventArgs<String>(lNull));
        }
      }
    }

		/// <summary>
		/// Same gate and empty payload as the other click broadcasts.
		/// </summary>
		internal void BroadcastCheckForInternetClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.CheckForInternetClicked != null)
				{
					String lNull = String.Empty;
					this.CheckForInternetClicked(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

		/// <summary>
		/// Publishes a request topic, not a result; any options it leads to arrive later through
		/// state, such as the options entry read in the TmCaseList case.
		/// </summary>
		internal void BroadcastGetOptionenMix()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.GetOptionenMix != null)
				{
					String lNull = String.Empty;
					this.GetOptionenMix(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

		/// <summary>
		/// Despite its name, this method only publishes the GetSelectionWorkitem topic and creates
		/// nothing itself.
		/// </summary>
		internal void StartSelectionWorkitem()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.GetSelectionWorkitem != null)
				{
					String lNull = String.Empty;
					this.GetSelectionWorkitem(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

		/// <summary>
		/// The given case, possibly null, is published as the payload without checks.
		/// </summary>
		internal void BroadcastFallLoaded(Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase lTmCase)
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.FallLoaded != null)
				{
            this.FallLoaded(this.WorkItem, new DataEventArgs<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>(lTmCase));
				}
			}
		}


		/// <summary>
		/// Same gate, with String.Empty written inline as the payload.
		/// </summary>
		internal void BroadcastCloseClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.CloseClicked != null)
				{
					this.CloseClicked(this.WorkItem, new DataEventArgs<String>(String.Empty));
				}
			}
		}

		internal void BroadcastCtrlF12Clicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.CtrlF12Clicked != null)
				{
					this.CtrlF12Clicked(this.WorkItem, new DataEventArgs<String>(String.Empty));
				}
			}
		}

		/// <summary>
		/// Last of the click broadcasts; it uses the same terminating check and empty payload.
		/// </summary>
		internal void BroadcastCheckForELSTERServerClicked()
		{
			if (this.WorkItem.Status != WorkItemStatus.Terminating)
			{
				if (this.CheckForELSTERServerClicked != null)
				{
					String lNull = String.Empty;
					this.CheckForELSTERServerClicked(this.WorkItem, new DataEventArgs<String>(lNull));
				}
			}
		}

	}
}
