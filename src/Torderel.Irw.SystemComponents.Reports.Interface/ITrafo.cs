namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Used for transformations
	/// </summary>
	public interface ITrafo
	{
		/// <summary>
		/// Runs the transformation.
		/// </summary>
		void Execute ();
	}
}
