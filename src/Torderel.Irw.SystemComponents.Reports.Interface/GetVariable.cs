namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Represents a callback to execute some logic for retrieving the
	/// value for a variable.
	/// </summary>
	public delegate object GetVariable(
		object sender,
		object key);
}
