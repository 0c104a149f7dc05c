namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    using System;

    /// <summary>
    /// Basisklasse für Exceptions
    /// </summary>
    public class RdlBausteinExceptionValidate : Exception
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public RdlBausteinExceptionValidate()
            : base("Es wurde auf einem zerstöten Baustein gearbeitet. Das Arbeiten auf einem zerstörten Baustein ist nicht möglich.")
        {
        }
    }

    /// <summary>
    /// Exception falls auf einem Baustein gearbeitet wird wenn die verwendete Sprache unbekannt ist
    /// </summary>
    public class RdlBausteinExceptionLanguageUnknown : Exception
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        /// <param name="strSprache">die Sprache</param>
        public RdlBausteinExceptionLanguageUnknown(string strSprache)
            : base("Die Sprache '" + (strSprache ?? "unbekannt") + "' am Baustein unbekannt.")
        {
        }
    }

    /// <summary>
    /// Exception falls auf einem ReadOnly gelockten Baustein Daten angefasst werden.
    /// </summary>
    public class RdlBausteinExceptionReadOnly : Exception
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public RdlBausteinExceptionReadOnly()
            : base("Der Baustein ist ReadOnly.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RdlBausteinExceptionReadOnly" /> class.
        /// </summary>
        /// <param name="strGrund">the reason why this error is triggered</param>
        public RdlBausteinExceptionReadOnly(string strGrund)
            : base("Der Baustein ist ReadOnly. (" + strGrund + ")")
        {
        }
    }
}
