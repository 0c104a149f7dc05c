namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Constants for the field Kontonr, DeId=262.
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("DeConstCreator","")] internal class DeConst00262Kontonr {
	
    /// <summary>
    /// Field id for the field Kontonr (262).
    /// </summary>
	public const int DeId = 262;

    /// <summary>
    /// The length of the field Kontonr, business length (9).
    /// </summary>
	public const int BusinessLength = 9;

	private DeConst00262Kontonr() {
	}
}}
