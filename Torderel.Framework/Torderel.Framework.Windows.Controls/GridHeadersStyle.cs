namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The look of the grid's column headers.
    /// </summary>
    public enum GridHeadersStyle
    {
        /// <summary>Default.</summary>
        Default,
        /// <summary>Standard.</summary>
        Standard,
        /// <summary>Base.</summary>
        Base,
        /// <summary>Caption.</summary>
        Caption,
        /// <summary>Classic.</summary>
        Classic,
        /// <summary>ColumnsAndGroups.</summary>
        ColumnsAndGroups,
        /// <summary>EnhancedView.</summary>
        EnhancedView,
        /// <summary>Excel.</summary>
        Excel,
        /// <summary>Fixed.</summary>
        Fixed,
        /// <summary>Flat.</summary>
        Flat,
        /// <summary>OneLine.</summary>
        OneLine,
        /// <summary>PlainHtml.</summary>
        PlainHtml,
        /// <summary>Simple.</summary>
        Simple,
        /// <summary>Skinned.</summary>
        Skinned,
        /// <summary>Strip.</summary>
        Strip,
        /// <summary>VisualStyle.</summary>
        VisualStyle,
        /// <summary>Windows.</summary>
        Windows,
        /// <summary>XPThemes.</summary>
        XPThemes,
        /// <summary>AllLinkedGridSettings.</summary>
        AllLinkedGridSettings,
        /// <summary>AutoSizeDisabled.</summary>
        AutoSizeDisabled
    }
}
