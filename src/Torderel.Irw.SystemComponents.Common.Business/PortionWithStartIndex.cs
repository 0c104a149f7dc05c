/*
 * Pairs a portion read from the database with the row index where it starts, and exposes that
 * portion's data cast to TData.
 */
namespace Torderel.Irw.SystemComponents.Common.Business {
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

    internal class PortionWithStartIndex<TData> {
        public int StartIndex;

        public TData Data => (TData)(object)this.PortionizedReaderPortion.Data;

        public IPortionizedReaderPortion PortionizedReaderPortion;
    }
}
