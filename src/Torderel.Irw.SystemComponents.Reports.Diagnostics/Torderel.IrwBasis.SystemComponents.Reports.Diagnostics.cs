/*
 * Persisted settings for the diagnostics view, kept as plain properties for XmlSerializer. The
 * constructor sets the job and data-mode defaults. The two grid layout objects are excluded from
 * serialization and are carried instead as XML strings by the paired ...Save properties, which
 * serialize a GridSettings when read and deserialize one when written.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torderel.Framework;
using Torderel.Framework.EventModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>

	[Serializable]
	public class Settings : ISettings
	{
		private bool m_IsDirty = false;
		/// <summary>
		/// XmlSerializer calls this constructor before setting the stored properties, so these
		/// defaults remain only for values missing from the saved XML.
		/// </summary>
		public Settings()
		{
			this.JobSubTypes = JobSubTypes.Default;
			this.JobTypes = JobTypes.Header | JobTypes.Main;
			this.DataModes = DataModes.ProductionData;
		}

		[XmlIgnore]
		public bool IsDirty
		{
			get { return true; }
			set { m_IsDirty = value; }
		}

		public void PrepareSaving()
		{
		}

		public Rectangle Bounds{get;set;}

		public string AutoUpdatePath{get;set;}

		public FormWindowState WindowState{get;set;}

		public int SplitterPos{get;set;}

		public bool PaketeAlleMandanten { get; set; }
		public bool PaketeOhneHisorie { get; set; }
		public bool DeckblattTestatAlleMandanten { get; set; }
		public bool DeckblattTestatOhneHisorie { get; set; }

		public string ExportFolder { get; set; }

		public string ExportType { get; set; }

		[XmlIgnore]
		public Object PaketeGridSettings { get; set; }

		/// <summary>
		/// Reading serializes PaketeGridSettings as a GridSettings XML string, or gives "" when it
		/// is null. Writing does the reverse: an empty or null string clears the object, and any
		/// other string is deserialized, which throws InvalidOperationException on malformed XML.
		/// </summary>
		public string PaketeGridSettingsSave
		{
			get {
				if (this.PaketeGridSettings == null)
				{ return ""; }
				GridSettings settingsObj1 = this.PaketeGridSettings as GridSettings;
				XmlSerializer serArchives;
				serArchives = new XmlSerializer(typeof(GridSettings));
				using (TextWriter R = new StringWriter())
				{
					serArchives.Serialize(R, settingsObj1);
					return R.ToString();
				}
			}
			set
			{
				string gridSettingsXmlString = value;
				if (string.IsNullOrEmpty(gridSettingsXmlString))
				{
					PaketeGridSettings = null;
					return;
				}
				XmlSerializer serArchives;
				serArchives = new XmlSerializer(typeof(GridSettings));
				using (TextReader R = new StringReader(gridSettingsXmlString))
				{
					PaketeGridSettings = serArchives.Deserialize(R);
				}
			}
		}

		[XmlIgnore]
		public Object DeckblattTestatGridSettings { get; set; }

		/// <summary>
		/// Same string round trip as PaketeGridSettingsSave, for DeckblattTestatGridSettings.
		/// </summary>
		public string DeckblattTestatGridSettingsSave
		{
			get
			{
				if (this.DeckblattTestatGridSettings == null)
				{ return ""; }
				GridSettings settingsObj1 = this.DeckblattTestatGridSettings as GridSettings;
				XmlSerializer serArchives;
				serArchives = new XmlSerializer(typeof(GridSettings));
				using (TextWriter R = new StringWriter())
				{
					serArchives.Serialize(R, settingsObj1);
					return R.ToString();
				}
			}
			set
			{
				string gridSettingsXmlString = value;
				if (string.IsNullOrEmpty(gridSettingsXmlString))
				{
					DeckblattTestatGridSettings = null;
					return;
				}
				XmlSerializer serArchives;
				serArchives = new XmlSerializer(typeof(GridSettings));
				using (TextReader R = new StringReader(gridSettingsXmlString))
				{
					DeckblattTestatGridSettings = serArchives.Deserialize(R);
				}
			}
		}

		public JobSubTypes JobSubTypes{get;set;}

		public JobTypes JobTypes{get;set;}

		public DataModes DataModes{get;set;}
	}
}
