using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	/// <summary>
	/// Einstellungen für das InterfacesForm
	/// </summary>
	public sealed class InterfacesFormSettings
	{
		#region Public functions

		/// <summary>
		/// Konstruktor
		/// </summary>
		public InterfacesFormSettings()
		{
			// Defaults are used when no settings file exists or the file cannot be read.
			GridInterfaces = null;
			Revision = 0;
			Location = new Point(0, 0);
			Size = new Size(500, 400);
			WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// Lädt die Einstellungen
		/// </summary>
		public void Load()
		{
			FileStream fs = null;
			try
			{
				var sr = new XmlSerializer(typeof (InterfacesFormSettings));

				var fi = new FileInfo(GetSettingsFile());
				if (fi.Exists)
				{
					fs = fi.OpenRead();
					try
					{
						// Any failure while deserializing deletes the file, so a corrupt file
						// costs the saved layout once instead of failing on every load.
						var setting = (InterfacesFormSettings) sr.Deserialize(fs);
						Size = setting.Size;
						Location = setting.Location;
						Revision = setting.Revision;
						GridInterfaces = setting.GridInterfaces;
						WindowState = setting.WindowState;
					}
					catch
					{
						//Lösche die komplette Datei und arbeite mit den default Einträgen weiter
						fs.Close();
						fs = null;
						fi.Delete();
					}
				}
			}
			catch (Exception ex)
			{
				// File errors outside deserialization are only shown to the user and never thrown;
				// the defaults stay in effect.
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}

		/// <summary>
		/// Speichert die Einstellungen
		/// </summary>
		public void Save()
		{
			StreamWriter sw = null;
			try
			{
				var fi = new XmlSerializer(typeof (InterfacesFormSettings));
				sw = new StreamWriter(GetSettingsFile(), false);
				// Revision is raised before serializing, so the file holds the incremented value,
				// and a failed write still leaves it raised in memory.
				Revision++;
				fi.Serialize(sw, this);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (sw != null)
					sw.Close();
			}
		}

		/// <summary>
		/// Gibt den kompletten Dateinamen der Einstellungsdatei zurück.
		/// </summary>
		/// <returns></returns>
		public static string GetSettingsFile()
		{
			// One file per user name in the temp folder, for example
			// <temp>HRTD_<user>_InterfacesFormSettings.xml.
			return Path.GetTempPath() + "HRTD_" + Environment.UserName + "_InterfacesFormSettings.xml";
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Größe des Formulars bei der Initialisierung
		/// </summary>
		public Size Size { get; set; }

		/// <summary>
		/// Position des Formulars bei der Initialisierung
		/// </summary>
		public Point Location { get; set; }

		/// <summary>
		/// Einstellungsrevisionsnummer
		/// </summary>
		public int Revision { get; set; }

		/// <summary>
		/// Grideinstellungen
		/// </summary>
		public GridSettings GridInterfaces { get; set; }

		/// <summary>
		/// Letzter Zustand seit
		/// </summary>
		public FormWindowState WindowState { get; set; }

		#endregion
	}
}
