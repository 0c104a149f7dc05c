/*
 * Configures the file dialogs for opening, administering and saving report documents. The factory
 * methods check their arguments with Guard and then fill the display lists through property
 * setters. Those setters accept at most one application and one document type of up to 7
 * characters, any number of evaluation types of up to 255 characters, and up to three origin
 * letters 'S', 'K' or 'I'. The save variant also carries a proposed name and origin, which NeuName
 * and NeuHerkunftt expose under other names. The Result properties carry the chosen file, and
 * IsResultOk depends only on ResultName.
 */
using System.Linq;
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using Torderel.Framework.Diagnostics;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{

    /// <summary>
    /// Konfiguration der Dateidialoge
    /// </summary>
    public class RdlFileParam
    {
        public enum EnumDialogTyp
        {
            /// <summary>
            /// Auswählenargs
            /// </summary>
            Open = 0,


            /// <summary>
            /// Speichern
            /// </summary>
            Save,

            /// <summary>
            /// Administration (öffnen + Sonderebene)
            /// </summary>
            Administrate,

        }


        /// <summary>
        /// Was ist es für ein Dokumententyp
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
        public enum EnumDokuementtyp
        {
            /// <summary>
            /// Bericht
            /// </summary>
            Report = 0,

            /// <summary>
            ///  HGD Hintergrund
            /// </summary>
            Hintergrunddokument,


        }


        public static RdlFileParam CreateDialogOpen(String strAnwendung, String strAuswerungstyp, String strDokumententyp, char[] chaHerkunft)
        {
            Guard.ArgumentNotNullOrEmptyString(strAnwendung, "strAnwendung");
            Guard.ArgumentNotNullOrEmptyString(strAuswerungstyp, "strAuswerungstyp");
            Guard.ArgumentNotNullOrEmptyString(strDokumententyp, "strDokumententyp");
            Guard.ArgumentNotNull(chaHerkunft, "chHerkunft");

            // The Guard calls have already rejected null or empty strings and a null origin array.
            // The setters then throw for an application or document type longer than 7 characters,
            // or for an origin letter other than S, K or I. The backing fields are assigned again
            // later in the initializer with arrays of the same content, so the stored arrays are
            // the ones from those later entries.
            return new RdlFileParam()
            {
                DialogTyp = EnumDialogTyp.Open,
                ListeAnzeigeAnwendung = new String[] { strAnwendung },
                ListeAnzeigeAuswertungstyp = new String[] { strAuswerungstyp },
                ListeAnzeigeDokumententyp = new String[] { strDokumententyp },
                mstrListeAnzeigeAnwendung = new String[] { strAnwendung },
                mstrListeAnzeigeAuswertungstyp = new String[] { strAuswerungstyp },
                mstrListeAnzeigeDokumententyp = new String[] { strDokumententyp },
                MultiSelect = false,
                ListeAnzeigeHerkunft = chaHerkunft
            };
        }

        public static RdlFileParam CreateDialogAdministrate(string strAnwendung, string strAuswerungstyp, string strDokumententyp, char[] chaHerkunft)
        {
            // Applies the same checks as the open dialog; only the dialog type differs.
            RdlFileParam param = CreateDialogOpen(strAnwendung, strAuswerungstyp, strDokumententyp, chaHerkunft);
            param.DialogTyp = EnumDialogTyp.Administrate;
            return param;
        }

        /// <summary>
        /// Parameter im Speichermodus ohne eine Anzeige der Basis
        /// </summary>
        public static RdlFileParam CreateDialogSaveOhneBasis(String strNeuAnwendung, String strNeuAuswerungstyp, String strNeuDokumententyp, char[] chNeuHerkunft, string strVorschlagsname, char chVorschlagsHerkunft)
        {

            Guard.ArgumentNotNullOrEmptyString(strNeuAnwendung, "strNeuAnwendung");
            Guard.ArgumentNotNullOrEmptyString(strNeuAuswerungstyp, "strNeuAuswerungstyp");
            Guard.ArgumentNotNullOrEmptyString(strNeuDokumententyp, "strNeuDokumententyp");
            Guard.ArgumentNotNull(chNeuHerkunft, "chHerkunft");

            // The proposed name and origin are not checked. The name may be null, and
            // VorschlagsHerkunft takes any character.
            return new RdlFileParam()
            {
                DialogTyp = EnumDialogTyp.Save,
                ListeAnzeigeAnwendung = new String[] { strNeuAnwendung },
                ListeAnzeigeAuswertungstyp = new String[] { strNeuAuswerungstyp },
                ListeAnzeigeDokumententyp = new String[] { strNeuDokumententyp },
                ListeAnzeigeHerkunft = chNeuHerkunft,
                VorschlagsName = strVorschlagsname,
                VorschlagsHerkunft = chVorschlagsHerkunft,
                MultiSelect = false
            };
        }


        /// <summary>
        /// Setzen des Modus
        /// </summary>
        public EnumDialogTyp DialogTyp { get; set; }


        /// <summary>
        /// Mehrere Bausteine dürfen Ausgewählt werden
        /// </summary>
        /// <remarks>Im Datei Modus werden immer max 1 Baustein erwartet</remarks>
        public Boolean MultiSelect { get; set; }

        /// <summary>
        /// Name eines neuen Bausteins bzw. Versionstext
        /// </summary>
        public String NeuName
        {
            get
            {
                return this.VorschlagsName;
            }
            set
            {
                this.VorschlagsName = value;
            }
        }

        /// <summary>
        /// Herkunft eines neuen Bausteins
        /// </summary>
        public String NeuHerkunftt
        {
            get
            {
                return this.VorschlagsHerkunft.ToString();
            }
            set
            {
                // Only the first character is kept, so "KX" stores 'K'. A null or empty string
                // throws because there is no index 0. The getter returns "\0" while nothing has
                // been set.
                this.VorschlagsHerkunft = value[0];
            }
        }





        private string[] mstrListeAnzeigeAnwendung;


        [SuppressMessage("Microsoft.Usage", "CA1819:PropertiesShouldNotReturnArrays")]
        public string[] ListeAnzeigeAnwendung
        {
            get
            {
                return mstrListeAnzeigeAnwendung;
            }
            set
            {
                // Enumerable.Count throws on a null array, so null cannot be assigned. An empty
                // array is accepted, and one element is the most allowed. Each element must be
                // non-empty and at most 7 characters long, so an 8-character name throws.
                if (value.Count() > 1)
                {
                    throw new ArgumentException("Gegenwärtig wird nur 1 Parameter unterstützt");
                }
                foreach (var anw in value)
                {
                    if (string.IsNullOrEmpty(anw) || anw.Length > 7)
                    {
                        throw new ArgumentException("Max Feldlänge von 7 übeschritten.");
                    }
                }
                mstrListeAnzeigeAnwendung = value;
            }
        }

        private string[] mstrListeAnzeigeDokumententyp;

        [SuppressMessage("Microsoft.Usage", "CA1819:PropertiesShouldNotReturnArrays")]
        public string[] ListeAnzeigeDokumententyp
        {
            get
            {
                return mstrListeAnzeigeDokumententyp;
            }
            set
            {
                // Same rules as ListeAnzeigeAnwendung: at most one non-empty entry of up to 7
                // characters.
                if (value.Count() > 1)
                {
                    throw new ArgumentException("Gegenwärtig wird nur 1 Parameter unterstützt");
                }

                foreach (var dok in value)
                {
                    if (string.IsNullOrEmpty(dok) || dok.Length > 7)
                    {
                        throw new ArgumentException("Max Feldlänge von 7 übeschritten.");
                    }
                }
                mstrListeAnzeigeDokumententyp = value;
            }
        }

        private String[] mstrListeAnzeigeAuswertungstyp;
        /// <summary>
        /// Feld  AWTYP
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1819:PropertiesShouldNotReturnArrays")]
        public String[] ListeAnzeigeAuswertungstyp
        {
            get
            {
                return mstrListeAnzeigeAuswertungstyp;
            }
            set
            {
                // There is no limit on the number of entries here, only on each entry's length of
                // 1 to 255 characters. A null array throws once the foreach starts.
                foreach (var awt in value)
                {
                    if (string.IsNullOrEmpty(awt) || awt.Length > 255)
                    {
                        throw new ArgumentException("Max Feldlänge von 255 übeschritten.");
                    }
                }
                mstrListeAnzeigeAuswertungstyp = value;
            }
        }

        private char[] machListeAnzeigeHerkunft;
        /// <summary>
        /// Herkunft: S, K, I
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1819:PropertiesShouldNotReturnArrays")]
        public char[] ListeAnzeigeHerkunft
        {
            get
            {
                return machListeAnzeigeHerkunft;
            }
            set
            {
                // Unlike Herkunft in RdlBausteinServiceParam, null is not allowed here. More than
                // three letters throws, and each letter must be 'S', 'K' or 'I'.
                if (value.Count() > 3)
                {
                    throw new ArgumentException("Zufviele Herkünfte");
                }
                foreach (var chHerkunft in value)
                {
                    if (chHerkunft != 'S' && chHerkunft != 'K' && chHerkunft != 'I')
                    {
                        throw new ArgumentException("Ungültige Herkunft");
                    }
                }

                machListeAnzeigeHerkunft = value;
            }
        }


        /// <summary>
        /// Vorschlag für den Namen des neuen Baustein Datei Versionsname
        /// </summary>
        public string VorschlagsName { get; set; }

        /// <summary>
        /// Vorschlagsherkunft für einen neuen Baustein
        /// </summary>
        public Char VorschlagsHerkunft { get; set; }


        /// <summary>
        /// Wird unter der Anzeige der der Combobox der Basisherkunft in einer kleineren Schrift angezeigt
        /// die neue Zielherkunft des Dokuments
        /// </summary>
        public String SBasisName { get; set; }

        /// <summary>
        /// Feld r_ANWENDUNG
        /// </summary>
        public String ResultAnwendung { get; set; }

        /// <summary>
        /// Feld r_AWTYP
        /// </summary>
        public String ResultAuswertungstyp { get; set; }

        /// <summary>
        /// Feld r_DOKUMENT
        /// </summary>
        public String ResultDokumententyp { get; set; }

        /// <summary>
        /// Herkunft"S", "K", "I"
        /// </summary>
        public Char ResultHerkunft { get; set; }

        public String ResultName { get; set; }

        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        public Boolean IsResultOk
        {
            get
            {
                // Only ResultName is checked. The other Result properties may still be empty when
                // this returns true.
                return !String.IsNullOrEmpty(this.ResultName);
            }
        }


        /// <summary>
        /// Nur für den Entwicklerbetrieb relevant
        /// </summary>
        public Boolean ModusTest { get; set; }
    }


}
