/*
 * Mirrors three shared state values into bindable properties and publishes the dialog's request,
 * confirm and cancel events for the tax number dialog. OnStateChanged is subscribed to the
 * Bundesland, Finanzamt and Steuernummer state keys and runs on the UI thread. It stores each new
 * value in the matching property and then raises PropertyChanged through the private delegate. The
 * internal Broadcast methods publish work-item-scoped events with the work item as sender, and
 * each skips publishing once the work item is terminated. Dispose clears the change subscribers
 * and the cached arrays.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
   using System.ComponentModel;
   using Torderel.Framework.Diagnostics;
   using Torderel.Framework.EventModel;
   using Torderel.Framework.StateModel;
   using Torderel.Irw.Kernel;

   /// <summary>
   /// Controller for Telemodul Steuernumer dialog.
   /// </summary>
   public class TmStrNrController : ControllerBase, INotifyPropertyChanged
   {
      /// <summary>
      /// Backing delegate behind the explicit PropertyChanged accessors; OnStateChanged invokes it
      /// directly and Dispose drops every subscriber by setting it to null.
      /// </summary>
      private PropertyChangedEventHandler propertyChanged;

      /// <summary>
      /// Gets or sets the tm bundesland.
      /// </summary>
      /// <value>
      /// The tm bundesland.
      /// </value>
      public string[] TmBundesland
      {
         get { return tmBundesland; }
         set { tmBundesland = value; }
      }
      /// <summary>
      /// Filled only by OnStateChanged from the Bundesland state; null until that state first
      /// changes and again after Dispose.
      /// </summary>
      private string[] tmBundesland;
      /// <summary>
      /// Gets or sets the tm finanzamt.
      /// </summary>
      /// <value>
      /// The tm finanzamt.
      /// </value>
      public string[] TmFinanzamt
      {
         get { return tmFinanzamt; }
         set { tmFinanzamt = value; }
      }
      private string[] tmFinanzamt;
      /// <summary>
      /// Gets or sets the tm steuernummer.
      /// </summary>
      /// <value>
      /// The tm steuernummer.
      /// </value>
      public bool TmSteuernummer
      {
         get { return tmSteuernummer; }
         set { tmSteuernummer = value; }
      }
      /// <summary>
      /// Stays false until the Steuernummer state delivers a value.
      /// </summary>
      private bool tmSteuernummer;
      /// <summary>
      /// Broadcast von EventConstants.TmGetBundesland.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmGetBundesland", PublicationScope.WorkItem)]
      public event System.EventHandler<DataEventArgs<string>> TmGetBundesland;
      /// <summary>
      /// Broadcast von EventConstants.TmGetFinanzamt.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmGetFinanzamt", PublicationScope.WorkItem)]
      public event System.EventHandler<DataEventArgs<string>> TmGetFinanzamt;
      /// <summary>
      /// Broadcast von EventConstants.TmGetSteuernummer.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmGetSteuernummer", PublicationScope.WorkItem)]
      public event System.EventHandler<DataEventArgs<string>> TmGetSteuernummer;
      /// <summary>
      /// Broadcast von EventConstants.NotifyBroadcastSteuernummerOk.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastSteuernummerOk", PublicationScope.WorkItem)]
      public event System.EventHandler<DataEventArgs<string>> BroadcastSteuernummerOk;
      /// <summary>
      /// Broadcast von EventConstants.NotifyBroadcastSteuernummerCancel.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastSteuernummerCancel", PublicationScope.WorkItem)]
      public event System.EventHandler<DataEventArgs<string>> BroadcastSteuernummerCancel;

      /// <summary>
      /// Freigabe der verwendeten Ressourcen.
      /// </summary>
      /// <param name="disposing">True = verwaltete Ressourcen werden freigegeben.</param>
      protected override void Dispose(bool disposing)
      {
         // Clears references only on managed disposal and only once; a finalizer-driven call
         // (disposing false) touches no managed members.
         if (disposing && !this.IsDisposed)
         {
            this.propertyChanged = null;
            this.TmBundesland = null;
            this.TmFinanzamt = null;
            this.TmGetSteuernummer = null;
         }
         // Runs on every path, including repeated calls and finalization, so base cleanup is never
         // skipped.
         base.Dispose(disposing);
      }

      /// <summary>
      ///     Rest. State Änderung abfangen.
      /// </summary>
      /// <param name="sender">Object was causes the event.</param>
      /// <param name="e">StateChage arguments.</param>
      [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Bundesland", ThreadOption.UserInterface)]
      [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Finanzamt", ThreadOption.UserInterface)]
      [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Steuernummer", ThreadOption.UserInterface)]
      public void OnStateChanged(object sender, StateChangedEventArgs e)
      {
         // Rejects a null argument before e.Key is read.
         Guard.ArgumentNotNull(e, "e");
         // The key picks one of the three subscribed states; any other key matches no case and
         // changes nothing.
         switch (e.Key)
         {
            case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Bundesland":
               // NewValue must be a string array or null; any other type throws
               // InvalidCastException before listeners are notified.
               this.TmBundesland = (string[])e.NewValue;
               // Skips notification when nobody has subscribed, so the stored value still updates
               // without listeners.
               if (this.propertyChanged != null)
               {
                  // The event argument carries a fully qualified name string rather than the bare
                  // property name, so listeners must compare against that exact string.
                  this.propertyChanged.Invoke(
                     this,
                     new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmBundesland"));
               }
               break;
            case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Finanzamt":
               this.TmFinanzamt = (string[])e.NewValue;
               if (this.propertyChanged != null)
               {
                  this.propertyChanged.Invoke(
                     this,
                     new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmFinanzamt"));
               }
               break;
            case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Steuernummer":
               // Unboxing requires a boxed bool; a null NewValue throws NullReferenceException and
               // a value of any other type throws InvalidCastException.
               this.TmSteuernummer = (bool)e.NewValue;
               if (this.propertyChanged != null)
               {
                  this.propertyChanged.Invoke(
                     this,
                     new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmSteuernummer"));
               }
               break;
         }
      }

      /// <summary>
      /// Occurs when a property value changes.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged
      {
         // Routing add and remove through the private field lets Dispose release all subscribers
         // in one assignment.
         add { this.propertyChanged += value; }
         remove { this.propertyChanged -= value; }
      }
      /// <summary>
      /// Broadcast TmGetBundesland
      /// </summary>
      internal void BroadcastGetBundesland()
      {
         // Nothing is published once the work item is terminated. WorkItem must be a Torderel
         // WorkItem, or the cast throws.
         if (((Torderel.Framework.WorkItemModel.WorkItem)this.WorkItem).Status != Torderel.Framework.WorkItemModel.WorkItemStatus.Terminated)
         {
            // The request carries no data; subscribers receive an empty string and the work item
            // as sender.
            string szBundesland = string.Empty;
            this.TmGetBundesland(this.WorkItem, new DataEventArgs<System.String>(szBundesland));
         }
      }

      /// <summary>
      /// Broadcast GetFinanzamt
      /// </summary>
      internal void BroadcastGetFinanzamt(string szBundesland)
      {
         // Same terminated-status check as BroadcastGetBundesland, so a closed work item publishes
         // nothing.
         if (((Torderel.Framework.WorkItemModel.WorkItem)this.WorkItem).Status != Torderel.Framework.WorkItemModel.WorkItemStatus.Terminated)
         {
            // Forwards the selected Bundesland unchanged so subscribers can answer with the
            // offices that belong to it.
            this.TmGetFinanzamt(this.WorkItem, new DataEventArgs<System.String>(szBundesland));
         }
      }

      /// <summary>
      /// Broadcast TmGetSteuernummer
      /// </summary>
      internal void BroadcastGetSteuernummer(string szSteuernummer)
      {
         // Same terminated-status guard; the cast to the framework WorkItem type also applies
         // here.
         if (((Torderel.Framework.WorkItemModel.WorkItem)this.WorkItem).Status != Torderel.Framework.WorkItemModel.WorkItemStatus.Terminated)
         {
            // Passes the caller's string through as the payload without checking or formatting it.
            this.TmGetSteuernummer(this.WorkItem, new DataEventArgs<System.String>(szSteuernummer));
         }
      }

      /// <summary>
      /// Broadcast SteuernummerOk
      /// </summary>
      internal void BroadcastOk()
      {
         if (((Torderel.Framework.WorkItemModel.WorkItem)this.WorkItem).Status != Torderel.Framework.WorkItemModel.WorkItemStatus.Terminated)
         {
            // Ok carries only an empty string; subscribers have to read the chosen values from
            // elsewhere, because the topic alone signals confirmation.
            string szBundesland = string.Empty;
            this.BroadcastSteuernummerOk(this.WorkItem, new DataEventArgs<System.String>(szBundesland));
         }
      }

      /// <summary>
      /// Broadcast SteuernummerCancel
      /// </summary>
      internal void BroadcastCancel()
      {
         // Cancel is also suppressed after termination, so a dialog closed late publishes nothing.
         if (((Torderel.Framework.WorkItemModel.WorkItem)this.WorkItem).Status != Torderel.Framework.WorkItemModel.WorkItemStatus.Terminated)
         {
            string szBundesland = string.Empty;
            // Same empty payload as BroadcastOk; only the published topic tells subscribers
            // whether the dialog was confirmed or cancelled.
            this.BroadcastSteuernummerCancel(this.WorkItem, new DataEventArgs<System.String>(szBundesland));
         }
      }
   }
}
