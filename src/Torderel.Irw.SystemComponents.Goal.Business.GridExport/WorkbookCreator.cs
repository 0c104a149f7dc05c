/*
 * Exports sheet descriptions to Microsoft Excel through COM interop. A getter obtains a worksheet
 * in a new or existing Excel instance, either in a blank workbook or in one built from a template
 * file. Each description is then placed on a matching or newly added sheet, filled by
 * SheetCreator, and the workbook is optionally saved. Excel availability and version are cached in
 * static fields, with -1 marking the version as not yet read, and the getters refuse versions
 * below 10. COM objects obtained are registered with a ComObjectReleaser scoped to the call, the
 * work runs inside a VbaThreadCultureSwitcher, and COM failures become message boxes chosen by
 * error code.
 */
using System;
using System.Collections.Generic;

using Excel = Microsoft.Office.Interop.Excel;

using System.Runtime.InteropServices;
using System.Globalization;

using Infragistics.Win.UltraWinGrid;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Goal.Interface;


namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
	internal static class WorkbookCreator
	{
		#region Konstanten

		/// <summary>
		/// Thresholds compared with excelVersion: above 11 selects the xlsx extension, below 10
		/// stops the worksheet getters from returning a sheet.
		/// </summary>
		public const int MSEXCEL_VERSION_11 = 11;
		public const int MSEXCEL_VERSION_10 = 10;

		#endregion

		#region Felder

		/// <summary>
		/// Holds the cached result of SharedUtility.IsExcelInstalled once bCanExportChecked is set;
		/// the version, extension and worksheet helpers also set it to false when no Excel
		/// application could be obtained.
		/// </summary>
		private static bool bCanExport; // = false;
		private static bool bCanExportChecked; // = false;
		// Stores the excel version for later use
		// Format: [ProductMajorVersionNumber].[ProductMinorVersionNumber] Example: "12.0"
		// http://msdn.microsoft.com/en-us/library/ms678430.aspx
		private static decimal excelVersion = -1;

		#endregion

		#region von außen aufrufbare Methoden

		/// <summary>
		/// Exportiert ein Array von Grid-DOMs nach MS Excel.
		/// </summary>
		/// <param name="tables">Array von GridDOMs</param>
		internal static void ExportWithVorlage(IEnumerable<SheetDescription> tables, string fileVorlage, string fileName, bool silentExport, decimal StartPosSpZei, string Headertext, Torderel.Framework.Dataelements.IDataelementManager dataelementManager, Torderel.Framework.ResourceDataModel.IResourceDataManager resourceDataManager)
		{
			// A null list returns before any Excel process is started or contacted.
			if (tables == null)
			{
				return;
			}

			// The culture captured by this switcher is passed to every SheetCreator created in the
			// loop below.
			using (VbaThreadCultureSwitcher vbaThreadCultureSwitcher = new VbaThreadCultureSwitcher())
			{
				Excel._Workbook excelWorkbook = null;

				Excel.Application excelApplication = null;

				// Set when a COMException aborts the export, so that the finally block skips
				// restoring screen updating and cursor.
				bool bHardQuit = false;

				using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
				{
					// Creates a workbook from the template file and returns its active sheet, or
					// null when Excel is unavailable, older than version 10, or failed on both the
					// first attempt and the retry; a null ends the export without further
					// messages.
					Excel._Worksheet excelWorksheet = GetExcelWorksheetVorlage(fileVorlage, silentExport, comObjectReleaser, false);

					comObjectReleaser.Add(excelWorksheet);

					if (excelWorksheet == null)
						return;					

					try
					{		
						// Workbook and application are reached through the sheet's parent and
						// registered here, since the getter returns only the sheet.
						excelWorkbook = (Excel._Workbook)excelWorksheet.Parent;
						comObjectReleaser.Add(excelWorkbook);

						excelApplication = excelWorkbook.Application;
						comObjectReleaser.Add(excelApplication);

						// nur ein einziger Datei-Öffnen-Dialog wenn mehrer Tabellen exportiert werden
						// -> vorher muss die Struktur geteilt werden

						// Excel massive performance improvement
						// Disable screen updating while grid is drawn then re enable it afterwards
						excelApplication.ScreenUpdating = false;
						excelApplication.Cursor = Excel.XlMousePointer.xlWait;


						// previousExcelWorksheet is the anchor after which each newly added sheet
						// is inserted, so the added sheets follow the order of tables.
						Excel.Sheets excelWorksheets = excelWorkbook.Worksheets;
						//Wird für das Verschieben des nächsten Workssheets gebraucht
						Excel._Worksheet previousExcelWorksheet = excelWorksheet;
						comObjectReleaser.Add(excelWorksheets);

						// Becomes true as soon as any description asks to overwrite an existing
						// sheet, and is passed on to SaveWorkbook.
						bool bFileAlreadyExists = false;
						foreach (SheetDescription sheetDescription in tables)
						{
							// Overwrite mode searches the workbook for a sheet named like the
							// caption, ignoring case under the current culture, so caption "Data"
							// finds a sheet "DATA"; the loop leaves excelWorksheet null when
							// nothing matches, and a new sheet is then inserted after the previous
							// one.
							if (sheetDescription.OverwriteExistingSheet)
							{
								bFileAlreadyExists = true;
								foreach (object workSheetObject in excelWorksheets)
								{
									excelWorksheet = (Excel._Worksheet)workSheetObject;
									if (excelWorksheet.Name.Equals(sheetDescription.Caption, StringComparison.CurrentCultureIgnoreCase))
										break;
									excelWorksheet = null;
								}
								if (excelWorksheet == null)
								{
									excelWorksheet = (Excel._Worksheet)excelWorksheets.Add(Type.Missing,previousExcelWorksheet,1,Type.Missing);
								}

								comObjectReleaser.Add(excelWorksheet);
							}
							else
							{
								// Without overwrite, the first description reuses the template's
								// active sheet still held in excelWorksheet; because the variable
								// is cleared after each pass, every later description gets a
								// freshly added sheet.
								if (excelWorksheet == null)
								{
									excelWorksheet = (Excel._Worksheet)excelWorksheets.Add(Type.Missing, previousExcelWorksheet, 1, Type.Missing);
									comObjectReleaser.Add(excelWorksheet);
								}
							}

							// Each sheet gets the shared start position and header text plus the
							// description's own optional start column and row.
							SheetCreator sheetCreator = new SheetCreator(excelWorksheet, sheetDescription, vbaThreadCultureSwitcher.m_CurrentCulture, dataelementManager, resourceDataManager);
							sheetCreator.Export(StartPosSpZei, sheetDescription.StartColumn, sheetDescription.StartRow, Headertext);
							previousExcelWorksheet = excelWorksheet;
							// Clearing the variable here is what makes the next non-overwrite pass
							// add a new sheet instead of writing over this one.
							excelWorksheet = null;
						}
						// With no file name the workbook is not saved; a non-silent export leaves
						// it open in Excel.
						if (!string.IsNullOrEmpty(fileName))
						{
							SharedUtility.SaveWorkbook(excelApplication, excelWorkbook, fileName,bFileAlreadyExists);
						}
					}
					catch (COMException comException)
					{
						// Only COMException is caught here; other exceptions propagate after the
						// finally block has run.
						bHardQuit = true;
						HandleExportExceptions(comException);
					}
					finally
					{
						// Both references are set only after the sheet's parent and application
						// were read, so cleanup is skipped if that step itself failed.
						if ((excelWorkbook != null) && (excelApplication != null))
						{
							if (!bHardQuit)
							{
								excelApplication.ScreenUpdating = true;
								excelApplication.Cursor = Excel.XlMousePointer.xlDefault;
							}
							// A silent export started its own process, so it is quit here; the
							// workbook is closed without saving first, so Quit does not prompt.
							if (silentExport)
							{
								excelWorkbook.Close(false, Type.Missing, Type.Missing);
								excelApplication.Quit();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Exportiert ein Array von Grid-DOMs nach MS Excel.
		/// </summary>
		/// <param name="tables">Array von GridDOMs</param>
		/// <returns>True, wenn alles O.K. ist, ansonsten false (z.B. die Startpositionen der Grids überlappen sich).</returns>
		internal static bool Export(IEnumerable<SheetDescription> tables, string fileName, bool silentExport, Torderel.Framework.Dataelements.IDataelementManager dataelementManager, Torderel.Framework.ResourceDataModel.IResourceDataManager resourceDataManager)
		{
			// Unlike ExportWithVorlage this variant returns a result: false for a null list or
			// when a SheetCreator export reports failure.
			if (tables == null)
			{
				return false;
			}

			bool allRight = true;
			using (VbaThreadCultureSwitcher vbaThreadCultureSwitcher = new VbaThreadCultureSwitcher())
			{
				Excel._Workbook excelWorkbook = null;

				Excel.Application excelApplication = null;

				bool bHardQuit = false;

				using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
				{
					// Starts from a blank workbook; when no worksheet is obtained the method
					// returns true without exporting anything.
					Excel._Worksheet excelWorksheet = GetExcelWorksheet(silentExport, comObjectReleaser, false);
					if (excelWorksheet == null)
						return true;

					try
					{
						excelWorkbook = (Excel._Workbook)excelWorksheet.Parent;
						comObjectReleaser.Add(excelWorkbook);

						excelApplication = excelWorkbook.Application;
						comObjectReleaser.Add(excelApplication);
						// nur ein einziger Datei-Öffnen-Dialog wenn mehrer Tabellen exportiert werden
						// -> vorher muss die Struktur geteilt werden

						// Excel massive performance improvement
						// Disable screen updating while grid is drawn then re enable it afterwards
						excelApplication.ScreenUpdating = false;
						excelApplication.Cursor = Excel.XlMousePointer.xlWait;


						Excel.Sheets excelWorksheets = excelWorkbook.Worksheets;
						//Wird für das Verschieben des nächsten Workssheets gebraucht
                        Excel._Worksheet previousExcelWorksheet = excelWorksheet;
						comObjectReleaser.Add(excelWorksheets);

						bool bFileAlreadyExists = false;
						foreach (SheetDescription sheetDescription in tables)
						{
							if (sheetDescription.OverwriteExistingSheet)
							{
								bFileAlreadyExists = true;
								foreach (object workSheetObject in excelWorksheets)
								{
									excelWorksheet = (Excel._Worksheet)workSheetObject;
									if (excelWorksheet.Name.Equals(sheetDescription.Caption, StringComparison.CurrentCultureIgnoreCase))
										break;
									excelWorksheet = null;
								}
								if (excelWorksheet == null)
								{
                                    excelWorksheet = (Excel._Worksheet)excelWorksheets.Add(Type.Missing,previousExcelWorksheet,1,Type.Missing);
								}

								comObjectReleaser.Add(excelWorksheet);
							}
							else
							{
								if (excelWorksheet == null)
								{
                                    excelWorksheet = (Excel._Worksheet)excelWorksheets.Add(Type.Missing, previousExcelWorksheet, 1, Type.Missing);
									comObjectReleaser.Add(excelWorksheet);
								}
							}

							SheetCreator sheetCreator = new SheetCreator(excelWorksheet, sheetDescription, vbaThreadCultureSwitcher.m_CurrentCulture, dataelementManager, resourceDataManager);

							// A false result stops processing further descriptions, but the sheets
							// already written are still saved below when a file name is given.
							allRight = sheetCreator.Export();
							if (!allRight)
								break;

                            previousExcelWorksheet = excelWorksheet;
							excelWorksheet = null;
						}
						if (!string.IsNullOrEmpty(fileName))
						{
							SharedUtility.SaveWorkbook(excelApplication, excelWorkbook, fileName,bFileAlreadyExists);
						}
					}
					catch (COMException comException)
					{
						bHardQuit = true;
						HandleExportExceptions(comException);
					}
					finally
					{
						if ((excelWorkbook != null) && (excelApplication != null))
						{
							if (!bHardQuit)
							{
								excelApplication.ScreenUpdating = true;
								excelApplication.Cursor = Excel.XlMousePointer.xlDefault;
							}
							if (silentExport)
							{
								excelWorkbook.Close(false, Type.Missing, Type.Missing);
								excelApplication.Quit();
							}
						}
					}
				}
			}

			// After a handled COMException this is still true, because allRight only turns false
			// immediately before the loop breaks.
			return allRight;
		}

		/// <summary>
		/// Die Routine gibt true zurück, wenn der Datenexport nach MS Excel möglich ist,
		/// ansonsten false
		/// </summary>
		/// <returns></returns>
		internal static bool CanExport()
		{
			// The installation check runs only on the first call; later calls return the cached
			// flag.
			if (!bCanExportChecked)
			{
				bCanExportChecked = true;
				bCanExport = SharedUtility.IsExcelInstalled();
			}

			return bCanExport;
		}

		/// <summary>
		/// Gibt die Excel-Version als Dezimalzahl zurück.
		/// </summary>
		/// <returns>Die Excel-Version (z.B. 11.0) als Dezimalzahl</returns>
		internal static decimal GetExcelVersion()
		{
			// Once the version has been read, it is returned without contacting Excel again.
			if (excelVersion == -1)
			{
				using (new VbaThreadCultureSwitcher())
				{
					Excel.Application excelApplication;

					using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
					{
						// If no application is available, excelVersion stays -1 and -1 is
						// returned.
						excelApplication = SharedUtility.GetExcelApplication(comObjectReleaser);

						if (excelApplication != null)
						{
							InitExcelVersion(excelApplication);
						}
						else
						{
							bCanExport = false;
						}
					}
				}
			}
			return excelVersion;
		}

		/// <summary>
		/// Gibt die DefaultFileExtension zurück ohne den leading ".".
		/// </summary>
		/// <returns>Die DefaultFileExtension</returns>
		internal static string GetDefaultFileExtension()
		{
			// Returns an empty string when Excel cannot be reached, "xls" for versions up to 11
			// and "xlsx" above, so 12.0 gives "xlsx" and 11.0 gives "xls"; a failed version read
			// leaves -1 and therefore "xls".
			using (new VbaThreadCultureSwitcher())
			{
				string fileExtension = string.Empty;
				Excel.Application excelApplication;

				using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
				{
					excelApplication = SharedUtility.GetExcelApplication(comObjectReleaser);
					if (excelApplication != null)
					{
						fileExtension = "xls";
						if (InitExcelVersion(excelApplication) > MSEXCEL_VERSION_11)
						{
							fileExtension = "xlsx";
						}
					}
					else
					{
						bCanExport = false;
					}
				}
				return fileExtension;
			}
		}

		#endregion

		#region interne Methoden

		/// <summary>
		/// Reads Application.Version only while the cache is still -1; on failure it shows a
		/// message and leaves -1, so the next caller tries again.
		/// </summary>
		private static decimal InitExcelVersion(Excel.Application excelApp)
		{
			if (excelVersion == -1)
			{
				using (new VbaThreadCultureSwitcher())
				{
					if (excelApp != null)
					{
						string version = string.Empty;
						try
						{
							version = excelApp.Version;
							// The string is parsed with the culture current inside the switcher;
							// text that does not parse raises FormatException, and the message
							// below then shows the raw version text.
							excelVersion = Convert.ToDecimal(version, CultureInfo.CurrentCulture);
						}
						catch (FormatException)
						{
							string sVersion = string.IsNullOrEmpty(version) ? "unbekannt" : version;

							string emsg = string.Format(CultureInfo.InvariantCulture,
								"#{0}\r\n\r\n{1}\r\nTechnische Information: {2}.\r\n{3}",
								"REB44052",
								"Die Version von Microsoft Excel konnte nicht ermittelt werden.",
								sVersion,
								"Zugriff auf Microsoft Excel nicht möglich.");
							System.Windows.Forms.MessageBox.Show(emsg, "Hinweis",
								System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						}
						catch (COMException comEx)
						{
							HandleVersionExceptions(comEx);
						}
					}
				}
			}
			return excelVersion;
		}

		/// <summary>
		/// Liefert die Excel-Arbeitsmappe und das erste Excel-Arbeitsblatt zurück.
		/// </summary>
		/// <param name="silentExport"></param>
		/// <returns></returns>
		private static Excel._Worksheet GetExcelWorksheet(bool silentExport, ComObjectReleaser comObjectReleaser, bool forceCreatingNewExcelProcess)
		{
			Excel.Application excelApplication;

			try
			{
				// A silent export, or the retry after a failed first attempt, always creates a new
				// Excel process; otherwise the application comes from
				// SharedUtility.GetExcelApplication.
				if (silentExport || forceCreatingNewExcelProcess)
				{
					excelApplication = new Excel.ApplicationClass();
					comObjectReleaser.Add(excelApplication);
				}
				else
				{
					excelApplication = SharedUtility.GetExcelApplication(comObjectReleaser);
				}
			}
			catch (Exception)
			{
				// Any failure to create or obtain the application is handled like having no Excel,
				// which clears bCanExport below.
				excelApplication = null;
			}

			if (excelApplication != null)
			{
				if (excelVersion == -1)
				{
					InitExcelVersion(excelApplication);
				}

				// Versions below 10, including the -1 left by a failed version read, receive no
				// worksheet and no message from this method.
				if (excelVersion >= MSEXCEL_VERSION_10 && excelApplication != null)
				{
					try
					{
						if (!silentExport)
						{
							// Only non-silent exports make Excel visible, so the process created
							// for a silent export stays hidden.
							excelApplication.Visible = true;
						}

						Excel.Workbooks excelWorkbooks = excelApplication.Workbooks;
						comObjectReleaser.Add(excelWorkbooks);

						// Missing.Value makes Excel create a workbook from its default settings;
						// the active sheet of that new workbook is what is returned.
						Excel._Workbook excelWorkbook = excelWorkbooks.Add(System.Reflection.Missing.Value);
						comObjectReleaser.Add(excelWorkbook);

						Excel._Worksheet excelWorksheet = (Excel._Worksheet)excelWorkbook.ActiveSheet;
						comObjectReleaser.Add(excelWorksheet);

						return excelWorksheet;
					}
					catch (InvalidCastException)
					{
						// The first InvalidCastException or COMException retries once with a
						// forced new process; on the retry the same failure shows a message and
						// falls through to return null, so the recursion goes at most one level
						// deep.
						if (!forceCreatingNewExcelProcess)
						{
							// Can happen, if actual Excel-object is already created
							return GetExcelWorksheet(silentExport, comObjectReleaser, true);
						}
						else
						{
							string emsg = string.Format(CultureInfo.InvariantCulture,
								"#{0}\r\n\r\n{1}",
								"REB44045",
								"Beim Export einer Auswertung nach Microsoft Excel ist ein Fehler aufgetreten.\r\nPrüfen Sie, ob das von Ihnen verwendete Microsoft-Office-Paket:\r\n     1. von TORDEREL freigegeben wurde\r\n     2. korrekt installiert ist\r\n\r\nWeitere Informationen finden Sie im Dokument: \"Meldung EXC763551711 beim Export einer Auswertung nach Microsoft Excel\" (Dok.-Nr. 1044880) in der Info-Datenbank.");
							System.Windows.Forms.MessageBox.Show(emsg, "Hinweis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						}
					}
					catch (COMException comEx)
					{
						if (!forceCreatingNewExcelProcess)
						{
							// Can happen, if actual Excel-object is already created
							return GetExcelWorksheet(silentExport, comObjectReleaser, true);
						}
						else
						{
							HandleGetWorksheetExceptions(comEx);
						}
					}
				}
			}
			else
			{
				bCanExport = false;
			}

			return null;
		}


		/// <summary>
		/// Follows the same flow as GetExcelWorksheet, except that the workbook is created from the
		/// template path in fileVorlage.
		/// </summary>
		private static Excel._Worksheet GetExcelWorksheetVorlage(string fileVorlage, bool silentExport, ComObjectReleaser comObjectReleaser, bool forceCreatingNewExcelProcess)
		{
			Excel.Application excelApplication;

			try
			{
				if (silentExport || forceCreatingNewExcelProcess)
				{
					excelApplication = new Excel.ApplicationClass();
					comObjectReleaser.Add(excelApplication);
				}
				else
				{
					excelApplication = SharedUtility.GetExcelApplication(comObjectReleaser);
				}
			}
			catch (Exception)
			{
				excelApplication = null;
			}

			if (excelApplication != null)
			{
				if (excelVersion == -1)
				{
					InitExcelVersion(excelApplication);
				}

				if (excelVersion >= MSEXCEL_VERSION_10 && excelApplication != null)
				{
					try
					{
						if (!silentExport)
						{
							excelApplication.Visible = true;
						}

						Excel.Workbooks excelWorkbooks = excelApplication.Workbooks;
						comObjectReleaser.Add(excelWorkbooks);

						Excel._Workbook excelWorkbook = excelWorkbooks.Add(fileVorlage);
						comObjectReleaser.Add(excelWorkbook);


						Excel._Worksheet excelWorksheet = (Excel._Worksheet)excelWorkbook.ActiveSheet;
						comObjectReleaser.Add(excelWorksheet);

						return excelWorksheet;
					}
					catch (InvalidCastException)
					{
						if (!forceCreatingNewExcelProcess)
						{
							// Can happen, if actual Excel-object is already created
							return GetExcelWorksheetVorlage(fileVorlage, silentExport, comObjectReleaser, true);
						}
						else
						{
							string emsg = string.Format(CultureInfo.InvariantCulture,
								"#{0}\r\n\r\n{1}",
								"REB44045",
								"Beim Export einer Auswertung nach Microsoft Excel ist ein Fehler aufgetreten.\r\nPrüfen Sie, ob das von Ihnen verwendete Microsoft-Office-Paket:\r\n     1. von TORDEREL freigegeben wurde\r\n     2. korrekt installiert ist\r\n\r\nWeitere Informationen finden Sie im Dokument: \"Meldung EXC763551711 beim Export einer Auswertung nach Microsoft Excel\" (Dok.-Nr. 1044880) in der Info-Datenbank.");
							System.Windows.Forms.MessageBox.Show(emsg, "Hinweis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						}
					}
					catch (COMException comEx)
					{
						if (!forceCreatingNewExcelProcess)
						{
							// Can happen, if actual Excel-object is already created
							return GetExcelWorksheetVorlage(fileVorlage,silentExport, comObjectReleaser, true);
						}
						else
						{
							HandleGetWorksheetExceptions(comEx);
						}
					}
				}
			}
			else
			{
				bCanExport = false;
			}

			return null;
		}


		/// <summary>
		/// Maps a COMException from the export loop to a message box by ErrorCode: the four listed
		/// access codes share one message, the collection Add failure gets another, and every other
		/// code goes to UnhandledExceptionHandler.
		/// </summary>
		private static void HandleExportExceptions(COMException comEx)
		{
			if (comEx.ErrorCode == -2146777998 /* 0x800AC472 Microsoft Excel ist beschäftigt */ ||
				comEx.ErrorCode == -2147023174 /* 0x800706BA RPC-Server ist nicht verfügbar */ ||
				comEx.ErrorCode == -2147417848 /* 0x80010108 Der objektaufrufende RPC-Server ist nicht verfügbar */ ||
				comEx.ErrorCode == -2147417846)  /* 0x8001010A Nachrichtenfilter hat den Server abgewiesen */
			{
				string emsg = string.Format(CultureInfo.InvariantCulture,
					"#{0}\r\n\r\n{1}",
					"REB44051", //RPC_SERVER_UNAVAILABLE
					"Der Export-Vorgang wurde abgebrochen, da auf Microsoft Excel nicht zugegriffen werden konnte.\r\nSchließen Sie alle geöffneten Dokumente und Fenster in Microsoft Excel. Wiederholen Sie danach den Vorgang.");
				System.Windows.Forms.MessageBox.Show(emsg, "Hinweis", 
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			else if (comEx.ErrorCode == -2146827284 /* Beim Aufrufen der Methode 'Add' für einen Auflistungsobjekt ist ein Fehler aufgetreten. */)
			{
				// Can happen, if actual Excel-object is already created
				// CreateObject("Excel.Application") creates new excel-object in who knows what context
				string emsg = string.Format(CultureInfo.InvariantCulture,
					"#{0}\r\n\r\n{1}",
					"REB44045",
					"Beim Export einer Auswertung nach Microsoft Excel ist ein Fehler aufgetreten.\r\nPrüfen Sie, ob das von Ihnen verwendete Microsoft-Office-Paket:\r\n     1. von TORDEREL freigegeben wurde\r\n     2. korrekt installiert ist\r\n\r\nWeitere Informationen finden Sie im Dokument: \"Meldung EXC763551711 beim Export einer Auswertung nach Microsoft Excel\" (Dok.-Nr. 1044880) in der Info-Datenbank.");
				System.Windows.Forms.MessageBox.Show(emsg, "Hinweis",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			else
			{
				UnhandledExceptionHandler.HandleException(comEx, false);
			}
		}

		/// <summary>
		/// Reached only after the forced-new-process retry has also failed; it uses its own set of
		/// codes, and any code not listed goes to the general handler.
		/// </summary>
		private static void HandleGetWorksheetExceptions(COMException comEx)
		{
			if (comEx.ErrorCode == -2146777998 /* 0x800AC472 Microsoft Excel ist beschäftigt */ ||
				comEx.ErrorCode == -2147417848 /* 0x80010108 Der objektaufrufende RPC-Server ist nicht verfügbar */)
			{
				string emsg = string.Format(CultureInfo.InvariantCulture,
					"#{0}\r\n\r\n{1}",
					"REB44051", //RPC_SERVER_UNAVAILABLE
					"Der Export-Vorgang wurde abgebrochen, da auf Microsoft Excel nicht zugegriffen werden konnte.\r\nSchließen Sie alle geöffneten Dokumente und Fenster in Microsoft Excel. Wiederholen Sie danach den Vorgang."); 
				System.Windows.Forms.MessageBox.Show(emsg, "Hinweis",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			else if(comEx.ErrorCode == -2147417851 /* 0x80010105 Der Server lehnt die Anforderung ab */)
			{
				string emsg = string.Format(CultureInfo.InvariantCulture,
					"#{0}\r\n\r\n{1}",
					"REB44053",
					"Zugriff auf Microsoft Excel nicht möglich.");
				System.Windows.Forms.MessageBox.Show(emsg, "Hinweis",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
            else if (comEx.ErrorCode == -2147023179 /* 0x800706B5 Die Schnittstelle ist unbekannt */)
            {
                string emsg = string.Format(CultureInfo.InvariantCulture,
                    "#{0}\r\n\r\n{1}",
                    "REB44045",
                    "Beim Export einer Auswertung nach Microsoft Excel ist ein Fehler aufgetreten.\r\nPrüfen Sie, ob das von Ihnen verwendete Microsoft-Office-Paket:\r\n     1. von TORDEREL freigegeben wurde\r\n     2. korrekt installiert ist\r\n\r\nWeitere Informationen finden Sie im Dokument: \"Meldung EXC763551711 beim Export einer Auswertung nach Microsoft Excel\" (Dok.-Nr. 1044880) in der Info-Datenbank.");
                System.Windows.Forms.MessageBox.Show(emsg, "Hinweis",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
			else
			{
				UnhandledExceptionHandler.HandleException(comEx, false);
			}
		}

		/// <summary>
		/// Handles a COMException raised while reading the version: the two listed rejection codes
		/// show an access message, and all other codes go to UnhandledExceptionHandler.
		/// </summary>
		private static void HandleVersionExceptions(COMException comEx)
		{
			if (comEx.ErrorCode == -2147417851 /* 0x80010105 Der Server lehnt die Anforderung ab */	||
				comEx.ErrorCode == -2147418111 /* 0x80010001 Unerwarteter Aufruf zurückgewiesen */)
			{
				string emsg = string.Format(CultureInfo.InvariantCulture,
					"#{0}\r\n\r\n{1}",
					"REB44053",
					"Zugriff auf Microsoft Excel nicht möglich.");
				System.Windows.Forms.MessageBox.Show(emsg, "Hinweis",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
			else
			{
				UnhandledExceptionHandler.HandleException(comEx, false);
			}
		}

		#endregion

	}
}
