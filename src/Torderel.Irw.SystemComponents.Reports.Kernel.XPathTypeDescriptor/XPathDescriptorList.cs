/*
 * Exposes a set of XML element nodes as a bindable list whose columns come from the child elements
 * of its first visible item. The constructor copies the iterator's nodes into an original list,
 * and BuildList filters them by their Visible attribute into the list that Count, the indexer,
 * IndexOf, Find and enumeration see. GetItemProperties turns each child element's Browsable,
 * ReadOnly, DisplayName and TypeConverter attributes into descriptor attributes and sets the
 * list's read-only flag as a side effect. Subscribing to ListChanged attaches a NodeChanged
 * handler through each item's Visible attribute; that handler rebuilds the visible list and raises
 * a Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.ComponentModel;
using System.Linq.Expressions;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor
{
    /// <summary>
    /// Only visible items are indexed; sorting, indexing and all mutating IList members throw
    /// NotImplementedException, and SupportsSorting and SupportsSearching report false.
    /// </summary>
    public class XPathDescriptorList : IBindingList, ITypedList
    {
        /// <summary>
        /// False until GetItemProperties first runs; from then on it holds whether every column of
        /// the first visible item is read-only, and IsReadOnly returns it unchanged.
        /// </summary>
        private bool m_ReadOnly = false;

        /// <summary>
        /// Builds one XPathPropertyDescriptor per child element of naviparent, in document order; a
        /// null naviparent yields an empty collection and leaves m_ReadOnly true.
        /// </summary>
        private PropertyDescriptorCollection CreatePropertyDescriptorCollection(XPathNavigator naviparent)
        {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            // Listenelement soll nicht editierbar sein, eines ist editierbar, dann alle editierbar -> dann create PropertyDescriptor readonly=false, sonst true
            m_ReadOnly = true;

            if (naviparent != null)
            {
                // Works on a clone so the caller's navigator keeps its position while the loop
                // walks the children.
                XPathNavigator childNav = naviparent.Clone();
                bool success = childNav.MoveToChild(XPathNodeType.Element);

                while (success)
                {
                    //Browsable
                    bool visible = true;
                    string xmlv = childNav.GetAttribute("Browsable", "");
                    if (!string.IsNullOrEmpty(xmlv))
                    {
                        // Boolean.Parse accepts only true or false (any case, surrounding
                        // whitespace allowed) and throws FormatException on anything else, such as
                        // 1.
                        visible = Boolean.Parse(xmlv);
                    }

                    //ReadOnly -> besonderheiten bei Descriptionlist
                    bool readOnly = true;
                    // A column without a ReadOnly attribute counts as read-only; ANDing into
                    // m_ReadOnly below makes the list read-only only when all columns are, e.g.
                    // children A with ReadOnly="false" and B with none give true && false && true
                    // = false.
                    xmlv = childNav.GetAttribute("ReadOnly", "");
                    if (!string.IsNullOrEmpty(xmlv))
                    {
                        readOnly = Boolean.Parse(xmlv);
                    }
                    //Listenelement soll nicht editierbar sein, eines ist editierbar, dann alle editierbar -> dann create PropertyDescriptor readonly=false
                    this.m_ReadOnly = this.m_ReadOnly && readOnly;

                    //DisplayName
                    string name = childNav.GetAttribute("DisplayName", "");
                    if (string.IsNullOrEmpty(name))
                    {
                        // Without a DisplayName, the element's own name becomes the column
                        // caption.
                        name = childNav.Name;
                    }

                    List<Attribute> lstAttributes = new List<Attribute>();
                    lstAttributes.Add(new BrowsableAttribute(visible));
                    lstAttributes.Add(new ReadOnlyAttribute(readOnly));
                    lstAttributes.Add(new DisplayNameAttribute(name));

                    name = childNav.GetAttribute("TypeConverter", "");
                    if (!string.IsNullOrEmpty(name))
                    {
                        // The attribute stores only the converter's type name; no type lookup
                        // happens here.
                        lstAttributes.Add(new TypeConverterAttribute(name));
                    }

                    Type tp = typeof(Nullable<>);
                    name = childNav.GetAttribute("Type", "");
                    if (!string.IsNullOrEmpty(name))
                    {
                        tp = Type.GetType(name);
                    }

                    XPathPropertyDescriptor tmp = new XPathPropertyDescriptor(childNav, lstAttributes.ToArray());
                    pdc.Add(tmp);
                    
                    // Moves over element siblings only, so text and comment nodes between children
                    // produce no columns.
                    success = childNav.MoveToNext(XPathNodeType.Element);
                }
            }
            return pdc;
        }



        List<XPathNavigator> m_List = new List<XPathNavigator>();
        List<XPathNavigator> m_OrgList = new List<XPathNavigator>();

        public XPathDescriptorList(XPathNodeIterator iter)
        {
            // Cloning leaves the caller's iterator where it was; each Current is cloned too
            // because the iterator reuses one navigator as it moves.
            iter = iter.Clone();
            while (iter.MoveNext())
            {
                m_OrgList.Add(iter.Current.Clone());
            }
            BuildList();
        }

        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Columns always come from the first currently visible item, so child elements that
            // only other items have get no column; an empty visible list gives no columns.
            return CreatePropertyDescriptorCollection(m_List.Count > 0 ? m_List[0] : null);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "text";
        }

        #endregion

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns null, and AllowNew is false, so no item is ever created.
        /// </summary>
        public object AddNew()
        {
            return null;
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return false; }
        }

        public bool AllowRemove
        {
            get { return false; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public int Find(PropertyDescriptor property, object key)
        {
            // Non-string keys and empty strings return -1 without searching; otherwise the result
            // is the index, counted among visible items only, of the first item whose property
            // value equals the key by Equals, or -1.
            string what = key as string;
            if (String.IsNullOrEmpty(what))
            {
                return -1;
            }
            Predicate<XPathNavigator> bd = n => { return property.GetValue(n).Equals(what); };
            int ret = m_List.FindIndex(bd);
            return ret;
        }

        public bool IsSorted
        {
            get { throw new NotImplementedException("The method or operation is not implemented."); }
        }

        #region ListChangedEvents

        private void BuildList()
        {
            m_List.Clear();
            for (int i = 0; i < m_OrgList.Count; i++)
            {
                // The cast requires every node taken from the iterator to be an XPathNavigatorEx;
                // any other navigator type throws InvalidCastException here.
                XPathNavigatorEx nav = (XPathNavigatorEx)m_OrgList[i];
                XPathNavigatorEx tmp = (XPathNavigatorEx)nav.Clone();
                bool bOK = true;
                // An item without a Visible attribute is kept; with one, ValueAsBoolean decides,
                // and the original navigator, still on the element rather than the attribute, is
                // added.
                if (tmp.MoveToAttribute("Visible", ""))
                {
                    bOK = tmp.ValueAsBoolean;
                }

                if (bOK == true)
                {
                    m_List.Add(nav);
                }
            }
        }

        private void visattr_NodeChanged(object sender, XmlNodeChangedEventArgs e)
        {
            BuildList();
            if (m_ListChanged != null)
            {
                // Reset with index 0 tells bound controls to re-read the whole list, since any
                // number of items may have appeared or disappeared.
                m_ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        #endregion

        /// <summary>
        /// Backing delegate for ListChanged; whether it is null tells AddRemoveEvents if any
        /// subscriber remains.
        /// </summary>
        private event ListChangedEventHandler m_ListChanged;
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                m_ListChanged += value;
                AddRemoveEvents(true);
            }

            remove
            {
                m_ListChanged -= value;
                // Detaches the node handlers for good only when the last subscriber leaves;
                // otherwise they are detached and attached again.
                AddRemoveEvents(m_ListChanged != null);
            }
        }

        /// <summary>
        /// Visits every original item, hidden or not, that has a Visible attribute; each call first
        /// detaches visattr_NodeChanged and reattaches it only when add is true.
        /// </summary>
        private void AddRemoveEvents(bool add)
        {
            for (int i = 0; i < m_OrgList.Count; i++)
            {
                XPathNavigatorEx nav = (XPathNavigatorEx)m_OrgList[i];
                XPathNavigatorEx tmp = (XPathNavigatorEx)nav.Clone();
                if (tmp.MoveToAttribute("Visible", ""))
                {
                    tmp.NodeChanged -= new XmlNodeChangedEventHandler(visattr_NodeChanged);
                    if (add)
                    {
                        tmp.NodeChanged += new XmlNodeChangedEventHandler(visattr_NodeChanged);
                    }
                }
            }
        }


        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public void RemoveSort()
        {
            throw new NotImplementedException("RemoveSort.");
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotImplementedException("SortDirection."); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotImplementedException("SortProperty."); }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }
        #endregion

        #region IList Members

        public int Add(object value)
        {
            throw new NotImplementedException("Add.");
        }

        public void Clear()
        {
            throw new NotImplementedException("Clear.");
        }

        public bool Contains(object value)
        {
            throw new NotImplementedException("Contains.");
        }

        public int IndexOf(object value)
        {
            // Searches the visible items only; value must be an XPathNavigator or null, otherwise
            // the cast throws InvalidCastException.
            return m_List.IndexOf((XPathNavigator)value);
        }

        public void Insert(int index, object value)
        {
            throw new NotImplementedException("Insert.");
        }

        public bool IsFixedSize
        {
            get { throw new NotImplementedException("IsFixedSize."); }
        }

        public bool IsReadOnly
        {
            get { return m_ReadOnly; }
        }

        public void Remove(object value)
        {
            throw new NotImplementedException("Remove.");
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException("RemoveAt.");
        }

        public object this[int index]
        {
            get
            {
                // Indexes the visible items, so index runs from 0 to Count - 1 and hidden nodes
                // are skipped.
                XPathNavigator retNav = m_List[index];
                return retNav;
            }
            set
            {
                throw new NotImplementedException("this.set[].");
            }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException("CopyTo.");
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        public bool IsSynchronized
        {
            get { throw new NotImplementedException("IsSynchronized."); }
        }

        public object SyncRoot
        {
            get { throw new NotImplementedException("SyncRoot."); }
        }

        #endregion

        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        #endregion
    }
}
