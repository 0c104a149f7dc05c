/*
 * Wraps an inner XPathNavigator and delegates most reads and edits to it, while adding two
 * behaviours to every move. First, a node that implements IXmlNodePrepare is replaced by what its
 * Prepare returns (DoPrepare). Second, m_Links maps each node produced from an
 * XmlElementExRelative back to that element, so sibling and parent moves from such a node are
 * routed through it (MovePre4Relative). Each Move method runs MovePre4Relative, then the inner
 * move, then DoPrepare. Clones share the document, report server and variables but get their own
 * copy of the link table. Extra helpers build element paths, ensure text nodes, convert values
 * through XmlDocumentEx and serialize subtrees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    public class XPathNavigatorEx : XPathNavigator, IHasXmlNode
    {
        /// <summary>
        /// SetBase unwraps nested XPathNavigatorEx instances, so this normally holds a plain
        /// navigator and delegation is one level deep.
        /// </summary>
        XPathNavigator m_Base;
        XmlDocumentEx m_DocEx;
        IReportServer m_ReportServer;
        IVariablen m_Variablen;
        /// <summary>
        /// Key is a node produced by preparing, value is the relative element it came from; each
        /// navigator owns its own dictionary instance.
        /// </summary>
        Dictionary<XmlNode, XmlElementExRelative> m_Links = new Dictionary<XmlNode, XmlElementExRelative>();

        public XPathNavigatorEx(XPathNavigator basenavi)
        {
            SetBase(basenavi);
        }

        /// <summary>
        /// Recursion strips any number of wrappers, e.g. wrapping an Ex that wraps a plain
        /// navigator stores that plain navigator.
        /// </summary>
        private void SetBase(XPathNavigator basenavi)
        {
            var tr = basenavi as XPathNavigatorEx;
            if (tr != null)
            {
                SetBase(tr.m_Base);
                return;
            }
            m_Base = basenavi;
        }

        /// <summary>
        /// Clones the inner navigator and copies the link table into a new dictionary, so moves on
        /// the copy never add or remove links in the original.
        /// </summary>
        private XPathNavigatorEx Copyto(XPathNavigatorEx dest)
        {
            if (dest == null)
            {
                dest = new XPathNavigatorEx(m_Base.Clone());
            }
            else
            {
                dest.SetBase(m_Base.Clone());
            }
            dest.m_DocEx = m_DocEx;
            dest.m_ReportServer = m_ReportServer;
            dest.m_Variablen = m_Variablen;
            dest.m_Links = new Dictionary<XmlNode, XmlElementExRelative>(m_Links);
            return dest;
        }

        internal XPathNavigator Base
        {
            get
            {
                return m_Base;
            }
        }

        public override XPathNavigator Clone()
        {
            var neu = Copyto(null);
            return neu;
        }

        public override XPathNavigator CreateNavigator()
        {
            return Copyto(null);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}: {2} Parent=", NodeType, GetNode().ToString(), Name);
        }

        /// <summary>
        /// Not set by the constructor, only copied by Clone; NameTable, the XmlReader insert
        /// overloads, AppendText and GetOuterXml all dereference it.
        /// </summary>
        public XmlDocumentEx DocEx
        {
            get { return m_DocEx; }
            set { m_DocEx = value; }
        }

        public IReportServer ReportServer
        {
            get { return m_ReportServer; }
            set { m_ReportServer = value; }
        }

        public IVariablen Variablen
        {
            get { return m_Variablen; }
            set { m_Variablen = value; }
        }

        /// <summary>
        /// Relies on the inner navigator implementing IHasXmlNode, as navigators over an
        /// XmlDocument do.
        /// </summary>
        public XmlNode GetNode()
        {
            return (m_Base as IHasXmlNode).GetNode();
        }

        private enum XPathDirection { MoveTo, MoveToFirstAttribute, MoveToFirstChild, MoveToFirstNamespace, MoveToNext, MoveToNextAttribute, MoveToNextNamespace, MoveToParent, MoveToPrevious }

        /// <summary>
        /// Returns null for "not handled, continue with the normal move" and true when the move was
        /// done here. Only MoveToNext, MoveToPrevious and MoveToParent are handled, and only when
        /// the current node has a link entry.
        /// </summary>
        private bool? MovePre4Relative(XPathDirection dir)
        {
            // Unwraps one level in case m_Base was replaced by a wrapper outside SetBase.
            if (m_Base is XPathNavigatorEx) { m_Base = (m_Base as XPathNavigatorEx).Base; }

            var node = GetNode();
            XmlElementExRelative xer;
            if (node != null && m_Links.TryGetValue(node, out xer))
            {
                switch (dir)
                {
                    case XPathDirection.MoveToFirstAttribute:
                        break;
                    case XPathDirection.MoveToFirstChild:
                        break;
                    case XPathDirection.MoveToFirstNamespace:
                        break;
                    case XPathDirection.MoveToPrevious:
                        if (xer != null)
                        {
                            var res = xer.MovePrevious();
                            m_Links.Remove(node);
                            if (res == null)
                            {
                                // With no previous node the navigator is put back on the relative
                                // element and null is returned, so the caller's ordinary move
                                // continues from the relative element's own place in the tree.
                                m_Base = (xer.CreateNavigator() as XPathNavigatorEx).m_Base;
                            }
                            else
                            {
                                m_Links.Add(res, xer);
                                m_Base = (res.CreateNavigator() as XPathNavigatorEx).m_Base;
                                return true;
                            }
                        }
                        break;
                    case XPathDirection.MoveToNext:
                        if (xer != null)
                        {
                            m_Links.Remove(node);
                            var res = xer.MoveNext();
                            if (res == null)
                            {
                                // Example: on the last node produced by a relative element,
                                // MoveToNext lands here on that element, and the caller then moves
                                // to its real next sibling.
                                m_Base = (xer.CreateNavigator() as XPathNavigatorEx).m_Base;
                            }
                            else
                            {
                                m_Links.Add(res, xer);
                                m_Base = (res.CreateNavigator() as XPathNavigatorEx).m_Base;
                                return true;
                            }
                        }
                        break;
                    case XPathDirection.MoveToParent:
                        if (xer != null)
                        {
                            // Moving up from a produced node lands on the relative element itself,
                            // not on its parent in the tree.
                            m_Base = (xer.CreateNavigator() as XPathNavigatorEx).m_Base;
                            m_Links.Remove(node);
                            return true;
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the current node repeatedly while it implements IXmlNodePrepare. The loop stops
        /// when Prepare returns the same node (stable) or null (failure: keep the last good node
        /// and return false). Example: relative element A prepares to B, which does not implement
        /// IXmlNodePrepare; links[B] = A is recorded, the navigator moves to B, and the result is
        /// true.
        /// </summary>
        private bool DoPrepare()
        {
            var old = GetNode();
            var node = old;
            var prep = node as IXmlNodePrepare;
            bool res = true;
            while (prep != null)
            {
                var newnode = node;
                node = prep.Prepare();
                if (node == null)
                {
                    node = newnode;
                    res = false;
                    break;
                }
                if (node == newnode) { break; }
                if (newnode is XmlElementExRelative)
                {
                    // Dictionary.Add throws if the produced node is already linked, so each
                    // produced node may be linked only once.
                    m_Links.Add(node, newnode as XmlElementExRelative);
                }
                prep = node as IXmlNodePrepare;
            }
            if (old != node)
            {
                // Re-bases only when preparing changed the node, so plain nodes keep their
                // original inner navigator.
                SetBase(node.CreateNavigator());
            }
            return res;
        }

        /// <summary>
        /// A first child whose Prepare fails is skipped by moving on to the next sibling that
        /// prepares; if none does, the navigator goes back to the parent.
        /// </summary>
        public override bool MoveToFirstChild()
        {
            var pre = MovePre4Relative(XPathDirection.MoveToFirstChild);
            if (pre.HasValue) { return pre.Value; }
            var old = m_Base.Clone();
            var res = m_Base.MoveToFirstChild();
            if (!res) { return false; }
            if (!DoPrepare())
            {
                res = MoveToNext();
            }
            if (!res)
            {
                m_Base = old;
            }
            return res;
        }

        public override bool MoveToNext()
        {
            // Base and links are snapshotted before MovePre4Relative, because that call already
            // changes both and a later failure must undo it.
            var old = m_Base.Clone();
            var oldLinks = new Dictionary<XmlNode, XmlElementExRelative>(m_Links);
            var pre = MovePre4Relative(XPathDirection.MoveToNext);
            if (pre.HasValue) { return pre.Value; }
            var res = m_Base.MoveToNext();
            if (!res) { m_Base = old; m_Links = oldLinks; return false; }
            // Siblings whose Prepare returns null are skipped one by one until one prepares or the
            // siblings run out.
            while (!DoPrepare())
            {
                res = m_Base.MoveToNext();
                if (!res) { break; }
            }
            if (!res)
            {
                m_Base = old;
                m_Links = oldLinks;
            }
            return res;
        }

        public override bool MoveToPrevious()
        {
            // Mirrors MoveToNext in the backward direction, including the snapshot and restore of
            // base and links.
            var old = m_Base.Clone();
            var oldLinks = new Dictionary<XmlNode, XmlElementExRelative>(m_Links);
            var pre = MovePre4Relative(XPathDirection.MoveToPrevious);
            if (pre.HasValue) { return pre.Value; }
            var res = m_Base.MoveToPrevious();
            while (!DoPrepare())
            {
                res = m_Base.MoveToPrevious();
                if (!res) { break; }
            }
            if (!res)
            {
                m_Base = old;
                m_Links = oldLinks;
            }
            return res;
        }

        public override bool MoveToParent()
        {
            var pre = MovePre4Relative(XPathDirection.MoveToParent);
            if (pre.HasValue) { return pre.Value; }
            var res = m_Base.MoveToParent();
            if (!res) { return false; }
            // A failed Prepare on the parent returns false without restoring the previous
            // position.
            return DoPrepare();
        }

        public override bool MoveTo(XPathNavigator other)
        {
            var pre = MovePre4Relative(XPathDirection.MoveTo);
            if (pre.HasValue) { return pre.Value; }
            var ex = other as XPathNavigatorEx;
            var res = false;
            if (ex != null)
            {
                // For another XPathNavigatorEx, the inner navigator is used and its link table is
                // copied, but only when the move succeeds, so relative context moves along with
                // the position.
                res = m_Base.MoveTo(ex.Base);
                if (res) { m_Links = new Dictionary<XmlNode, XmlElementExRelative>(ex.m_Links); }
            }
            else
            {
                res = m_Base.MoveTo(other);
            }
            if (!res) { return false; }
            return DoPrepare();
        }

        public override bool MoveToFirstAttribute()
        {
            var pre = MovePre4Relative(XPathDirection.MoveToFirstAttribute);
            if (pre.HasValue) { return pre.Value; }
            // Attribute and namespace moves return the DoPrepare result directly and keep the
            // moved position even when it is false.
            var res = m_Base.MoveToFirstAttribute();
            if (!res) { return false; }
            return DoPrepare();
        }

        public override bool MoveToNextAttribute()
        {
            var pre = MovePre4Relative(XPathDirection.MoveToNextAttribute);
            if (pre.HasValue) { return pre.Value; }
            var res = m_Base.MoveToNextAttribute();
            if (!res) { return false; }
            return DoPrepare();
        }

        public override bool MoveToFirstNamespace(XPathNamespaceScope namespaceScope)
        {
            var pre = MovePre4Relative(XPathDirection.MoveToFirstNamespace);
            if (pre.HasValue) { return pre.Value; }
            var res = m_Base.MoveToFirstNamespace(namespaceScope);
            if (!res) { return false; }
            return DoPrepare();
        }

        public override bool MoveToNextNamespace(XPathNamespaceScope namespaceScope)
        {
            var pre = MovePre4Relative(XPathDirection.MoveToNextNamespace);
            if (pre.HasValue) { return pre.Value; }
            var res = m_Base.MoveToNextNamespace(namespaceScope);
            if (!res) { return false; }
            return DoPrepare();
        }

        public override bool MoveToId(string id)
        {
            throw new NotSupportedException();
        }

        public override XPathNodeIterator Select(XPathExpression expr)
        {
            return base.Select(expr);
        }

        public override object Evaluate(XPathExpression expr, XPathNodeIterator context)
        {
            return base.Evaluate(expr, context);
        }

        public T GetAttribute<T>(string localName)
        {
            // Reads the attribute in the empty namespace only; a missing or empty attribute gives
            // default(T), e.g. 0 for int.
            string res = GetAttribute(localName, "");
            if (string.IsNullOrEmpty(res)) { return default(T); }
            return (T)XmlDocumentEx.ConvertFromString(res, typeof(T));
        }

        /// <summary>
        /// Empty text returns null before conversion is tried. A conversion error is traced and
        /// also gives null, e.g. Value "abc" as typeof(int) returns null. Callers therefore cannot
        /// tell empty from invalid.
        /// </summary>
        public override object ValueAs(Type returnType)
        {
            try
            {
                if (string.IsNullOrEmpty(Value))
                {
                    return null;
                }
                return base.ValueAs(returnType);
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
            }
            return null;
        }

        public override string Value
        {
            get { return m_Base.Value; }
        }

        public override void SetValue(string value)
        {
            m_Base.SetValue(value);
        }

        /// <summary>
        /// Getter gives the raw string value; setter converts any object through Convert2String
        /// before writing.
        /// </summary>
        public Object BindingValue
        {
            get
            {
                return Value;
            }
            set
            {
                SetValue(XmlDocumentEx.Convert2String(value));
            }
        }

        public override XPathExpression Compile(string xpath)
        {
            // Expressions are compiled through XPathExpressionEx, and its inner XPathExpression is
            // returned.
            var xe = XPathExpressionEx.Create(xpath);
            return xe.XPathExpression;
        }

        public override bool IsEmptyElement
        {
            get
            {
                // Uses the prepare-aware MoveToFirstChild on a clone, so an element with a text
                // child is not empty, and one whose children all fail Prepare counts as empty.
                XPathNavigatorEx clone = Clone() as XPathNavigatorEx;
                return !clone.MoveToFirstChild();
            }
        }

        public override bool IsSamePosition(XPathNavigator other)
        {
            // Compares inner navigators, unwrapping an XPathNavigatorEx argument first.
            var ex = other as XPathNavigatorEx;
            if (ex != null)
            {
                return m_Base.IsSamePosition(ex.Base);
            }
            return m_Base.IsSamePosition(other);
        }

        public override string LocalName
        {
            get
            {
                if (m_Base.LocalName.StartsWith(typeof(XmlElementExRelative).Name))
                {
                    return m_Base.LocalName;
                }
                return m_Base.LocalName;
            }
        }

        public override string BaseURI
        {
            get { return m_Base.BaseURI; }
        }

        public override string Name
        {
            get { return m_Base.Name; }
        }

        public override XmlNameTable NameTable
        {
            // Needs DocEx to be set.
            get { return m_DocEx.NameTable; }
        }

        public override string NamespaceURI
        {
            get { return m_Base.NamespaceURI; }
        }

        public override XPathNodeType NodeType
        {
            get { return m_Base.NodeType; }
        }

        public override string Prefix
        {
            get { return m_Base.Prefix; }
        }

        public override void CreateAttribute(string prefix, string localName, string namespaceURI, string value)
        {
            // An existing attribute with that name and namespace only gets its value overwritten;
            // otherwise the inherited creation adds a new one.
            var xel = GetNode() as XmlElement;
            if (xel != null)
            {
                var xatt = xel.GetAttributeNode(localName, namespaceURI);
                if (xatt != null)
                {
                    xatt.Value = value;
                    return; //bereits vorhanden
                }
            }
            base.CreateAttribute(prefix, localName, namespaceURI, value);
        }

        public override bool CanEdit
        {
            get { return true; }
        }

        public override XmlWriter PrependChild()
        {
            return m_Base.PrependChild();
        }

        public override void PrependChild(XmlReader newChild)
        {
            // Resolving is switched off while the reader's content is inserted, and the previous
            // mode is restored in finally even if the insert throws. The other XmlReader insert
            // overloads below follow the same pattern.
            var resmode = DocEx.ResolveMode;
            try
            {
                DocEx.ResolveMode = XmlDocumentEx.ResolveModes.Nothing;
                base.PrependChild(newChild);
            }
            finally
            {
                DocEx.ResolveMode = resmode;
            }
        }

        public override XmlWriter AppendChild()
        {
            return m_Base.AppendChild();
        }

        public override void AppendChild(XmlReader newChild)
        {
            var resmode = DocEx.ResolveMode;
            try
            {
                DocEx.ResolveMode = XmlDocumentEx.ResolveModes.Nothing;
                base.AppendChild(newChild);
            }
            finally
            {
                DocEx.ResolveMode = resmode;
            }
        }

        public override XmlWriter InsertAfter()
        {
            return m_Base.InsertAfter();
        }

        public override void InsertAfter(XmlReader newSibling)
        {
            var resmode = DocEx.ResolveMode;
            try
            {
                DocEx.ResolveMode = XmlDocumentEx.ResolveModes.Nothing;
                base.InsertAfter(newSibling);
            }
            finally
            {
                DocEx.ResolveMode = resmode;
            }
        }

        public override XmlWriter InsertBefore()
        {
            return m_Base.InsertBefore();
        }

        public override void InsertBefore(XmlReader newSibling)
        {
            var resmode = DocEx.ResolveMode;
            try
            {
                DocEx.ResolveMode = XmlDocumentEx.ResolveModes.Nothing;
                base.InsertBefore(newSibling);
            }
            finally
            {
                DocEx.ResolveMode = resmode;
            }
        }

        public override XmlWriter CreateAttributes()
        {
            return m_Base.CreateAttributes();
        }

        public override XmlWriter ReplaceRange(XPathNavigator lastSiblingToReplace)
        {
            return m_Base.ReplaceRange(lastSiblingToReplace);
        }

        public override void DeleteRange(XPathNavigator lastSiblingToDelete)
        {
            m_Base.DeleteRange(lastSiblingToDelete);
        }

        public override void DeleteSelf()
        {
            m_Base.DeleteSelf();
        }

        XmlNode IHasXmlNode.GetNode()
        {
            return GetNode();
        }

        /// <summary>
        /// Each accessor looks up the current node at call time, so add and remove must run while
        /// the navigator is on the same node; nodes without IXmlTextExtender ignore the handler.
        /// </summary>
        public event EventHandler BindingValueChanged
        {
            add
            {
                var tr = GetNode() as IXmlTextExtender;
                if (tr != null) { tr.BindingValueChanged += value; } //Wenn dies nicht greift, dann wird das Trace auf dem Parent bemerken
            }
            remove
            {
                var tr = GetNode() as IXmlTextExtender;
                if (tr != null) { tr.BindingValueChanged -= value; }
            }
        }

        public event XmlNodeChangedEventHandler NodeChanged
        {
            add
            {
                var tr = GetNode() as IXmlTextExtender;
                if (tr != null) { tr.NodeChanged += value; }
            }
            remove
            {
                var tr = GetNode() as IXmlTextExtender;
                if (tr != null) { tr.NodeChanged -= value; }
            }
        }

        public event XmlNodeChangedEventHandler NodeChanging
        {
            add
            {
                var tr = GetNode() as IXmlTextExtender;
                if (tr != null) { tr.NodeChanging += value; }
            }
            remove
            {
                var tr = GetNode() as IXmlTextExtender;
                if (tr != null) { tr.NodeChanging -= value; }
            }
        }

        #region extended methods

        /// <summary>
        /// Jedes Element gesplittet durch "/" wird als Kindknoten angehängt
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public XPathNavigator AppendChilds(string path)
        {
            // For each "/"-separated segment, the first matching child is reused or a new empty
            // element is appended. Example: "a/b" where a exists without b moves to a, appends
            // <b/> and returns a navigator on b. An empty path returns a clone of the current
            // position. Each segment serves both as an XPath step and as an element name.
            string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            XPathNavigator navi = Clone();
            foreach (string part in parts)
            {
                XPathNavigator naviSel = navi.SelectSingleNode(part);
                if (naviSel == null)
                {
                    navi.AppendChild(@"<" + part + @"/>");
                    // Re-selects the new element by name, because AppendChild leaves navi on the
                    // parent.
                    navi = navi.SelectSingleNode("./" + part);
                }
                else
                {
                    navi = naviSel;
                }
            }
            return navi;
        }

        /// <summary>
        /// Das aktuelle Element wird um einen Textknoten ergänzt, sofern es nicht einen Wert besitzt.
        /// Das aktuelle Element bleibt ausgewählt.
        /// </summary>
        /// <param name="text">der zu setzende Text</param>
        /// <param name="boverride">soll ein evtl. bereits vorhandener Text nur weitergenutzt (false) oder ersetzt (true) werden</param>
        public XPathNavigator AppendText(string text, bool boverride)
        {
            // null and empty text are both treated as "". When the current node is itself a value
            // node such as text or an attribute, or already has a text child, nothing is appended.
            // Example: on <x>3</x> with boverride false the returned navigator sits on the text
            // "3" unchanged. On <x/> a text node "5" is appended.
            if (string.IsNullOrEmpty(text)) { text = ""; }
            XPathNavigator navi = Clone();
            if (!hasValue(GetNode()) && !navi.MoveToChild(XPathNodeType.Text))
            {
                GetNode().AppendChild(DocEx.CreateTextNode(text));
                navi.MoveToChild(XPathNodeType.Text);
            }
            if (boverride) { navi.SetValue(text); }
            return navi;
        }

        public void EnsureTextNode()
        {
            AppendText("", false);
        }

        /// <summary>
        /// Creates the element path if needed, then makes sure its last element has a text node.
        /// </summary>
        public void EnsureTextNode(string xpath)
        {
            var navi = AppendChilds(xpath) as XPathNavigatorEx;
            if (navi != null)
            {
                navi.AppendText("", false);
            }
        }

        /// <summary>
        /// Ein Element in der Tiefe "path" wird erstellt, sofern es noch nicht existiert, und der
        /// angegebene Wert gesetzt.
        /// </summary>
        /// <param name="path">Die zu verwendeten Elemente und ihre parents getrennt durch "/"</param>
        /// <param name="value">Der zu setzende Wert</param>
        public XPathNavigator SetValue(string path, object value)
        {
            // Creates the path if needed and overwrites the text of its last element.
            XPathNavigatorEx navi = (XPathNavigatorEx)AppendChilds(path);
            return navi.AppendText(XmlDocumentEx.Convert2String(value), true);
        }

        public object ValueAs(string path, Type type)
        {
            // The path is created when missing, so reading can add elements. An element target is
            // read through its first child. An element without children returns null. Example:
            // "a/b" on <a><b>7</b></a> as int gives 7.
            XPathNavigatorEx navi = (XPathNavigatorEx)AppendChilds(path);
            if (!hasValue(navi.GetNode()))
            {
                if (!navi.MoveToFirstChild()) { navi = null; }
            }
            if (navi == null) { return null; }
            return navi.ValueAs(type);
        }

        public bool IsRelative
        {
            // False for nodes that do not implement IXmlTextExtender.
            get
            {
                var xtxe = GetNode() as IXmlTextExtender;
                return xtxe != null && xtxe.IsRelative;
            }
        }

        public void SetChildElement(string localName, string namespaceURI, Object val)
        {
            var value = XmlDocumentEx.Convert2String(val);
            var navi = Clone() as XPathNavigatorEx;
            // An existing child gets its text replaced; a missing one is appended with the value
            // as its content and no prefix.
            if (!navi.MoveToChild(localName, namespaceURI))
            {
                navi.AppendChildElement("", localName, namespaceURI, value);
            }
            else
            {
                navi.AppendText(value, true);
            }
        }

        public void SetAttribute(string localName, string namespaceURI, Object val)
        {
            var value = XmlDocumentEx.Convert2String(val);
            var navi = Clone() as XPathNavigatorEx;
            // A missing attribute is written through CreateAttributes with the local name only; an
            // existing one gets its value replaced.
            if (!navi.MoveToAttribute(localName, namespaceURI))
            {
                using (var wtr = navi.CreateAttributes())
                {
                    wtr.WriteAttributeString(localName, value);
                    wtr.Close();
                }
            }
            else
            {
                navi.SetValue(value);
            }
        }

        public void ToFile(string file)
        {
            var set = new XmlWriterSettings();
            set.ConformanceLevel = ConformanceLevel.Auto; // Nur für den debug-Ausgabe
            set.OmitXmlDeclaration = true;
            set.Indent = true;
            // The subtree is wrapped in a <debug> element, so the file has a single root even for
            // text or attribute positions.
            using (var wtr = XmlWriter.Create(file, set))
            {
                wtr.WriteStartElement("debug");
                WriteSubtree(wtr);
                wtr.WriteEndElement();
            }
        }

        public void DocToFile(string file)
        {
            // Saves the whole document, not just the subtree at the current position.
            DocEx.Save(file);
        }

        public string UniqueId
        {
            get
            {
                //In .NET 3.0 gibt es extra eine Eigenschaft für die UniqueId. Leider gibt es diese nicht auf XmlNodeNavigator :-(
                PropertyInfo pi = typeof(XPathNavigator).GetProperty("UniqueId", BindingFlags.Instance | BindingFlags.NonPublic);
                if (pi != null)
                {
                    return (string)pi.GetValue(this, null);
                }
                return "";
            }
        }

        public string GetParents()
        {
            // Builds a path from the root, adding [@Name='...'] for each ancestor that has a Name
            // attribute. Example without prepared nodes: c under b Name="x" under document element
            // a gives "//a/b[@Name='x']/c". The extra leading "/" comes from the root node's empty
            // name.
            XPathNavigatorEx navi = (XPathNavigatorEx)Clone();
            StringBuilder sb = new StringBuilder(navi.Name);
            sb.Insert(0, '/');
            while (navi.MoveToParent())
            {
                var val = navi.GetAttribute("Name", "");
                if (!string.IsNullOrEmpty(val))
                {
                    sb.Insert(0, string.Format("[@Name='{0}']", val));
                }
                sb.Insert(0, navi.Name);
                sb.Insert(0, '/');
            }
            return sb.ToString();
        }

        public string GetOuterXml(XmlDocumentEx.ResolveModes mode)
        {
            return GetOuterXml(mode, null);
        }

        public string GetOuterXml(XmlDocumentEx.ResolveModes mode, string xpath)
        {
            // An xpath that selects nothing falls back to the current position instead of
            // returning null.
            var clone = Clone() as XPathNavigatorEx;
            if (!string.IsNullOrEmpty(xpath))
            {
                clone = clone.SelectSingleNode(xpath) as XPathNavigatorEx;
            }
            if (clone == null) clone = Clone() as XPathNavigatorEx;
            var oldmode = DocEx.ResolveMode;
            // The requested resolve mode applies only while writing and is restored in finally.
            DocEx.ResolveMode = mode;
            try
            {
                using (var tr = new StringWriter())
                {
                    var set = new XmlWriterSettings();
                    set.CloseOutput = true;
                    set.OmitXmlDeclaration = true;
                    set.ConformanceLevel = ConformanceLevel.Fragment;
                    set.Indent = true;
                    // Fragment output with entitized newlines and one attribute per line, so text
                    // and attribute positions serialize as well as elements.
                    set.NewLineHandling = NewLineHandling.Entitize;
                    set.NewLineOnAttributes = true;
                    set.Encoding = Encoding.UTF8;
                    using (var wtr = XmlWriter.Create(tr, set))
                    {
                        clone.WriteSubtree(wtr);
                    }
                    return tr.ToString();
                }
            }
            finally
            {
                DocEx.ResolveMode = oldmode;
            }
        }

        /// <summary>
        /// Serializes the current subtree with resolving switched off.
        /// </summary>
        public string OuterXmlOhne
        {
            get
            {
                return GetOuterXml(XmlDocumentEx.ResolveModes.Nothing);
            }
        }

        public static void MoveNode(XPathNavigator source, XPathNavigator dest, bool before)
        {
            // source must be an XPathNavigatorEx. Its unresolved XML is inserted at dest first and
            // only then is source deleted, so a failed insert leaves the original in place.
            var xml = (source as XPathNavigatorEx).OuterXmlOhne;
            if (before)
            {
                dest.InsertBefore(xml);
            }
            else
            {
                dest.InsertAfter(xml);
            }
            source.DeleteSelf();
        }

        /// <summary>
        /// Static form of UniqueId for any navigator, with the same empty-string fallback.
        /// </summary>
        public static string GetUniqueId(XPathNavigator navi)
        {
            //In .NET 3.0 gibt es extra eine Eigenschaft für die UniqueId. Leider gibt es diese nicht auf XmlNodeNavigator :-(
            PropertyInfo pi = typeof(XPathNavigator).GetProperty("UniqueId", BindingFlags.Instance | BindingFlags.NonPublic);
            if (pi != null)
            {
                return (string)pi.GetValue(navi, null);
            }
            return "";
        }

        #endregion


        private static bool hasValue(XmlNode node)
        {
            // True for node types that carry their own value, such as attributes, text, CDATA,
            // comments, whitespace and processing instructions. False for elements, documents and
            // every other type.
            switch (node.NodeType)
            {
                case XmlNodeType.Attribute:
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.Comment:
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                case XmlNodeType.XmlDeclaration:
                    System.Diagnostics.Debug.Assert(!node.HasChildNodes);
                    return true;
                default:
                    System.Diagnostics.Debug.Assert(node.HasChildNodes);
                    return false;
            }
        }

    }
}
