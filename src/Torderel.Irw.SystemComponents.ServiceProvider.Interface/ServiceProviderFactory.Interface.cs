/*
 * Finds a COM-registered client assembly through the registry, loads it from disk and passes
 * object creation to the IServiceProviderFactory inside it. On the first GetObject call,
 * GetClientLocationFromProgId turns the client's ProgId into a file path, that file is loaded, and
 * the factory type is created by name and told its location. The factory is then kept in a static
 * field, and later calls go straight to it.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
	public static class ServiceProviderFactory
	{
		static string clientName = "Torderel.Irw.SystemComponents.ServiceProvider.Client.ServiceProviderClient";
		static string clientFactory = "Torderel.Irw.SystemComponents.ServiceProvider.Client.ClientFactory";
		static IServiceProviderFactory serviceProviderFactory;
		static string clientLocation;

		public static object GetObject(Type type)
		{
			if (serviceProviderFactory == null)
			{
				// Lade Client anhand der ProgId "Torderel.Irw.SystemComponents.ServiceProvider.Client.ServiceProviderClient"
				string location = GetClientLocationFromProgId(clientName);

				// Lade Factory aus Assemby "Torderel.Irw.SystemComponents.ServiceProvider.Client"
				Assembly assembly = Assembly.LoadFile(location);
				// The loaded assembly must contain this type, and the type must implement
				// IServiceProviderFactory; otherwise as yields null.
				serviceProviderFactory = assembly.CreateInstance(clientFactory) as IServiceProviderFactory;
				// Setze clientLocation
				serviceProviderFactory.ClientLocation = location;
			}
			return serviceProviderFactory.GetObject(type);
		}

        internal static string GetClientLocationFromProgId(string progId)
        {
            // Lade ClassId aus Registry HKEY_LOCAL_MACHINE\Software\Classes\Torderel.Irw.SystemComponents.ServiceProvider.Client.ServiceProviderClient\CLSID
            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Classes\\" + progId + "\\CLSID");
            // Reads the default value of the ProgId's CLSID subkey, which is the class id used in
            // the next lookup.
            string classId = key.GetValue("").ToString();
            key.Close();

            // Lade Location aus Registry HKEY_LOCAL_MACHINE\Software\Classes\CLSID\{ClassId}\InprocServer32\CodeBase
            key = Registry.LocalMachine.OpenSubKey("Software\\Classes\\CLSID\\" + classId + "\\InprocServer32");

            // Falls nicht gefunden: Lade Location aus Registry HKEY_LOCAL_MACHINE\Software\Wow6432Node\Classes\CLSID\{ClassId}\InprocServer32\CodeBase
            if (key == null)
            {
                // Falls back to the 32-bit registry view, where components registered for 32-bit
                // use appear on 64-bit Windows.
                key = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Classes\\CLSID\\" + classId + "\\InprocServer32");
            }
            string location = key.GetValue("CodeBase").ToString();
            key.Close();

            // Trimme Leerzeichen und wandle "file:///" in "" um
            location = location.Trim();
            if (location.StartsWith("file:///"))
                location = location.Remove(0, "file:///".Length);

            return location;
        }

		public static string ClientLocation
		{
			get { return clientLocation; }
			set { clientLocation = value; }
		}
	}
}
