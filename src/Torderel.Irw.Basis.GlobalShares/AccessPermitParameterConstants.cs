namespace Torderel.Irw.Basis.GlobalShares
{
    /// <summary>
    ///   Constants class for 'Torderel.Irw.Basis.GlobalShares.AccessPermit'.
    /// </summary>
    internal static class AccessPermitParameterConstants 
    {
        /// <summary>
        ///   Access permit parameter message marker: Schlüsselbegriff/Ressourcenname (String)
        /// </summary>
        internal const string StringParameter = @"%str%";
    }
}
