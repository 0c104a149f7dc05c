using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
    [GeneratedCode("DeConstCreator", "")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The number of DE-Const is not affected by any change in the coding")]
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCodeRule", Justification = "The number of DE-Const is not affected by any change in the coding")]
    internal class DeConst10012Buchtext60
    {
        public const int DeId = 10012;
        public const int BusinessLength = 60;

        private DeConst10012Buchtext60() { }
    }
}
