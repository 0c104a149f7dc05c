/*
 * A serializable settings object for sending a PDF by email, holding recipient, sender, subject
 * and cover text plus an IsDirty flag. Each property reads and writes its field directly, without
 * validation; setting a value does not set IsDirty, so callers manage that flag. PrepareSaving
 * does nothing before a save.
 */
namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	using System;
	using System.Xml.Serialization;

	using Torderel.Framework.SettingsModel;

	[Serializable]
	[XmlSerializerAssemblyAttribute]
	public class PdfOnlineSettings : ISettings
	{
		private string eMailEmfaenger;
		private string eMailAbsender;
		private string betreff;
		private string anschreiben;
		private bool isDirty;

		#region Properties

		public string EMailEmfaenger
		{
			get
			{
				return eMailEmfaenger;
			}
			set
			{
				eMailEmfaenger = value;
			}
		}

		public string EMailAbsender
		{
			get
			{
				return eMailAbsender;
			}
			set
			{
				eMailAbsender = value;
			}
		}

		public string Betreff
		{
			get
			{
				return betreff;
			}
			set
			{
				betreff = value;
			}
		}

		public string Anschreiben
		{
			get
			{
				return anschreiben;
			}
			set
			{
				anschreiben = value;
			}
		}

		public bool IsDirty
		{
			get
			{
				return isDirty;
			}
			set
			{
				isDirty = value;
			}
		}

		#endregion

		void ISettings.PrepareSaving()
		{
		}
	}
}
