/*
 * Six comparison kinds; Equals is 0, the others count up to 5.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public enum CompareOperator {
        Equals = 0,
        GreaterEquals,
        Greater,
        LessEquals,
        Less,
        NotEquals
    }
}
