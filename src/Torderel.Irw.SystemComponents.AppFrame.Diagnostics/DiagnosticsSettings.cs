/*
 * Persists the cockpit settings as XML in a per-user file under the temp folder. Load reads the
 * file only if it exists and copies its values only when its Version matches CurrentVersion. A
 * file that cannot be deserialized is deleted, and other errors are shown in a message box. Save
 * overwrites the file after incrementing Revision.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// Klasse, um die IRW-Diagnostics-Einstellungen zu speichern / von der Platte zu laden.
	/// </summary>
	[Serializable()]
	public sealed class DiagnosticsSettings
	{
		/// <summary>
		/// Version der IRW-Diagnostics-Einstellungen
		/// </summary>
		private const int CurrentVersion = 1;

		#region Properties

		/// <summary>
		/// Revision
		/// </summary>
		public int Revision { get; set; }

		/// <summary>
		/// Version
		/// </summary>
		public int Version { get; set; }

		/// <summary>
		/// RuntimeObjectExplorer
		/// </summary>
		public bool UseRuntimeObjectExplorer { get; set; }

		#endregion // Properties

		#region Constructors 

		/// <summary>
		/// Constructor 
		/// </summary>
		public DiagnosticsSettings()
			: base()
		{
			this.Revision = 0;
			this.Version = CurrentVersion;
			// These defaults remain after Load when the file is missing, unreadable or of another
			// version.
			this.UseRuntimeObjectExplorer = true;
		}

		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Laden der Einstellungen von Platte 
		/// </summary>
		public void Load()
		{
			FileStream iStream = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DiagnosticsSettings));
				FileInfo settingsFile = new FileInfo(GetSettingsFile());
				if (settingsFile.Exists)
				{
					iStream = settingsFile.OpenRead();
					try
					{
						DiagnosticsSettings torderelSettings = (DiagnosticsSettings)serializer.Deserialize(iStream);
						// A file from another version is ignored silently and stays on disk.
						if (torderelSettings.Version == CurrentVersion)
						{
							this.Version = torderelSettings.Version;
							this.Revision = torderelSettings.Revision;
							this.UseRuntimeObjectExplorer = torderelSettings.UseRuntimeObjectExplorer;
						}
					}
					catch
					{
						// The read stream is closed before the delete, because the open handle
						// would block it; it is nulled so the finally block does not close it
						// twice.
						iStream.Close();
						iStream = null;
						settingsFile.Delete();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (iStream != null)
				{
					iStream.Close();
				}
			}
		}

		/// <summary>
		/// Speichern der Einstellungen auf Platte 
		/// </summary>
		public void Save()
		{
			StreamWriter streamWriter = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DiagnosticsSettings));

				// Passing false replaces any existing file instead of appending to it.
				streamWriter = new StreamWriter(GetSettingsFile(), false);
				this.Revision++;
				serializer.Serialize(streamWriter, this);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (streamWriter != null)
				{
					streamWriter.Close();
				}
			}
		}

		public static string GetSettingsFile()
		{
			// GetTempPath ends with a separator, so user "user1" gives
			// "<temp>\DiagnosticsCockpitSettings_user1.xml".
			return Path.GetTempPath() + @"DiagnosticsCockpitSettings_" + Environment.UserName + ".xml";
		}

		#endregion // Methods
	}
}
