// Stands in for Aspose.Words.Lists (the Aspose document library's lists): the list level and number position of a
// list paragraph.
namespace Aspose.Words.Lists
{
    /// <summary>A level of a list.</summary>
    public class ListLevel
    {
        /// <summary>The position of the number in points.</summary>
        public double NumberPosition { get; set; }
    }

    /// <summary>The list formatting of a paragraph.</summary>
    public class ListFormat
    {
        private readonly ListLevel listLevel = new ListLevel();

        /// <summary>The 0-based list level.</summary>
        public int ListLevelNumber { get; set; }

        /// <summary>The list level.</summary>
        public ListLevel ListLevel
        {
            get { return this.listLevel; }
        }
    }
}
