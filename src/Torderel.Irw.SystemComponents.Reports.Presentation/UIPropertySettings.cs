/*
 * Keeps a display state for each named collapsible panel and carries that map through XML. The
 * constructor seeds four panels as Normal, and SetPanelState adds any missing entry before setting
 * its state, raising the dirty flag only on a real change. WriteXml writes a PanelsInfos element
 * with one PanelInfo child per entry, carrying Name and State attributes. ReadXml rebuilds the map
 * from that same shape, and ToString renders it as indented text.
 */
namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.SettingsModel;
    using System.Xml.Serialization;
    using System.Xml;
    using System.IO;

    [XmlSerializerAssembly]
    [Serializable]
    public class UIPropertySettings : ISettings, IXmlSerializable
    {
        private bool m_IsDirty;
        /// <summary>
        /// Keyed by panel name with the default string comparer, so names are case-sensitive and
        /// WriteXml emits entries in the dictionary's enumeration order.
        /// </summary>
        private Dictionary<string, PanelInfo> m_PanelsInfos = new Dictionary<string, PanelInfo>();

        /// <summary>
        /// Each new entry starts Collapsed and is set to Normal here, so every call reports a
        /// change and a freshly built instance already has IsDirty true.
        /// </summary>
        public UIPropertySettings()
        {
            SetPanelState("Auswertungen auswählen", ExtendedCollapsiblePanelState.Normal);
            SetPanelState("Datum", ExtendedCollapsiblePanelState.Normal);
            SetPanelState("Zeitraum", ExtendedCollapsiblePanelState.Normal);
            SetPanelState("Umfang und Varianten", ExtendedCollapsiblePanelState.Normal);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing; PanelState turns that into a null
        /// state and SetPanelState takes it as the cue to create an entry.
        /// </summary>
        private PanelInfo Info(string name)
        {
            PanelInfo info;
            if (!m_PanelsInfos.TryGetValue(name, out info))
            {
                return null;
            }
            return info;
        }

        public ExtendedCollapsiblePanelState? PanelState(string name)
        {
            PanelInfo info = Info(name);
            return info == null ? (ExtendedCollapsiblePanelState?)null : info.State;
        }

        /// <summary>
        /// Returns true only when the stored state changed; setting an unknown name to Collapsed
        /// creates the entry and returns false, because that is already its starting state.
        /// </summary>
        public bool SetPanelState(string name, ExtendedCollapsiblePanelState state)
        {
            PanelInfo info = this.Info(name);
            if (info == null)
            {
                info = new PanelInfo();
                this.m_PanelsInfos.Add(name, info);
            }
            bool changed = info.State != state;
            // Compound OR keeps the flag set once any call changed a state; a later call that
            // changes nothing does not clear it.
            this.m_IsDirty |= changed;
            info.State = state;
            return changed;
        }

        [XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return this.m_IsDirty;
            }
            set
            {
            }
        }

        public string Test
        {
            get { return "test"; }
            set { }
        }

        [Serializable]
        public class PanelInfo
        {
            private ExtendedCollapsiblePanelState m_State = ExtendedCollapsiblePanelState.Collapsed;

            public PanelInfo()
            {
            }

            /// <summary>
            /// Expects the reader on a PanelInfo element; a missing State attribute keeps
            /// Collapsed, and an unknown name makes Enum.Parse throw, which ReadXml's catch
            /// absorbs.
            /// </summary>
            public PanelInfo(XmlReader reader)
            {
                if (reader.MoveToAttribute("State"))
                {
                    State = (ExtendedCollapsiblePanelState)Enum.Parse(typeof(ExtendedCollapsiblePanelState), reader.ReadContentAsString());
                }
            }

            public void Write(XmlWriter writer)
            {
                writer.WriteAttributeString("State", State.ToString());
            }

            public ExtendedCollapsiblePanelState State
            {
                get
                {
                    return this.m_State;
                }
                set
                {
                    this.m_State = value;
                }
            }
        }

        /// <summary>
        /// Disposing the writer at the end of the using block flushes the XML into the builder;
        /// with no declaration the text starts at the PanelsInfos element.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(strBuilder, settings))
            {
                this.WriteXml(writer);
            }
            return strBuilder.ToString();
        }

        public void PrepareSaving()
        {
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The map is cleared only once a PanelsInfos node is found, so input without one keeps the
        /// constructor defaults. The inner loop reads to the end of input, so only the first
        /// PanelsInfos counts. A duplicate or missing Name or an unknown State stops reading;
        /// entries added before stay, later ones are lost.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            try
            {
                while (reader.Read())
                {
                    if (reader.Name == "PanelsInfos")
                    {
                        m_PanelsInfos.Clear();
                        while (reader.Read())
                        {
                            if (reader.Name == "PanelInfo")
                            {
                                string name = reader.GetAttribute("Name");
                                m_PanelsInfos.Add(name, new PanelInfo(reader));
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
                // Ausnahmsweise verschlucken wir die Exception (TRIA_IRWDBE-25729)
            }
        }

        /// <summary>
        /// Produces exactly the shape ReadXml scans for, with an empty namespace on both element
        /// names.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("PanelsInfos", ""); 
                foreach (KeyValuePair<string, PanelInfo> panelInfo in m_PanelsInfos)
                {
                    writer.WriteStartElement("PanelInfo", "");
                    writer.WriteAttributeString("Name", panelInfo.Key);
                    panelInfo.Value.Write(writer);
                    writer.WriteEndElement(); 
                }

                writer.WriteEndElement(); 
            }
            catch (Exception)
            {
                // Ausnahmsweise verschlucken wir die Exception (TRIA_IRWDBE-25729)
            }
        }
    }
}
