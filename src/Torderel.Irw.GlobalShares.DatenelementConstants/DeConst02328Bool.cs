namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Status-Schalter.
    /// </summary>
    /// <remarks>
    /// Nein/Ja.
    /// (52.8)
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
    internal class DeConst02328Bool
    {
        /// <summary>
        /// Datenelement Id.
        /// </summary>
        public const int DeId = 2328;

        /// <summary>
        /// Datenelement Länge.
        /// </summary>
        public const int BusinessLength = 1;


        /// <summary>
        /// Nein (0).
        /// </summary>
        public const short Nein = 0;

        /// <summary>
        /// Ja (1).
        /// </summary>
        public const short Ja = 1;



        //Private ctor to avoid explicit constructors.
        private DeConst02328Bool()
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
                case Nein:
                {
                    valueIsValid = true;
                    break;
                }
                case Ja:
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
