/*
 * Finds exception report text files below the user profile folders, or below a given start
 * directory, and parses each into an Exceptiontxt. Read picks the root and walks each top-level
 * folder recursively until a folder path ends in TORDEREL\LOG\IRW12100, then reads every
 * ExceptionReport*.txt there; ExceptioninfoFill pulls fields from the report text and
 * ReadExceptionFiles adds file time, user name and path. A header row is inserted at position 0
 * after the walk, which the writers rely on. The nested CreateDataTables loads an earlier
 * delimited result file back into a DataTable for merging.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace IRWExceptionTool
{
    class Reade
    {
        /// <summary>
        /// Starts as the absolute local application data path; GetSystemUsersDirectory rewrites it
        /// to the part below the profile folder, which Read then combines with each profile folder.
        /// </summary>
        public static string AppDatapfad = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        private const string exceptionFilePattern = "ExceptionReport*.txt";

        /// <summary>
        /// Reads the exception logfiles.
        /// </summary>
        /// <param name="startDir">The optional start directory. If empty then the users directory of the system is taken.</param>
        /// <returns> Returns the list of exceptions.</returns>
        public static List<Exceptiontxt> Read(String startDir, List<Exceptiontxt> exceptionList)
        {
            string usersDirectory = startDir;

            // Without a start directory the root is the folder holding all profiles, and
            // GetSystemUsersDirectory also makes AppDatapfad relative; this must happen before the
            // Combine below, because Path.Combine drops domainDir when given a rooted later part.
            if (string.IsNullOrEmpty(usersDirectory))
            {
                // Username-Dir (ohne appdata)
                usersDirectory = GetSystemUsersDirectory();
            }

            // Gehe alle Domaenenverzeichnisse durch und alle Domaenennutzerverzeichnisse:
            foreach (string domainDir in Directory.EnumerateDirectories(usersDirectory))
            {
                try
                {
                    // In jedem Domainennutzerverzeichnis das erste Unterverzeichnis "TORDEREL" einfach als aktuelles Benutzerverzeichnis annehmen!
                    if (string.IsNullOrEmpty(startDir))
                    {
                        string torderelDir = Path.Combine(domainDir, AppDatapfad, "TORDEREL");
                        RecursiveWalkDirectories(torderelDir, usersDirectory, exceptionList);
                    }
                    else
                    {
                        // With an explicit start directory each top-level subfolder is walked
                        // whole, and the user name later comes from the first path segment below
                        // the start directory.
                        RecursiveWalkDirectories(domainDir, usersDirectory, exceptionList);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Kommt bei Unterverzeichnissen vor, auf die man keine Rechte hat.
                    // Einfach uebergehen, da auf diese sowiso keine IRW-LOG Datei erstellt wurde.
                }
            }

            //Die Spaltenbeschriftung muss ans Ende.
            Spaltenbeschriftung(exceptionList);

            // The list passed in is filled in place and returned as the same object.
            return exceptionList;
        }


        /// <summary>
        /// Depth-first search below fromDir: a folder ending in the log path is read and not
        /// descended into, any other folder is searched further. Folders that vanish or deny access
        /// are skipped, either one subfolder at a time or for the whole enumeration of fromDir.
        /// </summary>
        private static void RecursiveWalkDirectories(string fromDir, string usersDirectory, List<Exceptiontxt> exceptionList)
        {
            try
            {
                foreach (string targetDir in Directory.EnumerateDirectories(fromDir))
                {
                    try
                    {
                        // Path.Combine builds the suffix with the platform separator, so on
                        // Windows the test is against TORDEREL\LOG\IRW12100.
                        if (targetDir.EndsWith(Path.Combine("TORDEREL", "LOG", "IRW12100")))
                        {
                            ReadExceptionFiles(usersDirectory, exceptionList, targetDir);
                        }
                        else
                        {
                            RecursiveWalkDirectories(targetDir, usersDirectory, exceptionList);
                        }
                    }
                    // Kommt bei Unterverzeichnissen vor, auf die man keine Rechte hat. Einfach uebergehen, da auf diese sowiso keine IRW-LOG Datei erstellt wurde.
                    catch (DirectoryNotFoundException) { }
                    catch (UnauthorizedAccessException) { }
                }
            }
            // Kommt bei Unterverzeichnissen vor, auf die man keine Rechte hat. Einfach uebergehen, da auf diese sowiso keine IRW-LOG Datei erstellt wurde.
            catch (UnauthorizedAccessException)
            { }
            catch (DirectoryNotFoundException)
            { }
        }

        /// <summary>
        /// Parses every report file in one log folder and adds it to the list; a file that fails
        /// anywhere in parsing or in deriving its fields is written to the console and left out,
        /// while the remaining files are still read.
        /// </summary>
        private static void ReadExceptionFiles(string usersDirectory, List<Exceptiontxt> exceptionList, string dir)
        {
            foreach (string targetFile in Directory.EnumerateFiles(dir, exceptionFilePattern))
            {
                StreamReader read = new StreamReader(targetFile);
                try
                {
                    Console.WriteLine(targetFile);
                    Exceptiontxt exception = ExceptioninfoFill(read);
                    read.Close();
                    FileInfo file = new FileInfo(targetFile);
                    // The report time is the file's last write time, kept as DateTime for naming
                    // copied logs and as text in the current culture's format for the CSV.
                    exception.Datum = file.LastWriteTime;
                    exception.DateiDatum = Convert.ToString(file.LastWriteTime);
                    string eingekürzterPfad = targetFile.Substring(usersDirectory.Length + 1);
                    exception.Username = eingekürzterPfad.Substring(0, eingekürzterPfad.IndexOf(Path.DirectorySeparatorChar));
                    exception.ExceptionLogfile = targetFile;
                    exceptionList.Add(exception);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
        }
        // Alle relevanten Daten aus einem Exceptionlog auslesen
        public static Exceptiontxt ExceptioninfoFill(StreamReader myFile)
        {
            // The first numbered exception block supplies the outer fields, and the inner fields
            // end up holding the values of the last block read; the sections after the exception
            // part are then found by their exact heading lines.
            Exceptiontxt exceptiontxt = new Exceptiontxt();
            ArrayList exceptionversuch = new ArrayList();
            string inhalt;
            int indexOf = 0;
            bool InnerVorhanden = false;
            // In ArrayList einlesen, anstatt im While Schelfe lesen, da man ausserhalb der Schelfe auch noch neue Zeilen auslesen will
            while ((inhalt = myFile.ReadLine()) != null)
            {
                exceptionversuch.Add(inhalt);
            }


            string text;
            //Inhalt Exceptiontxt
            int i;
            string inhaltexceptiontxt;
            // Scans only the exception part, stopping at the first line that starts with Appendix:
            // or Application Information.
            for (i = 0; i < exceptionversuch.Count; i++)
            { 
                inhaltexceptiontxt = Convert.ToString(exceptionversuch[i]);

                if (inhaltexceptiontxt.StartsWith("Appendix:") || inhaltexceptiontxt.StartsWith("Application Information"))
                { break; }
                else if (inhaltexceptiontxt.StartsWith("#") || inhaltexceptiontxt.Contains("  #"))
                {
                    // A line starting with # or containing two spaces and # opens a numbered
                    // exception block; the first such line becomes ExcNummer, and every later one
                    // overwrites innerExcNummer.
                    exceptiontxt.innerExcNummer = Convert.ToString(exceptionversuch[i]).TrimStart();
                    if (!InnerVorhanden)
                    {
                        exceptiontxt.ExcNummer = exceptiontxt.innerExcNummer;
                        InnerVorhanden = true;
                    }
                    if (exceptiontxt.ExcNummer == exceptiontxt.innerExcNummer){exceptiontxt.Exceptiontyp = exceptiontxt.innerExcTyp;}
                }
                if (inhaltexceptiontxt.Contains("ExceptionType:"))
                {
                    // Only the text between the first and second colon is kept, e.g.
                    // ExceptionType: System.IO.IOException yields System.IO.IOException.
                    string[] exceptiontyp = inhaltexceptiontxt.Split(':');
                    exceptiontxt.innerExcTyp = exceptiontyp[1].TrimStart();
                }
                if (inhaltexceptiontxt.Contains("TargetSite"))
                {
                    // The target site is taken from the second line after the TargetSite line; i
                    // then jumps by three, so with the loop's increment scanning resumes four
                    // lines after it. An index past the end throws, which ReadExceptionFiles
                    // catches.
                    exceptiontxt.innerTargetsite = Convert.ToString(exceptionversuch[i + 2]).TrimStart();
                    i = i + 3;
                    if (!Convert.ToString(exceptionversuch[i]).Contains(""))
                    {
                        exceptiontxt.innerTargetsite = exceptiontxt.innerTargetsite + "  " + Convert.ToString(exceptionversuch[i]).TrimStart();
                    }
                    // Type and target site reach the outer fields only while the current block is
                    // still the first one.
                    if (exceptiontxt.ExcNummer == exceptiontxt.innerExcNummer)
                    {
                        exceptiontxt.Exceptiontyp = exceptiontxt.innerExcTyp;
                        exceptiontxt.Targetsite = exceptiontxt.innerTargetsite;
                    }
                }
            }
            // With a single block inner equals outer, so the inner fields are blanked instead of
            // repeating the outer values; this also applies when no block was found and both are
            // null.
            if (exceptiontxt.innerExcNummer == exceptiontxt.ExcNummer)
            {
                exceptiontxt.innerExcNummer = string.Empty;
                exceptiontxt.innerExcTyp = string.Empty;
                exceptiontxt.innerTargetsite = string.Empty;
            }


            //Inhalt ApplicationInformation
            indexOf = exceptionversuch.IndexOf("Application Information");
            // wenn "ApplicationInformation" nicht vorhanden ist, werden die Einträge auch nicht ausgelesen
            if (indexOf > -1)
            {
                // ArrayList.IndexOf matches the whole line exactly, so only a line consisting of
                // the heading alone is found. Values are the text between the first and second =,
                // and the search stops once ServiceContactName is read.
                int j;
                string[] words;
                for (j = indexOf; j < exceptionversuch.Count; j++)
                {
                    if (Convert.ToString(exceptionversuch[j]).Contains("ServiceContactKey="))
                    {
                        text = Convert.ToString(exceptionversuch[j]);
                        words = text.Split('=');
                        exceptiontxt.ApplicationServiceContactKey = words[1];
                    }
                    if (Convert.ToString(exceptionversuch[j]).Contains("ServiceContactName="))
                    {
                        text = Convert.ToString(exceptionversuch[j]);
                        words = text.Split('=');
                        exceptiontxt.ApplicationServiceContactName = words[1];
                        break;
                    }
                }
            }
            //Inhalt Computer-Information
            indexOf = exceptionversuch.IndexOf("Computer Information");
            if (indexOf > -1)
            {
                // The first line at or after the Computer Information heading that contains Name=
                // gives the computer name.
                int k;
                string[] words;
                for (k = indexOf; k < exceptionversuch.Count; k++)
                {
                    if (Convert.ToString(exceptionversuch[k]).Contains("Name="))
                    {
                        text = Convert.ToString(exceptionversuch[k]);
                        words = text.Split('=');
                        exceptiontxt.Computername = words[1];
                        break;
                    }
                }
            }
            //Inhalt Operating-System Information
            indexOf = exceptionversuch.IndexOf("Operating-System Information");
            if (indexOf > -1)
            {
                // The version is taken from the line right after the Caption= line, whatever its
                // key, so the two lines must be adjacent in that order; ® in the caption becomes
                // R.
                int l;
                string[] words;
                for (l = indexOf; l < exceptionversuch.Count; l++)
                {
                    if (Convert.ToString(exceptionversuch[l]).Contains("Caption="))
                    {

                        text = Convert.ToString(exceptionversuch[l]);
                        words = text.Split('=');
                        exceptiontxt.OperatingSystemCaption = words[1];
                        exceptiontxt.OperatingSystemCaption = exceptiontxt.OperatingSystemCaption.Replace('®', 'R');
                        text = Convert.ToString(exceptionversuch[l + 1]);
                        words = text.Split('=');
                        exceptiontxt.OperatingSystemVersion = words[1];
                        break;
                    }
                }
            }
            return exceptiontxt;
        }

        /// <summary>
        /// Builds the header row whose fields hold column titles and puts it first;
        /// WriteExceptionKennzahl and CreateFromObjekt treat the first element as headers and not
        /// as data.
        /// </summary>
        public static void Spaltenbeschriftung(List<Exceptiontxt> exceptionList)
        {
            Exceptiontxt headZeile = new Exceptiontxt();
            headZeile.Computername = "Computername";
            headZeile.DateiDatum = "Erstellungs Datum";
            headZeile.ApplicationServiceContactName = "ApplicationServiceContactName";
            headZeile.ApplicationServiceContactKey = "ApplicationServiceContactKey";
            headZeile.Exceptiontyp = "Exceptiontyp";
            headZeile.ExcNummer = "Exceptionnummer";
            headZeile.innerExcNummer = "Letzte InnerException - Exceptionnummer";
            headZeile.innerExcTyp = "Letzte InnerException - Exceptiontyp";
            headZeile.innerTargetsite = "Letzte InnerException - Targetsite";
            headZeile.OperatingSystemCaption = "OperatingSystemCaption";
            headZeile.OperatingSystemVersion = "OperatingSystemVersion";
            headZeile.Targetsite = "Targetsite";
            headZeile.Username = "Username";
            headZeile.ExceptionLogfile = "Exceptionlog";
            exceptionList.Insert(0, headZeile);
        }

        // Die Verzeichnissüberprüfung der Datein

        public static string GetSystemUsersDirectory()
        {
            var userHomeDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var userHomeSplit = userHomeDir.Split(@"\".ToCharArray());
            var AppdatapfadSplit = AppDatapfad.Split(@"\".ToCharArray());

            AppDatapfad = "";
            for (int i = userHomeSplit.Length - 1; i < AppdatapfadSplit.Length; i++)
            {
                if (i == userHomeSplit.Length - 1)
                    AppDatapfad = AppdatapfadSplit[i];
                else
                    AppDatapfad = AppDatapfad + '\\' + AppdatapfadSplit[i];
            }

            for (int i = 0; i < userHomeSplit.Length - 2; i++)
            {
                if (i == 0)
                    userHomeDir = userHomeSplit[i];
                else
                    userHomeDir = userHomeDir + '\\' + userHomeSplit[i];
            }
            return userHomeDir;
        }
        /// <summary>
        /// Returns the path unchanged when the folder exists and null otherwise.
        /// </summary>
        public static string FolderCheckofExist(string appdatpath)
        {
            DirectoryInfo checkpath = new DirectoryInfo(appdatpath);
            if (!checkpath.Exists)
            {
                appdatpath = null;
            }
            return appdatpath;
        }

        /// <summary>
        /// Loads a delimited text file written by Write back into a DataTable of string columns,
        /// padded so a file with 14 fields per line still gets a fifteenth column, matching the 15
        /// columns CreateFromObjekt builds.
        /// </summary>
        public static class CreateDataTables
        {
            public static DataTable Read(String filename, char seperator, bool firstLineIsHeader)
            {
                DataTable table = new DataTable();
                char[] splitSeperator = new char[] { seperator };
                bool headerGesetzt = false;
                // Uses the same Encoding.Default the writers use.
                using (StreamReader read = new StreamReader(filename, Encoding.Default))
                {
                    string inhalt = null;
                    while ((inhalt = read.ReadLine()) != null)
                    {
                        // After the first line firstLineIsHeader is cleared, so every later line
                        // is data.
                        if (headerGesetzt)
                        {
                            firstLineIsHeader = false;
                        }

                        // With a header, column names come from the first line and must be
                        // distinct, since DataColumnCollection rejects a repeated name; that line
                        // is not added as a row.
                        if (firstLineIsHeader)
                        {
                            string[] headerColumn = inhalt.Split(splitSeperator);
                            foreach (string item in headerColumn)
                            {
                                table.Columns.Add(item, typeof(string));
                            }

                            if (table.Columns.Count < 15)
                            {
                                table.Columns.Add("Exceptionlog", typeof(string));
                            }

                            headerGesetzt = true;
                        }
                        else if (!headerGesetzt)
                        {
                            // Without a header, the first line only sets the column count with
                            // default names and, through the check below, is also added as the
                            // first data row.
                            string[] headerColumn = inhalt.Split(splitSeperator);
                            foreach (var item in headerColumn)
                            {
                                table.Columns.Add();
                            }

                            if (table.Columns.Count < 15)
                            {
                                table.Columns.Add();
                            }

                            headerGesetzt = true;
                        }

                        if (headerGesetzt && !firstLineIsHeader)
                        {
                            var items = inhalt.Split(splitSeperator);

                            DataRow dataRow = table.NewRow();

                            for (int i = 0; i < items.Length; i++)
                            {
                                // Fields beyond the fifteenth are dropped; a line with fewer
                                // fields leaves the remaining columns null.
                                if (i < 15)
                                {
                                    dataRow[i] = items[i];
                                }
                            }

                            table.Rows.Add(dataRow);
                        }
                    }
                }
                return table;
            }
        }
    }
}
