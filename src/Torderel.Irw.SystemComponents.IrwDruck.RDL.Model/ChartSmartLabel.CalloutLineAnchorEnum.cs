namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    public partial class ChartSmartLabel
    {
        /// <summary>
        /// Form des Linienendes einer Beschriftungslinie (RDL CalloutLineAnchor).
        /// </summary>
        public enum CalloutLineAnchorEnum
        {
            Arrow,
            Diamond,
            Square,
            Round,
            None
        }
    }
}
