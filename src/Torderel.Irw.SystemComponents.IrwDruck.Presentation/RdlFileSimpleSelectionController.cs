/*
 * Backs a single-selection list. ListDokumente exposes the first table of DatenListe, and
 * OnStateChanged copies incoming DatenListe and SelectedGuid changes into the matching properties.
 * Only a SelectedGuid change raises PropertyChanged, so listeners see selection updates but not
 * list replacements.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using System.ComponentModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
   public class RdlFileSimpleSelectionController : ControllerBase, INotifyPropertyChanged
   {
      protected override void Dispose(bool disposing)
      {
         if (disposing == true && IsDisposed == false )
         {
            PropertyChanged = null;
         }
         base.Dispose(disposing);
      }

      public DataTable ListDokumente 
      {
         get 
         {
            // Throws if DatenListe is null or has no tables.
            return DatenListe.Tables[0];
         }
      }

      [State("DatenListe")]
      public DataSet DatenListe { get; set; }

      [State( "LableText")]
      public string LableText { get; set; }

      [State("SelectedGuid")]       
      public Guid SeletctedGuid { get; set; }

      [State("NeuLinkText")]
      public string NeuLinkText { get; set; }

      [StateChanged("SelectedName")]
      [StateChanged("DatenListe")] 
      [StateChanged("SelectedGuid")]
      public void OnStateChanged(object sender, StateChangedEventArgs e)
      {
         if ( e == null )
         {
            return;
         }

         if (e.Key == "DatenListe")
         {
            DatenListe = (DataSet)e.NewValue;
         }

         if (e.Key == "SelectedGuid")
         {
            // Unboxing cast: NewValue must be a boxed Guid, and a null or other type throws here.
            SeletctedGuid = (Guid)e.NewValue;
            if (PropertyChanged != null)
            {
               // The event carries the state key "SelectedGuid", not the property name
               // SeletctedGuid, so listeners must compare against the key.
               PropertyChanged(this, new PropertyChangedEventArgs(e.Key));
            }
         }

      }

      #region INotifyPropertyChanged-Members

      public event PropertyChangedEventHandler PropertyChanged;

      #endregion

      #region Dump

      /// <summary>
      /// Ausgeben des State zum Debuggen
      /// </summary>
      internal void Dump()
      {
      }
      #endregion Dump
   }
}
