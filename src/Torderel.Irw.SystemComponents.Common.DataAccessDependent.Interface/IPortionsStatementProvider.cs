/*
 * Supplies select statements for reading a list T in portions: by PortionizerType, for one sort
 * field, or as a topped statement built from a top value and a direction. Each builder takes
 * createClone, and CanBuildStatementForPortions lets callers check a type before asking.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Values are set explicitly to 0, 1 and 2, so reordering members keeps the numbers stable.
    /// </summary>
    public enum PortionizerType
    {
        Statement = 0,
        FixedSizePortions = 1,
        Topped = 2
    }

    public interface IPortionsStatementProvider
    {
        IExtendedSelectStatement GetStatementForPortions<T>(PortionizerType portionizerType, bool createClone)
            where T : IBaseList;

        IExtendedSelectStatement GetStatementForSortFields<T>(
            Torderel.Framework.Data.StatementManager.ISortField currentSortField, bool createClone) where T : IBaseList;

        IExtendedSelectStatement BuildToppedStatementForPortions<T>(int top, Direction direction, bool createClone)
            where T : IBaseList;

        bool CanBuildStatementForPortions(PortionizerType portionizerType);
    }
}
