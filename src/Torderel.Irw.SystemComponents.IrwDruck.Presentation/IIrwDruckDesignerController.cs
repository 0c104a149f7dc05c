/*
 * Describes the state a designer controller exposes: the application, hovered and selected report
 * elements, the item to insert, a modal flag, the page background image, the report name, a rename
 * flag and two report objects.
 */
using System.Drawing;

using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Image = System.Drawing.Image;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    public interface IIrwDruckDesignerController
    {
        string Application
        {
            get;
            set;
        }

        ReportElement HoveredReportElement
        {
            get;
            set;
        }

        object InsertReportItem
        {
            get;
            set;
        }

        bool Modal
        {
            get;
            set;
        }

        /// <summary>
        /// ModelReport and Report have different types, RDL.Model.Report and RDL.Report, so the two
        /// properties cannot be swapped for each other.
        /// </summary>
        RDL.Model.Report ModelReport
        {
            get;
            set;
        }

        /// <summary>
        /// Image here means System.Drawing.Image, through the alias above.
        /// </summary>
        Image PageBackgroundImage
        {
            get;
            set;
        }

        RDL.Report Report
        {
            get;
            set;
        }

        /// <summary>
        /// Write-only; WithLinkbar below is read-only.
        /// </summary>
        bool ReportChanged
        {
            set;
        }

        string ReportName
        {
            get;
            set;
        }

        ReportBase[] SelectedReportElements
        {
            get;
            set;
        }

        bool WithLinkbar
        {
            get;
        }

        bool RenameAktiv
        {
            get;
            set;
        }
    }
}
