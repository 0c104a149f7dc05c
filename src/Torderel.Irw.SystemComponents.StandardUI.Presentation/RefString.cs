/*
 * Wraps a string so its value can change through a shared reference.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System;

    internal sealed class RefString
    {
        internal string Value = String.Empty;
    }
}
