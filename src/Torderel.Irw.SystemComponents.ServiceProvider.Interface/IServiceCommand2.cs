namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Delegiert Aufrufe eines Dienst-Objektes, der die Datenhaltung übernimmt.
    /// </summary>
    public interface IServiceCommand2 : IServiceCommand
    {
        /// <summary>
        /// Abarbeiten der COCIS-Anfrage, die sich von der CommandText-Property ergibt.
        /// </summary>
        /// <typeparam name="T">Datenmodell, das genutzt werden soll.</typeparam>
        /// <returns>Vom Datenhaltungs-Objekt angelieferte Daten mittels des angegebenen Datenmodells.</returns>
        T ExecuteReader<T>() where T: class;
    }
 }
