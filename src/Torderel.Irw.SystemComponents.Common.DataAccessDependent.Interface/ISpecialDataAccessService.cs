/*
 * Declares reads that return a typed mapped data object list for part of the data. The part starts
 * at a row, surrounds a row, or matches one Beleg key given by its id and Stapel id. The service
 * also builds virtual lists of model objects, either as the interface or as a caller-chosen
 * subclass of ExtendedVirtualListBase, creates empty ones and refreshes an existing one.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Service for special requirements like partitial reading of records
    /// </summary>
    public interface ISpecialDataAccessService
    {
        T ReadWithStartingRow<T>(Context context, StartingRowParams param) where T : IExtendedMappedDataObjectList;
        T ReadDataSurroundingRow<T>(Context context, SurroundingRowParams param) where T : IExtendedMappedDataObjectList;
        /// <summary>
        /// The two ints pair with the two IField arguments in the same order; the next overload
        /// takes a filter instead of a statement.
        /// </summary>
        T ReadBelegKeyRow<T>(Context context, IExtendedSelectStatement statement, int belegId, int stapelId, IField fieldBelegIdentifikator, IField fieldStapelIdentifikator) where T : IExtendedMappedDataObjectList;
        T ReadBelegKeyRow<T>(Context context, IFilter filter, int belegId, int stapelId, IField fieldBelegIdentifikator, IField fieldStapelIdentifikator) where T : IExtendedMappedDataObjectList;

        IExtendedVirtualList<TMo> CreateVirtualList<TList, TMo>(Context context, VirtualListParams param,
                                                                ICancelManager cancelManager)
            where TList : class, IBaseList
            where TMo : IBaseObject;

        /// <summary>
        /// TVirtList must derive from ExtendedVirtualListBase&lt;TMo&gt; and have a public
        /// parameterless constructor, so the caller picks the concrete class returned.
        /// </summary>
        TVirtList CreateVirtualListExt<TIList, TMo, TVirtList>(Context context, VirtualListParams param,
                                                               ICancelManager cancelManager)
            where TIList : class, IBaseList
            where TMo : IBaseObject
            where TVirtList : ExtendedVirtualListBase<TMo>, new();


        /// <summary>
        /// Needs no Context or parameters, and unlike the other factories TList need not be a
        /// class.
        /// </summary>
        IExtendedVirtualList<TMo> CreateEmptyVirtualList<TList, TMo>()
            where TList : IBaseList
            where TMo : IBaseObject;

        void RefreshVirtualList(Context context, IExtendedVirtualList list2Refresh);
    }
}
