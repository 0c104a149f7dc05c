using System;


namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Fügt Flags zum Übertragen eines Datenpfades hinzu.
    /// </summary>
    public class DatapathEventArgs : EventArgs 
    { 

        #region  Konstruktoren


        /// <summary>
        /// Parameterloser Konstruktor.
        /// </summary>
        public DatapathEventArgs() : base() { }

        /// <summary>
        /// Konstruktor mit einem Datenpfad als Parameter.
        /// </summary>
        /// <param name="datapath">Ein neuer Datenpfad.</param>
        public DatapathEventArgs(string datapath) : this()
        {
            // Stores the path unchecked; null or empty is allowed here and only rejected by
            // IsValid.
            this.Datapath = datapath;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Ruft einen Datenpfad als String ab, oder setzt diesen fest.
        /// </summary>
        public string Datapath { get; set; }

        /// <summary>
        /// Aufgrund dieses Flag, kann entschieden werden, ob der Datenpfad Leistungsübersichten enthalten kann.
        /// </summary>
        public bool AddLeistungsuebersicht { get; set; }

        /// <summary>
        /// Aufgrund dieses Flag, kann entschieden werden, ob der Datenpfad Leistungsübersichten löschen werden sollen.
        /// </summary>
        public bool DeleteLeistungsuebersicht { get; set; }

        /// <summary>
        /// Aufgrund dieses Flag, können aus einem Datenpfad Tabellen entfernen werden, die die Leistungsübersichten enthalten.
        /// </summary>
        public bool CheckForDeleteDatapath { get; set; }

        /// <summary>
        /// Aufgrund dieses Flag kann entschieden werden, ob eine Datenpfad gelöscht werden soll.
        /// </summary>
        public bool DeleteDatapath { get; set; }

        /// <summary>
        /// Aufgrund dieses Flag kann ein Datenpfad abgebrochen werden.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gibt zurück, ob die Flags gesetzt sind.
        /// </summary>
        /// <returns></returns>
        public bool HasValidFlags()
        {
            // Non-short-circuit OR over the four action flags; Cancel is deliberately not counted,
            // so a cancel-only instance has no valid flags.
            return this.AddLeistungsuebersicht | this.DeleteLeistungsuebersicht | 
                   this.CheckForDeleteDatapath | this.DeleteDatapath;
        }

        /// <summary>
        /// Gibt zurück, ob die Flags gesetzt sind und der Datenpfad kein NULL ist.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Valid needs at least one action flag and a non-empty path; a path with no flag set,
            // or a flag with an empty path, is invalid.
            return (this.HasValidFlags()) && (!string.IsNullOrEmpty(this.Datapath));
        }

        #endregion
    }
}
