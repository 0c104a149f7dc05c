namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The text printed at the top or bottom of each page of a grid print. Tabs split the text into a left,
    ///     a centred and a right part; "&lt;#&gt;" stands for the page number.
    /// </summary>
    public class PrintPageHeaderFooter
    {
        /// <summary>
        ///     Creates a header or footer.
        /// </summary>
        /// <param name="text">The text.</param>
        public PrintPageHeaderFooter(string text)
        {
            this.Text = text;
            this.Height = 30;
            this.TextAlignment = Alignment.Left;
        }

        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the alignment of a text without tabs.</summary>
        public Alignment TextAlignment { get; set; }

        /// <summary>Gets or sets the name of the print job.</summary>
        public string DocumentName { get; set; }

        /// <summary>Gets or sets the height in hundredths of an inch.</summary>
        public int Height { get; set; }
    }
}
