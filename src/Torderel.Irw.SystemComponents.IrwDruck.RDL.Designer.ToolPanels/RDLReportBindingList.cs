/*
 * Exposes the child items of one report model element as a read-only, data-bindable list, with a
 * child list under each item so the report forms a tree of lists. Which children it lists depends
 * on the kind of parent. The children are built on first access and held in a cache. When a
 * descendant XML node is added or removed, a single idle-time callback is queued. That callback
 * drops the cache and raises a Reset so bound controls re-read the list. Nested lists are stored
 * in each child's Tags, which lets Dispose find and dispose the whole tree.
 */
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Image = System.Drawing.Image;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    /// <summary>
    /// Only read access is backed by data: the indexer, Count, GetEnumerator and the ITypedList
    /// members. Edit, add and remove are reported as not allowed.
    /// </summary>
    internal class RDLReportBindingList : IBindingList, IList, ICollection, IEnumerable, ITypedList, IDisposable
    {
        /// <summary>
        /// The element whose children this list shows. Its XML element's Changed event stays
        /// subscribed until Dispose.
        /// </summary>
        private ReportBase m_Parent;
        /// <summary>
        /// The child snapshot, or null when it must be rebuilt. GetCache fills it lazily and
        /// ClearCache resets it.
        /// </summary>
        private ReportBase[] m_Cache;
        /// <summary>
        /// Shared by all instances. It starts as an empty array, so the Images getter builds the
        /// items on first use.
        /// </summary>
        private static ValueListItem[] m_Images = new ValueListItem[0];

        /// <summary>
        /// LINQ to XML raises Changed on an element for changes in any of its descendants too, so
        /// this one subscription covers the whole subtree.
        /// </summary>
        public RDLReportBindingList(ReportBase parent)
        {
            this.m_Parent = parent;
            this.m_Parent.XEle.Changed += this.m_Parent_Changed;
        }

        /// <summary>
        /// Finds the owning Report so its EnableEvents flag and Tags can decide whether the change
        /// matters. Only structural changes lead to a refresh.
        /// </summary>
        private void m_Parent_Changed(object sender, XObjectChangeEventArgs e)
        {
            Report report = this.m_Parent.GetReport();

            if (report == null)
            {
                XNode ele = sender as XNode;
                if (ele != null)
                {
                    // Used when the parent cannot resolve its report, for example while detached.
                    // It walks up from the node that changed to the nearest ancestor with the
                    // report's XML name.
                    report = (Report)ele.Ancestors(Report.XmlName).FirstOrDefault();
                }
            }
            if (report == null)
            {
                return;
            }

            object vIsInExecuteUndoRedoModus;
            // A non-null value under this key lets changes through even when EnableEvents is
            // false, so undo and redo still refresh the list.
            report.Tags.TryGetValue("IsInExecuteUndoRedoModus", out vIsInExecuteUndoRedoModus);
            if (report.EnableEvents || vIsInExecuteUndoRedoModus != null)
            {
                // Value and name edits do not change which children exist, so they do not trigger
                // a rebuild.
                if (e.ObjectChange != XObjectChange.Add && e.ObjectChange != XObjectChange.Remove)
                {
                    return;
                }

                // Removing the handler before adding it keeps a single pending registration. A
                // burst of adds and removes then collapses into one refresh on the next idle.
                System.Windows.Forms.Application.Idle -= this.ApplicationOnIdle;
                System.Windows.Forms.Application.Idle -= this.ApplicationOnIdle;
                System.Windows.Forms.Application.Idle += this.ApplicationOnIdle;
            }
        }

        /// <summary>
        /// Runs once per queued change batch, because it unsubscribes itself before doing its work.
        /// </summary>
        private void ApplicationOnIdle(object sender, EventArgs eventArgs)
        {
            System.Windows.Forms.Application.Idle -= this.ApplicationOnIdle;
            System.Windows.Forms.Application.Idle -= this.ApplicationOnIdle;
            // The cache must be cleared before the Reset, because handlers of the Reset call Count
            // and the indexer, which rebuild it from the current model.
            this.ClearCache();
            if (this.ListChanged != null)
            {
                this.ListChanged((object)this, new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        /// <summary>
        /// Builds a collection holding only a BrowsableAttribute with the given flag.
        /// </summary>
        public static AttributeCollection CreateAttributes(XElement ele, bool browsable)
        {
            return new AttributeCollection(new Attribute[1]
            {
                 new BrowsableAttribute(browsable)
            });
        }

        /// <summary>
        /// Defines the columns every item shows: Typ and Name are browsable, while Id, Value and
        /// the Kinder child list are hidden. Items are produced lazily, so each enumeration creates
        /// new descriptors.
        /// </summary>
        public static IEnumerable<PropertyDescriptor> CreateProps(XElement ele)
        {
            Attribute[] browsableAttributes = ((IEnumerable)RDLReportBindingList.CreateAttributes(ele, true)).OfType<Attribute>().ToArray<Attribute>();
            Attribute[] hiddenAttributes = ((IEnumerable)RDLReportBindingList.CreateAttributes(ele, false)).OfType<Attribute>().ToArray<Attribute>();
            yield return (PropertyDescriptor)new RDLReportBindingList.XElementPropertyDescriptor("Typ", browsableAttributes);
            yield return (PropertyDescriptor)new RDLReportBindingList.XElementPropertyDescriptor("Name", browsableAttributes);
            yield return (PropertyDescriptor)new RDLReportBindingList.XElementPropertyDescriptor("Id", hiddenAttributes);
            yield return (PropertyDescriptor)new RDLReportBindingList.XElementPropertyDescriptor("Value", hiddenAttributes);
            yield return (PropertyDescriptor)new RDLReportBindingList.XElementListePropertyDescriptor(
                "Kinder",
                hiddenAttributes);
        }

        /// <summary>
        /// Picks children by the parent's runtime type, testing in this order: Report,
        /// ReportSection, Tablix, any IEnumerable, then a parent with report items. The order
        /// matters if a type matches more than one test. Whatever the branch, the result is never
        /// null, because an empty array is the fallback.
        /// </summary>
        private ReportBase[] GetCache()
        {
            if (this.m_Cache == null)
            {
                // A report lists only the section returned by FirstSection.
                if (this.m_Parent is Report)
                {
                    Report parent = (Report)this.m_Parent;
                    this.m_Cache = new ReportBase[1]
                    {
            (ReportBase) parent.FirstSection()
                    };
                }
                else if (this.m_Parent is ReportSection)
                {
                    ReportSection parent = (ReportSection)this.m_Parent;
                    List<ReportBase> reportBaseList = new List<ReportBase>();
                    // Sections list header, body and footer in that order and skip any part that
                    // is missing. For example, with no page header the list is Body followed by
                    // PageFooter.
                    if (parent.Page.PageHeader != null)
                    {
                        reportBaseList.Add((ReportBase)parent.Page.PageHeader);
                    }

                    if (parent.Body != null)
                    {
                        reportBaseList.Add((ReportBase)parent.Body);
                    }

                    if (parent.Page.PageFooter != null)
                    {
                        reportBaseList.Add((ReportBase)parent.Page.PageFooter);
                    }

                    this.m_Cache = reportBaseList.ToArray();
                }
                else if (this.m_Parent is Tablix)
                {
                    Tablix parent = (Tablix)this.m_Parent;
                    int columnCount = parent.GetColumnCount();
                    int rowCount = parent.GetRowCount();
                    List<ReportBase> reportBaseList = new List<ReportBase>();
                    // The grid is walked row by row. For a table with 2 rows and 3 columns, the
                    // cells are visited in the order (0,0), (0,1), (0,2), (1,0) and so on. Only
                    // cells with content and a report item are added, so the count can be lower
                    // than 6.
                    for (int index1 = 0; index1 < rowCount; ++index1)
                    {
                        for (int index2 = 0; index2 < columnCount; ++index2)
                        {
                            Tuple<CellContents, SizeF> cellContentSize = parent.GetCellContentSize(index1, index2);
                            if (cellContentSize != null)
                            {
                                CellContents cellContents = cellContentSize.Item1;
                                if (cellContents != null && cellContents.ReportItem != null)
                                {
                                    reportBaseList.Add((ReportBase)cellContents.ReportItem);
                                }
                            }
                        }
                    }

                    this.m_Cache = reportBaseList.ToArray();
                }
                else if (this.m_Parent is IEnumerable)
                {
                    List<ReportBase> reportBaseList = new List<ReportBase>();
                    foreach (object item in (IEnumerable)this.m_Parent)
                    {
                        reportBaseList.Add((ReportBase)item);
                    }

                    this.m_Cache = reportBaseList.ToArray();
                }
                else if (this.m_Parent.hasReportItems)
                {
                    ReportItems property = this.m_Parent.GetProperty<ReportItems>("ReportItems");
                    if (property != null)
                    {
                        this.m_Cache = property.ToArray<ReportItem>();
                    }
                }

                if (this.m_Cache == null)
                {
                    this.m_Cache = new ReportBase[0];
                }
            }
            return this.m_Cache;
        }

        private void ClearCache()
        {
            this.m_Cache = (ReportBase[])null;
        }

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public object AddNew()
        {
            throw new NotImplementedException();
        }

        public bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        public bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Answers 0, the first position, for every property and key.
        /// </summary>
        public int Find(PropertyDescriptor property, object key)
        {
            return 0;
        }

        public bool IsSorted
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public event ListChangedEventHandler ListChanged;

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public void RemoveSort()
        {
            throw new NotImplementedException();
        }

        public ListSortDirection SortDirection
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public PropertyDescriptor SortProperty
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// True because ListChanged is raised with a Reset after structural XML changes.
        /// </summary>
        public bool SupportsChangeNotification
        {
            get
            {
                return true;
            }
        }

        public bool SupportsSearching
        {
            get
            {
                return true;
            }
        }

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        public int Add(object value)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(object value)
        {
            throw new NotImplementedException();
        }

        public int IndexOf(object value)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        public bool IsFixedSize
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool IsReadOnly
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public void Remove(object value)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public object this[int index]
        {
            get
            {
                // Reading an item by index can rebuild the cache. An index outside the snapshot
                // throws from the array access.
                return (object)this.GetCache()[index];
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            get
            {
                // Equals the length of the cached snapshot, so the first read of Count also builds
                // the cache.
                return this.GetCache().Count<ReportBase>();
            }
        }

        public bool IsSynchronized
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public object SyncRoot
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates the same snapshot that the indexer and Count use, so they agree until the
            // next Reset.
            return this.GetCache().GetEnumerator();
        }

        /// <summary>
        /// listAccessors is ignored. Nested lists are typed through the same call and get the same
        /// five columns as the top level.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(
          PropertyDescriptor[] listAccessors)
        {
            return new PropertyDescriptorCollection(RDLReportBindingList.CreateProps((XElement)null).ToArray<PropertyDescriptor>());
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "Geri";
        }

        public static ValueListItem[] Images
        {
            // The shared items are built lazily when the array is null or empty. Each item pairs a
            // key with a caption and an icon from the resources.
            get
            {
                if (RDLReportBindingList.m_Images == null || !((IEnumerable<ValueListItem>)RDLReportBindingList.m_Images).Any<ValueListItem>())
                {
                    RDLReportBindingList.m_Images = new ValueListItem[11]
                    {
                        new ValueListItem((object) "Kopfbereich", "Kopfbereich")
                        {
                Image = (Image) Resources.FI_Seite_Kopf_24x24
                        },
                        new ValueListItem((object) "Fußbereich", "Fußbereich")
                        {
                Image = (Image) Resources.FI_Seite_Fuss_24x24
                        },
                        new ValueListItem((object) "Text", "Text")
                        {
                Image = (Image) Resources.FI_Text_24x24
                        },
                        new ValueListItem((object) "Textbox", "Textfeld")
                        {
                Image = (Image) Resources.FI_Text_24x24
                        },
                        new ValueListItem((object) "Rechteck", "Rechteck")
                        {
                Image = (Image) Resources.FI_Rechteck_24x24
                        },
                        new ValueListItem((object) "Tabelle", "Tabelle")
                        {
                Image = (Image) Resources.FI_Tabelle_24x24
                        },
                        new ValueListItem((object) "Linie", "Linie")
                        {
                Image = (Image) Resources.FI_Linie_24x24
                        },
                        new ValueListItem((object) "Bild", "Bild")
                        {
                Image = (Image) Resources.FI_Bild_24x24
                        },
                        new ValueListItem((object) "Detailbereich", "Detailbereich")
                        {
                Image = (Image) Resources.FI_Seite_Rahmenlos_24x24
                        },
                        new ValueListItem((object) "Ausdruck", "Ausdruck")
                        {
                Image = (Image) Resources.FI_Ausdruck_16x16
                        },
                        new ValueListItem((object) "Spalte", "Spalte")
                        {
                Image = (Image) Resources.FI_Sortieren_Spalte_einfuegen_16x16
                        }
                    };
                }
                return RDLReportBindingList.m_Images;
            }
        }


        public void Dispose()
        {
            // Unsubscribes first, so a change during teardown cannot queue another refresh.
            this.m_Parent.XEle.Changed -= this.m_Parent_Changed;
            // Calling GetCache can build the snapshot here if it was never read. That ensures
            // every child is visited.
            ReportBase[] cache = this.GetCache();
            foreach (ReportBase reportBase in cache)
            {
                if (reportBase.XEle != null)
                {
                    object obj;
                    // Child lists that the Kinder descriptor created live under this tag. The tag
                    // is removed so a later read creates a fresh list, and the child list is
                    // disposed recursively down the tree.
                    reportBase.Tags.TryGetValue("RDLReportBindingList", out obj);
                    if (obj != null)
                    {
                        reportBase.Tags.Remove("RDLReportBindingList");
                    }

                    RDLReportBindingList bindingList = obj as RDLReportBindingList;
                    if (bindingList != null)
                    {
                        bindingList.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Supplies the string columns Typ, Name and Id, and the Value column, which returns the
        /// item itself. SetValue and ResetValue do nothing, so bound edits are not written back.
        /// </summary>
        private class XElementPropertyDescriptor : PropertyDescriptor
        {
            public XElementPropertyDescriptor(string name, Attribute[] attrs)
                : base(name, attrs)
            {
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(XElement);
                }
            }

            /// <summary>
            /// A component that is not a ReportBase, or that has no XML element, yields an empty
            /// string for every column.
            /// </summary>
            public override object GetValue(object component)
            {
                ReportBase reportBase = component as ReportBase;
                ReportSection section = component as ReportSection;
                if (reportBase == null)
                {
                    return "";
                }

                if (reportBase.XEle == null)
                {
                    return "";
                }

                // A ReportSection shows fixed labels instead of its own names, with Value still
                // returning the section itself.
                if (section != null)
                {
                    switch (this.Name)
                    {
                        case "Name":
                            return "Dokument";
                        case "Id":
                            return "Auswertung";
                        case "Typ":
                            return "Detailbereich";
                        case "Value":
                            return component;
                    }
                    return "";
                }

                switch (this.Name)
                {
                    case "Name":
                        // A blank Name falls back to the display name. For example, an unnamed
                        // item shows the same text in Name as in Typ, while its Id stays blank.
                        if (string.IsNullOrWhiteSpace(reportBase.Name))
                        {
                            return reportBase.DisplayName;
                        }
                        return reportBase.Name;
                    case "Id":
                        return reportBase.Name;
                    case "Typ":
                        return reportBase.DisplayName;
                    case "Value":
                        return component;
                }
                return "";
            }

            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(string);
                }
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }

        /// <summary>
        /// Supplies the Kinder column. Its value is the nested binding list that gives each item
        /// its own children.
        /// </summary>
        private class XElementListePropertyDescriptor : PropertyDescriptor
        {
            public XElementListePropertyDescriptor(string name, Attribute[] attrs)
                : base(name, attrs)
            {
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(XElement);
                }
            }

            /// <summary>
            /// A component that is not a ReportBase yields null, meaning it has no children.
            /// </summary>
            public override object GetValue(object component)
            {
                ReportBase reportBase = component as ReportBase;
                if (reportBase == null)
                {
                    return null;
                }

                object bindingList;
                // Reuses the list already stored in the item's Tags, so repeated reads return the
                // same instance and only one Changed subscription exists per item. The stored list
                // is later disposed by the parent's Dispose.
                reportBase.Tags.TryGetValue("RDLReportBindingList", out bindingList);
                if (bindingList == null)
                {
                    bindingList = new RDLReportBindingList(reportBase);
                    reportBase.Tags.Add("RDLReportBindingList", bindingList);
                }
                return bindingList;
            }

            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(List<XElement>);
                }
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
