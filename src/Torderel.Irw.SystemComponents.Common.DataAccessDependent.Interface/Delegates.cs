/*
 * Declares a delegate type that produces an IForSelect from a Context and an IFieldCreator.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Irw.Kernel;

    public delegate IForSelect BuildCondition(Context context, IFieldCreator fieldCreator);
}
