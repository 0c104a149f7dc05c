namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    /// <summary>
    /// Constants for the field Ktosach, DeId=2127.
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("DeConstCreator","")] internal class DeConst02127Ktosach {
	
    /// <summary>
    /// Field id for the field Ktosach (2127).
    /// </summary>
	public const int DeId = 2127;

    /// <summary>
    /// The length of the field Ktosach, business length (8).
    /// </summary>
	public const int BusinessLength = 8;

	private DeConst02127Ktosach() {
	}
}}
