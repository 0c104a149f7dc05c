using System;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Linq;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public class ReportDatasetCheck : ReportCheck
    {
        // Dictionary im die Property Elemente des Reports
        // KEY = Bezeichner
        // Value = Commandreport-Element
        Dictionary<string, ReportBase> m_ReportFields;

        public ReportDatasetCheck(System.IO.FileInfo reportDatei, Report report)
            : base(reportDatei, report)
          
        {
            VergleichsDateiNamen = @"/DataSetVergleichs.csv";
        }

        /// <summary>
        /// Set once the heading of the table-side list has been written, so later entries are
        /// logged without it.
        /// </summary>
        public bool first { get; set; }

        public ReportDatasetCheck(System.IO.FileInfo reportDatei, Report report, System.IO.FileInfo vergleichsDokument, System.IO.StreamWriter streamWriter, System.IO.FileInfo variablenCSV)
            :base(reportDatei, report, vergleichsDokument, streamWriter, variablenCSV)
        {        
        }

        public override void Prüfung()
        {
            FillVariablenDictionary();
            // Must run before CheckReportDatasetWithTable, because it removes every report entry
            // found in the table. Swapped, the second list would contain every report field.
            CheckTableWithReportDataset();
            CheckReportDatasetWithTable();
        }

        private void FillVariablenDictionary()
        {
            // Rebuilt on each run, so entries removed by an earlier run do not carry over.
            m_ReportFields = new Dictionary<string, ReportBase>();

            //  In der Variablenliste stehen nicht die Dataset mit dem Wert EmptyDataSet
            foreach (var data in m_Report.GetDataSets().Where(data => string.Compare(data.Name, "EmptyDataSet", System.StringComparison.CurrentCultureIgnoreCase) != 0))
            {
                //Das DataSet
                m_ReportFields.Add(data.Name, data);

                //Die Felder
                foreach (var element in data.GetFields())
                {
                    // Dataset names and field names share one dictionary, so a field whose name
                    // matches a dataset or an earlier field is kept only once.
                    if(!m_ReportFields.ContainsKey(element.Name))
                    {
                        m_ReportFields.Add(element.Name, element);
                    }
                }
            }
        }

     /// <summary>
     /// Vergleicht die vorhandenen Variablen in der Tabelle mit den Elementen des Reports
     /// </summary>
        private void CheckTableWithReportDataset()
        {
            //using konstrukt verwendet, visual studio trennt widerum nicht richtig.
            using (var csvDatei = CSVDatei.OpenText())
            {
                // Reads and discards the header row.
                string line = csvDatei.ReadLine(); //Die erste Zeile enthält nur die Spaltennamen
                while ((line = csvDatei.ReadLine()) != null)
                {
                    string [] parts = line.Split(';');
                    // Rows with fewer than eight columns are skipped. Column 7 holds the field
                    // name.
                    if (parts.Length >= 8)
                    {
                        // Only rows whose columns 1 and 2 match m_VariablenTableInfo, ignoring
                        // case, belong to this report.
                        if (string.Equals(parts[1],m_VariablenTableInfo[0],StringComparison.OrdinalIgnoreCase) && string.Equals(parts[2], m_VariablenTableInfo[1], StringComparison.OrdinalIgnoreCase))
                        { 
                            ReportBase element;
                            m_ReportFields.TryGetValue(parts[7], out element);
                            if (element != null)
                            {
                                // Removing the match means a name that appears twice in the table
                                // is reported as missing on its second row.
                                m_ReportFields.Remove(parts[7]);
                            }
                            else if (first)
                            {
                                Write(null, parts[7]);
                            }
                            else
                            {
                                first = true;
                                Write("Folgende Variablen sind in der Tabelle 'Datenfelder.csv' vorhanden aber nicht im Report '" + ReportDatei.Name + "': ", parts[7]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Durchsucht die Übriggebliebenen Elemente des des Reports
        ///  Da m_ReportFields nur die Reportelemente enthält die nicht in der Tabelle gefunden werden
        ///  wurden, muss das Logging hierhin ausgelagert werden
        /// </summary>
        private void CheckReportDatasetWithTable()
        {
            // This local shadows the property, so the second list gets its own heading whatever
            // the first check wrote.
            bool first = false;
            foreach (string key in m_ReportFields.Keys)
            { 
                if(!first)
                {
                    first = true;
                    Write("Folgende DatenFelder sind im Report '" + ReportDatei.Name + "' vorhanden aber nicht in der Tabelle 'Datenfelder.csv': ", key);
                }
                else
                {
                    Write(null, key);
                }
            }
        }
    }
}
