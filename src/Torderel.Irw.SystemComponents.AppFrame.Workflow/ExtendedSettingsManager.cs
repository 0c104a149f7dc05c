using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Security;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// IRW-spezifische erweiterte Operationen auf dem SettingsManager.
	/// </summary>
	[Torderel.Framework.PlugInModel.ServiceAttribute(typeof(Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedSettingsManager))]
	public sealed class ExtendedSettingsManager : Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedSettingsManager
	{
		/// <summary>
		/// Applies IRW-specific operations to saved grid settings. Setting contexts used here:
		/// "User" and "UserOptional" are per-user XML files, "UserBeraterMandant" is per-client
		/// database rows, "Kanzlei" is the office level and "Torderel" holds the shipped standard
		/// layouts.
		/// </summary>
		private const string SettingsManagerIsNull = "settingsManager is null";

		private const string EnvironmentServiceIsNull = "environmentService is null";

		[ServiceDependency]
		public Torderel.Irw.SystemComponents.Data.Interface.ISqlDataAccessService sqlDataAccess
		{
			get;
			set;
		}

		#region IExtendedSettingsManager-Implementierung

		#region UserSpecificGrids

		/// <summary>
		/// Liest aus, ob der ViewBinding.SettingManager die UserSpecificGrids-Option eingeschaltet hat.
		/// </summary>
		/// <returns>
		/// true, wenn die UserSpecificGrid-Option eingeschaltet ist, false, wenn sie ausgeschaltet ist.
		/// </returns>
		public bool ReadUserSpecificGridSettings(ISettingsManager settingsManager, ISpecificEnvironmentService environmentService)
		{
			// Returns true in service mode before the null guard runs, so a null settings manager
			// is accepted there.
			if (Torderel.Irw.Kernel.ApplicationInstance.IsServiceMode)
			{
				//Im Non-interactive Mode gibt es keine GridSettings
				return true;
			}

			Guard.ArgumentNotNull(settingsManager, SettingsManagerIsNull);

			var settingsKey = GridContextSettings.SettingsKey;
			var gridContextSettings = settingsManager.ReadSettings<GridContextSettings>("User", settingsKey, false, NotPresentBehavior.CreateNewSettings);

			return gridContextSettings != null && gridContextSettings.UserSpecificGridSetting;
		}

		/// <summary>
		/// Schreibt die Option UserSpecificGrid in den Configurationssettings
		/// </summary>
		/// <param name="useUserSpecificGridSettings">Neuer (und wenn sollte sich geändert haben) Wert von UserSpecificGrid</param>
		public void WriteUserSpecificGridSettings(bool useUserSpecificGridSettings, ISettingsManager settingsManager, Context irwContext, ISpecificEnvironmentService environmentService)
		{
			Guard.ArgumentNotNull(settingsManager, SettingsManagerIsNull);
			Guard.ArgumentMatchesCondition(!irwContext.IsEmpty(), nameof(irwContext));

			// Runs before the new flag is written, because the old value decides whether any move
			// is needed at all.
			var oldUseUserSpecificGridSettings = ReadUserSpecificGridSettings(settingsManager, environmentService);

			//Keine Änderung, also nix zu tun
			if (useUserSpecificGridSettings == oldUseUserSpecificGridSettings)
			{
				return;
			}

			// Turning the option on moves the client layouts into the optional user file; turning
			// it off moves them back. In both cases the source entries are removed.
			var sourceContextKey
				= useUserSpecificGridSettings ? "UserBeraterMandant" : "UserOptional";

			var targetContextKey
				= useUserSpecificGridSettings ? "UserOptional" : "UserBeraterMandant";

			CopyAllGridSettings(sourceContextKey, targetContextKey, true, settingsManager, irwContext, environmentService);

			// SwitchDate records the switch; SynchronizeGridSettings compares it with SyncDate to
			// tell whether a sync is still pending.
			settingsManager.WriteSettings(
				"User",
				new Torderel.Irw.Windows.Forms.ViewBinding.GridContextSettings
				{
					UserSpecificGridSetting = useUserSpecificGridSettings,
					SwitchDate = DateTime.Now,
					IsDirty = true
				},
				Torderel.Irw.Windows.Forms.ViewBinding.GridContextSettings.SettingsKey
				);

			Torderel.Irw.Windows.Forms.ViewBinding.SettingsControl.RefreshGridContextInfo(settingsManager);

			// After switching back, a SyncDate is written so that the next SynchronizeGridSettings
			// does not copy the same layouts a second time.
			if (!useUserSpecificGridSettings)
			{
				var gridContextSyncSettings
					= new Torderel.Irw.Windows.Forms.ViewBinding.GridContextSyncSettings
					{
						SyncDate = DateTime.Now,
						IsDirty = true
					};

				settingsManager.WriteSettings("UserBeraterMandant",
					gridContextSyncSettings,
					Torderel.Irw.Windows.Forms.ViewBinding.GridContextSyncSettings.SettingsKey);
			}
		}

		/// <summary>
		/// Synchronisiert die Listeneinstellungen zwischen Office-Einstellungen und Benutzer-Einstellungen.
		/// </summary>
		/// <param name="settingsManager">The settings manager.</param>
		/// <param name="environmentService">The environment service.</param>
		public void SynchronizeGridSettings(ISettingsManager settingsManager, Context irwContext, ISpecificEnvironmentService environmentService)
		{
			Guard.ArgumentNotNull(settingsManager, SettingsManagerIsNull);
			Guard.ArgumentMatchesCondition(!irwContext.IsEmpty(), nameof(irwContext));

			if (Torderel.Irw.Kernel.ApplicationInstance.IsServiceMode)
			{
				//Im Non-interactive Mode gibt es keine GridSettings
				return;
			}

			var gridContextSettings
				= settingsManager.ReadSettings<Torderel.Irw.Windows.Forms.ViewBinding.GridContextSettings>("User", Torderel.Irw.Windows.Forms.ViewBinding.GridContextSettings.SettingsKey, false, NotPresentBehavior.CreateNewSettings);

			// Syncing applies only to the per-client mode. A missing settings object counts as
			// nothing to do.
			if (gridContextSettings == null || gridContextSettings.UserSpecificGridSetting)
			{
				return;
			}

			var gridContextSyncSettings
				= settingsManager.ReadSettings<Torderel.Irw.Windows.Forms.ViewBinding.GridContextSyncSettings>("UserBeraterMandant", Torderel.Irw.Windows.Forms.ViewBinding.GridContextSyncSettings.SettingsKey, false, NotPresentBehavior.CreateNewSettings);

			// Skips the copy when the last sync is as recent as the last switch or newer; for
			// example, SwitchDate 10:00 with SyncDate 10:05 does nothing.
			if (gridContextSyncSettings != null && gridContextSyncSettings.SyncDate >= gridContextSettings.SwitchDate)
			{
				return;
			}

			CopyAllGridSettings("UserOptional", "UserBeraterMandant", true, settingsManager, irwContext, environmentService);

			if (gridContextSyncSettings == null)
			{
				gridContextSyncSettings = new Torderel.Irw.Windows.Forms.ViewBinding.GridContextSyncSettings();
			}

			// Stamped after the copy, so a failed copy (which throws) leaves the sync pending for
			// the next call.
			gridContextSyncSettings.SyncDate = DateTime.Now;
			gridContextSyncSettings.IsDirty = true;
			settingsManager.WriteSettings("UserBeraterMandant", gridContextSyncSettings, Torderel.Irw.Windows.Forms.ViewBinding.GridContextSyncSettings.SettingsKey);
		}

		/// <summary>
		/// Diese Methode löscht die Listeneinstellungen der Benutzeroptimierung
		/// </summary>
		/// <param name="irwContext">The current IRW context.</param>
		/// <param name="environmentService">The environment service.</param>
		public void ResetUserSpecificGridSettings(ISettingsManager settingsManager, Context irwContext, ISpecificEnvironmentService environmentService)
		{
			Guard.ArgumentNotNull(settingsManager, SettingsManagerIsNull);

			// An empty context always resolves to the "User" file when the user-specific option is
			// off.
			var settingsContextKey = GetUserSettingsContextKey(settingsManager, environmentService, irwContext.IsEmpty());
			DeleteAllGridSettings(settingsContextKey, settingsManager, irwContext, environmentService);
		}

		/// <summary>
		/// Diese Methode kopiert die Listeneinstellungen eines Standard Arbeitsplatz.
		/// </summary>
		/// <param name="irwContext">The current IRW context.</param>
		/// <param name="environmentService"> The environment service</param>
		public void CopyStandardGridSettingsIntoUserSettings(ISettingsManager settingsManager, Context irwContext, ISpecificEnvironmentService environmentService)
		{
			Guard.ArgumentNotNull(settingsManager, SettingsManagerIsNull);

			var settingsContextKey = GetUserSettingsContextKey(settingsManager, environmentService, irwContext.IsEmpty());
			// The standard layouts are kept (removeSource false) because they serve as shared
			// defaults.
			CopyAllGridSettings("Torderel", settingsContextKey, false, settingsManager, irwContext, environmentService);
		}

		#endregion UserSpecificGrids

		#region GridSettings löschen

		/// <summary>
		/// The office level is cleared first, then the user level; an exception from the first step
		/// leaves the user settings untouched.
		/// </summary>
		public void DeleteKanzleiAndUserGridSettings(ISettingsManager settingsManager, Context irwContext, ISpecificEnvironmentService environmentService)
		{
			Guard.ArgumentNotNull(settingsManager, SettingsManagerIsNull);

			DeleteAllGridSettings("Kanzlei", settingsManager, irwContext, environmentService);
			ResetUserSpecificGridSettings(settingsManager, irwContext, environmentService);
		}

		#endregion

		#endregion IExtendedSettingsManager-Implementierung

		#region privates

		/// <summary>
		/// Diese Methode kopiert alle Listeneinstellungen von el SettingsContext 'sourceContextKey' nach 'targetContextKey'.
		/// </summary>
		/// <param name="sourceContextKey">The context key of the source settings.</param>
		/// <param name="targetContextKey">The context key of the target settings.</param>
		/// <param name="removeSource"><c>true</c> to remove the source settings, <c>false</c> to keep the source settings.</param>
		/// <param name="irwContext">The current IRW context.</param>
		/// <param name="environmentService">The environment service.</param>
		private void CopyAllGridSettings(string sourceContextKey, string targetContextKey, bool removeSource, ISettingsManager settingsManager, IContext irwContext, ISpecificEnvironmentService environmentService)
		{
			try
			{
				var gridSettingKeys = GetAllSavedGridSettingsKeys(sourceContextKey, irwContext, environmentService);

				if (gridSettingKeys == null)
				{
					return;
				}

				foreach (string settingsKey in gridSettingKeys)
				{
					// The target is read before being overwritten; its result is not used, but the
					// read may load or create the entry within the settings manager.
					var targetSettings =
						settingsManager.ReadSettings<Torderel.Framework.Windows.Controls.GridSettings>(targetContextKey, settingsKey, false, NotPresentBehavior.CreateNewSettings, true);

					var sourceSettings =
						settingsManager.ReadSettings<Torderel.Framework.Windows.Controls.GridSettings>(sourceContextKey, settingsKey, false, NotPresentBehavior.CreateNewSettings);

					if (sourceSettings != null)
					{ 
						sourceSettings.IsDirty = true;
						// IsDirty is set before writing so the copied settings are saved in the
						// target context.
						settingsManager.WriteSettings(targetContextKey, sourceSettings, settingsKey);

						if (removeSource)
						{
							// A source entry is removed only after its copy has been written, so a
							// failure never drops a layout that was not copied.
							settingsManager.RemoveSettings(sourceContextKey, settingsKey, typeof(Torderel.Framework.Windows.Controls.GridSettings), true);
						}
				}
				}
			}
			catch (Exception exc)
			{
				// Any failure is wrapped, so the caller receives an IrwException naming both
				// contexts.
				throw new Torderel.Irw.Kernel.IrwException(string.Format(CultureInfo.InvariantCulture, "Fehler beim Kopieren der Listeneinstellungen von '{0}' nach '{1}'", sourceContextKey, targetContextKey), exc);
			}
		}

		/// <summary>
		/// Diese Methode löscht alle Listeneinstellungen aus einem Settings Context.
		/// </summary>
		/// <param name="contextKey">The settings context key.</param>
		/// <param name="irwContext">The current IRW context.</param>
		/// <param name="environmentService">The environment service.</param>
		private void DeleteAllGridSettings(string contextKey, ISettingsManager settingsManager, IContext irwContext, ISpecificEnvironmentService environmentService)
		{
			try
			{
				var gridSettingKeys = GetAllSavedGridSettingsKeys(contextKey, irwContext, environmentService);
				if (gridSettingKeys == null)
				{
					return;
				}

				// If no settings context has this key the result is null, and the first
				// RemoveSettings throws; that error then comes back wrapped in an IrwException.
				var settingsContext = settingsManager.SettingsContexts.FirstOrDefault(ctx => ctx.Key == contextKey);

				foreach (var settingsKey in gridSettingKeys)
				{
					settingsContext.RemoveSettings(settingsKey, typeof(Torderel.Framework.Windows.Controls.GridSettings));
				}
			}
			catch (Exception exc)
			{
				throw new Torderel.Irw.Kernel.IrwException(string.Format(CultureInfo.InvariantCulture, "Fehler beim Löschen der Listeneinstellungen aus '{0}'", contextKey), exc);
			}
		}

		/// <summary>
		/// Liest die alle gespeicherten SettingsKeys für GridSettings aus der gegebenen Datei.
		/// </summary>
		/// <param name="fileName">The filename.</param>
		/// <returns>The saved settings keys.</returns>
		private IEnumerable<string> GetAllSavedSettingsKeysFromXmlFile(string fileName)
		{
			// A missing file gives null rather than an empty list, and callers treat null as
			// having no keys.
			if (!File.Exists(fileName))
			{
				return null;
			}

			var settingsQuery = new XmlDocument();

			// zu untersuchende XML-Datei öffnen
			settingsQuery.Load(fileName);

			// XPath-Suchstring aufbauen
			var xPath = "//sectionData/sectionItem";

			// Einstellungsknoten selektieren
			var configNodeList = settingsQuery.SelectNodes(xPath);

			if (configNodeList == null)
			{
				return null;
			}

			// alle SectionItems durchlaufen
			var result = configNodeList
				.Cast<XmlNode>()
				.Where(sectionItem => sectionItem.Attributes != null)
				.Select(sectionItem => sectionItem.Attributes["key"])
				.Where(key => key != null)
				.Select(key => key.Value);

			// The query is lazy and is evaluated only when enumerated, which happens after the
			// document has been loaded.
			return result;
		}

		/// <summary>
		/// Liest alle gespeicherten SettingsKeys für GridSettings aus dem gegebenen Settings Context.
		/// </summary>
		/// <param name="settingsContextKey">The settings context key.</param>
		/// <returns>The saved settings keys.</returns>
		/// 
		[SuppressMessage("Microsoft.SQL", "CA2100:Review SQL queries for security vulnerabilities", Justification = "We Checked it")]
		private IEnumerable<string> GetAllSavedGridSettingsKeys(string settingsContextKey, IContext irwContext, Torderel.Irw.SystemComponents.AppFrame.Interface.ISpecificEnvironmentService environmentService)
		{
			// Any context key not handled below ends in an IrwException.
			switch (settingsContextKey)
			{
				case "User":
				case "UserOptional":
				{
					// Pfad zu den RWGridSettings-Einstellungen ermitteln
					var searchFile = string.Format(CultureInfo.CurrentCulture, "{0}\\TORDEREL\\DATEN\\RwApplic\\{1}GridSettings{2}.xml", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), (Torderel.Irw.Kernel.ApplicationInstance.Profile == string.Empty) ? "IRW" : Torderel.Irw.Kernel.ApplicationInstance.Profile, (settingsContextKey == "UserOptional") ? "Optional" : string.Empty);

					return GetAllSavedSettingsKeysFromXmlFile(searchFile);
				}

				case "UserBeraterMandant":
				{
					Guard.ArgumentNotNull(irwContext, "irwContext is null");

					// Matches rows for the current Windows user and rows stored with an empty user
					// name for the same client id.
					string commandString = "select * from TORDEREL.u_dfl_IrwConfigurations where (SectionName='Torderel.Framework.Windows.Controls.GridSettings' and MdtId=@MdtId and (UserName=@UserName or UserName=''))";

					var comm = sqlDataAccess.CreateCommand(commandString, System.Data.CommandType.Text);


					var userNameParameter = new SqlParameter("@UserName", Environment.UserName);
					var mdtIdParameter = new SqlParameter("@MdtId", irwContext.MdtId);

					comm.Parameters.Add(userNameParameter);
					comm.Parameters.Add(mdtIdParameter);

					var result = new List<string>();

					using (var reader = sqlDataAccess.ExecuteReader(irwContext.DatabaseInfo, comm))
					{
					while (reader.Read())
					{
							result.Add(reader["ConfigurationKey"].ToString());
						}
						reader.Close();
					}


					return result;

				}

				case "Kanzlei":
				{
					Guard.ArgumentNotNull(environmentService, EnvironmentServiceIsNull);

					string settingsPath = environmentService.GetSettingsPath();
					Guard.MemberNotNullOrEmptyString(settingsPath, "settingsPath");

					var result = new List<string>();

					// Wenn KanzleiSettings in DB aktiv
					// -> SELECT aus RWMisc.mdf, TORDEREL.u_dfl_Configurations
					// sonst aus settingsPath\<Profil>KanzleiGridSettings.xml einlesen
					if (KanzleiSettingsInDB())
					{
						var datenbank = new Torderel.Irw.Kernel.DatabaseInfo(settingsPath, "(Irw){87007A7A-8811-4269-8048-2C28CF7B6C3E}")
						{
							DatabaseName = "RWMisc.mdf",
						};

						string commandString =
							"select * from TORDEREL.u_dfl_Configurations where (SectionName='Torderel.Framework.Windows.Controls.GridSettings' and ApplicationKey='Kanzlei')";

						var comm = sqlDataAccess.CreateCommand(commandString, System.Data.CommandType.Text);
						using (var reader = sqlDataAccess.ExecuteReader(datenbank, comm))
						{
							while (reader.Read())
							{
								result.Add(reader["ConfigurationKey"].ToString());
							}
							reader.Close();
						}

						return result;
					}
					else
					{
						var searchFile =
							string.Format("{0}\\{1}KanzleiGridSettings.xml",
								settingsPath,
								(Torderel.Irw.Kernel.ApplicationInstance.Profile == string.Empty) ? "IRW" : Torderel.Irw.Kernel.ApplicationInstance.Profile);

						var saved = GetAllSavedSettingsKeysFromXmlFile(searchFile);
						if (saved != null)
						{
							result.AddRange(saved);
						}
					}

					// Returns an empty list, never null, when the office file does not exist.
					return result;
				}
				case "Torderel":
				{
					Guard.ArgumentNotNull(environmentService, EnvironmentServiceIsNull);
					string settingsPath = environmentService.GetSettingsPath();
					Guard.MemberNotNullOrEmptyString(settingsPath, "settingsPath");
					
					var datenbank = new Torderel.Irw.Kernel.DatabaseInfo(settingsPath, "(Irw){87007A7A-8811-4269-8048-2C28CF7B6C3E}")
					{
						DatabaseName = "RWMisc.mdf",
					};

					var commandString = "select * from TORDEREL.u_dfl_Configurations where (SectionName='Torderel.Framework.Windows.Controls.GridSettings' and ApplicationKey=@ApplicationKey)";

					// For example, an empty profile queries the application key
					// "IRWStandardGridSettings".
					var applicationKey = string.Format(CultureInfo.InvariantCulture, "{0}StandardGridSettings",
						(Torderel.Irw.Kernel.ApplicationInstance.Profile == string.Empty)
						? "IRW" : Torderel.Irw.Kernel.ApplicationInstance.Profile);

					var comm = sqlDataAccess.CreateCommand(commandString, System.Data.CommandType.Text);

					comm.Parameters.Add(new SqlParameter("@ApplicationKey", applicationKey));

					var result = new List<string>();

					using (var reader = sqlDataAccess.ExecuteReader(datenbank, comm))
					{
					while (reader.Read())
					{
							result.Add(reader["ConfigurationKey"].ToString());
					}
						reader.Close();
					}

					return result;
				}
			}

			throw new Torderel.Irw.Kernel.IrwException(
				string.Format(CultureInfo.InvariantCulture, "Ungültiger SettingsContext {0}", settingsContextKey));
		}

		/// <summary>
		/// With the user-specific option on, the result is always "UserOptional", whatever the
		/// context.
		/// </summary>
		private string GetUserSettingsContextKey(ISettingsManager settingsManager, ISpecificEnvironmentService environmentService, bool contextIsEmpty)
		{
			if (!ReadUserSpecificGridSettings(settingsManager, environmentService))
			{
				return contextIsEmpty ? "User" : "UserBeraterMandant";
			}

			return "UserOptional";
		}

		/// <summary>
		/// Gibt an, ob die Kanzlei GridSettings in der Datenbank liegen.
		/// </summary>
		private static bool KanzleiSettingsInDB()
		{
			//Keine Kanzleiebene (bzw. noch nie verwendet) mehr bei Domäne
			return false;
		}

		#endregion privates
	}
}
