/*
 * Settings for a block-management work item: which application, language and dunning level apply,
 * category and text-group filters, a block name, an RDL report, a dialog caption and the
 * application variables.
 */
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    public interface IIrwDruckBSVWorkItem
    {
        #region Properties [public]

        /// <summary>
        /// BSVApplicationTyp, BSVSprache and BSVMahnMahnstufe are flag enums, so one value can
        /// combine several bits; in BSVApplicationTyp, Mahn and Mahnwesen are the same value, 32.
        /// </summary>
        BSVApplicationTyp Application
        {
            get;
            set;
        }
        BSVSprache Sprache
        {
            get;
            set;
        }

        BSVMahnMahnstufe Mahnstufe
        {
            get;
            set;
        }

        List<string> FilterCategory
        {
            get;
            set;
        }
        string MahnCategory
        {
            get;
            set;
        }
        string Textgruppe
        {
            get;
            set;
        }
        string BSName
        {
            get;
            set;
        }

        RDL.Report RDLReport
        {
            get;
            set;
        }

        string DialogCaption
        {
            get;
            set;
        }

        List<IVariable> ApplicationVariables
        {
            get;
            set;
        }
        #endregion
    }
}
