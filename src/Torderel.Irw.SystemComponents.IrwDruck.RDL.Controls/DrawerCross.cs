namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using System.Drawing;

	/// <summary>
	/// The drawer cross.
	/// </summary>
    public class DrawerCross : DrawerElement
    {
		/// <summary>
		/// The measure ele.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <returns>
		/// The <see cref="SizeF"/>.
		/// </returns>
        public override SizeF MeasureEle(Layouter layouter)
        {
            // The measured size matches the fixed 20 by 20 box drawn below.
            return new SizeF(20, 20);
        }

		/// <summary>
		/// The draw ele.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <returns>
		/// The <see cref="SizeF"/>.
		/// </returns>
        public override SizeF DrawEle(Layouter layouter)
        {
            // A single polyline traces one diagonal, the top edge and then the other diagonal,
            // forming an X with a connecting top stroke in a 20 by 20 box.
            layouter.Graphics.DrawLines(
                Pens.Black,
                new[]
                    {
                        layouter.CurrentLocation,
                        layouter.CurrentLocation + new SizeF(20, 20),
                        layouter.CurrentLocation + new SizeF(20, 0),
                        layouter.CurrentLocation + new SizeF(0, 20) });
            return new SizeF(20, 20);
        }

    }
}
