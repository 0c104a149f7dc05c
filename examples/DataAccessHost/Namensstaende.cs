using System;
using System.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The host's own list of the names a case had in periods of its year (DatumVon and DatumBis as JJJJMMTT, the newest
    /// period first), whose name has a history (<see cref="HasHistoryAttribute"/>).
    /// </summary>
    [Serializable]
    public sealed class Namensstaende : ExtendedMappedDataObjectList<Namensstand>
    {
        public Namensstaende()
            : base("Namensstand", null, Tabelle())
        {
        }

        /// <summary>Adds the name of a period.</summary>
        public void Add(string dateiname, int datumVon, int datumBis)
        {
            Namensstand stand = this.NewObject();
            stand["Dateiname"] = dateiname;
            stand["DatumVon"] = datumVon;
            stand["DatumBis"] = datumBis;
            this.Add(stand);
        }

        protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
        {
            return new Namensstand(dataContainer, typeName);
        }

        private static DataTable Tabelle()
        {
            var tabelle = new DataTable("Namensstand");
            tabelle.Columns.Add("Dateiname", typeof(string));
            tabelle.Columns.Add("DatumVon", typeof(int));
            tabelle.Columns.Add("DatumBis", typeof(int));
            return tabelle;
        }
    }

    /// <summary>The name of a case in a period.</summary>
    [Serializable]
    public sealed class Namensstand : DataObject
    {
        public Namensstand(DataRow dataContainer, string typeName)
            : base(dataContainer, typeName)
        {
        }

        /// <summary>The name, which has a history.</summary>
        [HasHistory(true)]
        public string Dateiname
        {
            get { return (string)this["Dateiname"]; }
        }
    }
}
