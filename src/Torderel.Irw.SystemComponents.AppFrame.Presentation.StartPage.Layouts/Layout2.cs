/*
 * Puts three start-page panels into a 5-by-5 base grid. The first spans three rows in column 1,
 * and the other two stack at rows 1 and 3 of column 3.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage.Layouts
{
    internal class Layout2 : LayoutBase
    {
        public Layout2(IEnumerable<StartPagePanel> panels)
            :base(5,5)
        {
            var list = panels.ToList();
            // Setting the row span before the panel is added makes it cover rows 1 to 3, so it
            // runs the full height beside the two stacked panels.
            this.SetRowSpan(list[0], 3);
            this.Controls.Add(list[0],1,1);
            this.Controls.Add(list[1], 3, 1);
            this.Controls.Add(list[2], 3, 3);
        }
    }
}
