/*
 * Serves a COM-visible set of table methods that a report client calls to get ADO recordsets;
 * every Table and TableDescription method passes its request to the static CreateRecordset with a
 * fixed table number. CreateRecordset splits a mode string of the form "mode-parameter". In design
 * modes it lazily starts a dynamic service provider configured from the local machine registry,
 * and that provider's metadata service supplies the shared data objects context. Run modes instead
 * read lists or DataTables that the host has stored in the static m_Data hashtable under the table
 * name. All state is static and so shared by every instance. In run mode, description tables 3001
 * to 3010 only find data after the matching Table method has recorded its name under 1 to 10.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using interop.adodb.dll;

using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.ServiceProvider;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Collections;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Microsoft.Win32;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
	/// <summary>
	/// Klasse, die die Engine-Methoden zur Verfügung stellt.
	/// </summary>
	[ProgId("Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalTabellen.3"), Guid("960D7D32-62D2-4FCD-99BB-9232684852CC"),
	ClassInterface(ClassInterfaceType.AutoDual),
	ComVisible(true)]
	public class CrystalTabellen
	{

		/// <summary>
		/// Repeats the string given in the ProgId attribute on the class.
		/// </summary>
		public const string ProgID = "Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalTabellen.3";

		/// <summary>
		/// These values are the first segment of the mode string that CreateRecordset dispatches
		/// on: "0" is run, "1" is design, "2" is a schema-based data set and "3" is a description
		/// table.
		/// </summary>
		public const string DesignModeDatenTabelleRun = "0";
		public const string DesignModeDatenTabelleDesign = "1";
		public const string DesignModeDataSet = "2";
		public const string DesignModeDescriptionTabelle = "3";
		public const string DesignModeDescriptionTabelleEofOneRecord = "3End";
		/// <summary>
		/// Callers never pass this value; CreateRecordset substitutes it for the run mode when the
		/// table name is exactly FlexTable.
		/// </summary>
		public const string DesignModeDatenTabelleRunFlexTable = "5";

		/// <summary>
		/// The preview mode loads metadata like a design request, then starts the external test
		/// container and continues as a run request.
		/// </summary>
		public const string DesignModeCrystalSeitenansichtDesignData = "1Data";

		/// <summary>
		/// For the variable report modes, a table name containing _DatenTabelle turns the request
		/// into the plain data table run or design mode.
		/// </summary>
		public const string DesignModeVarReportRun = "2200";
		public const string DesignModeVarReportDesign = "2203";


		/// <summary>
		/// This flag is set when the unsplit mode string equals "0", so "0" sets it but "0-x" does
		/// not, and it is never reset here. Once it is set, design and description requests look up
		/// host data in m_Data instead of building lists from metadata.
		/// </summary>
		private static bool m_IsRunMode = false;
		/// <summary>
		/// Base directory for the test container assembly; it is filled once from the specific
		/// environment service and reused afterwards.
		/// </summary>
		private static string myLoadDir = "";

		/// <summary>
		/// Data-Modul für Druckmaske
		/// </summary>
		public static object m_Data = null;

		/// <summary>
		/// in diesem String wird der Name des Druckers (abgfragt über RequestPrinterData) gespeichert
		/// </summary>
		public static string m_CurrentPrinterName;

		/// <summary>
		/// Sprachabhängige Terminoutputs
		/// </summary>
		public static System.Globalization.CultureInfo m_CultureInfo = null;


		/// <summary>
		/// Created by the first design-type request and kept for the process, so its presence skips
		/// the registry lookup on later calls; CreateTestContainer also reads it for the program
		/// directory.
		/// </summary>
		private static IDynamicServiceProvider myDynamicServiceProvider;

		/// <summary>
		/// Context der aktuellen Datenobjekte
		/// </summary>
		public static IDataObjectsContext m_DataObjectsContext;

		/// <summary>
		/// Test container instance created by reflection; CreateTestContainer keeps it as long as
		/// its IsAlive property returns true.
		/// </summary>
		private static object myTestContainerObject;
		/// <summary>
		/// Cached by CreateTestContainer. Explicit interface implementations are found by their
		/// interface-qualified names as non-public instance members.
		/// </summary>
		private static MethodInfo myMethodGetWorkItem;
		private static MethodInfo myMethodSetContext;


		/// <summary>
		/// Callback handed to DynamicServiceProvider.CreateInstance. It reads the manager interface
		/// name from the registry value DesignDspSpecificImplementation, or uses a default,
		/// resolves that name through the type catalog, fetches the matching service from the work
		/// item and invokes RegisterInstances on it without arguments.
		/// </summary>
		public static void RegisterSpecificImplementation(WorkItem wi)
		{
			ITypeCatalog tc = wi.Services.Get<ITypeCatalog>();

			string impRegClass = null;

			Microsoft.Win32.RegistryKey kRegistry = Microsoft.Win32.Registry.LocalMachine;
			// The key is opened read-only; if it is missing, the default interface name is used.
			Microsoft.Win32.RegistryKey kCustomerRegistry = kRegistry.OpenSubKey(@"SOFTWARE\DATEVeG\Components\IRW12100", false);
			if (kCustomerRegistry != null)
			{
				impRegClass = (string) kCustomerRegistry.GetValue("DesignDspSpecificImplementation");
			}
		
			if (impRegClass == null)
			{
				impRegClass = "Torderel.Irw.SystemComponents.Common.Interface.IIrwSpecificImplementationManager";
			}
			

			//Typ von IIrwSpecificImplementationManager-Interface
			Type impMgrItf = tc.GetRegisteredType(impRegClass, false);

			Type impMgrType = impMgrItf.GetInterface(impRegClass);

			object impMgr = wi.Services.Get(impMgrType);

			// Calling through reflection on the resolved type lets this class call
			// RegisterInstances without a compile-time reference to the manager interface.
			impMgrItf.InvokeMember(
				"RegisterInstances",
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod,
				null,
				impMgr,
				null);
		}

		/// <summary>
		/// Loads and starts the test container assembly unless an earlier instance reports IsAlive
		/// as true. If an expected property is missing, a message box is shown and the method
		/// returns. Any exception is traced, shown and rethrown; in CreateRecordset it ends in the
		/// outer catch, which returns null.
		/// </summary>
		internal static void CreateTestContainer()
		{
			try 
			{
				Assembly asmEx = null;
				object anObj = null;
				PropertyInfo isAlive;
				
				if (myTestContainerObject != null) 
				{
					isAlive = myTestContainerObject.GetType().GetProperty("Torderel.Irw.Tools.TestSupport.ITestContainer.IsAlive", BindingFlags.NonPublic | BindingFlags.Instance);
					if (isAlive == null) 
					{
						MessageBox.Show("Property: Torderel.Irw.Tools.TestSupport.ITestContainer.IsAlive nicht vorhanden", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}
						
					anObj = isAlive.GetValue(myTestContainerObject, null);
					if ((bool) anObj == true) 
					{
						// Container schon am Laufen, also lassen wir ihn laufen
						return;
					}

				} 
				
				// noch ungeladen, also laden
				if (myLoadDir.Length == 0) 
				{
					// This call needs myDynamicServiceProvider, which the preview path has already
					// created in CreateRecordset before it calls this method.
					ISpecificEnvironmentService mySpecificEnvironmentService = myDynamicServiceProvider.Get<ISpecificEnvironmentService>();
					myLoadDir = mySpecificEnvironmentService.GetProgPathBasis();
				}

				// The container is reloaded with LoadFrom from the program directory, and a new
				// instance replaces any stopped one.
				asmEx = Assembly.LoadFrom(myLoadDir + @"\Torderel.Irw.Tools.TestSupport.TestContainer.dll");
				myTestContainerObject = asmEx.CreateInstance("Torderel.Irw.Tools.TestSupport.TestContainerInternal", true);

				// The isAlive variable is reused here for the ShowExceptionDialog property, which
				// is switched off before Start.
				isAlive = myTestContainerObject.GetType().GetProperty("Torderel.Irw.Tools.TestSupport.ITestContainer.ShowExceptionDialog", BindingFlags.NonPublic | BindingFlags.Instance);
				if (isAlive == null) 
				{
					MessageBox.Show("Property: Torderel.Irw.Tools.TestSupport.ITestContainer.ShowExceptionDialog nicht vorhanden", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}
				isAlive.SetValue(myTestContainerObject, false, null);

				// Type.EmptyTypes selects the parameterless Start overload.
				MethodInfo mi = myTestContainerObject.GetType().GetMethod("Torderel.Irw.Tools.TestSupport.ITestContainer.Start", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
				mi.Invoke(myTestContainerObject, null);

				myMethodGetWorkItem = myTestContainerObject.GetType().GetMethod("Torderel.Irw.Tools.TestSupport.ITestContainer.GetWorkItem", BindingFlags.NonPublic | BindingFlags.Instance);
				// SetContext is matched by its exact signature of string, int, int, int and
				// string.
				myMethodSetContext = myTestContainerObject.GetType().GetMethod("Torderel.Irw.Tools.TestSupport.ITestContainer.SetContext", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {typeof(string), typeof(int), typeof(int), typeof(int), typeof(string)}, null);
			}
			catch( Exception ex )
			{
				Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceError(ReportsOPCodes.EngineException, ex);
				MessageBox.Show(ex.ToString(), "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				throw;
			}
		}

		internal static void RunJob(string parSeitenansicht)
		{
		}


		/// <summary>
		/// Erzeugung des Doc-Recordsets
		/// </summary>
		/// <param name="parDesignModeAll">	0, alleine kann da auch run kommen. 
		///								    1,Design Datentabelle normal
		///								    2, Aufruf von Print-Stomarbeiter
		///								    3,Beschreibungstabelle normal
		///								    3End, wenn einer erst am Ende gefragt wird, ob er da ist</param>
		/// <param name="parTableType">Inputparameter, Name der Tabelle der Datenquelle</param>
		/// <param name="parTableName">Inputparameter, Name der zu speichernden Recordsetinstanz</param>
		/// <param name="tableNr">Nummer des Recordsets, bsp 1-3</param>
		internal static interop.adodb.dll.Recordset CreateRecordset(string parDesignModeAll, string parTableType, string parTableName, int tableNr)
		{
			// Returns one of three things: a RecordsetDataObject wrapping a data object list, for
			// design, description and list-based run requests; a plain Recordset over a DataTable
			// taken from a schema file or from m_Data; or null. Null comes back for an unknown
			// mode, an unusable type name, a table name that was never stored, or any exception
			// traced by the outer catch.
			try 
			{
				// For a run request, the table number is mapped to the table name in m_Data, and
				// the first name stored for a number wins. Description calls at tableNr plus 3000
				// can find that name later.
				if (parDesignModeAll == DesignModeDatenTabelleRun) 
				{
					m_IsRunMode = true;
					if (!((Hashtable) m_Data).ContainsKey(tableNr))
					{
						((Hashtable) m_Data).Add(tableNr, parTableName);
					}
				}

				Recordset myRecordset = null;
				RecordsetDataObject myRecordsetData;
				IBindingList myDataObjects = null;
				String Fehler = "";

				//neu bestimmt die Ausgabe der Tabellen im einzelnen
				//["0"-Datentabelle, ohne Library,"1"-Datentabelle Design, "2"-ReportData, "3"-Beschreibungstabelle]
				string designMode;
				string parameter = "";

				// Parameter, mit dem die Design-Möglichkeiten von Crystal für die Datentabelle vorgegeben werden
				// es ist das einzige was Crystal von den Parametern des Aufrufes der DespDSPs mitkriegt
				// kombiniert um Parameter, mit dem gesteuert wird, was denn zu der Bedienergruppe beim Design
				//  und bei Seitenansicht zu finden ist und das Verhalten auch ändert
				string[] designModeWhole = parDesignModeAll.Split('-');
				// Example: "2200-abc" gives designMode "2200" and parameter "abc", while "1" gives
				// designMode "1" and an empty parameter; any further hyphen-separated parts are
				// dropped.
				designMode = designModeWhole[0];
				if (designModeWhole.Length > 1) 
				{
					parameter = designModeWhole[1];
				}

				//neu zum Laden der Metadaten, im Designfall
				if (designMode == DesignModeDatenTabelleDesign || designMode == DesignModeDescriptionTabelle ||
					designMode == DesignModeVarReportDesign || designMode == DesignModeCrystalSeitenansichtDesignData)
				{
					
					// The provider is built once per process; later design requests reuse it and
					// its DataObjectsContext.
					if (myDynamicServiceProvider == null)
					{
						string designDspPath = string.Empty;
						string designCfgFile = string.Empty;
						string designPlugIn = string.Empty;

						Microsoft.Win32.RegistryKey kRegistry = Microsoft.Win32.Registry.LocalMachine;
						Microsoft.Win32.RegistryKey kIrwRegistry = kRegistry.OpenSubKey(@"SOFTWARE\DATEVeG\Components\IRW12100", false);
					
						//Pfad ist i.d.R. "c:\Torderel\Programm\RWAPPLIC"
						if (kIrwRegistry != null)
						{
							// If the DesignPathCrystalTabellen value is missing or empty, the C:
							// path is used when irw.exe exists there; otherwise the D: path is
							// used without a check.
							designDspPath = (string) kIrwRegistry.GetValue("DesignPathCrystalTabellen");	//für die Kleinen
						}
						if (designDspPath == null || designDspPath == string.Empty)
						{
							designDspPath = @"C:\torderel\Programm\rwapplic";
							if (!File.Exists(designDspPath+@"\irw.exe"))
							{
								designDspPath = @"D:\torderel\Programm\rwapplic";
							}
						}

						if (kIrwRegistry != null)
						{
							designCfgFile = (string) kIrwRegistry.GetValue("DesignDspConfig");				//für die Kleinen
						}
						if (designCfgFile == null || designCfgFile == string.Empty)
						{
							designCfgFile = "Torderel.Irw.ComponentConfigForDSP.config";
						}

						if (kIrwRegistry != null)
						{
							designPlugIn = (string) kIrwRegistry.GetValue("DesignDspPlugIn");				//für die Kleinen
						}
						// The literal string "null" in the registry asks for no plug-in, while a
						// missing or empty value selects the default plug-in name.
						if (designPlugIn == "null")
						{
							designPlugIn = null;
						}
						else if (designPlugIn == null || designPlugIn == string.Empty)
						{
							designPlugIn = "Torderel.Irw.ForDynamicServiceProvider";
						}
	
						myDynamicServiceProvider = DynamicServiceProvider.CreateInstance(
							designDspPath,
							designCfgFile,
							designPlugIn,
							new RegisterSpecificImplementation(RegisterSpecificImplementation));

						// nur temp
						if (designDspPath.ToLower().Contains("rwapplic"))
						{
							// The database info depends only on whether the lowercased path
							// contains rwapplic; both fallback paths do, so they always take this
							// branch.
							myDynamicServiceProvider.DatabaseInfo = new DatabaseInfo("(Irw){87007A7A-8811-4269-8048-2C28CF7B6C3E}");
						}
						else 
						{
							myDynamicServiceProvider.DatabaseInfo = new DatabaseInfo("(Wawi){5CEA4C48-7993-47eb-A563-417D45448F27}");
						}
      
						myDynamicServiceProvider.Start();

						// The provider must be started before this lookup, because its metadata
						// service supplies the context that every DataObjectList created below
						// uses.
						IMetaDataSpecificService myMetaSpecificService = myDynamicServiceProvider.Get<IMetaDataSpecificService>();
						m_DataObjectsContext = myMetaSpecificService.DataObjectsContext;

					}
				}

				// This branch reads a schema file instead of metadata for mode "2", or for mode
				// "1" when the type contains XSD; or XML; in any letter case. For example,
				// "Orders.xsd;Order" reads Schema\Orders.xsd and takes its table Order.
				if ((designMode == DesignModeDatenTabelleDesign && parTableType.ToUpper().Contains("XSD;")) ||
					(designMode == DesignModeDatenTabelleDesign && parTableType.ToUpper().Contains("XML;")) ||
					designMode == DesignModeDataSet)
				{
					// CrystalReport-Design und DataSets des Typisierten Client-Dataset-Ansatses
					// Umgekehrter Aufruf des zum Schemafile passenden Parameter
					string[] Splitter = parTableType.Split(';');
					if (Splitter.Length != 2)
					{
						// A type without exactly one ';', for instance a path that contains
						// another ';', throws here and ends in the outer catch with a null result.
						throw new ArgumentOutOfRangeException();
					}
					string theFilePath;
					// A colon marks an absolute path; otherwise the file is resolved relative to a
					// Schema folder under the current directory.
					if (Splitter[0].Contains(":"))
					{
						theFilePath = Splitter[0];
					}
					else 
					{
						theFilePath = @"Schema\" + Splitter[0];
					}

					string theDataTableName = Splitter[1];

					System.Data.DataSet dataSet = new System.Data.DataSet();
					dataSet.ReadXmlSchema(theFilePath);
					// Only the schema is loaded, so the DataTable has columns but no rows.
					myRecordset = new Recordset(dataSet.Tables[theDataTableName]);
				}
				else 
				{
					if (designMode == DesignModeDatenTabelleDesign || designMode == DesignModeDescriptionTabelle ||
						designMode == DesignModeVarReportDesign)
					{
						try
						{
							// A variable report design request for a _DatenTabelle table is
							// handled as a plain design request, so it also gets an empty new row
							// and passes "1" to the wrapper.
							if (designMode == DesignModeVarReportDesign && parTableName.Contains("_DatenTabelle")) 
							{
								designMode = DesignModeDatenTabelleDesign;
							}

							if (m_IsRunMode) 
							{
								// Description calls pass 3001 to 3010, so subtracting 3000 gives
								// the number recorded by the run call. For example, 3004 - 3000 =
								// 4 finds the name stored by Table04, and that name then finds the
								// host's list. A normal table number becomes negative here, finds
								// nothing, and leaves myDataObjects null.
								int designTableNr = tableNr - 3000;
								if (((Hashtable) m_Data).ContainsKey(designTableNr) == true) 
								{
									// TableNr zwischen 3001 und 3010 => Description-Tabellen
									object key = ((Hashtable) m_Data)[designTableNr];
									if (key == null) 
									{
										myDataObjects = null;
									} 
									else
									{
										// If the name is stored but does not map to a list, an
										// empty list with one new row stands in, so the
										// description table still has one record.
										myDataObjects = ((Hashtable) m_Data)[key] as IBindingList;
										if (myDataObjects == null) 
										{
											myDataObjects = new DataObjectList(parTableType, m_DataObjectsContext, true);
											myDataObjects.AddNew();
										}
									}
								} 
							} 
							else 
							{
								// Outside run mode, the list is built empty from metadata for the
								// type name, and design mode adds one new row so the designer sees
								// a record.
								myDataObjects = new DataObjectList(parTableType, m_DataObjectsContext, true);
								if (designMode == DesignModeDatenTabelleDesign) 
								{
									myDataObjects.AddNew();
								}
							}
						}
						catch (Exception ex)
						{
							// Failures are kept in Fehler and shown in the message box below
							// instead of being thrown.
							myDataObjects = null;
							Fehler = ex.ToString();
						}

						if (myDataObjects != null)
						{
							// In design mode, description tables get one extra data object created
							// from the type name without an owning list.
							if (designMode == DesignModeDescriptionTabelle && !m_IsRunMode)
							{
								Torderel.Framework.Data.DataObjects.DataObject descriptionObject = Torderel.Framework.Data.DataObjects.DataObject.CreateDataObject((IDataObjectList) null, parTableType, m_DataObjectsContext, false);
								myDataObjects.Add(descriptionObject);
							}

							myRecordsetData = new RecordsetDataObject(myDataObjects, designMode, m_CurrentPrinterName, m_CultureInfo);
							return myRecordsetData;
						}

						// Reached when no list exists, because creating it failed or because run
						// mode found nothing under the derived number.
						MessageBox.Show("Der in parTableType eingegebene Name ist nicht gültig:\n\r" + parTableType + "\n\r\n\r" + Fehler, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return null;
					}

					if (designMode == DesignModeDatenTabelleRun || designMode == DesignModeVarReportRun ||
						designMode == DesignModeCrystalSeitenansichtDesignData)
					{
						// Crystal im Run-Fall oder Crystal im Design-Fall (Seitenansicht) neu geladen (Datenexeptionvariation)
						myRecordset = null;
						// A preview first starts the external container and then continues exactly
						// like a run request.
						if (designMode == DesignModeCrystalSeitenansichtDesignData) 
						{
							// Live-Preview simulieren, externen Container laden
							CreateTestContainer();
							RunJob(parameter);
							designMode = DesignModeDatenTabelleRun;
						}

						if (designMode == DesignModeVarReportRun && parTableName.Contains("_DatenTabelle")) 
						{
							designMode = DesignModeDatenTabelleRun;
						}

						//habe ich den Fall schon?
						if (((Hashtable) m_Data).ContainsKey(parTableName)) 
						{
							//wo liegt denn der Fall?
							object key = ((Hashtable) m_Data)[parTableName];
							// If a table name is stored with a null value, the result is an empty
							// list of parTableType; otherwise the stored value is used when it is
							// an IBindingList.
							if (key == null) 
							{
								myDataObjects = new DataObjectList(parTableType, m_DataObjectsContext, true);
							} 
							else 
							{
								myDataObjects = ((Hashtable) m_Data)[parTableName] as IBindingList;
							}
	
							if (myDataObjects != null)
							{
								//DataObjects

								if (parTableName == "FlexTable") 
								{
									// The table name FlexTable selects its own mode for the
									// wrapper.
									designMode = DesignModeDatenTabelleRunFlexTable;
								} 

								myRecordsetData = new RecordsetDataObject(myDataObjects, designMode, m_CurrentPrinterName, m_CultureInfo);
								return myRecordsetData;
							}

							// A stored value that is not a list is tried as a DataTable; anything
							// else, or a name that was never stored, leaves myRecordset null.
							DataTable myDataTable = ((Hashtable) m_Data)[parTableName] as System.Data.DataTable;
							if (myDataTable != null)
							{
								//DataTables
								myRecordset = new Recordset(myDataTable);
							}
						}
					} 
					else 
					{
						// Any other first segment shows a message box and returns null.
						MessageBox.Show("Der in parDesignMode eingegebene Wert ist nicht gültig:\n\r" + designMode, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return null;
					} 
				} 

				return myRecordset;
			}
			catch( Exception ex )
			{
				// Exceptions from anywhere above are only traced here, and the caller then
				// receives null.
				Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceError(ReportsOPCodes.EngineException, ex);
			}

			return (interop.adodb.dll.Recordset) null;

		}

		/// <summary>
		/// Table01 to Table10 are the COM entry points for ten data tables. Each passes its own
		/// number from 1 to 10 and returns the result as IUnknown.
		/// </summary>
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table01([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType01, [In][MarshalAs(UnmanagedType.BStr)] string parTableName01)
		{
			return CreateRecordset(parDesignMode, parTableType01, parTableName01, 1);
		}

		/// <summary>
		/// Same as Table01, with table number 2 recorded in run mode.
		/// </summary>
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table02([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType02, [In][MarshalAs(UnmanagedType.BStr)] string parTableName02)
		{
			return CreateRecordset(parDesignMode, parTableType02, parTableName02, 2);
		}

		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table03([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType03, [In][MarshalAs(UnmanagedType.BStr)] string parTableName03)
		{
			return CreateRecordset(parDesignMode, parTableType03, parTableName03, 3);
		}

		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table04([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType04, [In][MarshalAs(UnmanagedType.BStr)] string parTableName04)
		{
			return CreateRecordset(parDesignMode, parTableType04, parTableName04, 4);
		}

		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table05([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType05, [In][MarshalAs(UnmanagedType.BStr)] string parTableName05)
		{
			return CreateRecordset(parDesignMode, parTableType05, parTableName05, 5);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table06([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType06, [In][MarshalAs(UnmanagedType.BStr)] string parTableName06)
		{
			return CreateRecordset(parDesignMode, parTableType06, parTableName06, 6);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table07([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType07, [In][MarshalAs(UnmanagedType.BStr)] string parTableName07)
		{
			return CreateRecordset(parDesignMode, parTableType07, parTableName07, 7);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table08([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType08, [In][MarshalAs(UnmanagedType.BStr)] string parTableName08)
		{
			return CreateRecordset(parDesignMode, parTableType08, parTableName08, 8);
		}

		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table09([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType09, [In][MarshalAs(UnmanagedType.BStr)] string parTableName09)
		{
			return CreateRecordset(parDesignMode, parTableType09, parTableName09, 9);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table10([In][MarshalAs(UnmanagedType.BStr)] string parDesignMode, [In][MarshalAs(UnmanagedType.BStr)] string parTableType10, [In][MarshalAs(UnmanagedType.BStr)] string parTableName10)
		{
			// Number 10 is the last one a description table reaches through its 3000 offset.
			return CreateRecordset(parDesignMode, parTableType10, parTableName10, 10);
		}

		//Crystal hat ein Problem, was die Description-Tabellen angeht, deshalb verwende ich 10 zusätzliche Tabellen, die in der
		//	Crystalumgebung über die Namenskonvention "Description..." von einer anderen Evaluation von der normalen Datenlieferung
		//	aufgerufen wird. Der Nebeneffekt ist, dass man im Go-Script angeben kann, ob in dieser Tabelle etwas gefunden werden kann
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table01Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType01)
		{
			// Passes mode "3", no table name and number 3001, so in run mode it reads the data
			// recorded by Table01 through 3001 - 3000 = 1.
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType01, null, 3001);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table02Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType02)
		{
			// In run mode, 3002 - 3000 = 2 selects the name that Table02 stored.
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType02, null, 3002);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table03Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType03)
		{
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType03, null, 3003);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table04Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType04)
		{
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType04, null, 3004);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table05Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType05)
		{
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType05, null, 3005);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table06Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType06)
		{
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType06, null, 3006);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table07Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType07)
		{
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType07, null, 3007);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table08Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType08)
		{
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType08, null, 3008);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table09Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType09)
		{
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType09, null, 3009);
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
			public interop.adodb.dll.Recordset Table10Description([In][MarshalAs(UnmanagedType.BStr)] string parTableType10)
		{
			// 3010 maps back to 10, the name that Table10 stored.
			return CreateRecordset(DesignModeDescriptionTabelle, parTableType10, null, 3010);
		}
 
	}
}
