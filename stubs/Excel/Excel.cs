// Stands in for Excel as the program that opens a workbook handed to it: IrwDruck's "Öffnen mit" > Excel
// (IrwDruckWorkItem, jobs ExcelMain/PassTo_Excel) exports the report to a workbook and has the desktop open it with
// the program the environment names for its type (on Windows the shell's association, elsewhere xdg-open with the
// user's default application for application/vnd.ms-excel). No spreadsheet program can be had here, so the program
// keeps each workbook it is handed in ~/Excel (the copy shows what Excel would show) and prints its path. Exit code 0
// when every file was kept, 1 when an argument names no file.
using System;
using System.IO;

namespace Excel
{
    /// <summary>The spreadsheet program: keeps the workbooks it is handed.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Array.TrueForAll(args, File.Exists))
            {
                Console.Error.WriteLine("Usage: EXCEL FILE... (existing workbooks): {0}", string.Join(" ", args));
                return 1;
            }

            string folder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Excel")).FullName;
            foreach (string file in args)
            {
                string target = Path.Combine(folder, Path.GetFileName(file));
                File.Copy(file, target, true);
                Console.WriteLine("EXCEL: {0}", target);
            }

            return 0;
        }
    }
}
