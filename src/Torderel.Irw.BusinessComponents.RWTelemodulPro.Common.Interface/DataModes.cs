namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	/// <summary>
	/// How a job fetches its data; a new job definition starts with Start.
	/// </summary>
	public enum DataModes
	{
		Start
	}
}
