using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Image = System.Drawing.Image;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public interface IDesignerControl
    {
        /// <summary>
        /// Setter only. Use SetReport to load a layout.
        /// </summary>
        string ReportFilename { set; }

        string ReportName { get; set; }

        bool LinksButtonsVisible { get; set; }

        Image PageBackgroundImage { get; set; }

        bool hasChanges { get; }
        /// <summary>
        /// Overloads load a report from a file name, a stream, an XmlReader or an existing model.
        /// </summary>
        void SetReport(string reportfilename);

        void SetReport(System.IO.Stream stream);

        void SetReport(XmlReader reader);

        void SetReport(Model.Report report);

        /// <summary>
        /// Hier müssen die bisher in tabWahl explizit implementierten Menüverweise ins IRW bzw. ins IrwDruck angelegt werden
        /// </summary>
        /// <param name="index">0, 1, 2 für Settings, Window, Help</param>
        /// <param name="c">Control, das ins Panel gelegt werden soll</param>
        void CreateToolItemPanel(int index, Control c);

        /// <summary>
        /// Selects every report element on the design surface.
        /// </summary>
        void SelectAll();

        void ProcessKey(KeyEventArgs keyEventArgs);

        /// <summary>
        /// Returns an XPath view of the current report definition.
        /// </summary>
        IXPathNavigable GetNavi();

    }
}
