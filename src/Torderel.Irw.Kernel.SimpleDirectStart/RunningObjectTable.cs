using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Torderel.Irw.Kernel.SimpleDirectStart
{
		/// <summary>
		/// Anwendungskomponente für Zugriff auf die Running Object Table (ROT)
		/// </summary>
		public class RunningObjectTable
		{
				/// <summary>
				/// Returns an HRESULT; callers treat any value other than 0 as failure.
				/// </summary>
				[DllImport("ole32.dll", EntryPoint = "GetRunningObjectTable")]
				private static extern int GetRunningObjectTable(uint reserved, out IRunningObjectTable pprot);

				[DllImport("ole32.dll", EntryPoint = "CreateBindCtx")]
				private static extern int CreateBindCtx(uint reserved, out IBindCtx pctx);

				/// <summary>
				/// Constructor
				/// </summary>
				/// <summary>
				/// The objects registered in this process where there is no running object table (no ole32, as
				/// under Mono), by the Guid they are registered under.
				/// </summary>
				private static readonly List<KeyValuePair<Guid, object>> inProcess = new List<KeyValuePair<Guid, object>>();

				private RunningObjectTable()
				{
				}

				/// <summary>
				/// Registers an object under the Guid in this process (where there is no running object table).
				/// </summary>
				internal static void RegisterInProcess(Guid clsid, object obj)
				{
						lock (inProcess)
						{
								inProcess.Add(new KeyValuePair<Guid, object>(clsid, obj));
						}
				}

				/// <summary>
				/// Removes an object registered in this process.
				/// </summary>
				internal static void RevokeInProcess(object obj)
				{
						lock (inProcess)
						{
								inProcess.RemoveAll(entry => ReferenceEquals(entry.Value, obj));
						}
				}

				/// <summary>
				/// Liefert alle Comobjekte in der RunningObjectTable zu einer clsid
				/// </summary>
				/// <param name="clsid">Komponenten-Clsid</param>
				/// <returns>null bei Fehlern sonst Liste mit COM-Objekten</returns>
				public static List<Object> GetRunningComObjects(Guid clsid)
				{
						// Kept outside the try so the finally block can release whatever was
						// obtained before an exception.
						IRunningObjectTable rot = null;
						IEnumMoniker mk = null;
						try
						{
								if (GetRunningObjectTable(0, out rot) != 0 || rot == null)
								{
										return null; //error
								}
								rot.EnumRunning(out mk);
								// Starts the enumeration from the first entry.
								mk.Reset();
								IMoniker[] monike = new IMoniker[1];
								var objs = new List<object>();
								var zero = IntPtr.Zero;
								// Fetches one moniker per call; Next returns 0 only while an entry
								// was delivered, so the loop ends at the end of the table.
								while (mk.Next(1, monike, zero) == 0)
								{
										IBindCtx ctx;
										if (CreateBindCtx(0, out ctx) > -1)
										{
												string displayName;
												monike[0].GetDisplayName(ctx, null, out displayName);
												// Drops the leading character so that a name of the
												// form "!{guid}" can be parsed as a Guid.
												displayName = displayName.Substring(1);
												Guid? clsIdent;
												try
												{
														// A display name that is not a Guid throws here.
														// That only means the entry is not a class-id entry,
														// so it is skipped instead of failing the search.
														clsIdent = new Guid(displayName);
												}
												catch
												{
														clsIdent = null;
												}

												// Every running object registered under this clsid
												// is collected, not just the first one.
												if (clsIdent.HasValue && clsIdent.Value == clsid)
												{
														object obj;
														rot.GetObject(monike[0], out obj);
														objs.Add(obj);
												}
										}
								}
								// An empty list means nothing matched, while null means an error
								// occurred.
								return objs;
						}
						catch (DllNotFoundException)
						{
								lock (inProcess)
								{
										return inProcess.FindAll(entry => entry.Key == clsid).ConvertAll(entry => entry.Value);
								}
						}
						catch
						{
								return null; //error
						}
						finally
						{
								// Releases the table and the enumerator on every path, including
								// the early returns and the catch.
								if (rot != null)
								{
										Marshal.ReleaseComObject(rot);
								}
								if (mk != null)
								{
										Marshal.ReleaseComObject(mk);
								}
						}
				}

				/// <summary>
				/// Liefert ein IUnknown-Obj der RunningObjectTable
				/// </summary>
				/// <param name="objectDisplayName">DisplayName</param>
				/// <returns>null bei Fehlern oder die gefundene Schnittstelle</returns>
				public static Object GetRunningComObjectByName(String objectDisplayName)
				{
						IRunningObjectTable rot = null;
						IEnumMoniker mk = null;
						try
						{
								if (GetRunningObjectTable(0, out rot) != 0 || rot == null)
								{
										return null; //error
								}
								rot.EnumRunning(out mk);
								mk.Reset();
								IMoniker[] monike = new IMoniker[1];
								var zero = IntPtr.Zero;
								while (mk.Next(1, monike, zero) == 0)
								{
										IBindCtx ctx;
										CreateBindCtx(0, out ctx);
										string displayName;
										monike[0].GetDisplayName(ctx, null, out displayName);
										Marshal.ReleaseComObject(ctx);

										// Substring match on the display name using the default
										// culture comparison; the first matching entry in table
										// order is returned.
										if (displayName.IndexOf(objectDisplayName) != -1)
										{
												object obj;
												rot.GetObject(monike[0], out obj);
												return obj;
										}
								}
						}
						catch
						{
								return null; //error
						}
						finally
						{
								if (rot != null)
								{
										Marshal.ReleaseComObject(rot);
								}
								if (mk != null)
								{
										Marshal.ReleaseComObject(mk);
								}
						}
						// Reached when the table was fully walked without a match.
						return null;
				}

				/// <summary>
				/// Liefert alle objekte, die in der RunningObjectTable eingetragen sind
				/// </summary>
				/// <returns>null bei Fehlern oder die Ableseliste</returns>
				public static IList<string> GetRunningComObjectNames()
				{
						IList<string> composNames = new List<string>();
						IRunningObjectTable rot = null;
						IEnumMoniker mk = null;
						try
						{
								if (GetRunningObjectTable(0, out rot) != 0 || rot == null)
								{
										return null; //error
								}
								rot.EnumRunning(out mk);
								mk.Reset();
								IMoniker[] monike = new IMoniker[1];
								var zero = IntPtr.Zero;
								while (mk.Next(1, monike, zero) == 0)
								{
										IBindCtx ctx;
										CreateBindCtx(0, out ctx);
										string displayName;
										monike[0].GetDisplayName(ctx, null, out displayName);
										Marshal.ReleaseComObject(ctx);

										// Names are returned unchanged, including any leading
										// character.
										composNames.Add(displayName);
								}

								return composNames;
						}
						catch
						{
								return null; //error
						}
						finally
						{
								if (rot != null)
								{
										Marshal.ReleaseComObject(rot);
								}
								if (mk != null)
								{
										Marshal.ReleaseComObject(mk);
								}
						}
				}
		}
}
