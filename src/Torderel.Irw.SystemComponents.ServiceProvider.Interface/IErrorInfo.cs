namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Informationen zum Fehler und evtl. zum Fehlerort.
    /// </summary>
    public interface IErrorInfo
    {
        /// <summary>
        /// Each field is exposed as text; callers get no typed severity or numeric id.
        /// </summary>
        string Severity { get; }
        string MessageId { get; }
        string Reason { get; }
        string Text { get; }
    }
}
