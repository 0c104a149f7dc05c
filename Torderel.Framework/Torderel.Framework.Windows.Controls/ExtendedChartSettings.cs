using System;
using Torderel.Framework.SettingsModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The stored settings of an <see cref="ExtendedChart"/>: its chart type and value format.
    /// </summary>
    [Serializable]
    public class ExtendedChartSettings : ISettings
    {
        /// <summary>Gets or sets the chart type.</summary>
        public string ChartType { get; set; }

        /// <summary>Gets or sets the value format.</summary>
        public string ValueFormat { get; set; }

        /// <summary>Gets or sets whether the settings were changed since they were stored.</summary>
        public bool IsDirty { get; set; }

        /// <summary>Nothing to prepare: the settings hold only plain values.</summary>
        public void PrepareSaving()
        {
        }
    }
}
