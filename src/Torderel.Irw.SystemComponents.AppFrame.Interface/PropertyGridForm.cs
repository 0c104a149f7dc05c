namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System.Windows.Forms;

    /// <summary>
    /// A dialog that shows the properties of an object (the start parameters of a program link call).
    /// </summary>
    public class PropertyGridForm : Form
    {
        /// <summary>
        /// Initializes a new instance showing the object.
        /// </summary>
        /// <param name="selectedObject">The object whose properties are shown.</param>
        public PropertyGridForm(object selectedObject)
        {
            var propertyGrid = new PropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.SelectedObject = selectedObject;
            this.Controls.Add(propertyGrid);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Width = 500;
            this.Height = 600;
        }
    }
}
