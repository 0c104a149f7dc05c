/*
 * Read-only contract for one error entry: severity, message id, reason and text.
 */
namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
	public interface IErrorInfo
	{
		string Severity { get; }
		string MessageId { get; }
		string Reason { get; }
		string Text { get; }
	}
}
