using Microsoft.Win32;
using System.Reflection;

namespace Torderel.Irw.Kernel.DirectStart
{
	class RegHelper
	{
		private const string Clsid = "CLSID";
		private const string LocalServer32 = "LocalServer32";
		private const string ProgId = "ProgId";
		private const string CurVer = "CurVer";

		internal static void RegisterServer(string progid, string clsid, string progidAlt)
		{
			// The class id is passed without braces; they are added here for the registry key
			// name.
			clsid = "{" + clsid + "}";
			RegistryKey rkl = Registry.ClassesRoot;

			// Step 1: Create the prog ID key
			RegistryKey rk1 = rkl.CreateSubKey(progid);
			rk1.SetValue(null, progid + @" Class");
			RegistryKey rk1_1 = rk1.CreateSubKey(Clsid);
			rk1_1.SetValue(null, clsid);
			rk1_1.Close();
			rk1.Close();

			// Step 2: Create the CLSID key (CreateSubKey opens it for writing, or creates it where no class is
			// registered yet)
			RegistryKey rkClsid = rkl.CreateSubKey(Clsid);
			RegistryKey rkClsidProvider = rkClsid.CreateSubKey(clsid);
			rkClsidProvider.SetValue(null, progid);
			Assembly g = Assembly.GetEntryAssembly();
			// The entry assembly's path becomes the LocalServer32 command, so registration must
			// run from the executable that will serve the class.
			string thispath = g.Location;
			RegistryKey rkExe = rkClsidProvider.CreateSubKey(LocalServer32);
			rkExe.SetValue(null, thispath);
			rkExe.Close();
			rk1 = rkClsidProvider.CreateSubKey(ProgId);
			rk1.SetValue(null, progid);
			rk1.Close();
			rkClsidProvider.Close();
			rkClsid.Close();

			// Step 3: In case of an alternative ProgId: Create the alt prog ID key incl. new sub key "CurVer" (same ProgId as for Step 1).
			if (!string.IsNullOrEmpty(progidAlt)) {
				RegistryKey rkAlt = rkl.CreateSubKey(progidAlt);
				// The alternative ProgId only points at the real ProgId through CurVer, so clients
				// using it resolve to the same class.
				rkAlt.SetValue(null, progidAlt + " (see/use ProgId of CurVer instead)");
				RegistryKey rkAltCurVer = rkAlt.CreateSubKey(CurVer);
				rkAltCurVer.SetValue(null, progid);
				rkAltCurVer.Close();
				rkAlt.Close();
			}
			rkl.Close();
		}

		internal static void UnregisterServer(string progid, string clsid, string progidAlt)
		{
			clsid = "{" + clsid + "}";
			RegistryKey rkl = Registry.ClassesRoot;

			// Step 1: Delete the prog ID key
			RegistryKey rk1 = rkl.OpenSubKey(progid, true);
			if (rk1 != null) {
				rk1.DeleteSubKey(Clsid, false);
				rk1.Close();
				rkl.DeleteSubKey(progid, false);
			}

			// Step 2: Delete the CLSID key
			RegistryKey rkClsid = rkl.OpenSubKey(Clsid, true);
			if (rkClsid != null) {
				RegistryKey rkClsidProvider = rkClsid.OpenSubKey(clsid, true);
				if (rkClsidProvider != null) {
					rkClsidProvider.DeleteSubKey(LocalServer32, false);
					rkClsidProvider.DeleteSubKey(ProgId, false);
					rkClsidProvider.Close();
					rkClsid.DeleteSubKey(clsid, false);
				}
				rkClsid.Close();
			}

			// Step 3: In case of an alternative ProgId: Delete the alt prog ID key
			if (!string.IsNullOrEmpty(progidAlt)) {
				rk1 = rkl.OpenSubKey(progidAlt, true);
				if (rk1 != null) {
					rk1.DeleteSubKey(CurVer, false);
					rk1.DeleteSubKey(Clsid, false);
					rk1.Close();
					rkl.DeleteSubKey(progidAlt, false);
				}
			}

			rkl.Close();
		}
	}
}
