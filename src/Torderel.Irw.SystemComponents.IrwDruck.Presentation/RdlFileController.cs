/*
 * Holds the state of a dialog list: a DataSet of entries, title, selection and column-name
 * settings, and suggestion values, each property tagged with a State key equal to its name. Dialog
 * results are written into the State store under their own keys, ResultName, ResultListeGuid and
 * ResultTabelle, and only the name is read back here, through GetResultName.
 */
using System.Collections.Generic;
using System.Data;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;
using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
   public class RdlFileController : ControllerBase
   {
      protected override void Dispose(bool disposing)
      {
         if (disposing == true && IsDisposed == false)  
         {
            ; 
         }
         // Runs on both the disposing and the finalizer path, so the base class always gets its
         // cleanup.
         base.Dispose(disposing);
      }

      [State("DatenListe")]
      public DataSet DatenListe { get; set; }

      [State("DialogTitel")]
      public string DialogTitel { get; set; }

      [State( "ListeMultiSelect")]
      public bool ListeMultiSelect { get; set; }
 
      [State( "DialogNamensvergabeMoeglich")]
      public bool DialogNamensvergabeMoeglich { get; set; }

      [State("ListeSpaltenameHerkunft")]
      public string ListeSpaltenameHerkunft { get; set; }
 
      [State("ListeSpaltenameSize")]
      public string ListeSpaltenameSize { get; set; }

      [State("ListeSpaltenameName")]
      public string ListeSpaltenameName{ get; set; }

      [State("ListeSpalteNameId")]
      public string ListeSpalteNameId { get; set; }


      /// <summary>
      /// The private setters let callers read VorschlagsName, VorschlagsHerkunft and
      /// ButtonCloseAktiv but not assign them through these properties.
      /// </summary>
      [State("VorschlagsName")]
      public string VorschlagsName { get; private set; }

      [State("VorschlagsHerkunft")]
      public char VorschlagsHerkunft { get; private set; }

      [State("ButtonCloseAktiv" )]
      public bool ButtonCloseAktiv { get; private set; }

      [State("ListeAnzeigeAnwendung")]
      public string ListeAnzeigeAnwendung { get; set; }

      /// <summary>
      /// Methode zum Eintragen des Eingabeergbnisses 
      /// </summary>
      public void SetResultName(string strEingabefeldName)
      {
         State["ResultName"] = strEingabefeldName;
      }

      public string GetResultName()
      {
         // Reads back what SetResultName wrote; both key strings must match exactly, or this reads
         // a different entry.
         return Convert.ToString(State["ResultName"]);
      }


      /// <summary>
      /// Setter für Liste der Eingaben
      /// </summary>
      public void SetResultListe(IList<string> oResultList)
      {
         State["ResultListeGuid"] = oResultList;
      }

      /// <summary>
      /// Methode zum Eintragen des Eingabeergbnisses 
      /// </summary>
      public void SetResult(string strResult)
      {
         // Uses its own key, ResultTabelle, so SetResult and SetResultName don't overwrite each
         // other.
         State["ResultTabelle"] = strResult;
      }
   }
}
