/*
 * Names work items by string constants, each value being the namespace prefix followed by the
 * constant's own name, so a name reads the same in code and at run time.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.GlobalShares
{
    public static class WorkItemConstants
    {

        #region Name WorkItems

        /// <summary>
        /// These are const fields, so their values are compiled into every assembly that uses them;
        /// after a value changes, those assemblies must be rebuilt or they keep the old string.
        /// </summary>
        public const string IrwDruckDesignerTestWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckDesignerTestWorkItem";
        public const string IrwDruckDesignerWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckDesignerWorkItem";

        public const string TabDirektDruckWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.TabDirektDruckWorkItem";
        public const string IrwDruckWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckWorkItem";
        
        public const string RdlFileWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.RdlFileWorkItem";
        public const string RdlFileSimpleSelectionWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.RdlFileSimpleSelectionWorkItem";

        public const string IrwDesignerControlVarWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.IrwDesignerControlVarWorkItem";
        public const string IrwDesignerControlProbWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.IrwDesignerControlProbWorkItem";

        public const string IrwDruckBSVWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckBSVWorkItem";
        public const string IrwDruckBSVBausteinWorkItem = "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckBSVBausteinWorkItem";

        #endregion
    }
}
