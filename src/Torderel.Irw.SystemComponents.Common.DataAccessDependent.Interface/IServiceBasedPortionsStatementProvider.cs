/*
 * Builds the same three statement kinds as the portions provider, but each call also takes a
 * Context and a parameter object. The parameter object is service parameters plus a portionizer
 * type, sort-field parameters or topped parameters. Each builder is generic over an IBaseList type
 * T and takes createClone.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IServiceBasedPortionsStatementProvider
    {
        IExtendedSelectStatement BuildStatement<T>(Context context, PortionizerType portionizerType,
                                                   ServiceParametersBase param, bool createClone)
            where T : IBaseList;

        /// <summary>
        /// The sort field arrives inside the parameter object rather than as a separate argument.
        /// </summary>
        IExtendedSelectStatement BuildSortFieldStatement<T>(Context context,
                                                            ServiceBasedPortionsSortFieldStatementParams
                                                                sortFieldStatementParams,
                                                            bool createClone) where T : IBaseList;

        IExtendedSelectStatement BuildToppedStatement<T>(Context context,
                                                         ServiceBasedPortionsToppedStatementParams param, bool createClone)
            where T : IBaseList;
    }
}
