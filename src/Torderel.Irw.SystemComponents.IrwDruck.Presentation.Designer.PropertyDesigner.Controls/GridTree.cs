/*
 * Tree nodes for the property designer: Item fills an element's display name, insertion
 * expression, optional description and example, and GridTree nests further GridTree nodes while
 * hiding its inherited element list from property browsing.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.Controls
{
    public class Item : TreeBuilder.GridTreeTypElement
    {
        public Item(string itemName, string example)
        {
            DisplayMember = itemName;
            // The two-argument form builds the expression from the name plus an opening
            // parenthesis, e.g. "Sum" gives "Sum(".
            Expression = itemName + "(";
            Description = null;
            Example = example;
        }

        public Item(string itemName, string expression, string example)
        {
            DisplayMember = itemName;
            Expression = expression;
            Example = example;
        }

        public Item(string itemName, string expression, string description, string example)
        {
            DisplayMember = itemName;
            Expression = expression;
            Description = description;
            Example = example;
        }
    }

    public class GridTree : TreeBuilder.GridTreeTyp
    {
        [Browsable(false)]
        public override List<TreeBuilder.GridTreeTypElement> Value { get; set; }

        [Browsable(true)]
        public List<GridTree> ListGridTree { get; set; }
    }
}
