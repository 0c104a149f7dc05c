/*
 * Holds the selection values for an RDL report object service call and keeps its string values
 * within what RdlReportObjekt accepts. Each of the four string properties passes a non-null value
 * through a matching RdlReportObjekt check and throws ArgumentException if the check rejects it;
 * null is stored without checking. Clone builds a copy through those same setters, Equals compares
 * all eight properties, and ToString joins the identifying values into one line.
 */
using System;

using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    public class RdlReportObjektServiceParam : ICloneable
    {
        /// <summary>
        /// Starts as an empty string, so Anwendung reads "" on a new instance while the other three
        /// string properties read null.
        /// </summary>
        private string mstrAnwendung = "";
        private string mstrAuswertungstyp;
        private string mstrDokumententyp;
        private string mstrSprache;

        public RdlReportObjektServiceParam()
                : base()
        {
        }

        public string Name { get; set; }
        public char Herkunft { get; set; }

        public string SprachID
        {
            get
            {
                return this.mstrSprache;
            }
            set
            {
                // Null skips the check, so a property can always be cleared back to null.
                if (value != null && !RdlReportObjekt.CheckSpracheZulaessig(value))
                {
                    throw (new ArgumentException("Sprache unzulässeig"));
                }

                this.mstrSprache = value;
            }
        }

        public string Anwendung
        {
            get
            {
                return this.mstrAnwendung;
            }
            set
            {
                if (value != null && !RdlReportObjekt.CheckAnwendugZulaessig(value))
                {
                    throw (new ArgumentException("Ungültige Anwendungsbezeichnung."));
                }

                this.mstrAnwendung = value;
            }
        }

        public string Auswertungstyp
        {
            get
            {
                return this.mstrAuswertungstyp;
            }
            set
            {
                if (value != null && !RdlReportObjekt.CheckAuswertungstypZulaessig(value))
                {
                    throw (new ArgumentException("Auswertungstyp formal nicht korrekt."));
                }

                this.mstrAuswertungstyp = value;
            }
        }

        public string Dokumententyp
        {
            get
            {
                return this.mstrDokumententyp;
            }
            set
            {
                if (value != null && !RdlReportObjekt.CheckDokumententypZulaessig(value))
                {
                    throw (new ArgumentException("Ungültiger Dokumententypbezeichnung"));
                }

                this.mstrDokumententyp = value;
            }
        }

        public bool MitRdlDaten { get; set; }

        public bool MitBildDaten { get; set; }


        #region ICloneable Members

        #endregion

        public object Clone()
        {

            // The object initializer goes through the property setters, so RdlReportObjekt checks
            // the copied strings again; strings are immutable, so the copy shares no changeable
            // state with the original.
            RdlReportObjektServiceParam neu = new RdlReportObjektServiceParam
                                                  {
                                                      Name = this.Name,
                                                      Herkunft = this.Herkunft,
                                                      Anwendung = this.Anwendung,
                                                      Auswertungstyp = this.Auswertungstyp,
                                                      Dokumententyp = this.Dokumententyp,
                                                      SprachID = this.SprachID,
                                                      MitRdlDaten = this.MitRdlDaten,
                                                      MitBildDaten = this.MitBildDaten
                                                  };

            return neu;
        }


        public override bool Equals(object obj)
        {
            // The class does not overload ==, so this is a reference check that short-cuts
            // comparing an instance with itself.
            if (this == obj)
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            // Objects of unrelated types fail the as cast and compare unequal.
            RdlReportObjektServiceParam instObj = obj as RdlReportObjektServiceParam;

            if (instObj == null)
            {
                return false;
            }

            // Name, Anwendung, Auswertungstyp, Dokumententyp and SprachID are compared with the
            // static string.Equals, so two nulls are equal and a null against a value is not.
            if (string.Equals(Name, instObj.Name)
                && Herkunft.Equals(instObj.Herkunft)
                && string.Equals(Anwendung, instObj.Anwendung)
                && string.Equals(Auswertungstyp, instObj.Auswertungstyp)
                && string.Equals(Dokumententyp, instObj.Dokumententyp)
                && string.Equals(SprachID, instObj.SprachID)
                && MitBildDaten.Equals(instObj.MitBildDaten)
                && MitRdlDaten.Equals(instObj.MitRdlDaten))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Produces "Anwendung, Auswertungstyp, Dokumententyp, Herkunft Name". For example, "A",
        /// "B", "C", 'X' and "N" give "A, B, C, X N". A null Auswertungstyp gives "A, , C, X N",
        /// because concatenation treats null as empty.
        /// </summary>
        public string ToString()
        {
            string result = "";
            // Any exception is swallowed and the string built so far is returned.
            try
            {
                result += Anwendung + ", ";
                result += Auswertungstyp + ", ";
                result += Dokumententyp + ", ";
                result += Convert.ToString(Herkunft) + " ";
                result += Name;

            }
            catch
            { ; }
            return result;
        }
    }
}
