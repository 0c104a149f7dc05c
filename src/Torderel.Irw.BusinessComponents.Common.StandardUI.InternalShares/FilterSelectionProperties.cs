/*
 * Settings object that holds a list of AuswertungFilter entries, marked for binary and XML
 * serialization and exposed to the settings model through ISettings.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.Common.StandardUI.InternalShares
{
    [Serializable()]
    [XmlSerializerAssembly]
    public class FilterSelectionProperties : ISettings
    {
        private List<Torderel.Irw.SystemComponents.StandardUI.InternalShares.AuswertungFilter> filterList;

        #region ISettings Members

        public bool IsDirty
        {
            // Always reports unsaved changes, and the setter ignores its value, so this object
            // counts as dirty every time it is checked.
            get { return true; }
            set { }
        }

        public void PrepareSaving()
        {
        }
        #endregion

        public List<Torderel.Irw.SystemComponents.StandardUI.InternalShares.AuswertungFilter> AuswertungFilterList
        {
            // Returns null until a list is assigned, because the field has no initializer.
            get { return this.filterList; }
            set { this.filterList = value; }
        }
    }
}
