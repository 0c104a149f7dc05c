/*
 * Defines two [Flags] enums whose named values combine bitwise, such as WithMembers = Itself |
 * Members = 3.
 */
using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Equals 1|2|4 = 7; InstantiatedNoFixedConstructorSignature (8) is left out.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
