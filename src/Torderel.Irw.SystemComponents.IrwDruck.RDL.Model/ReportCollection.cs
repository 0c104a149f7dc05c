/*
 * Presents the child elements of a wrapped XElement as an IList of typed wrappers. Reading maps
 * each child element through ReportFactory.Create, and writing adds, inserts or removes the
 * underlying XElements. The XML tree is the only storage, so counts, indexes and enumeration are
 * recomputed from m_Ele's children on every call and reflect changes made elsewhere. Membership
 * and position are decided by XElement reference, not by wrapper identity. GetMaxSize gives the
 * extent of the contained report items.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [Description("Eine Liste")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class ReportCollection<T>
        : ReportBase
        , IList<T>
        where T : ReportBase
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="ele">Das aktuelle Element</param>
        public ReportCollection(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Wrappers are created lazily on each enumeration. A child element that the factory does
        /// not map to a T makes the cast throw InvalidCastException.
        /// </summary>
        public IEnumerable<T> Children
        {
            get
            {
                return Elements().Select(t => (T)ReportFactory.Create(t));
            }
        }

        public IEnumerable<XElement> Elements()
        {
            return m_Ele.Elements();
        }

        #region IList<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        /// <summary>
        /// Walks all child elements and compares each by reference with the item's element. Returns
        /// -1 when the item's element is not a direct child.
        /// </summary>
        public int IndexOf(T item)
        {
            int index = 0;
            foreach (var subEle in Elements())
            {
                if (subEle == item.XEle) return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Inserts before the child currently at index. An index at or past the end, or a negative
        /// one, appends after the last child, or adds the item as the only child when the list is
        /// empty, instead of throwing.
        /// </summary>
        public void Insert(int index, T item)
        {
            int i = 0;
            foreach (var child in this.Children)
            {
                if (i == index)
                {
                    AddBefore(child, item);
                    return;
                }
                i++;
            }
            var childr = Children.LastOrDefault();
            AddAfter(childr, item);
        }

        /// <summary>
        /// A null anchor means the item is appended at the end of this collection's element.
        /// AddAfter below handles null the same way.
        /// </summary>
        public void AddBefore(T item, T additem)
        {
            if (item == null)
            {
                m_Ele.Add(additem.XEle);
            }
            else
            {
                item.XEle.AddBeforeSelf(additem.XEle);
            }
        }

        public void AddAfter(T item, T additem)
        {
            if (item == null)
            {
                m_Ele.Add(additem.XEle);
            }
            else
            {
                item.XEle.AddAfterSelf(additem.XEle);
            }
        }

        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        /// <summary>
        /// ElementAt walks the children, so access takes linear time, and an out-of-range index
        /// throws ArgumentOutOfRangeException. Assigning through the indexer is not supported.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return Children.ElementAt(index);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ICollection<T> Members

        /// <summary>
        /// A null item is ignored because the as cast yields null. An element that already has a
        /// parent is copied by XElement.Add, so the original stays where it was and the stored copy
        /// is a different element from ele.XEle.
        /// </summary>
        public void Add(T ele)
        {
            var reb = ele as ReportBase;
            if (reb != null)
            {
                var newele = reb.XEle;
                if (newele == null)
                    throw new ArgumentException("no Xelement");
                m_Ele.Add(newele);
            }
        }

        /// <summary>
        /// Removes every child node, including text and comments, not only the wrapped elements.
        /// </summary>
        public void Clear()
        {
            m_Ele.RemoveNodes();
        }

        public bool Contains(T item)
        {
            return
                this.Elements().Any((t) => ReferenceEquals(t, item.XEle));
        }

        /// <summary>
        /// Copies in enumeration order. An array too small for Count items from arrayIndex throws
        /// IndexOutOfRangeException partway, after some slots have been filled.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            int index = 0;
            foreach (T item in this)
            {
                array[arrayIndex + index] = item;
                index++;
            }
        }

        public int Count
        {
            get
            {
                return this.Elements().Count();
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Checks membership by reference first, so an item whose element lies elsewhere is left
        /// untouched and false is returned.
        /// </summary>
        public bool Remove(T item)
        {
            bool contains = Elements().Any(xe => ReferenceEquals(xe, item.XEle));
            if (contains)
                item.XEle.Remove();
            return contains;
        }

        #endregion

        /// <summary>
        /// Folds the bottom-right corner of each ReportItem child, taken as a size, into the
        /// running result with Max, starting from an empty SizeF. Other child types are skipped,
        /// and a collection with no items yields 0 by 0.
        /// </summary>
        internal System.Drawing.SizeF GetMaxSize()
        {
            SizeF res = new SizeF();
            foreach (var t in Children.OfType<Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportItem>())
            {
                var size = new SizeF(t.GetRect().BottomRight());
                res = res.Max(size);
            }
            return res;
        }
    }
}
