/*
 * Writes the collected reports to IRWExceptions.csv in a result directory taken from the argument
 * or from IRWExceptionPfad.xml next to the executable, optionally copying each report file below
 * that directory. When the CSV already exists, wrote reloads it, builds a table from the new list,
 * appends rows whose hash is new and rewrites the whole file; otherwise the list is written
 * directly. Each data row carries a hash of its first 13 fields joined by the separator, and the
 * first list element is treated as the header row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;

namespace IRWExceptionTool
{
    class Write
    {
        /// <summary>
        /// Copied logs are stored below this subfolder of the result directory, and entries whose
        /// path starts with it count as already copied.
        /// </summary>
        private const string ExceptionLogSubDir = "ExceptionLogs";

        /// <summary>
        /// Rewrites the file from the merged table: column names form the header, all columns but
        /// the last are written as they are, and the last column holds the log path, replaced by a
        /// relative copy path when copying is on.
        /// </summary>
        public static void WriteDataTableinCSV(DataTable Exceptiondatei, string Datenpfad, char seperator, bool? CopyExceptionLogs)
        {
            string dirname = Path.GetDirectoryName(Datenpfad);
            using (StreamWriter sw = new StreamWriter(Datenpfad, false, Encoding.Default))
            {
                StringBuilder sb = new StringBuilder();
                //Spaltenname der Datei
                foreach (DataColumn colum in Exceptiondatei.Columns)
                {
                    sb.Append(colum.ColumnName + seperator);
                }
                // Drops the separator after the last column name.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(Environment.NewLine);
                sw.Write(sb.ToString());

                //Inhalt der Datei
                foreach (DataRow row in Exceptiondatei.Rows)
                {
                    sb.Clear();
                    for (int i = 0; i < Exceptiondatei.Columns.Count; i++)
                    {
                        if (i < Exceptiondatei.Columns.Count - 1)
                        {
                            sb.Append(row[i].ToString() + seperator);
                        }
                        else
                        {
                            string logFileName = row[i].ToString();
                            // Column 6 is the file date written with Convert.ToString under the
                            // current culture and parsed back here; it is parsed for every row, so
                            // a value DateTime.Parse can't read throws even when nothing is
                            // copied.
                            DateTime fileDate = DateTime.Parse(row[6].ToString());
                            // A flag still null after reading the arguments and the XML copies
                            // nothing.
                            if (CopyExceptionLogs == true && !logFileName.StartsWith(ExceptionLogSubDir))
                            {
                                // Columns 0 and 1 are computer and user name, used to name the
                                // copied file.
                                logFileName = CopyExceptionLogToResultDir(dirname, logFileName, fileDate, row[0].ToString(), row[1].ToString());
                            }
                            sb.Append(logFileName);
                        }
                    }
                    sb.Append(Environment.NewLine);

                    sw.Write(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Writes a fresh CSV from the list: the first element yields the header plus the Hashcode
        /// and Exceptionlog titles, every later element a row of 13 fields, hash and log path.
        /// </summary>
        public static void WriteExceptionKennzahl(char seperator, string AuswertungsDateipfad, List<Exceptiontxt> exceptionList, bool? CopyExceptionLogs)
        {
            StringBuilder sb;
            string dirname = Path.GetDirectoryName(AuswertungsDateipfad);

            using (StreamWriter sw = new StreamWriter(AuswertungsDateipfad, false, Encoding.Default))
            {
                // The flag starts true and is cleared after the first element, so the header row
                // must come first in the list, as Spaltenbeschriftung arranges.
                bool headerAusgegeben = true;
                foreach (Exceptiontxt exception in exceptionList)
                {
                    sb = new System.Text.StringBuilder();

                    sb = GetStringforHashcode(sb, seperator, exception);
                    string test;
                    if (headerAusgegeben)
                    {
                        sw.Write(sb.ToString() + seperator + "Hashcode" + seperator + "Exceptionlog");
                        headerAusgegeben = false;
                    }
                    else
                    {
                        test = sb.ToString();
                        sw.Write(sb.ToString() + seperator);
                        // The hash comes from the same joined text CreateFromObjekt hashes with
                        // ';', so with ';' as separator both compute column 13 from identical
                        // text, which the merge in CompareDataSets matches on.
                        sw.Write(test.GetHashCode().ToString() + seperator);
                        if (CopyExceptionLogs == true && !exception.ExceptionLogfile.StartsWith(ExceptionLogSubDir))
                        {
                            test = CopyExceptionLogToResultDir(dirname, exception.ExceptionLogfile, exception.Datum, exception.Computername, exception.Username);
                        }
                        else
                        {
                            test = exception.ExceptionLogfile;
                        }
                        sw.Write(test);
                    }
                    sb.Clear();
                    sw.Write(sw.NewLine);
                }
            }
        }


        /// <summary>
        /// Copies a report to ExceptionLogs\yyyyMMdd\computer-user-HHmmss.txt below the result
        /// directory and returns that path relative to the result directory; a write time of
        /// 14:05:09 gives the suffix -140509. An existing target is not overwritten, so two reports
        /// with the same computer, user and second share the first copy. An empty source path only
        /// creates the folder and is returned unchanged.
        /// </summary>
        private static string CopyExceptionLogToResultDir(string exceptionResultDir, string exceptionLogfile, DateTime exceptionDate, string exceptionComputername, string exceptionUsername)
        {
            string subDirName = exceptionDate.ToString("yyyyMMdd");
            string logfileDir = Path.Combine(exceptionResultDir, ExceptionLogSubDir, subDirName);
            string logfile = exceptionLogfile;

            if (!Directory.Exists(logfileDir))
            {
                Directory.CreateDirectory(logfileDir);
            }
            string target = string.Format("{0}-{1}-{2}.txt", exceptionComputername, exceptionUsername, exceptionDate.ToString("HHmmss"));
            string targetPath = Path.Combine(logfileDir, target);
            if (!string.IsNullOrEmpty(exceptionLogfile))
            {
                if (!File.Exists(targetPath))
                {
                    File.Copy(exceptionLogfile, targetPath);
                }
                // The relative form starts with ExceptionLogSubDir, which the callers test to
                // avoid copying again.
                logfile = Path.Combine(ExceptionLogSubDir, subDirName, target);
            }
            return logfile;
        }

        /// <summary>
        /// Joins the 13 report fields in a fixed order with no trailing separator; this order must
        /// match the header row and the column indexes in CreateFromObjekt.
        /// </summary>
        public static StringBuilder GetStringforHashcode(StringBuilder sb, char seperator, Exceptiontxt exception)
        {
            sb.Append(exception.Computername + seperator);
            sb.Append(exception.Username + seperator);
            sb.Append(exception.ApplicationServiceContactKey + seperator);
            sb.Append(exception.ApplicationServiceContactName + seperator);
            sb.Append(exception.OperatingSystemVersion + seperator);
            sb.Append(exception.OperatingSystemCaption + seperator);
            sb.Append(exception.DateiDatum + seperator);
            sb.Append(exception.ExcNummer + seperator);
            sb.Append(exception.Exceptiontyp + seperator);
            sb.Append(exception.Targetsite + seperator);
            sb.Append(exception.innerExcNummer + seperator);
            sb.Append(exception.innerExcTyp + seperator);
            sb.Append(exception.innerTargetsite);

            return sb;

        }

        /// <summary>
        /// Builds a 15-column table from the list: with firstLineIsHeader true, the first element's
        /// values become column names and every later element a row; with false, no columns are
        /// added and the table stays empty.
        /// </summary>
        public static DataTable CreateFromObjekt(bool firstLineIsHeader, List<Exceptiontxt> exceptionList)
        {
            DataTable exceptiones = new DataTable();
            bool Spalteneingetragen = false;
            char delimiter = ';';
            StringBuilder sb = new System.Text.StringBuilder();
            string hashcodeString;

            foreach (Exceptiontxt exception in exceptionList)
            {
                if (firstLineIsHeader && !Spalteneingetragen)
                {
                    exceptiones.Columns.Add(exception.Computername);
                    exceptiones.Columns.Add(exception.Username);
                    exceptiones.Columns.Add(exception.ApplicationServiceContactKey);
                    exceptiones.Columns.Add(exception.ApplicationServiceContactName);
                    exceptiones.Columns.Add(exception.OperatingSystemVersion);
                    exceptiones.Columns.Add(exception.OperatingSystemCaption);
                    exceptiones.Columns.Add(exception.DateiDatum);
                    exceptiones.Columns.Add(exception.ExcNummer);
                    exceptiones.Columns.Add(exception.Exceptiontyp);
                    exceptiones.Columns.Add(exception.Targetsite);
                    exceptiones.Columns.Add(exception.innerExcNummer);
                    exceptiones.Columns.Add(exception.innerExcTyp);
                    exceptiones.Columns.Add(exception.innerTargetsite);
                    exceptiones.Columns.Add("Hashcode");
                    exceptiones.Columns.Add(exception.ExceptionLogfile);
                    Spalteneingetragen = true;
                }

                // firstLineIsHeader is still true in the header iteration, so the header element
                // itself is not added as a row.
                if (Spalteneingetragen && !firstLineIsHeader)
                {
                    DataRow exceptionrow = exceptiones.NewRow();

                    exceptionrow[0] = exception.Computername;
                    exceptionrow[1] = exception.Username;
                    exceptionrow[2] = exception.ApplicationServiceContactKey;
                    exceptionrow[3] = exception.ApplicationServiceContactName;
                    exceptionrow[4] = exception.OperatingSystemVersion;
                    exceptionrow[5] = exception.OperatingSystemCaption;
                    exceptionrow[6] = exception.DateiDatum;
                    exceptionrow[7] = exception.ExcNummer;
                    exceptionrow[8] = exception.Exceptiontyp;
                    exceptionrow[9] = exception.Targetsite;
                    exceptionrow[10] = exception.innerExcNummer;
                    exceptionrow[11] = exception.innerExcTyp;
                    exceptionrow[12] = exception.innerTargetsite;
                    sb = GetStringforHashcode(sb, delimiter, exception);
                    hashcodeString = sb.ToString();
                    // Column 13 is the hash of the 13 fields joined with ';', the key
                    // CompareDataSets matches on.
                    exceptionrow[13] = hashcodeString.GetHashCode().ToString();
                    sb.Clear();
                    exceptionrow[14] = exception.ExceptionLogfile;
                    exceptiones.Rows.Add(exceptionrow);
                }
                firstLineIsHeader = false;
            }
            return exceptiones;
        }

	/// <summary> 
        /// Writes the Exception-Analysis to the config -- or comand-lineparametter result directory .
        /// </summary>
        /// <param name="resultDirectory">The result directory.</param>
        /// <param name="exceptionList">The list of exceptions.</param>
        /// <param name="CopyExceptionLogs">Whether the exception logs are copied.</param>
	public static void wrote(string resultDirectory, List<Exceptiontxt> exceptionList, bool? CopyExceptionLogs)
        {
            string oldPath;
            char seperatorforcsv = ';';

            // The configuration file is looked up in the folder of the executable.
            string pfad = Assembly.GetEntryAssembly().Location;
            pfad = Path.GetDirectoryName(pfad);
            XmlTextReader xmlTXTRead = new System.Xml.XmlTextReader(Path.Combine(pfad, "IRWExceptionPfad.xml"));
            xmlTXTRead.XmlResolver = null;
            if (string.IsNullOrEmpty(resultDirectory))
            {
                // ReadToFollowing only moves forward, so when both settings are read,
                // CopyExceptions must come after AuswertungsVerzeichnis in the file. Read then
                // steps to the element's text; an empty element leaves the directory unset.
                xmlTXTRead.ReadToFollowing("AuswertungsVerzeichnis");
                xmlTXTRead.Read();
                if (xmlTXTRead.Value != "")
                {
                    resultDirectory = xmlTXTRead.Value;
                }
            }
            if (!CopyExceptionLogs.HasValue)
            {
                xmlTXTRead.ReadToFollowing("CopyExceptions");
                xmlTXTRead.Read();
                if (xmlTXTRead.Value != "")
                {
                    // Any value other than exactly true or false leaves the flag null.
                    if (xmlTXTRead.Value == "true")
                    {
                        CopyExceptionLogs = true;
                    }
                    else if (xmlTXTRead.Value == "false")
                    {
                        CopyExceptionLogs = false;
                    }
                }
            }

            if (!string.IsNullOrEmpty(resultDirectory))
            {
                if (!Directory.Exists(resultDirectory))
                {
                    Directory.CreateDirectory(resultDirectory);
                }

                oldPath = Path.Combine(resultDirectory, "IRWExceptions.csv");

                // An existing file is merged rather than replaced, so rows from earlier runs are
                // kept and only reports with a new hash are added.
                if (File.Exists(oldPath))
                {
                    //einlesen aus der vorhandenen datei
                    DataTable exceptiondatei = Reade.CreateDataTables.Read(oldPath, seperatorforcsv, true);
                    //einlesen der neuen Datei
                    DataTable exceptiones = CreateFromObjekt(true, exceptionList);

                    exceptiondatei = CompareDataSets.VergleichderDataSet(exceptiondatei, exceptiones, seperatorforcsv);
                    WriteDataTableinCSV(exceptiondatei, oldPath, seperatorforcsv, CopyExceptionLogs);
                }
                else
                {
                    // WriteExceptionKennzahl reopens the file without appending, so this line is
                    // replaced by the header it builds from the first list element, which carries
                    // the same titles.
                    File.WriteAllText(oldPath, "Computername;Username;ApplicationServiceContactKey;ApplicationServiceContactName;OperatingSystemVersion;OperatingSystemCaption;Erstellungs Datum;Exceptionnummer;Exceptiontyp;Targetsite;Letzte InnerException - Exceptionnummer;Letzte InnerException - Exceptiontyp;Letzte InnerException - Targetsite;Hashcode;Exceptionlog");
                    WriteExceptionKennzahl(seperatorforcsv,oldPath, exceptionList, CopyExceptionLogs);
                }

            }
            else
            {
                MessageBox.Show("Aus der XML-Datei konnte der Pfad nicht gelesen werden und es wurde kein Pfad als Aufrufparameter mitgegeben.");
            }

        }
    }
}
