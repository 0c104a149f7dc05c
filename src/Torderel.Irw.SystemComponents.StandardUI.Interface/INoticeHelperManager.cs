/*
 * Declares a single parameterless boolean check, CheckDokOrgOrDmsInstalled.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface INoticeHelperManager
    {
        bool CheckDokOrgOrDmsInstalled();
    }
}
