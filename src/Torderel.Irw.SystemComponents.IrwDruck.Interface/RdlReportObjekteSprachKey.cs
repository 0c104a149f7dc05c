/*
 * Builds a value key from a language string and three group numbers, which can be filled from an
 * IReportObjekte. Equals, GetHashCode and CompareTo all use these same four fields. CompareTo
 * orders by language first and then by the groups in turn.
 */
using System;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Reports.Interface;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{


    /// <summary>
    /// Kapselt Gruppe!/Gruppe2/Gruppe3/Sprache und vergleicht und kann clonen, Hashtable als Key...
    /// </summary>
    public class RdlReportObjekteSprachKey : IComparable, ICloneable
    {
        public Int32 Gruppe1 { get; set; }

        public Int32 Gruppe2 { get; set; }

        public Int32 Gruppe3 { get; set; }

        public string Sprache { get; set; }

        /// <summary>
        /// Copies the four key fields from the report object, so later changes to that object do
        /// not affect the key. A null argument throws on the first access.
        /// </summary>
        public RdlReportObjekteSprachKey(IReportObjekte oObjekt)
        {
            Gruppe1 = oObjekt.Gruppe1;
            Gruppe2 = oObjekt.Gruppe2;
            Gruppe3 = oObjekt.Gruppe3;
            Sprache = oObjekt.SprachID;
        }

        public RdlReportObjekteSprachKey() { }

        public RdlReportObjekteSprachKey(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3)
        {
            Sprache = strSprache;
            Gruppe1 = iGruppe1;
            Gruppe2 = iGruppe2;
            Gruppe3 = iGruppe3;
        }


        #region IComparable Members

        public int CompareTo(object obj)
        {
            RdlReportObjekteSprachKey key = obj as RdlReportObjekteSprachKey;
            if (key == null)
            {
                // Comparing with null or with any other type throws instead of returning a sign.
                throw new ArgumentException("no RdlReportObjekteSprachKey");
            }

            if (ReferenceEquals(this, key))
            {
                return 0;
            }

            Int32 iResult = 0;

            // String.Compare is culture-aware, and a null language sorts before any non-null one.
            // The group numbers are compared only when the languages tie.
            if ((iResult = String.Compare(Sprache, key.Sprache)) != 0)
            {
                return iResult;
            }


            // The groups decide in the order 1, 2, 3. For example, ("de",1,2,3) against
            // ("de",1,5,0) returns -1 at Gruppe2, and Gruppe3 is never looked at.
            if (Gruppe1 < key.Gruppe1)
            {
                return -1;
            }

            if (Gruppe1 > key.Gruppe1)
            {
                return 1;
            }

            if (Gruppe2 < key.Gruppe2)
            {
                return -1;
            }

            if (Gruppe2 > key.Gruppe2)
            {
                return 1;
            }
            if (Gruppe3 < key.Gruppe3)
            {
                return -1;
            }
            if (Gruppe3 > key.Gruppe3)
            {
                return 1;
            }

            return 0; // gleich
        }

        #endregion

        public override bool Equals(object obj)
        {
            RdlReportObjekteSprachKey key = obj as RdlReportObjekteSprachKey;
            if (key == null)
            {
                return false;
            }

            // String.Equals compares by characters and treats two null languages as equal.
            return String.Equals(Sprache, key.Sprache)
                && Gruppe1 == key.Gruppe1
                && Gruppe2 == key.Gruppe2
                && Gruppe3 == key.Gruppe3;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 31 makes the result depend on position. Group values (1,2,3) and
                // (3,2,1) therefore hash differently for the same language.
                int iHash = Sprache == null ? 0 : Sprache.GetHashCode();
                iHash = iHash * 31 + Gruppe1;
                iHash = iHash * 31 + Gruppe2;
                iHash = iHash * 31 + Gruppe3;
                return iHash;
            }
        }

        #region ICloneable Members
        [Guard.ExcludeFromNullCheck("clone arg ex")]
        public object Clone()
        {
            // Strings are immutable, so the language reference is copied as is.
            return new RdlReportObjekteSprachKey()
            {
                Gruppe1 = Gruppe1,
                Gruppe2 = Gruppe2,
                Gruppe3 = Gruppe3,
                Sprache = Sprache
            };
        }
        #endregion

        /// <summary>
        /// Because of 'new' this method hides object.ToString instead of overriding it. Calls
        /// through an object reference, for example in string formatting, get the default type name
        /// instead of this text.
        /// </summary>
        public new string ToString()
        {
            return Sprache + " - " + Gruppe1 + ", " + Gruppe2 + ", " + Gruppe3;
        }

    }
}
