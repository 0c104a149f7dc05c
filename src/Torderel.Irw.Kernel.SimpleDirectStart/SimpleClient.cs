/*
 * Implements the IDvDiStrtClient COM interface either as a forwarder to a remote client or as a
 * local in-memory store. When the remoteClient passed to the constructor is set, interface calls
 * are delegated to it. Otherwise the setters write into dictionaries keyed by data id, one per
 * value type, and the getters read them back with a success or error code. Calls with no local
 * store, such as CtrlApp, the system-data methods and ProgramList, fail with -1 or ReturnError
 * when there is no remote client. The convenience constructors and properties fill the OB string,
 * short and long dictionaries directly with start variables such as year and data path.
 * InformClient also raises InformClientEvent so that in-process handlers can mark a call as
 * handled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Torderel.Irw.Kernel.SimpleDirectStart
{
		/// <summary>
		/// Anwendungskomponente für COM-Client - Client der Server-Komponente
		/// </summary>
		/// <remarks>
		/// Simple Struktur zur Verwendung des Servers mit Direct-Start bzw. DotNetServer-Zugriff
		/// </remarks>
		[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("C07DE864-A06E-4396-B88E-85936D8796BA")]
		public class SimpleClient : DvDiStrtLib.IDvDiStrtClient, IDisposable
		{
				/// <summary>
				/// Ereignis zur Verarbeitung von <see cref="DvDiStrtLib.IDvDiStrtClient.InformClient(int)"/>-Aufrufen.
				/// </summary>
				internal event EventHandler<InformClientEventArgs> InformClientEvent;

				/// <summary>
				/// Entfernter Client oder null
				/// </summary>
				private DvDiStrtLib.IDvDiStrtClient remoteClient;

				/// <summary>
				/// OB-Typ, falls gesetzt
				/// </summary>
				private Int16? obType;

				/// <summary>
				/// Löst das <see cref="InformClientEvent"/>-Ereignis aus.
				/// </summary>
				/// <param name="e">Ereignisdaten des InformClient-Aufrufs</param>
				internal void InvokeInformClient(InformClientEventArgs e)
				{
						// Copying the delegate to a local first keeps a handler that another
						// thread removes between the null check and the call from causing a
						// NullReferenceException.
						var hnd = InformClientEvent;
						if (hnd != null)
						{
								// Handlers may set e.Handled, and InformClient reads it once this
								// call returns.
								hnd.Invoke(this, e);
						}
				}

				/// <summary>
				/// Dictionary mit Startargumenten
				/// </summary>
				private readonly IDictionary<int, Object> startParams = new Dictionary<int, Object>();
				/// <summary>
				/// Dictionary mit Textvariablen
				/// </summary>
				private readonly IDictionary<int, String> infos = new Dictionary<int, String>();
				/// <summary>
				/// Dictionary mit Textvariablen string
				/// </summary>
				private readonly IDictionary<int, String> obStringVals = new Dictionary<int, String>();
				/// <summary>
				/// Dictionary mit Textvariablen short
				/// </summary>
				private readonly IDictionary<int, Int16> obShortVals = new Dictionary<int, Int16>();
				/// <summary>
				/// Dictionary mit Textvariablen long
				/// </summary>
				private readonly IDictionary<int, Int32> obLongVals = new Dictionary<int, Int32>();


				/// <summary>
				/// Leerer Konstruktor
				/// </summary>
				public SimpleClient() { }

				/// <summary>
				/// IDvDiStrtClient-Konstruktor für local COM-Auflösung
				/// </summary>
				/// <param name="remoteClient">Client (COM-InProc) oder null</param>
				public SimpleClient(DvDiStrtLib.IDvDiStrtClient remoteClient)
				{
						// A null remoteClient leaves the instance in local mode, the same as the
						// parameterless constructor.
						this.remoteClient = remoteClient;
				}

				/// <summary>
				/// Konstruktor für Starter analog Mandant-Service: b+m+j+dp
				/// </summary>
				/// <param name="b">Berater-Nr.</param>
				/// <param name="m">Mandanten-Nr.</param>
				/// <param name="y">(Ggf. 4-stelliges) Jahr</param>
				/// <param name="datapath">Datenpfad</param>
				public SimpleClient(int b, int m, int y, string datapath)
				{
						Bnr = b;
						Mnr = m;
						Year = y;
						// Year_S keeps only the last four digits as a short, so 2023 is stored as
						// 2023 and 12345 as 2345; the result always lies within the Int16 range.
						Year_S = (short)((y) % 10000);
						Datapath = datapath;
				}

				/// <summary>
				/// Konstruktor für Starter analog Mandant-Service: mdtId+j+dp
				/// </summary>
				/// <param name="mdtId">MDT-Id</param>
				/// <param name="y">(Ggf. 4-stelliges) Jahr</param>
				/// <param name="datapath">Datenpfad</param>
				public SimpleClient(int mdtId, int y, string datapath)
				{
						// Bnr and Mnr are not set here, so their getters return 0.
						MdtId = mdtId;
						Year = y;
						Year_S = (short)(y % 10000);
						Datapath = datapath;
				}

				/// <summary>
				/// Konstruktor für Starter analog Mandant-Service: mdtId+auftr
				/// </summary>
				/// <param name="mdtId">MDT-Id</param>
				/// <param name="auftragsNr">Auftrags-Nr.</param>
				public SimpleClient(int mdtId, int auftragsNr)
				{
						// Year, Year_S and Datapath stay unset, so Datapath reads as an empty
						// string and the year values read as 0.
						MdtId = mdtId;
						AuftragsNr = auftragsNr;
				}

				/// <summary>
				/// Destruktor
				/// </summary>
				~SimpleClient()
				{
						// The finalizer runs the same Dispose, which releases the COM reference if
						// it is still held.
						Dispose();
				}

				public void Dispose()
				{
						// Dispose can run more than once; after the first run remoteClient is
						// null, so later calls skip the release.
						if (remoteClient != null)
						{
								try
								{
										// A release failure is swallowed and the field is cleared
										// in finally, so the failure does not escape Dispose.
										// Afterwards the instance answers every call from its
										// local dictionaries.
										Marshal.ReleaseComObject(remoteClient);
								}
								catch (Exception)
								{
								}
								finally
								{
										remoteClient = null;
								}
						}
						// Stops the garbage collector from running the finalizer once cleanup has
						// already happened.
						GC.SuppressFinalize(this);
				}

				public Int16 CtrlApp(int lFunctionID, Int32 lAppID)
				{
						// There is no local equivalent, so without a remote client the call
						// returns -1.
						return remoteClient != null ? remoteClient.CtrlApp(lFunctionID, lAppID) : (Int16)(-1);
				}

				public Int16 CtrlAppStart(String bstrLogName, Int16 sArgMode, out int plAppID)
				{
						// The out parameter must be assigned on every path, so it is preset to 0
						// and keeps that value when there is no remote client.
						plAppID = 0;
						return remoteClient != null
								 ? remoteClient.CtrlAppStart(bstrLogName, sArgMode, out plAppID)
								 : (Int16)(-1);
				}

				public Int16 CtrlAppStartWDVS(String bstrKompID, String bstrVersion, String bstrLogName, Int16 sArgMode, out Int32 plAppID)
				{
						plAppID = 0;
						return remoteClient != null
								 ? remoteClient.CtrlAppStartWDVS(bstrKompID, bstrVersion, bstrLogName, sArgMode, out plAppID)
								 : (Int16)(-1);
				}

				public Int16 GetEnvironment(out object pvaEnvironment)
				{
						pvaEnvironment = null;
						return remoteClient != null ? remoteClient.GetEnvironment(out pvaEnvironment) : (Int16)(-1);
				}

				public Int16 GetInfo(Int32 lDataID, out string pbstrInfo)
				{
						Int16 ret;
						if (remoteClient != null)
						{
								ret = remoteClient.GetInfo(lDataID, out pbstrInfo);
						}
						else
						{
								// In local mode, values stored earlier by SetInfo are returned; an
								// unknown id yields null and ReturnError.
								if (infos.TryGetValue(lDataID, out pbstrInfo))
								{
										ret = (Int16) DvDiStrtLib.ReturnValues.ReturnOk;
								}
								else
								{
										pbstrInfo = null;
										ret = (Int16) DvDiStrtLib.ReturnValues.ReturnError;
								}
						}
						return ret;
				}

				public Object GetNextObject(Int32 lObjectID)
				{
						// Without a remote client the result is a boxed Int16 of -1, not null.
						return remoteClient != null ? remoteClient.GetNextObject(lObjectID) : (Int16)(-1);
				}

				public Int16 GetOBBSTR(Int32 lDataID, out String pbstrData)
				{
						// Local mode reads obStringVals through GetObString, which returns 1 or 0
						// rather than the ReturnValues constants and gives an empty string for a
						// missing id.
						return remoteClient == null ? GetObString(lDataID, out pbstrData) : remoteClient.GetOBBSTR(lDataID, out pbstrData);
				}

				public Int16 GetOBLONG(Int32 lDataID, out Int32 plData)
				{
						// Local mode returns 1 or 0 from GetObLong, with plData 0 for a missing
						// id.
						return remoteClient == null ? GetObLong(lDataID, out plData) : remoteClient.GetOBLONG(lDataID, out plData);
				}

				public Int16 GetOBSHORT(Int32 lDataID, out Int16 psData)
				{
						return remoteClient == null ? GetObShort(lDataID, out psData) : remoteClient.GetOBSHORT(lDataID, out psData);
				}

				public Int16 GetOBTyp(out Int16 psOBTyp)
				{
						Int16 ret;
						if (remoteClient != null)
								ret = remoteClient.GetOBTyp(out psOBTyp);
						else if (obType.HasValue)
						{
								psOBTyp = obType.Value;
								ret = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						}
						else
						{
								// obType stays null until SetOBTyp runs in local mode, so before
								// that GetOBTyp fails and reports 0.
								psOBTyp = 0;
								ret = (Int16)DvDiStrtLib.ReturnValues.ReturnError;
						}
						return ret;
				}

				public Int16 GetStartParam(Int32 lDataID, out Object pvaData)
				{
						Int16 ret;
						// A stored null still counts as found, because TryGetValue returns true
						// for a key whose value is null, so ReturnOk comes back with a null
						// pvaData.
						if (remoteClient != null)
								ret = remoteClient.GetStartParam(lDataID, out pvaData);
						else if (startParams.TryGetValue(lDataID, out pvaData))
								ret = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						else
						{
								pvaData = null;
								ret = (Int16)DvDiStrtLib.ReturnValues.ReturnError;
						}
						return ret;
				}

				public Int16 GetSystemData(Int32 lDataID, out Object pvaData)
				{
						// System data has no local store: without a remote client the out value
						// stays null and ReturnError is returned.
						pvaData = null;
						return (remoteClient != null) ? remoteClient.GetSystemData(lDataID, out pvaData) : (Int16)DvDiStrtLib.ReturnValues.ReturnError;
				}

				public Int16 GetSystemDataBSTR(Int32 lDataID, out String pbstrData)
				{
						pbstrData = null;
						return remoteClient != null ? remoteClient.GetSystemDataBSTR(lDataID, out pbstrData) : (Int16)DvDiStrtLib.ReturnValues.ReturnError;
				}

				public Int16 GetSystemDataLONG(Int32 lDataID, out Int32 plData)
				{
						plData = 0;
						return remoteClient != null ? remoteClient.GetSystemDataLONG(lDataID, out plData) : (Int16)DvDiStrtLib.ReturnValues.ReturnError;
				}

				public Int16 InformClient(Int32 lFunctionID)
				{
						// retCode starts as ReturnError, so with no remote client only a handler
						// that sets Handled turns the result into ReturnOk.
						var retCode = (Int16) DvDiStrtLib.ReturnValues.ReturnError;
						if (remoteClient != null) retCode = remoteClient.InformClient(lFunctionID);

						// Handle Client Event separately. If handled, set return value to OK. 
						var e = new InformClientEventArgs(lFunctionID);
						// The event is raised even after the remote client was called, and a
						// handled event replaces whatever the remote returned, including a remote
						// error.
						InvokeInformClient(e);
						if (e.Handled) retCode = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;

						return retCode;
				}

				public Int16 ProgramList(Int32 lFunctionID)
				{
						return remoteClient != null ? remoteClient.ProgramList(lFunctionID) : (Int16)DvDiStrtLib.ReturnValues.ReturnError;
				}

				public void SetInfo(Int32 lDataID, String bstrInfo, ref Int16 psDefined)
				{
						// With a remote client, psDefined is whatever the remote writes into it,
						// because it is not preset here as it is in SetOBTyp.
						if (remoteClient != null)
								remoteClient.SetInfo(lDataID, bstrInfo, ref psDefined);
						else
						{
								// Setting an existing id overwrites its earlier value.
								infos[lDataID] = bstrInfo;
								psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						}
				}

				public void SetOBBSTR(Int32 lDataID, String bstrData, ref Int16 psDefined)
				{
						if (remoteClient != null)
								remoteClient.SetOBBSTR(lDataID, bstrData, ref psDefined);
						else
						{
								// SetOBBSTR, SetOBLONG and SetOBSHORT use separate dictionaries,
								// so the same id can hold a string, a long and a short at the same
								// time.
								obStringVals[lDataID] = bstrData;
								psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						}
				}

				public void SetOBLONG(Int32 lDataID, Int32 lData, ref Int16 psDefined)
				{
						if (remoteClient != null)
								remoteClient.SetOBLONG(lDataID, lData, ref psDefined);
						else
						{
								obLongVals[lDataID] = lData;
								psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						}
				}

				public void SetOBSHORT(Int32 lDataID, Int16 sData, ref Int16 psDefined)
				{
						if (remoteClient != null)
								remoteClient.SetOBSHORT(lDataID, sData, ref psDefined);
						else
						{
								obShortVals[lDataID] = sData;
								psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						}
				}

				public void SetOBTyp(Int16 sOBTyp, ref Int16 psDefined)
				{
						// psDefined is preset to ReturnError, so it stays ReturnError unless the
						// remote call changes it.
						psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnError;
						if (remoteClient != null)
								remoteClient.SetOBTyp(sOBTyp, ref psDefined);
						else
						{
								obType = sOBTyp;
								psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						}
				}

				public void SetStartParam(Int32 lDataID, object vaData, ref Int16 psDefined)
				{
						psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnError;
						if (remoteClient != null)
								remoteClient.SetStartParam(lDataID, vaData, ref psDefined);
						else
						{
								// The value is stored as given, null included, and a later call
								// with the same id replaces it.
								startParams[lDataID] = vaData;
								psDefined = (Int16)DvDiStrtLib.ReturnValues.ReturnOk;
						}
				}

				#region private helpers
				/// <summary>
				/// OB-Getter short
				/// </summary>
				/// <param name="id">Id der Variable</param>
				/// <param name="val">Variablenwert short</param>
				/// <returns>1 = OK sonst Fehler</returns>
				private Int16 GetObShort(Int32 id, out Int16 val)
				{
						// A missing id leaves val at 0 and returns 0.
						return obShortVals.TryGetValue(id, out val) ? (Int16)1 : (Int16)0;
				}
				/// <summary>
				/// OB-Getter long
				/// </summary>
				/// <param name="id">Id der Variable</param>
				/// <param name="val">Variablenwert Integer</param>
				/// <returns>1 = OK sonst Fehler</returns>
				private Int16 GetObLong(Int32 id, out Int32 val)
				{
						var ret = obLongVals.TryGetValue(id, out val) ? (Int16)1 : (Int16)0;
						return ret;
				}
				/// <summary>
				/// OB-Getter string
				/// </summary>
				/// <param name="id">Id der Variable</param>
				/// <param name="val">Variablenwert String, leer falls nicht vorhanden</param>
				/// <returns>1 = OK sonst Fehler</returns>
				private Int16 GetObString(Int32 id, out String val)
				{
						var ret = obStringVals.TryGetValue(id, out val) ? (Int16)1 : (Int16)0;
						// For a missing id TryGetValue leaves val null; replacing it with an empty
						// string makes the ActionId and Datapath getters return an empty string
						// instead of null. A stored null still returns 1 with val null.
						if (ret == 0) val = "";
						return ret;
				}
				#endregion

				#region prop-helpers
				public String ActionId
				{
						// Property getters ignore the return code and always read the local
						// dictionaries, even when a remote client is set.
						get { String val; GetObString((int)DvDiStrtLib.StartVariables.StartActionId, out val); return val; }
						// Setters write the dictionary directly and bypass remoteClient, so while
						// a remote client is attached these values are not visible through
						// GetOBBSTR.
						set { obStringVals[(int)DvDiStrtLib.StartVariables.StartActionId] = value; }
				}

				public String Datapath
				{
						get { String val; GetObString((int)DvDiStrtLib.StartVariables.StartDatapath, out val); return val; }
						set { obStringVals[(int)DvDiStrtLib.StartVariables.StartDatapath] = value; }
				}

				public int Mnr
				{
						// A missing value reads as 0, so an unset Mnr cannot be told apart from
						// Mnr 0.
						get { int val; GetObLong((int)DvDiStrtLib.StartVariables.StartMandantNr, out val); return val; }
						set { obLongVals[(int)DvDiStrtLib.StartVariables.StartMandantNr] = value; }
				}

				public int MdtId
				{
						get { int val; GetObLong((int)DvDiStrtLib.StartVariables.StartMdtId, out val); return val; }
						set { obLongVals[(int)DvDiStrtLib.StartVariables.StartMdtId] = value; }
				}

				public int Bnr
				{
						get { int val; GetObLong((int)DvDiStrtLib.StartVariables.StartBeraterNr, out val); return val; }
						set { obLongVals[(int)DvDiStrtLib.StartVariables.StartBeraterNr] = value; }
				}

				public Int16 Year_S
				{
						// Year_S is stored apart from Year; setting Year through its property
						// leaves Year_S unchanged, and only the constructors set both.
						get { Int16 val; GetObShort((int)DvDiStrtLib.StartVariables.StartWj, out val); return val; }
						set { obShortVals[(int)DvDiStrtLib.StartVariables.StartWj] = value; }
				}

				public int Year
				{
						// The four-digit year is kept as a long value under its own id, separate
						// from the short Year_S entry.
						get { int val; GetObLong((int)DvDiStrtLib.StartVariables.StartJahr4, out val); return val; }
						set { obLongVals[(int)DvDiStrtLib.StartVariables.StartJahr4] = value; }
				}

				public Int32 AuftragsNr
				{
						// AuftragsNr is set only by the mdtId and auftragsNr constructor or by
						// this setter; otherwise it reads as 0.
						get { Int32 val; GetObLong((int)DvDiStrtLib.StartVariables.StartAuftrId, out val); return val; }
						set { obLongVals[(int)DvDiStrtLib.StartVariables.StartAuftrId] = value; }
				}
				#endregion
		}
}
