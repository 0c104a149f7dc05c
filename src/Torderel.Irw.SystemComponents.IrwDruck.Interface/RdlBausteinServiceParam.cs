/*
 * Holds the filter criteria for a building-block query. The criteria are optional arrays: business
 * year, origin letter, application, three categories, names, type and GUID. It also holds scalar
 * switches for raw data, context mode, version limits, read-only and origin automatic. The setters
 * for WJ and Herkunft check their input. The other arrays are stored as given. Equals compares
 * every array by content, ignoring order but counting repeats, and GetHashCode matches it with
 * order-independent sums over a subset of the fields. Clone copies the array references, so a
 * clone shares its arrays with the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Diagnostics.CodeAnalysis;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{

    public class RdlBausteinServiceParam : ICloneable
    {
        #region properties

        /// <summary>
        /// Backing array for WJ; null means no restriction was given.
        /// </summary>
        private Int32[] maiWj;

        public Int32[] WJ
        {
            get
            {
                return maiWj;
            }
            set
            {
                // A null array skips every check and clears the criterion. At most three entries
                // are allowed. Each entry must be 0 or at least 19900101, so a value of 5 throws
                // while 0 passes.
                if (value != null)
                {
                    if (value.Length > 3)
                    {
                        throw new ArgumentException("Ungültige Herkunft Parameteranzahl");
                    }
                    foreach (var iWj in value)
                    {
                        if (iWj < 19900101 && iWj != 0)
                        {
                            throw new ArgumentException("Ungültiges WJ");
                        }
                    }
                }
                maiWj = value;
            }
        }

        /// <summary>
        /// Setzt ein einzelnes WJ
        /// </summary>
        public Int32 WJSingle
        {
            set
            {
                // Goes through the WJ setter, so a single value gets the same range check as an
                // array.
                WJ = new Int32[] { value };
            }
        }

        private char[] machHerkunft;

        /// <summary>
        /// Herkunft: S, K, I
        /// </summary>
        public Char[] Herkunft
        {
            get
            {
                return machHerkunft;
            }
            set
            {
                // As with WJ, null clears the criterion. Otherwise up to three entries are
                // allowed, each of them 'S', 'K' or 'I', and repeats such as { 'S', 'S' } pass.
                if (value != null)
                {
                    if (value.Length > 3)
                    {
                        throw new ArgumentException("Ungültige Herkunft Parameteranzahl");
                    }
                    foreach (var chHerkunft in value)
                    {
                        if (chHerkunft != 'S' && chHerkunft != 'K' && chHerkunft != 'I')
                        {
                            throw new ArgumentException("Ungültige Herkunft");
                        }
                    }
                }
                machHerkunft = value;
            }
        }

        private string[] mastrAnwendung;

        /// <summary>
        /// Getter/Setter der Anwendung
        /// </summary>
        public string[] Anwendung
        {
            get
            {
                return mastrAnwendung;
            }
            set
            {
                mastrAnwendung = value;
            }
        }

        private string[] mastrKategorie1;

        public String[] Kategorie1
        {
            get
            {
                return mastrKategorie1;
            }
            set
            {
                // CheckKategorie hands the array back unchanged, so Kategorie1 through Kategorie3
                // store exactly what is assigned.
                mastrKategorie1 = CheckKategorie(value);
            }
        }

        private string[] mastrKategorie2;


        public String[] Kategorie2
        {
            get
            {
                return mastrKategorie2;
            }
            set
            {
                mastrKategorie2 = CheckKategorie(value);
            }
        }

        private string[] mastrKategorie3;

        public String[] Kategorie3
        {
            get
            {
                return mastrKategorie3;
            }
            set
            {
                mastrKategorie3 = CheckKategorie(value);
            }
        }

        private static String[] CheckKategorie(String[] astrKategorie)
        {
            if (astrKategorie == null)
            {
                return null;
            }
            return astrKategorie;
        }

        public String[] NameIntern { get; set; }

        public String[] NameOfl { get; set; }

        public Int32? VersionsNr { get; set; }


        public EnumBausteinTyp[] TypId { get; set; }

        private Guid[] maoGuidBaustein;

        public Guid[] GuidBaustein
        {
            get
            {
                return maoGuidBaustein;
            }
            set
            {
                maoGuidBaustein = value;
            }
        }



        /// <summary>
        /// Im übertragener Bausteintyp sind keine Rohdaten gefüllt <see cref="Torderel.Irw.SystemComponents.IrwDruck.Interface.RdlBausteinTyp"/> z.B. BA-Save-Service 
        /// </summary>
        public Boolean MitRdlDaten { get; set; }


        /// <summary>
        /// Kontextsensitiv arbeiten
        /// </summary>
        public EnumContextModus ContextModus { get; set; }



        /// <summary>
        /// maximal zu ladene Versionen
        /// </summary>
        public int VersionMax { get; set; }


        public bool ReadOnly { get; set; }

        /// <summary>
        /// Modus für den Herkunftsautomatik Fall der bestehenden Bausteine, es werden ggf. Vorhandene Sonder oder
        /// Kategoriebasiss angezeigt
        /// </summary>
        /// <remarks>Aktiviert = IvorK vorS</remarks>
        public EnumHerkunftsAutomatik HerkunftsAutomatikModus { get; set; }

        /// <summary>
        /// Herkunftsautomatik
        /// </summary>
        /// <remarks>Aktiviert = IvorK vorS</remarks>
        public bool HerkunftsAutomatik
        {
            // Every mode other than Deaktiviert reads as true. Because the setter only writes
            // IvorKvorS or Deaktiviert, a mode set directly through HerkunftsAutomatikModus may
            // read back as true without being IvorKvorS.
            get { return HerkunftsAutomatikModus != EnumHerkunftsAutomatik.Deaktiviert; }
            // Setting true switches to IvorKvorS, setting false switches to Deaktiviert.
            set { HerkunftsAutomatikModus = value ? EnumHerkunftsAutomatik.IvorKvorS : EnumHerkunftsAutomatik.Deaktiviert; }
        }
        #endregion

        #region ctor
        /// <summary>
        /// The defaults are part of Equals and GetHashCode. Two freshly built instances are equal
        /// and hash alike: VersionMax 20, VersionsNr 0, MitRdlDaten true, Normal context and no
        /// automatic.
        /// </summary>
        public RdlBausteinServiceParam()
        {
            this.VersionMax = 20;
            this.VersionsNr = 0;
            this.ReadOnly = false;
            this.MitRdlDaten = true;
            this.ContextModus = EnumContextModus.Normal;
            this.HerkunftsAutomatikModus = EnumHerkunftsAutomatik.Deaktiviert;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Vereinfachte Setter Funktion für einen Herkunft/name/ansonsneb leer
        /// </summary>

        public void Set(string strAnwendung, string strKategorie1, string strKategorie2, string strKategorie3, char chHerkunft, String strNameIntern, String strNameOfl, EnumBausteinTyp eTypId)
        {
            // Herkunft is assigned first, so an invalid origin letter throws before any other
            // field changes. WJ, GuidBaustein and the scalar settings are left as they were.
            this.Herkunft = new char[] { chHerkunft };
            this.Anwendung = new string[] { strAnwendung };
            this.Kategorie1 = new String[] { strKategorie1 };
            this.Kategorie2 = new String[] { strKategorie2 };
            this.Kategorie3 = new String[] { strKategorie3 };
            this.NameIntern = new String[] { strNameIntern };
            this.NameOfl = new String[] { strNameOfl };
            this.TypId = new EnumBausteinTyp[] { eTypId };
        }



        #endregion
        #region ICloneable Members

        /// <summary>
        /// Erstellt einen neuen PArameter. Flache Kopie der Parameter
        /// </summary>
        public object Clone()
        {
            // Only the WJ assignment goes through a validating setter. The other arrays are copied
            // straight into the backing fields. Anwendung, the categories and GuidBaustein all
            // reference the same array objects as the source.
            return new RdlBausteinServiceParam()
            {
                machHerkunft = machHerkunft,
                mastrAnwendung = this.mastrAnwendung,
                mastrKategorie1 = this.mastrKategorie1,
                mastrKategorie2 = this.mastrKategorie2,
                mastrKategorie3 = this.mastrKategorie3,
                VersionsNr = this.VersionsNr,
                maoGuidBaustein = this.maoGuidBaustein,
                NameIntern = this.NameIntern,
                MitRdlDaten = this.MitRdlDaten,
                ReadOnly = this.ReadOnly,
                ContextModus = this.ContextModus,
                VersionMax = this.VersionMax,
                HerkunftsAutomatikModus = this.HerkunftsAutomatikModus,
                WJ = this.WJ,
                NameOfl = this.NameOfl,
                TypId = this.TypId
            };
        }

        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Only parts that differ from the constructor defaults or are non-null are written,
            // each followed by a space. A default instance therefore yields an empty string.
            if (this.ContextModus != EnumContextModus.Normal)
            {
                sb.Append("Context=" + this.ContextModus + " ");
            }
            if (this.HerkunftsAutomatikModus != EnumHerkunftsAutomatik.Deaktiviert)
            {
                sb.Append("HkModus=" + this.HerkunftsAutomatikModus + " ");
            }
            if (!this.MitRdlDaten)
            {
                sb.Append(" OhneRdl ");
            }
            if (Herkunft != null)
            {
                sb.Append("HK=" + ConvertArrayToString<char>(this.Herkunft) + " ");
            }
            if (this.NameIntern != null)
            {
                sb.Append("NameIn=:" + ConvertArrayToString<String>(this.NameIntern) + " ");
            }
            if (this.GuidBaustein != null)
            {
                sb.Append("Guid=" + ConvertArrayToString<Guid>(this.GuidBaustein) + " ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Inhaltsvergleich
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            var param = obj as RdlBausteinServiceParam;
            if (param == null) return false;

            // The cheap scalar comparisons come first, so the array comparisons run only when all
            // of them match. Each array pair goes through InhaltsGleich, which treats both-null as
            // equal and null against empty as different.
            if (ContextModus.Equals(param.ContextModus) && MitRdlDaten.Equals(param.MitRdlDaten) && ReadOnly.Equals(param.ReadOnly) && VersionsNr.Equals(param.VersionsNr)
                && VersionMax.Equals(param.VersionMax)
                && HerkunftsAutomatikModus.Equals(param.HerkunftsAutomatikModus)
                && InhaltsGleich(this.TypId, param.TypId)
                && InhaltsGleich(this.WJ, param.WJ)
                && InhaltsGleich(this.machHerkunft, param.machHerkunft)
                && InhaltsGleich(this.NameIntern, param.NameIntern)
                && InhaltsGleich(this.Anwendung, param.Anwendung)
                && InhaltsGleich(this.Kategorie1, param.Kategorie1)
                && InhaltsGleich(this.Kategorie2, param.Kategorie2)
                && InhaltsGleich(this.Kategorie3, param.Kategorie3)
                && InhaltsGleich(this.NameOfl, param.NameOfl)
                && InhaltsGleich(this.GuidBaustein, param.GuidBaustein))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Compares two lists as multisets. Each element of a1 must remove one equal element from a
        /// copy of a2. For example, {1,2,2} against {2,1,2} is true. {1,2,2} against {1,1,2} is
        /// false: after 1 and 2 are removed, the copy holds only [1] and the second 2 is not found.
        /// Two empty lists compare equal.
        /// </summary>
        private static bool InhaltsGleich<T>(IList<T> a1, IList<T> a2)
        {
            if (a1 == null)
            {
                return (null == a2);
            }
            if (a2 == null)
            {
                return false;
            }

            var c1 = a1.Count();
            var c2 = a2.Count();

            // With one element on each side the Equals of that element decides; null elements are
            // allowed.
            if (1 == c2 && 1 == c1)
            {
                return object.Equals(a1.ElementAt(0), a2.ElementAt(0));
            }


            // The lengths must match here, so every element of a2 must be used up by an element of
            // a1.
            if (c2 != c1)
            {
                return false;
            }

            List<T> hash = new List<T>();
            foreach (T a in a2)
            {
                // A list keeps repeated values and null elements, so each element of a1 is matched
                // against exactly one element of a2.
                hash.Add(a);
            }

            foreach (T a in a1)
            {
                // List.Contains and List.Remove use the element type's default equality. Remove
                // takes out only the first match, which is what makes repeats count.
                if (hash.Contains(a))
                {
                    hash.Remove(a);
                }
                else
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Order-independent hash over the elements of a list; null elements count as 0.
        /// </summary>
        private static int InhaltsHash<T>(IEnumerable<T> a)
        {
            int iHash = 0;
            foreach (T x in a)
            {
                // Addition does not depend on order, so {'S','K'} and {'K','S'} give the same sum,
                // in line with InhaltsGleich.
                iHash += (x == null) ? 0 : x.GetHashCode();
            }
            return iHash;
        }

        /// <summary>
        /// Hashes the array contents regardless of order, so two instances that are equal by
        /// content get the same hash code; WJ, TypId, NameOfl and HerkunftsAutomatikModus
        /// are left out.
        /// </summary>
        public override int GetHashCode()
        {
            // The field hashes are combined with XOR. A null array adds nothing, and an empty
            // array sums to 0, so null and empty hash alike even though Equals tells them apart.
            // Any exception inside the try leaves the value computed up to that point.
            int iHash = 0;

            try
            {
                if (machHerkunft != null)
                {
                    iHash ^= InhaltsHash(this.machHerkunft);
                }
                if (maoGuidBaustein != null)
                {
                    iHash ^= InhaltsHash(this.maoGuidBaustein);
                }
                if (mastrAnwendung != null)
                {
                    iHash ^= InhaltsHash(this.mastrAnwendung);
                }
                if (mastrKategorie1 != null)
                {
                    iHash ^= InhaltsHash(this.mastrKategorie1);
                }
                if (mastrKategorie2 != null)
                {
                    iHash ^= InhaltsHash(this.mastrKategorie2);
                }
                if (mastrKategorie3 != null)
                {
                    iHash ^= InhaltsHash(this.mastrKategorie3);
                }
                if (VersionsNr != null)
                {
                    iHash ^= this.VersionsNr.GetHashCode();
                }
                if (NameIntern != null)
                {
                    iHash ^= InhaltsHash(this.NameIntern);
                }
                // The scalar settings are always mixed in. VersionMax is used directly as its own
                // hash.
                iHash ^= this.MitRdlDaten.GetHashCode() ^ this.ReadOnly.GetHashCode() ^ this.ContextModus.GetHashCode() ^ VersionMax;
            }
            catch
            {
            }

            return iHash;
        }

        [ExcludeFromCodeCoverage]
        internal string ConvertArrayToString<T>(IEnumerable<T> array)
        {
            if (array == null)
            {
                return "null";
            }
            var builder = new System.Text.StringBuilder();
            builder.Append("{");
            // The comma goes in only once something follows the opening brace, so { 'S', 'K' }
            // becomes "{S,K}" and an empty array becomes "{}".
            foreach (var item in array)
            {
                if (builder.Length > 1)
                    builder.Append(',');
                builder.Append(item == null ? "null" : item.ToString());
            }
            builder.Append("}");
            return builder.ToString();
        }


    }

}
