/*
 * Tracks which portions of a portionized reader list have been read and frees the memory of older
 * ones once the rows they hold exceed a budget. GetPortionOfIndex finds the portion holding a row
 * index and records that portion's position in the shared portionIndexList. When the position is
 * new, it calls ReleaseMemoryOfList, which trims the oldest entries through the subclass's
 * ReleaseMemoryOfPortion.
 */
namespace Torderel.Irw.SystemComponents.Common.Business {
    using System.Collections.Generic;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

    internal abstract class PortionListMemoryHandler {
        /// <summary>
        /// Positions of portions still held, in order of first access; a portion that is read again
        /// keeps its original place.
        /// </summary>
        protected List<int> portionIndexList;
        private int maxRowCount;

        public PortionListMemoryHandler(VirtualReaderPortionSetup portionSetup) {
            this.portionIndexList = new List<int>();
            // Row budget for held portions; for example, 3 portions of 100 rows give 300.
            this.maxRowCount = portionSetup.PortionCount * portionSetup.PortionSize;
        }

        protected abstract void ReleaseMemoryOfPortion(IPortionizedReaderPortion portion);

        protected virtual PortionWithStartIndex<TData> GetPortionOfIndex<TData>(IPortionizedReaderPortionList list, int index) {
            var result = new PortionWithStartIndex<TData>();
            var portionAdded = false;
            var count = list.Count;
            if (count > 0) {
                for (var i = 0; i < count; i++) {
                    var portion = list[i];
                    // Null when the portion's row count is unknown, so the portion is skipped
                    // without advancing StartIndex.
                    var portionEnd = result.StartIndex + portion.CountRows;
                    if (((portionEnd > index) && portionEnd.HasValue)) {
                        result.PortionizedReaderPortion = portion;
                        if (this.portionIndexList.Contains(i)) {
                            break;
                        }
                        this.portionIndexList.Add(i);
                        portionAdded = true;
                        break;
                    }
                    if (portion.CountRows.HasValue) {
                        result.StartIndex += portion.CountRows.Value;
                    }
                }
            }
            if (portionAdded) {
                this.ReleaseMemoryOfList(list);
            }
            return result;
        }

        protected virtual void ReleaseMemoryOfList(IPortionizedReaderPortionList list) {
            var count = this.portionIndexList.Count;
            var keptPortionCount = 2;
            if (count >= keptPortionCount) {
                var rowTotal = 0;
                for (var i = count - 1; i >= 0; i--) {
                    var portion = list[this.portionIndexList[i]];
                    if (portion.CountRows.HasValue) {
                        rowTotal += portion.CountRows.Value;
                    }
                    // Walks from newest to oldest, and the two newest are never released. With a
                    // 300 budget and four held 100-row portions, the sum first exceeds 300 at the
                    // oldest one, which is released.
                    if ((rowTotal > this.maxRowCount) && (i < (count - keptPortionCount))) {
                        this.ReleaseMemoryOfPortion(portion);
                        this.portionIndexList.RemoveAt(i);
                    }
                }
            }
        }
    }
}
