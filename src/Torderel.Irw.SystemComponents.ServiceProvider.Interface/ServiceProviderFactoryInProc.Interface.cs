/*
 * Uses the same lazy, cached loading as ServiceProviderFactory, but for the in-process client. Its
 * ProgId and factory type name point at the ClientInProc assembly, and it keeps its own cached
 * factory, so both clients can be loaded side by side.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
	public static class ServiceProviderFactoryInProc
	{
		static string clientName = "Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc.ServiceProviderClient";
		static string clientFactory = "Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc.ClientFactory";
		static IServiceProviderFactory serviceProviderFactory;
		static string clientLocation;

		public static object GetObject(Type type)
		{
			if (serviceProviderFactory == null)
			{
				// Lade Client anhand der ProgId "Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc.ServiceProviderClient"
				string location = ServiceProviderFactory.GetClientLocationFromProgId(clientName);

				// Lade Factory aus Assemby "Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc"
				Assembly assembly = Assembly.LoadFile(location);
				serviceProviderFactory = assembly.CreateInstance(clientFactory) as IServiceProviderFactory;
				// Setze clientLocation
				serviceProviderFactory.ClientLocation = location;
			}
			return serviceProviderFactory.GetObject(type);
		}

		public static string ClientLocation
		{
			get { return clientLocation; }
			set { clientLocation = value; }
		}
	}
}
