namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Zuordnungsart Buchung.
    /// </summary>
    /// <remarks>
    /// Keine Zuordnung (0)
    /// Zuordnung Manuell(1)
    /// Zuordnung Automatisch uber Belegfeld 1 (2)
    /// 
    /// (1.0)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst11025Zuordartbuchung
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 11025;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 2;

        /// <summary>
        /// Keine Zuordnung (0).
        /// </summary>
        public const short Keine_Zuordnung = 0;

        /// <summary>
        /// Zuordnung Manuell (1).
        /// </summary>
        public const short Zuordnung_Manuell = 1;

        /// <summary>
        /// Zuordnung Automatisch uber Belegfeld 1 (2).
        /// </summary>
        public const short Zuordnung_Automatisch_UEber_Belegfeld_1 = 2;



        //Private ctor to avoid explicit constructors.
        private DeConst11025Zuordartbuchung()
        {
        }

        /// <summary>
        /// Gibt einen Wert zurück, der angibt, ob der zu prüfende Wert ein gültiger 
        /// Wert dieses Datenelements ist. (Plain.IsValidWert(&lt;T&gt;))
        /// </summary>
        /// <returns>Wert zurück, der angibt, ob der zu prüfende Wert ein gültiger 
        /// Wert dieses Datenelements ist.</returns>
        /// <param name="valueToCheck">Der zu prüfende Wert</param>
        public static bool IsValidValue(short valueToCheck)
        {
            bool valueIsValid = false;

            switch (valueToCheck)
            {
                case Keine_Zuordnung:
                {
                    valueIsValid = true;
                    break;
                }
                case Zuordnung_Manuell:
                {
                    valueIsValid = true;
                    break;
                }
                case Zuordnung_Automatisch_UEber_Belegfeld_1:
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
