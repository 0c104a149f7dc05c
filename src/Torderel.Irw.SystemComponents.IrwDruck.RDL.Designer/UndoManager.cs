/*
 * Records edits made to an XML report tree as undo entries and replays them in either direction.
 * DoUndo receives XObject change notifications, turns each one into an UndoRedoBufferElement and
 * passes it to Push, which gathers distinct entries in m_SaveUndoBuffer. SnapShot runs when
 * CollectMode is set to 0; it moves the gathered entries onto the undo stack as one group and
 * empties the redo stack. Pop or RedoPop hands a group to ExecuteUndoRedo, which reverts its
 * entries in reverse order and pushes the inverse entries onto the opposite stack. Lock stays set
 * during replay, so the tree changes made by undoing are not recorded as new edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    public class UndoManager
    {
        /// <summary>
        /// Each item is one undo step: the set of changes gathered between two snapshots.
        /// </summary>
        private readonly Stack<IEnumerable<UndoRedoBufferElement>> m_UndoBuffer = new Stack<IEnumerable<UndoRedoBufferElement>>();
        /// <summary>
        /// Holds the inverse groups built by ExecuteUndoRedo when it reverts an undo group.
        /// SnapShot empties this stack whenever a new edit group is committed.
        /// </summary>
        private readonly Stack<IEnumerable<UndoRedoBufferElement>> m_RedoBuffer = new Stack<IEnumerable<UndoRedoBufferElement>>();
        /// <summary>
        /// Entries gathered since the last snapshot; SnapShot pushes them as a single group.
        /// </summary>
        private readonly List<UndoRedoBufferElement> m_SaveUndoBuffer = new List<UndoRedoBufferElement>();
        /// <summary>
        /// While above 0, edits keep accumulating in m_SaveUndoBuffer instead of being committed.
        /// </summary>
        private int m_CollectMode;

        public IDesignView IDesignView { get; set; }

        /// <summary>
        /// Ignored while Lock is set. Duplicates are skipped through UndoRedoBufferElement.Equals,
        /// so repeated notifications for the same node and change kind are kept once. An empty
        /// buffer takes the first entry directly; the following Any check then finds that entry
        /// equal to itself, so it is not added twice.
        /// </summary>
        internal void Push(UndoRedoBufferElement undoRedoBufferElement)
        {
            if (Lock)
                return;

            if (m_SaveUndoBuffer.Count < 1)
            {
                m_SaveUndoBuffer.Add(undoRedoBufferElement);
            }
            if (m_SaveUndoBuffer.Any())
            {
                if (!m_SaveUndoBuffer.Any(buffer => buffer.Equals(undoRedoBufferElement)))
                {
                    m_SaveUndoBuffer.Add(undoRedoBufferElement);
                }
            }
        }

        /// <summary>
        /// Resets the collect counter through the field rather than the property, so no snapshot is
        /// taken here. Returns null when nothing can be undone; ExecuteUndoRedo returns early on
        /// null.
        /// </summary>
        internal IEnumerable<UndoRedoBufferElement> Pop()
        {
            m_CollectMode = 0;
            if (!m_UndoBuffer.Any())
                return null;
            var result = m_UndoBuffer.Pop();
            return result;
        }

        /// <summary>
        /// Returns null on an empty redo stack.
        /// </summary>
        internal IEnumerable<UndoRedoBufferElement> RedoPop()
        {
            if (!m_RedoBuffer.Any())
                return null;
            var result = m_RedoBuffer.Pop();
            return result;
        }

        private void UndoPush(IEnumerable<UndoRedoBufferElement> undoRedoBufferElement)
        {
            m_UndoBuffer.Push(undoRedoBufferElement);
        }

        private void RedoPush(IEnumerable<UndoRedoBufferElement> undoRedoBufferElement)
        {
            m_RedoBuffer.Push(undoRedoBufferElement);
        }

        internal bool CanUndo
        {
            get { return m_UndoBuffer.Any(); }
        }

        internal bool CanRedo
        {
            get { return m_RedoBuffer.Any(); }
        }

        /// <summary>
        /// Set by ExecuteUndoRedo for the length of a replay so that Push and DoUndo ignore the
        /// resulting tree changes.
        /// </summary>
        internal bool Lock { get; set; }

        /// <summary>
        /// Empties only the two stacks; entries still pending in m_SaveUndoBuffer stay.
        /// </summary>
        internal void Clear()
        {
            m_UndoBuffer.Clear();
            m_RedoBuffer.Clear();
        }

        /// <summary>
        /// Setting the value to 0 commits the gathered entries through SnapShot. Any other value
        /// only stores the count.
        /// </summary>
        internal int CollectMode
        {
            get { return m_CollectMode; }
            set
            {
                m_CollectMode = value;
                if (CollectMode == 0) SnapShot();
            }
        }

        /// <summary>
        /// Handles change notifications from the report's XML. A node change records the node
        /// together with a path to its enclosing container. An attribute change is recorded only
        /// for Value changes on an attribute that still has a parent.
        /// </summary>
        internal void DoUndo(object sender, XObjectChangeEventArgs e)
        {
            if (Lock)
                return;

            XNode changeNode = sender as XNode;
            XObjectChange state = e.ObjectChange;
            string oldValue = "";
            if (changeNode != null && changeNode.Parent != null)
            {
                // Text changes and Value changes are both stored as Value changes. A text node is
                // replaced by its parent element, so the entry points at the element that owns the
                // text.
                if (changeNode.NodeType == XmlNodeType.Text || (e.ObjectChange == XObjectChange.Value))
                {
                    // For a Textbox, the old value is the serialized Paragraphs child;
                    // ChangeXEleValue later recognises this string by the Paragraphs name it
                    // contains.
                    if (changeNode as XElement != null && ((XElement) changeNode).Name == Textbox.XmlName)
                        oldValue =
                            ((XElement) changeNode).Element(Paragraphs.XmlName).ToString();

                    // For a Tablix, the whole element is serialized, so undo can replace the table
                    // wholesale.
                    if (changeNode as XElement != null && ((XElement) changeNode).Name == Tablix.XmlName)
                        oldValue = changeNode.ToString();

                    if (changeNode.NodeType == XmlNodeType.Text)
                    {
                        oldValue = changeNode.ToString();
                        changeNode = changeNode.Parent;
                    }
                    state = XObjectChange.Value;
                }

                if (changeNode != null)
                {
                    // Builds a backslash-separated path from the nearest ancestor upward to the
                    // first container element, including that container. Each segment is the
                    // ancestor's Name attribute if present, otherwise its local name. Example: a
                    // Value element inside TextRun, TextRuns, Paragraph and Paragraphs of a
                    // Textbox named Text1 gives "TextRun\TextRuns\Paragraph\Paragraphs\Text1".
                    XElement parent = changeNode.Parent;
                    string parentPath = "";
                    while (parent != null)
                    {
                        if (parent.Name == Body.XmlName || parent.Name == PageHeader.XmlName ||
                            parent.Name == PageFooter.XmlName || parent.Name == Tablix.XmlName ||
                            parent.Name == Rectangle.XmlName || parent.Name == Textbox.XmlName ||
                            parent.Name == Image.XmlName || parent.Name == Line.XmlName || parent.Name == Page.XmlName ||
                            parent.Name == Report.XmlName)
                        {
                            break;
                        }

                        parentPath += (parent.Attribute("Name") != null
                                               ? parent.Attribute("Name").Value
                                               : parent.Name.LocalName) +
                                      "\\";
                        parent = parent.Parent;
                    }

                    // The container that stopped the loop becomes the last segment.
                    // ExecuteUndoRedo relies on this segment to locate the element again.
                    if (parent != null)
                    {
                        parentPath += (parent.Attribute("Name") != null
                                               ? parent.Attribute("Name").Value
                                               : parent.Name.LocalName) +
                                      "\\";
                    }
                    // Drops the trailing separator left by the last append.
                    parentPath = parentPath.TrimEnd(new[] {'\\'});


                    //löschen von Elementen aus der Designview
                    if (e.ObjectChange == XObjectChange.Remove && changeNode.NodeType == XmlNodeType.Element &&
                        ReportElement.IsReportElement((XElement) changeNode))
                    {
                        IDesignView.SelectedReportElements = null;
                        ReportElement element = (ReportElement)(XElement) changeNode;
                        element.Dispose();
                    }

                    // While collecting, structural changes inside paragraphs are skipped. Text
                    // edits there still come through as Value changes.
                    if (parentPath.Contains(Paragraphs.XmlName.LocalName) && e.ObjectChange != XObjectChange.Value &&
                        CollectMode > 0)
                        return;

                    Push(new UndoRedoBufferElement
                    {
                        Node = changeNode,
                        ParentElement = parentPath,
                        ObjectChange = state,
                        OldValue = oldValue
                    });
                }
            }
            else
            {
                // Attribute entries store only the parent's local name as their path, with no
                // chain of ancestors.
                XAttribute attribute = sender as XAttribute;
                if (attribute != null && attribute.Parent != null && e.ObjectChange == XObjectChange.Value)
                {
                    oldValue = attribute.Value;
                    Push(new UndoRedoBufferElement
                    {
                        Attribute = attribute,
                        ParentElement = attribute.Parent.Name.LocalName,
                        ObjectChange = state,
                        OldValue = oldValue
                    });
                }
            }
        }

        /// <summary>
        /// Reverts one group of entries. When redo is true the inverse entries go to the undo
        /// stack, otherwise to the redo stack. When saveundoredo is false, the Add and Value cases
        /// below record nothing and change nothing; only UndoAdd still detaches nodes.
        /// </summary>
        internal void ExecuteUndoRedo(IEnumerable<UndoRedoBufferElement> undoredoList, bool redo, bool saveundoredo = true)
        {
            // Lock, disabled report events and the tag mark the replay; the finally block restores
            // all three, including after an early return.
            Lock = true;
            IDesignView.Report.EnableEvents = false;
            IDesignView.Report.Tags.Add("IsInExecuteUndoRedoModus", true);
            List<UndoRedoBufferElement> redoBufferList = new List<UndoRedoBufferElement>();
            bool Tabiixchanged = false;
            try
            {
                if (undoredoList == null)
                    return;

                // Reverse order undoes later changes first, so each entry meets the tree state it
                // was recorded against.
                IEnumerable<UndoRedoBufferElement> reversedlist = undoredoList.Reverse();

                foreach (UndoRedoBufferElement undoRedoBuffer in reversedlist)
                {
                    if (undoRedoBuffer != null && undoRedoBuffer.ParentElement != null)
                    {
                        // Only the last path segment, the container, is used to resolve
                        // parentElement. Fixed sections are matched by element name, and any other
                        // container by the first descendant whose Name attribute equals the
                        // segment.
                        List<string> parentfinder = undoRedoBuffer.ParentElement.Split(new[] {'\\'}).ToList();
                        var parentEleName = parentfinder.Last();
                        XElement parentElement = null;
                        if (parentEleName == PageFooter.XmlName.LocalName)
                        {
                            parentElement = IDesignView.Report.Page.PageFooter.XEle;
                        }

                        if (parentEleName == Body.XmlName.LocalName)
                        {
                            parentElement = IDesignView.Report.Body.XEle;
                        }

                        if (parentEleName == PageHeader.XmlName.LocalName)
                        {
                            parentElement = IDesignView.Report.Page.PageHeader.XEle;
                        }

                        if (parentEleName == Page.XmlName.LocalName)
                        {
                            parentElement = IDesignView.Report.Page;
                        }

                        if (parentEleName == Report.XmlName.LocalName)
                        {
                            parentElement = IDesignView.Report;
                        }

                        parentElement = parentElement ??
                                        IDesignView.Report.XEle.Descendants()
                                            .FirstOrDefault(
                                                xele =>
                                                xele.Attribute("Name") != null &&
                                                xele.Attribute("Name").Value == parentEleName);

                        switch (undoRedoBuffer.ObjectChange)
                        {
                            case XObjectChange.Add:
                                UndoAdd(undoRedoBuffer.Node, undoRedoBuffer.ParentElement,
                                        redoBufferList, saveundoredo);
                                break;
                            case XObjectChange.Remove:
                                UndoRemove(parentElement, undoRedoBuffer.Node,
                                           undoRedoBuffer.ParentElement,
                                           redoBufferList, saveundoredo);
                                break;
                            case XObjectChange.Value:
                                // Node entries and attribute entries share the Value case; for an
                                // attribute entry Node is null.
                                XObject xneode = undoRedoBuffer.Node ?? (XObject)undoRedoBuffer.Attribute;
                                UndoValueChange(parentElement, xneode,
                                                undoRedoBuffer.ParentElement,
                                                undoRedoBuffer.OldValue, redoBufferList, saveundoredo);
                                break;
                            case XObjectChange.Name:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // Any entry whose container is a Tablix marks the tables for
                        // re-preparation after the loop.
                        if ((ReportBase)parentElement is Tablix)
                        {
                            Tabiixchanged = true;
                        }
                    }
                }

                if (Tabiixchanged)
                {
                    // Every Tablix in the body is prepared again, not only the ones that were
                    // touched.
                    foreach (Tablix tablix in IDesignView.Report.Body.Descendants<Tablix>())
                    {
                        tablix.Prepare(true);
                    }
                }
                // The inverse list is pushed even when it is empty.
                if (redo)
                    UndoPush(redoBufferList);
                else
                    RedoPush(redoBufferList);
            }
            catch (NullReferenceException)
            {
                return;
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            finally
            {
                Lock = false;
                IDesignView.Report.EnableEvents = true;
                IDesignView.Report.Tags.Remove("IsInExecuteUndoRedoModus");
            }
        }

        /// <summary>
        /// Reverts an add by detaching the node. When saving, it first records a Remove entry so
        /// that the opposite direction re-adds the node at the same path.
        /// </summary>
        internal void UndoAdd(XNode changeNode, string parentPath,
                              List<UndoRedoBufferElement> redoBufferList, bool saveundoredo = true)
        {
            if (saveundoredo)
            {
                redoBufferList.Add(new UndoRedoBufferElement
                {
                    Node = changeNode,
                    ParentElement = parentPath,
                    ObjectChange = XObjectChange.Remove
                });
            }

            // The cast requires an element; the report element wrapper is deselected and disposed
            // before the node is detached.
            if (ReportElement.IsReportElement((XElement)changeNode))
            {
                IDesignView.SelectedReportElements = null;
                ReportElement element = (ReportElement)(XElement)changeNode;
                element.Dispose();
            }
            if (changeNode.Parent != null)
                changeNode.Remove();
        }

        /// <summary>
        /// Reverts a removal by re-inserting the node beneath parentElement, following the recorded
        /// path back down. When saving, an Add entry is recorded first, so the opposite direction
        /// removes the node again.
        /// </summary>
        internal void UndoRemove(XElement parentElement, XNode changeNode, string parentPath, List<UndoRedoBufferElement> redoBufferList, bool saveundoredo = true)
        {
            if (saveundoredo)
            {
                redoBufferList.Add(new UndoRedoBufferElement
                {
                    Node = changeNode,
                    ParentElement = parentPath,
                    ObjectChange = XObjectChange.Add
                });

                List<string> parentFinderStrings = parentPath.Split(new[] { '\\' }).ToList();

                // The descent starts at the second-to-last segment, because the last segment is
                // parentElement itself. A one-segment path leaves parent null, so the node goes
                // straight into the container.
                XElement parent = parentFinderStrings.Count() >= 2 ? parentElement.Elements().FirstOrDefault(xele => xele.Name.LocalName == parentFinderStrings[parentFinderStrings.Count() - 2]) : null;


                // Continues toward index 0, each time taking the first child whose local name
                // matches. For the five-segment Text1 path above, the lookups are Paragraphs,
                // Paragraph, TextRuns, then TextRun. Once a lookup fails, parent stays null for
                // the remaining steps.
                for (int i = parentFinderStrings.Count() - 3; i >= 0; i--)
                {

                    parent = parent == null ? parent : parent.Elements().FirstOrDefault(xele => xele.Name.LocalName == parentFinderStrings[i]);

                }

                // If the path could not be followed, the node is added to the container instead.
                parent = parent ?? parentElement;
                parent.Add(changeNode);
            }
        }

        /// <summary>
        /// Dispatches on node type: elements go to ChangeXEleValue and attributes to
        /// ChangeAttributeValue.
        /// </summary>
        internal void UndoValueChange(XElement parentElement, XObject changeNode, string parentpaht, string oldValue, List<UndoRedoBufferElement> redoBufferList, bool saveundoredo = true)
        {

            if (saveundoredo)
            {
                if (changeNode.NodeType == XmlNodeType.Element)
                {
                    ChangeXEleValue(parentElement, changeNode as XElement, parentpaht, oldValue, redoBufferList);
                }

                if (changeNode.NodeType == XmlNodeType.Attribute)
                {
                    ChangeAttributeValue(changeNode, redoBufferList, oldValue);
                }
            }
        }

        /// <summary>
        /// Records the attribute's current value as the inverse entry before writing the stored old
        /// value back.
        /// </summary>
        private static void ChangeAttributeValue(XObject changeNode, List<UndoRedoBufferElement> redoBufferList,
                                                 string oldValue)
        {
            var attribute = changeNode as XAttribute;
            redoBufferList.Add(new UndoRedoBufferElement
            {
                Attribute = attribute,
                ParentElement = changeNode.Parent.Name.LocalName,
                ObjectChange =
                    XObjectChange.
                    Value,
                OldValue = attribute.Value
            });
            attribute.Value = oldValue;
        }

        /// <summary>
        /// Restores an element value in one of three ways, depending on the stored string. A
        /// serialized Tablix replaces the whole table, serialized Paragraphs replace the paragraph
        /// children, and anything else is a plain property value. The current state is captured in
        /// oldvalue, which here differs from the oldValue parameter, and is recorded as the inverse
        /// entry.
        /// </summary>
        private static void ChangeXEleValue(XElement parentElement, XElement changeNode, string parentpaht,
                                            string oldValue, List<UndoRedoBufferElement> redoBufferList)
        {
            XElement element = changeNode;
            XElement changetElement = null;
            string oldvalue = "";
            // Applies only when the element is a Tablix and the old value contains the Tablix
            // name. The parsed copy becomes the node of the inverse entry, because the current
            // table is removed from the tree.
            if (oldValue.Contains(Tablix.XmlName.LocalName) && element.Name.LocalName == Tablix.XmlName.LocalName)
            {
                changetElement = XElement.Parse(oldValue);
                changeNode = changetElement;

                // finde das übergeordnet node, welches geändert werden soll
                string[] parentFinderStrings = parentpaht.Split(new[] { '\\' });
                // Looks for the table's container as a direct child of parentElement, named by the
                // second-to-last path segment, then finds the table by its Name attribute. If
                // either lookup fails, nothing is replaced and the inverse entry keeps an empty
                // old value.
                XElement parent = parentFinderStrings.Count() >= 2 ? parentElement.Elements().FirstOrDefault(xele => xele.Name.LocalName == parentFinderStrings[parentFinderStrings.Count() - 2]) : null;
                if (parent != null)
                {
                    var tablixName = element.Attribute("Name").Value;
                    Tablix tablix =
                        (Tablix)
                        parent.Elements()
                            .FirstOrDefault(
                                xele =>
                                xele.Attribute("Name") != null && xele.Attribute("Name").Value == tablixName);

                    if (tablix != null)
                    {
                        // The current table XML is captured before removal, so the opposite
                        // direction can restore it.
                        oldvalue = tablix.XEle.ToString();
                        tablix.Remove();
                        tablix.Dispose();
                        parent.Add(changetElement);
                    }
                }
            }
            else
            {
                // The Paragraphs wrapper is kept in place; only its Paragraph children are swapped
                // for those parsed from the stored XML.
                if (oldValue.Contains(Paragraphs.XmlName.LocalName))
                {
                    oldvalue = element.Element(Paragraphs.XmlName).ToString();
                    if (!string.IsNullOrEmpty(oldValue))
                    {
                        var Pargraphs = (Paragraphs)element.Element(Paragraphs.XmlName);
                        var neuParangraphs = XElement.Parse(oldValue);

                        if (Pargraphs != null)
                        {
                            Pargraphs.Clear();

                            foreach (
                                var paragraph in neuParangraphs.Elements(Paragraph.XmlName))
                            {
                                Pargraphs.Add((Paragraph)paragraph);
                            }
                        }
                    }
                }
                else
                {
                    // Plain values are restored through the parent's SetProperty, keyed by the
                    // element's local name, instead of by writing the element text directly.
                    oldvalue = element.Value;
                    var reportBase = (ReportBase)element.Parent;
                    if (reportBase != null)
                    {
                        reportBase.SetProperty(element.Name.LocalName, oldValue);
                    }
                }
            }

            redoBufferList.Add(new UndoRedoBufferElement
            {
                Node = changeNode,
                ParentElement = parentpaht,
                ObjectChange = XObjectChange.Value,
                OldValue = oldvalue
            });
        }

        /// <summary>
        /// Does nothing while CollectMode is above 0 or when nothing was gathered. Otherwise the
        /// pending entries are copied into an array, so clearing the list does not empty the pushed
        /// group. The redo history is dropped because a new edit group has been committed.
        /// </summary>
        internal void SnapShot()
        {
            if (CollectMode == 0)
            {
                if (m_SaveUndoBuffer.Any())
                {
                    m_UndoBuffer.Push(m_SaveUndoBuffer.ToArray());
                    m_SaveUndoBuffer.Clear();
                    m_RedoBuffer.Clear();
                }
            }
        }

        /// <summary>
        /// One recorded change: either Node or Attribute is set, and ParentElement holds the
        /// backslash path used to locate the change again. OldValue holds the text needed to
        /// restore it.
        /// </summary>
        internal class UndoRedoBufferElement : IEquatable<UndoRedoBufferElement>
        {
            public XNode Node { get; set; }
            public XAttribute Attribute { get; set; }
            public string ParentElement { get; set; }
            public XObjectChange ObjectChange { get; set; }
            public string OldValue { get; set; }

            /// <summary>
            /// Two entries are equal when they refer to the same node, or else the same attribute,
            /// and have the same change kind. Path and old value are not compared, so Push keeps
            /// only the first entry recorded for a given target and change kind.
            /// </summary>
            public bool Equals(UndoRedoBufferElement other)
            {
                if (other == null)
                    return false;
                else
                    if (other.Node != null && other.Node.Equals(Node) && this.ObjectChange == other.ObjectChange)
                        return true;
                    else
                        if (other.Attribute != null && other.Attribute.Equals(Attribute) && other.ObjectChange == ObjectChange)
                            return true;
                        else
                            return false;
            }
        }
    }
}
