namespace Torderel.Irw.SystemComponents.Reports.Engines
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Reports.Interface;
    using Torderel.Irw.SystemComponents.Reports.Kernel;

    /// <summary>
    /// The controller of the report engine views (created new for each view by the builder).
    /// </summary>
    public class PrintController : ControllerBase
    {
        /// <summary>
        /// The connection values of a report table read through the XML driver: the state entry
        /// that the job's binding of the same name points to (Bindings/Binding[@Name] with its
        /// Source, resolved like the list bindings), as strings in its order. A single value gives
        /// one entry.
        /// </summary>
        /// <exception cref="ArgumentException">The job has no binding with a value for the table.</exception>
        public string[] XmlBinding(string tableName)
        {
            IJobDefinition jobDefinition = this.State == null ? null : this.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition;
            object werte = jobDefinition == null
                ? null
                : ListBinding.GetAnyListFromBinding(jobDefinition.Node.CreateNavigator(), tableName, this.State, null);
            if (werte == null)
            {
                throw new ArgumentException("Kein Binding mit Werten für die XML-Tabelle '" + tableName + "' gefunden.", "tableName");
            }
            if (werte is string || !(werte is IEnumerable))
            {
                return new[] { Convert.ToString(werte, CultureInfo.InvariantCulture) };
            }
            return ((IEnumerable)werte).Cast<object>().Select(w => Convert.ToString(w, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
