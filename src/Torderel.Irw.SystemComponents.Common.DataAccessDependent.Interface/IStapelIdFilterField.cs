/*
 * Adds a settable PropertyWjMonat name to a convertible filter field.
 */
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IStapelIdFilterField : IConvertableFilterField
    {
        string PropertyWjMonat { get; set; }
    }
}
