/*
 * Declares a designer view that can be told to save, and the settings of a designer work item:
 * application, base and report name, the RDL report, modal display, label and background-image
 * options.
 */
using System.Drawing;

using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.Reports.Interface;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    public interface IIrwDruckDesginerView
    {
        void Save();
    }

    public interface IIrwDruckDesignerWorkItem
    {

        #region Properties [public]
        string Application		
        {
            get;
            set;
        }
        string BasisName		
        {
            get;
            set;
        }
        string ReportName		
        {
            get;
            set;
        }
        
        
        RDL.Report RDLReport
        {
            get;
            set;
        }
	

        bool Modal		
        {
            get;
            set;
        }

        string Label		
        {
            get;
            set;
        }

        bool EditBackgroundImage		
        {
            get;
            set;
        }

        /// <summary>
        /// PageBackGroundImage and Variablen have setters only, so through this interface values
        /// can be passed in but never read back.
        /// </summary>
        Image PageBackGroundImage		
        {
            set;
        }

        IVariablen Variablen
        {
            set;
        }
        #endregion
    }
}
