/*
 * Defines ERiC processing flags for validate, send and print. Each value is a distinct power of
 * two, so flags combine bitwise: for example, 2 | 4 = 6 means validate and send.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    internal enum eric_bearbeitung_flag_t
    {
        ERIC_VALIDIERE = 2,
        ERIC_SENDE = 4,
        ERIC_DRUCKE = 32
    }
}
