namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;
    using System.Collections.Generic;
    using Torderel.Framework.SettingsModel;

    /// <summary>
    /// The settings of the filter select button: the stored filters of each evaluation. The list
    /// is null until assigned, so readers of AuswertungFilterList must allow for null.
    /// </summary>
    [Serializable]
    public class FilterSelectionProperties : ISettings
    {
        #region ISettings Members

        /// <summary>
        /// Always reports true and ignores assignments, so every save pass writes these settings.
        /// </summary>
        public bool IsDirty
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Nothing to prepare, the list is stored as it stands.
        /// </summary>
        public void PrepareSaving()
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the stored filters, one entry per evaluation.
        /// </summary>
        public List<AuswertungFilter> AuswertungFilterList { get; set; }
    }
}
