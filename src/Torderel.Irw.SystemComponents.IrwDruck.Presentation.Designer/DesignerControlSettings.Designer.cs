using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer
{
	[Serializable]
	[XmlSerializerAssembly]
	public class DesignerControlSettings : ISettings, IXmlSerializable
	{
		private Dictionary<string, CollapsibleControlInfo> m_ControlsPropertieSettingsList;
		private int m_SpliterDistance;
		private bool m_IsDirty;

		public DesignerControlSettings()
		{
		}

		public DesignerControlSettings( Dictionary<string, CollapsibleControlInfo> controlsPropertieSettingsList )
		{
			m_ControlsPropertieSettingsList = controlsPropertieSettingsList;
		}

		public int SpliterDistance
		{
			get { return m_SpliterDistance; }
			set { m_SpliterDistance = value; }
		}

		public CollapsibleControlInfo GetInfo( string name )
		{
			if( m_ControlsPropertieSettingsList == null )
			{
				m_ControlsPropertieSettingsList = new Dictionary<string, CollapsibleControlInfo>();
				return null;
			}

			CollapsibleControlInfo info;
			if( !m_ControlsPropertieSettingsList.TryGetValue( name, out info ) )
				return null;

			return info;
		}

		public bool SetInfoCollapsibleControlProperties( ExtendedCollapsiblePanel extendedCollapsiblePanel )
		{
			CollapsibleControlInfo info = GetInfo( extendedCollapsiblePanel.Name );
			if( info == null )
			{
				info = new CollapsibleControlInfo();
				m_ControlsPropertieSettingsList.Add( extendedCollapsiblePanel.Name, info );
			}

			info.Height = extendedCollapsiblePanel.ExpandedHeight;
			info.PanelState = extendedCollapsiblePanel.PanelState;
			m_IsDirty = true;
			return m_IsDirty;
		}

		/// <summary>
		/// Gets or sets whether data was modified.
		/// </summary>
		[XmlIgnore]
		public bool IsDirty
		{
			get { return m_IsDirty; }
			set{}
		}
		/// <summary>
		/// Serialize this instance
		/// </summary>
		/// <returns>Serialized instance as string</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CloseOutput = true;
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			settings.ConformanceLevel = ConformanceLevel.Fragment;

			using( XmlWriter xmlWriter = XmlWriter.Create( sb, settings ) )
			{
				WriteXml( xmlWriter );
			}
			return sb.ToString();
		}

		/// <summary>
		/// Prepares saving of the instance.
		/// </summary>
		public void PrepareSaving()
		{

		}

		/// <summary>
		/// This method is reserved and should not be used.
		/// </summary>
		/// <returns>null</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Deserialize current instance
		/// </summary>
		/// <param name="reader">reader of serialized instance</param>
		public void ReadXml( XmlReader reader )
		{
			try
			{
				while( reader.Read() )
				{

					if( reader.Name == "ControlsPropertieSettingsList" )
					{
						if( m_ControlsPropertieSettingsList != null )
							m_ControlsPropertieSettingsList.Clear();
						else
							m_ControlsPropertieSettingsList = new Dictionary<string, CollapsibleControlInfo>();

                        while (reader.Read())
                        {
                            if (reader.Name == "CollapsibleControlInfo")
                            {
                                string infoName = reader.GetAttribute("Name");
                                if (infoName != null)
                                    m_ControlsPropertieSettingsList.Add(
                                        infoName,
                                        new CollapsibleControlInfo(reader));
                            }

                            if (reader.Name == "Spliter")
                            {
                                if (reader.MoveToAttribute("SpliterDistance"))
                                    SpliterDistance = Convert.ToInt32(reader.ReadContentAsString());
                            }
                        }
					}

				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Serialize current instance
		/// </summary>
		/// <param name="writer">State writer for xml</param>
		public void WriteXml( XmlWriter writer )
		{
			try
			{
				writer.WriteStartElement( "ControlsPropertieSettingsList", "" );

				if( m_ControlsPropertieSettingsList != null )
				foreach( KeyValuePair<string, CollapsibleControlInfo> info in m_ControlsPropertieSettingsList )
				{
					writer.WriteStartElement( "CollapsibleControlInfo", "" );

					writer.WriteAttributeString( "Name", info.Key );
					info.Value.Write( writer );

					writer.WriteEndElement();
				}
				writer.WriteEndElement();


				writer.WriteStartElement("Spliter", "");
				writer.WriteAttributeString("SpliterDistance", SpliterDistance.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();

			}
			catch( Exception )
			{
				throw;
			}
		}

		[Serializable]
		public class CollapsibleControlInfo
		{
			private ExtendedCollapsiblePanelState m_PanelState;
			private int m_Height;

			public CollapsibleControlInfo()
			{
			}

			public CollapsibleControlInfo( XmlReader reader )
			{
				if( reader.MoveToAttribute( "PanelState" ) )
					PanelState = (ExtendedCollapsiblePanelState)Enum.Parse( typeof( ExtendedCollapsiblePanelState ), reader.ReadContentAsString() );

				if( reader.MoveToAttribute( "Height" ) )
					Height = Convert.ToInt32( reader.ReadContentAsString() );
			}

			public void Write( XmlWriter writer )
			{
				writer.WriteAttributeString( "PanelState", PanelState.ToString() );
				writer.WriteAttributeString( "Height", Height.ToString( CultureInfo.InvariantCulture ) );
			}

			public ExtendedCollapsiblePanelState PanelState
			{
				get { return m_PanelState; }
				set { m_PanelState = value; }
			}

			public int Height
			{
				get { return m_Height; }
				set { m_Height = value; }
			}
		}
	}
}
