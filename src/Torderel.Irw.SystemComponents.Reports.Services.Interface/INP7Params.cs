namespace Torderel.Irw.SystemComponents.Reports.Services.Interface
{
	/// <summary>
	/// The INP7 input samples handed to <see cref="IInp7Service.Get"/>.
	/// </summary>
	public struct INP7Params
	{
	}
}
