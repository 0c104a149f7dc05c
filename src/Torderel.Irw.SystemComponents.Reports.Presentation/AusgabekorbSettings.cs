/*
 * Serializable settings record for the Ausgabekorb dialog. It stores whether the chosen document
 * container is to be opened and which container id was picked. AusgabekorbView reads it in its
 * Load handler and writes it back after OK.
 */
using Torderel.Framework.SettingsModel;
using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    [Serializable]
    [XmlSerializerAssembly]
    public class AusgabekorbSettings : ISettings
    {
        private bool open;
        public bool Open
        {
            get { return open; }
            set { open = value; }
        }

        private string container;
        public string Container
        {
            get { return container; }
            set { container = value; }
        }

        #region ISettings Member

        /// <summary>
        /// Nothing in this class sets the flag; AusgabekorbView sets it to true right before each
        /// write. PrepareSaving has nothing to prepare.
        /// </summary>
        private bool isDirty;
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        public void PrepareSaving()
        {
            ;
        }

        #endregion ISettings Member
    }
}
