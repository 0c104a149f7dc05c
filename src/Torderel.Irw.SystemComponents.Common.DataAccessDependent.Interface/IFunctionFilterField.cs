namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// A filter field whose condition is built by the converters of its function (not by a column).
    /// </summary>
    public interface IFunctionFilterField : IConvertableFilterField
    {
    }
}
