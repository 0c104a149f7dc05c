using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace AppFrameHost
{
    /// <summary>
    /// A row of the example's customer list.
    /// </summary>
    public class Kunde
    {
        /// <summary>Gets or sets the customer number (the key of the row).</summary>
        public int Nummer { get; set; }

        /// <summary>Gets or sets the name; a row needs one.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the town.</summary>
        public string Ort { get; set; }

        /// <summary>A copy that the edit form changes until it is saved.</summary>
        public Kunde Copy()
        {
            return (Kunde)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The rows the example hands to the list browser: a semicolon-separated file (number; name; town) with a
    /// header line, read at the start and written back when a row is saved, added or deleted.
    /// </summary>
    public static class KundenListe
    {
        private static readonly List<Kunde> Rows = new List<Kunde>();

        /// <summary>Gets the file of the rows.</summary>
        public static string FileName { get; private set; }

        /// <summary>Reads the rows of the file.</summary>
        public static void Load(string fileName)
        {
            FileName = fileName;
            Rows.Clear();
            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8).Skip(1).Where(l => l.Trim().Length > 0))
            {
                string[] fields = line.Split(';');
                Rows.Add(new Kunde { Nummer = int.Parse(fields[0]), Name = fields[1], Ort = fields.Length > 2 ? fields[2] : string.Empty });
            }
        }

        /// <summary>A list of copies of the rows, for binding.</summary>
        public static BindingList<Kunde> Read()
        {
            return new BindingList<Kunde>(Rows.Select(r => r.Copy()).ToList());
        }

        /// <summary>A new row with the next free number.</summary>
        public static Kunde CreateNew()
        {
            return new Kunde { Nummer = Rows.Count == 0 ? 10001 : Rows.Max(r => r.Nummer) + 1, Name = string.Empty, Ort = string.Empty };
        }

        /// <summary>Stores the row under its number (replacing the row of that number, else adding it) and writes the file.</summary>
        public static void Save(Kunde kunde)
        {
            int index = Rows.FindIndex(r => r.Nummer == kunde.Nummer);
            if (index >= 0)
            {
                Rows[index] = kunde.Copy();
            }
            else
            {
                Rows.Add(kunde.Copy());
            }

            Write();
        }

        /// <summary>Removes the rows of the numbers and writes the file.</summary>
        public static bool Delete(IEnumerable<Kunde> kunden)
        {
            int removed = kunden.Sum(k => Rows.RemoveAll(r => r.Nummer == k.Nummer));
            Write();
            return removed > 0;
        }

        private static void Write()
        {
            File.WriteAllLines(FileName, new[] { "Nummer;Name;Ort" }.Concat(Rows.Select(r => r.Nummer + ";" + r.Name + ";" + r.Ort)), new UTF8Encoding(false));
        }
    }
}
