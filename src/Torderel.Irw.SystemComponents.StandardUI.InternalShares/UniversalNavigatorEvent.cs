/*
 * Declares the universal navigator's event kinds, of which Click is the only one.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    /// <summary>The UniversalNavigatorEvent enum.</summary>
    public enum UniversalNavigatorEvent
    {
        Click
    }
}
