namespace Torderel.Irw.BusinessComponents
{
	using Torderel.Framework.Diagnostics.RealTimeTracing;

	/// <summary>
	/// The base class for the tracing definitions of the domain.
	/// </summary>
	public abstract class IrwDomain : IOPCodeDefinition
	{
		/// <summary>
		/// The tracing domain.
		/// </summary>
		protected const OPDomain DOMAIN = (OPDomain)5;

		/// <summary>
		/// Initializes a new instance of the <see cref="IrwDomain"/> class.
		/// </summary>
		protected IrwDomain()
		{
		}

		/// <summary>
		/// The applications of the domain.
		/// </summary>
		protected enum Application
		{
			/// <summary>
			/// The numeric values are passed as the application part of a tracing code, so existing
			/// members must keep their numbers and new ones go at the end.
			/// </summary>
			None = 0,
			Other = 1,
			Application = 2,
			Anlag = 3,
			Bilanz = 4,
			Buchen = 5,
			Common = 6,
			Fibu = 7,
			KontenZuordnungen = 8,
			Kost = 9,
			LuF = 10,
			Migration = 11,
			MwZv = 12,
			Sdd = 13,
			Stammdaten = 14,
			Wipro = 15,
			Zvkw = 16,
			SysCmp = 17,
			Hosting = 18,
			Kommunal = 19,
			Branchendaten = 20,
			Workflow = 21,
		}
	}
}
