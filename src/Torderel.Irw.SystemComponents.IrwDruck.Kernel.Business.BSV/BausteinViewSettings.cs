namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV
{
	using Torderel.Irw.Kernel;

	/// <summary>
	/// Container für Daten des Baustein-Viewer.
	/// </summary>
	public class BausteinViewSettings
	{
		/// <summary>
		/// These are plain flags with no validation; every value defaults to false or 0.
		/// </summary>
		public bool IsReadOnly
		{
			get;
			set;
		}

		public bool ShowDescription
		{
			get;
			set;
		}

		public int FocusOnTextBox
		{
			get;
			set;
		}

	}
}
