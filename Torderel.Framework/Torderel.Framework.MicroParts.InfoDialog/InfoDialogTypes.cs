using System;
using System.Collections.Generic;
using System.Drawing;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.MicroParts.InfoDialog
{
    /// <summary>
    ///     A column of the info dialog's component table.
    /// </summary>
    public class InfoDialogColumnHeaderData
    {
        /// <summary>
        ///     Creates a text column.
        /// </summary>
        /// <param name="text">The header text.</param>
        /// <param name="width">The width in pixels; -1 sizes the column to its content.</param>
        public InfoDialogColumnHeaderData(string text, int width)
            : this(text, width, typeof(string))
        {
        }

        /// <summary>
        ///     Creates a column of values of the given type.
        /// </summary>
        /// <param name="text">The header text.</param>
        /// <param name="width">The width in pixels; -1 sizes the column to its content.</param>
        /// <param name="dataType">The type of the column's values.</param>
        public InfoDialogColumnHeaderData(string text, int width, Type dataType)
        {
            this.Text = text;
            this.Width = width;
            this.DataType = dataType;
        }

        /// <summary>Gets the header text.</summary>
        public string Text { get; private set; }

        /// <summary>Gets the width in pixels; -1 sizes the column to its content.</summary>
        public int Width { get; private set; }

        /// <summary>Gets the type of the column's values.</summary>
        public Type DataType { get; private set; }
    }

    /// <summary>
    ///     The data of the info dialog.
    /// </summary>
    public class InfoDialogData : IInfoDialogData
    {
        private readonly List<InfoDialogColumnHeaderData> columns = new List<InfoDialogColumnHeaderData>();
        private readonly List<object[]> rows = new List<object[]>();

        /// <inheritdoc />
        public string ApplicationName { get; set; }

        /// <inheritdoc />
        public Image ApplicationImage { get; set; }

        /// <inheritdoc />
        public string CopyrightText { get; set; }

        /// <inheritdoc />
        public string AdditionalApplicationInfo { get; set; }

        /// <inheritdoc />
        public IList<InfoDialogColumnHeaderData> ComponentColumnHeader
        {
            get { return this.columns; }
        }

        /// <inheritdoc />
        public IList<object[]> ComponentInfo
        {
            get { return this.rows; }
        }
    }
}
