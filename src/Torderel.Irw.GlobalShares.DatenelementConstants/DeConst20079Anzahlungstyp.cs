namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Anzahlungstyp.
    /// </summary>
    /// <remarks>
    /// Restposten, Text, 2 Zeichen:
    /// SR Schlussrechnung
    /// AG Geldeingang bzw. Liquiditaetsbuchung erhaltene Anzahlung
    /// AV Verbindlichkeitsbuchung erhaltene Anzahlung
    /// AA angeforderte Anzahlung / Abschlagsrechung
    /// SU Umbuchung Schlussrechnung
    /// SO sonstige Buchung
    /// SG Geldeingang bzw. Liquiditaetsbuchung Schlussrechnung
    ///   
    /// (67.2)
    /// Länge: 2
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst20079Anzahlungstyp
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 20079;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 2;


        /// <summary>
        /// Angeforderte Anzahlung/Abschlagsrechnung („AA“).
        /// </summary>
        public const string Angeforderte_AnzahlungSlashAbschlagsrechnung = "AA";

        /// <summary>
        /// Erhaltene Anzahlung [Geldeingang] („AG“).
        /// </summary>
        public const string Erhaltene_Anzahlung_OpenGeldeingangClose = "AG";

        /// <summary>
        /// Erhaltene Anzahlung [Verbindlichkeit] („AV“).
        /// </summary>
        public const string Erhaltene_Anzahlung_OpenVerbindlichkeitClose = "AV";

        /// <summary>
        /// Schlussrechnung („SR“).
        /// </summary>
        public const string Schlussrechnung = "SR";

        /// <summary>
        /// Schlussrechnung [Umbuchung] („SU“).
        /// </summary>
        public const string Schlussrechnung_OpenUmbuchungClose = "SU";

        /// <summary>
        /// Schlussrechnung [Geldeingang] („SG“).
        /// </summary>
        public const string Schlussrechnung_OpenGeldeingangClose = "SG";

        /// <summary>
        /// Sonstige („SO“).
        /// </summary>
        public const string Sonstige = "SO";



        //Private ctor to avoid explicit constructors.
        private DeConst20079Anzahlungstyp()
        {
        }

        /// <summary>
        /// Gibt einen Wert zurück, der angibt, ob der zu prüfende Wert ein gültiger 
        /// Wert dieses Datenelements ist. (Plain.IsValidWert(&lt;T&gt;))
        /// </summary>
        /// <returns>Wert zurück, der angibt, ob der zu prüfende Wert ein gültiger 
        /// Wert dieses Datenelements ist.</returns>
        /// <param name="valueToCheck">Der zu prüfende Wert</param>
        public static bool IsValidValue(string valueToCheck)
        {
            bool valueIsValid = false;

            switch (valueToCheck)
            {
                case Angeforderte_AnzahlungSlashAbschlagsrechnung:
                {
                    valueIsValid = true;
                    break;
                }
                case Erhaltene_Anzahlung_OpenGeldeingangClose:
                {
                    valueIsValid = true;
                    break;
                }
                case Erhaltene_Anzahlung_OpenVerbindlichkeitClose:
                {
                    valueIsValid = true;
                    break;
                }
                case Schlussrechnung:
                {
                    valueIsValid = true;
                    break;
                }
                case Schlussrechnung_OpenUmbuchungClose:
                {
                    valueIsValid = true;
                    break;
                }
                case Schlussrechnung_OpenGeldeingangClose:
                {
                    valueIsValid = true;
                    break;
                }
                case Sonstige:
                {
                    valueIsValid = true;
                    break;
                }
                default:
                {
                    valueIsValid = false;
                    break;
                }
            }

            return valueIsValid;
        }
    }
}
