/*
 * Gives a binding list a cursor that moves forward and backward and keeps the row at the current
 * position. Every move goes through the Index setter, which fetches the row at the new position or
 * clears it. IsBOF and IsEOF then report the position from that state. The row count is read once,
 * when the cache is built.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal {
    class BindingListCache {

        private IBindingList bindingList;
        private object currentRow;
        private int currentIndex;
        /// <summary>
        /// Read only once, so rows added after construction are not reached unless the list is
        /// virtual and not streamed.
        /// </summary>
        private int listCount;
        private bool isVirtualList;
        private bool isStreamedList;

        public BindingListCache(IBindingList bindingList) {
            this.bindingList = bindingList;
            this.listCount = this.bindingList.Count;
            this.isVirtualList = this.bindingList is Torderel.Framework.Data.IVirtualList;
            this.isStreamedList = this.bindingList is Torderel.Irw.Kernel.Streaming.IStreamedList;
        }

        public IBindingList List { get { return this.bindingList; } }
        public object CurrentRow { get { return this.currentRow; } }

        public bool IsBOF { get { return this.Index < 0; } }

        /// <summary>
        /// Also true when the list holds a null entry at the current position.
        /// </summary>
        public bool IsEOF { get { return this.Index >= 0 && this.CurrentRow == null; } }

        private int Index {
            get { return this.currentIndex; }
            set {
                this.currentIndex = value;
                if (this.currentIndex >= 0) {
                    // The && binds first, so a virtual, non-streamed list is indexed past the
                    // cached count: with a count of 3, index 5 still reads List[5].
                    if (this.isVirtualList && !this.isStreamedList || this.currentIndex < this.listCount)
                        this.currentRow = this.List[this.currentIndex];
                    else
                        this.currentRow = null;
                }
                else
                    this.currentRow = null;
            }
        }

        /// <summary>
        /// A new cache starts at index 0 with no row loaded, so IsEOF reads true until this runs.
        /// </summary>
        public void MoveFirst() {
            this.Index = 0;
        }

        public void MoveNext() {
            this.Index = this.Index + 1;
        }

        public void MovePrevious() {
            this.Index = this.Index - 1;
        }
    }
}
