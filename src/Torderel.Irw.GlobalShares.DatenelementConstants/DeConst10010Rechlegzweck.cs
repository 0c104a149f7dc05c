namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Rechnungslegungszweck.
    /// </summary>
    /// <remarks>
    /// Handelsrecht (50): HGB
    /// Steuerrecht (30): SGB
    /// Kalkulatorik (40): KLK
    /// Neuer IFRS-Rechnungslegungszweck (64): IFRS
    /// 
    /// (1.0)
    /// Länge: 2
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst10010Rechlegzweck
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 10010;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 2;


        /// <summary>
        /// Handelsrecht (50).
        /// </summary>
        public const short Handelsrecht = 50;

        /// <summary>
        /// Steuerrecht (30).
        /// </summary>
        public const short Steuerrecht = 30;

        /// <summary>
        /// Neuer IFRS-Rechnungslegungszweck (64).
        /// </summary>
        public const short Ifrs = 64;

        /// <summary>
        /// Kalkulatorik (40).
        /// </summary>
        public const short Kalkulatorik = 40;

        /// <summary>
        /// Frei (11).
        /// </summary>
        public const short Frei_1 = 11;

        /// <summary>
        /// Frei (12).
        /// </summary>
        public const short Frei_2 = 12;



        //Private ctor to avoid explicit constructors.
        private DeConst10010Rechlegzweck()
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
                case Handelsrecht:
                {
                    valueIsValid = true;
                    break;
                }
                case Steuerrecht:
                {
                    valueIsValid = true;
                    break;
                }
                case Ifrs:
                {
                    valueIsValid = true;
                    break;
                }
                case Kalkulatorik:
                {
                    valueIsValid = true;
                    break;
                }
                case Frei_1:
                {
                    valueIsValid = true;
                    break;
                }
                case Frei_2:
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
