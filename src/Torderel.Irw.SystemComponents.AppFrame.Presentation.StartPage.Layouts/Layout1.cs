/*
 * Puts the first two start-page panels into a 3-column, 5-row base grid, at column 1 row 1 and
 * column 1 row 3. Fewer than two panels makes the indexing throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage.Layouts
{
    internal class Layout1 : LayoutBase
    {
        public Layout1(IEnumerable<StartPagePanel> panels)
            :base(3, 5)
        {
            var list = panels.ToList();
            
            this.Controls.Add(list[0],1,1);
            this.Controls.Add(list[1], 1, 3);
        }

    }
}
