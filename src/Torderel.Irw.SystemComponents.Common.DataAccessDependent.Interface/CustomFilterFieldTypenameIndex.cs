/*
 * Defines two one-letter string constants, one named for a type name and one for a property name.
 */
using System;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public static class CustomFilterFieldTypenameIndex
    {
        public const String TypeName = "T";
        public const String PropertyName = "P";
    }
}
