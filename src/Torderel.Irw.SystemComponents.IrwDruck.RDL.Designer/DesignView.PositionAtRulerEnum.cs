using System;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /// <summary>
    /// Steuert die Darstellung für die Gestaltung eines Reports.
    /// </summary>
    public partial class DesignView : PaintableControl, IDesignView
    {
        /// <summary>
        /// Flag values are powers of two so a position can combine several edges, for example Top |
        /// Left = 5; nix = 0 means no ruler position.
        /// </summary>
        [Flags]
        private enum PositionAtRulerEnum
        {
            nix = 0,
            Top = 1,
            Bottom = 2,
            Left = 4,
            Right = 8,
            Header = 16,
            Footer = 32,
            // the positions on the vertical ruler (heights) and on the horizontal ruler (widths)
            MARGINS = Top | Bottom | Header | Footer,
            WIDTHS = Left | Right
        }   
    }
}
