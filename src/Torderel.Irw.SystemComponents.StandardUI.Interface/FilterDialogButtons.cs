using System;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// A bit set: values are powers of two so they combine, for example Ok | Cancel = 3 and Ok |
    /// Cancel | ActivateFilter = 7. New members must take the next free power of two, which is 16.
    /// </summary>
    [Flags]
    public enum FilterDialogButtons
    {
        /// <summary>
        /// Ohne Bedeutung
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Button 'OK' wird angezeigt
        /// </summary>
        Ok = 1,
        
        /// <summary>
        /// Button 'Abbrechen' wird angezeigt
        /// </summary>
        Cancel = 2,
        
        /// <summary>
        /// Button 'Filter aktivieren' wird angezeigt
        /// </summary>
        ActivateFilter = 4,
        
        /// <summary>
        /// Checkbox zusätzliche Eingabe wird in der Vorwahl nach real zu verwendender Menge angezeigt.
        /// </summary>
        CheckBoxAdditionalInput = 8,

        /// <summary>
        /// Button 'Speichern' wird angezeigt (saves the filter, as OK does)
        /// </summary>
        Save = 16,

        /// <summary>
        /// Button 'Suchen' wird angezeigt (runs the filter, as 'Filter aktivieren' does)
        /// </summary>
        Find = 32,

        /// <summary>
        /// Button 'Standard' wird angezeigt (clears the conditions back to the defaults)
        /// </summary>
        Defaults = 64,
        
        
    }

}
