using System;
using System.Data;
using System.Globalization;
using Torderel.Framework.PlugInModel;

namespace PrintHost
{
    /// <summary>
    /// The print host's bookings as a report's data component calls them (CalcWorkItem through the binding's
    /// Source "PrintHost.IBuchungenService.METHOD(...)"): the rows of the data file of the job.
    /// </summary>
    public interface IBuchungenService
    {
        /// <summary>The bookings of at least the amount given (Betrag); a row without an amount is left out.</summary>
        DataView Offene(decimal ab);

        /// <summary>All bookings (none where the job has no data file).</summary>
        DataView Alle();
    }

    /// <summary>The print host's bookings: the data file that the job names (each call prints the amount it was asked for).</summary>
    [Service(typeof(IBuchungenService), AddOnDemand = true)]
    public sealed class BuchungenService : IBuchungenService
    {
        /// <summary>The environment variable that hands the data file to a print process of its own (DruckProzess.cs).</summary>
        public const string DateiVariable = "PRINTHOST_DATEI";

        /// <summary>The data file of the job (set by the job before the report runs; in a print process, the host's).</summary>
        public static string Datei { get; set; } = Environment.GetEnvironmentVariable(DateiVariable);

        public DataView Offene(decimal ab)
        {
            DataTable buchungen = Daten.Read(Datei);
            var view = new DataView(buchungen);
            view.RowFilter = string.Format(CultureInfo.InvariantCulture, "Betrag >= {0}", ab);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Buchungen ab {0}: {1}", ab, view.Count));
            return view;
        }

        public DataView Alle()
        {
            return Datei == null ? null : Daten.Read(Datei).DefaultView;
        }
    }
}
