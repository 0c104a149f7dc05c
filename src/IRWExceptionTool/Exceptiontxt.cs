/*
 * Holds one parsed exception report as strings plus the log file's write time; the same type also
 * serves as the header row, whose fields then carry column titles.
 */
using System;

namespace IRWExceptionTool
{
	class Exceptiontxt
	{
		public string Username;
		public string DateiDatum;
		public string ExcNummer;
		public string Exceptiontyp;
		public string Targetsite;
		public string innerExcNummer;
		public string innerExcTyp;
		public string innerTargetsite;
		public string Computername;
		public string OperatingSystemCaption;
		public string OperatingSystemVersion;
		public string ApplicationServiceContactKey;
		public string ApplicationServiceContactName;
		public string ExceptionLogfile;
        public DateTime Datum;
	}
}
