namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Constants for the field Kontonr, DeKey=263.
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("DeConstCreator","")] internal class DeConst00263Kontonr_0 {
	
    /// <summary>
    /// Field id for the field Kontonr (263).
    /// </summary>
	public const int DeId = 263;

    /// <summary>
    /// The length of the field Kontonr, business length (9).
    /// </summary>
	public const int BusinessLength = 9;

	private DeConst00263Kontonr_0() {
	}
}}
