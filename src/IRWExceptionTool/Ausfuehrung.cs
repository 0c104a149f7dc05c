/*
 * Entry point that reads up to three positional arguments, collects exception reports through
 * Reade.Read and hands them with the output settings to Write.wrote. Arguments left out stay empty
 * or null, so wrote falls back to the XML configuration for them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace IRWExceptionTool
{
	internal class Ausfuehrung
	{

        [STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			string startDirectory = "";
            string resultDirectory = "";
            bool? CopyExceptionLogs = null;
			List<Exceptiontxt> exceptionList = new List<Exceptiontxt>();

			if (args.Length >= 1)
            {
                resultDirectory = args[0];
            }
            if (args.Length >= 2)
            {
                // Only the exact lowercase strings set the flag; any other text leaves it null, so
                // the XML setting decides.
                if (args[1] == "true")
                {
                    CopyExceptionLogs = true;
                }
                else if (args[1] == "false")
                {
                    CopyExceptionLogs = false;
                }
            }
            if (args.Length >= 3)
            {
                startDirectory = args[2];
            }
            exceptionList = Reade.Read(startDirectory, exceptionList);
			Write.wrote(resultDirectory, exceptionList, CopyExceptionLogs);
        }
    }
}
