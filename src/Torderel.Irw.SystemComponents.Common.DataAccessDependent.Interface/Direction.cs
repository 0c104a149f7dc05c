/*
 * Three-valued direction; Forwards, as the zero member, is the default value.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public enum Direction
    {
        Forwards,
        Backwards,
        Undefined
    }
}
