/*
 * Per-control flags telling whether settings may be loaded or saved.
 */
namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    internal class SettingsActions
    {
        public bool SettingsLoading = true;
        public bool SettingsSaving = true;
    }
}
