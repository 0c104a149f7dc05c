namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils
{
    /// <summary>
    /// Kapselt von außen nicht zugängliche objekte<br/>
    /// Derartige Objekte sind inaktiv, bis die Außenklasse das RealValue Property anspricht
    /// </summary>
    internal interface IRealValueHolder
    {
        /// <summary>
        /// Greift auf die wertet der Eigenschaft im Inneren zu<br/>
        /// Die Aktivierung des eigentlichen Wertes erfolgt vom Holder selbst!
        /// </summary>
        object RealValue
        { get; }
    }
}
