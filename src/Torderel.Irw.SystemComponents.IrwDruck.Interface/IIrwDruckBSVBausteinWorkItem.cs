/*
 * Contract for a work item that edits a list of blocks together with application variables, a
 * read-only switch, a description toggle, a focus value and a language, with SaveChanges and
 * SetFocus as its two operations.
 */
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;



namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    public interface IIrwDruckBSVBausteinWorkItem
    {
        List<BausteinViewData> Bausteine
        {
            get;
            set;
        }
        List<IVariable> ApplicationVariables
        {
            get;
            set;
        }
        bool IsReadOnly
        {
            get;
            set;
        }
        bool ShowDescription
        {
            get;
            set;
        }
        int FocusOnTextBox
        {
            get;
            set;
        }
        BSVSprache Sprache
        {
            get;
            set;
        }

        void SaveChanges();
        void SetFocus();
    }
}
