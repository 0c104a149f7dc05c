using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /**
    * Interface for drawing objects
     * */
    [SuppressMessage("芎苦蕉", "DTV9002:Do not declare public types which are only used inside designer assembly.", Justification = "False positive. Code should stay as it is.")]
    internal interface IReportItemAdorner
    {
        /**
         * Zum Report-Item gehöriges ReportElement
         * @return	ReportElement
         * */
        Model.ReportElement Element { get; }

        /**
         * Reportelement zeichenen
         * */
        void Draw( System.Drawing.Graphics gr );

        /**
         * MouseHover event handled a client coordinate
         * @return true - if this was our element that is the recipent of the event - this will refresh the screen
         * */
        bool OnMouseHover( System.Drawing.PointF loc );

        /**
         * MouseMove event handled a client coordinate
         * @return true - if this was our element that is the recipent of the event - this will refresh the screen
         * */
        bool OnMouseMove( System.Drawing.PointF loc, System.Windows.Forms.MouseEventArgs e );

        /**
         * MouseDown event handled a client coordinate
         * @return true - if this was our element that is the recipent of the event - this will refresh the screen
         * */
        bool OnMouseDown( System.Drawing.PointF loc, System.Windows.Forms.MouseEventArgs e );

        /**
         * MouseUp event handled a client coordinate
         * @return true - if this was our element that is the recipent of the event - this will refresh the screen
         * */
        bool OnMouseUp( System.Drawing.PointF loc, System.Windows.Forms.MouseEventArgs e );

        /**
         * Close - cleanup as view was closed
         * */
        void Close();
    }

    // bei der Verschiebung des Adornment-Designer-Elements wird es inzwischen so eingesetzt, dass die Verschiebung
    // auf einer übergeordneten Ebene abgearbeitet werden kann.
    [SuppressMessage("芎苦蕉", "DTV9002:Do not declare public types which are only used inside designer assembly.", Justification = "False positive. Code should stay as it is.")]
    internal interface IReportItemDragHandler
    {
        /// <summary>
        /// Start of a drag at the given handle position; no matching EndDrag call is enforced here.
        /// </summary>
        void StartDrag( RectangleFEx.PositionAtEnum pos );
        /// <summary>
        /// Takes the wanted offset and returns a SizeF, which may differ from the input; callers
        /// should use the returned size.
        /// </summary>
        System.Drawing.SizeF Drag( System.Drawing.SizeF move, RectangleFEx.PositionAtEnum pos, bool isrefele );
        /// <summary>
        /// Ends the drag; accept is false when the move is to be dropped.
        /// </summary>
        void EndDrag( bool accept );
    }
}
