using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// Which grid lines a grid draws.
    /// </summary>
    public enum GridLines
    {
        /// <summary>The grid's own setting.</summary>
        Default,
        /// <summary>No lines.</summary>
        None,
        /// <summary>Lines between rows.</summary>
        Horizontal,
        /// <summary>Lines between columns.</summary>
        Vertical,
        /// <summary>Lines between rows and columns.</summary>
        Both
    }

    /// <summary>
    /// The layout the user chose for all grids (colours and lines), stored in the "User" context.
    /// Colours are stored as ARGB numbers.
    /// </summary>
    [Serializable]
    public class UniversalLayoutGridSettings : ISettings
    {
        /// <summary>Gets or sets a value indicating whether the layout applies.</summary>
        public bool IsActive { get; set; }

        /// <summary>Gets or sets the background of every other row.</summary>
        [XmlIgnore]
        public Color RowAlternateBackColor { get; set; }

        /// <summary>Gets or sets the background of the rows.</summary>
        [XmlIgnore]
        public Color RowBackColor { get; set; }

        /// <summary>Gets or sets the background of selected rows.</summary>
        [XmlIgnore]
        public Color SelectionBackColor { get; set; }

        /// <summary>Gets or sets the grid lines.</summary>
        public GridLines GridLines { get; set; }

        /// <summary>Gets or sets <see cref="RowAlternateBackColor"/> as ARGB (for storing).</summary>
        public int RowAlternateBackColorArgb
        {
            get { return this.RowAlternateBackColor.ToArgb(); }
            set { this.RowAlternateBackColor = Color.FromArgb(value); }
        }

        /// <summary>Gets or sets <see cref="RowBackColor"/> as ARGB (for storing).</summary>
        public int RowBackColorArgb
        {
            get { return this.RowBackColor.ToArgb(); }
            set { this.RowBackColor = Color.FromArgb(value); }
        }

        /// <summary>Gets or sets <see cref="SelectionBackColor"/> as ARGB (for storing).</summary>
        public int SelectionBackColorArgb
        {
            get { return this.SelectionBackColor.ToArgb(); }
            set { this.SelectionBackColor = Color.FromArgb(value); }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public bool IsDirty { get; set; }

        /// <inheritdoc/>
        public void PrepareSaving()
        {
        }
    }
}
