/*
 * Bundles one Aspose.Words layout entity's page, bounds, document nodes and parent entity into
 * plain mutable fields, with no behavior.
 */
using System;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Layout;
namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    internal class TorderelEntity
    {
        internal string PkEntity;
        internal Document Document;
        internal string Kind;
        internal string Text;
        internal int PageIndex;
        internal Node ParentNode;
        internal Node Node;
        internal RectangleF Rectangle;
        internal LayoutEntityType Type;
        /// <summary>
        /// Reference to another entity, letting entities chain upward; left unset, it stays null.
        /// </summary>
        internal TorderelEntity Parent;
        internal object Current;
    }
}
