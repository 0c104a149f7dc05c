/*
 * Extends XmlDocument so that the elements, attributes and text nodes built through its factory
 * methods are the extended node types, and so that every navigator over its nodes is an
 * XPathNavigatorEx carrying the document, its IVariablen and its IReportServer. Text with {Binding
 * ...} markup is filled in through DoReplace, which either evaluates an XPath expression relative
 * to the node or reads a named variable. XInclude elements are expanded by DoIncludeCopy, which
 * loads or selects the referenced nodes and then splices them in place of the include element
 * through ReplaceNode. ResolveMode is shared state read by the element types, and it is cleared
 * for a moment while nodes from other XmlDocument-backed navigators are copied in.
 * ConvertFromString and Convert2String move typed values to and from XML lexical form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.Globalization;

using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Reports.Interface;


namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  ///<summary>
  /// Entspricht dem Microsoft XmlDocumentEx, aber erstellt eigene Xml Nodes bzw übergibt IVariablen realisation und Kontrolle an den Navigator
  ///</summary>
  public class XmlDocumentEx : XmlDocument, IDisposable
  {
    #region Members
    /// <summary>
    /// Matches binding markup of the form {Binding Type='expr' Attr1 Attr2}, ignoring case and
    /// pattern whitespace. For {Binding XPath='a/b' ReadOnly} the groups are type "XPath", expr
    /// "a/b" and one attribs capture "ReadOnly". A backslash-escaped quote may appear inside the
    /// quotes, so 'x=\'1\'' is captured whole.
    /// </summary>
    private const string s_RegexBindingstring = @"( \{ (Binding) \s+ (?<type> \w+) \s*=\s* '(?<expr> ([^']|\\')+?)' (\s+(?<attribs> \w+ )\s*)* \s*\})";
    internal static Regex s_RegexBinding = new Regex(s_RegexBindingstring, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Same pattern, but the attribute list is replaced by one required OneTime keyword, so it
    /// matches {Binding Variable='x' OneTime} and not bindings with other or additional attributes.
    /// </summary>
    internal static Regex s_RegexOneTimeBinding = new Regex(s_RegexBindingstring.Replace(@"(\s+(?<attribs> \w+ )\s*)*", @"\s+OneTime\s*"), RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Anchored copy of the binding pattern that matches only when the whole string is one binding,
    /// with optional surrounding whitespace. "{Binding XPath='a'}" matches, while "Sum: {Binding
    /// XPath='a'}" does not.
    /// </summary>
    internal static Regex s_RegexOnlyBinding = new Regex(@"^\s*( \{ (Binding) \s+ (?<type> \w+) \s*=\s* '(?<expr> ([^']|\\')+?)' (\s+(?<attribs> \w+ )\s*)* \s*\})\s*$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    private Torderel.Irw.SystemComponents.Reports.Interface.IVariablen m_Variablen;
    private IReportServer m_ReportServer;

    /// <summary>
    /// Captures the text between xpointer( and the last closing parenthesis, e.g. "/r/item[1]" from
    /// "xpointer(/r/item[1])". The greedy .+ keeps inner parentheses such as those of a function
    /// call.
    /// </summary>
    internal static Regex s_RegexXPointer = new Regex(@"xpointer\((?<xpath>.+)\)", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    internal delegate string EvaluateXPathTextDelegate(XmlNode node, string xpath);

    /// <summary>
    /// Values that GetVarAttribs combines with bitwise OR. Default and ReadWrite are both 0, so a
    /// binding without attributes yields ReadWrite.
    /// </summary>
    internal enum VarAttribsType
    {
      Default = 0,
      ReadWrite = 0,
      ReadOnly = 1,
      WriteOnly = 2,
      OneTime = 4
    }

    /// <summary>
    /// Bit flags tested by IsResolve and by the element types to choose which resolutions run. All
    /// and Default set the low 16 bits, covering every defined flag, and the remaining members are
    /// aliases of Nothing or All.
    /// </summary>
    [Flags]
    public enum ResolveModes
    {
      ///<summary>
      /// Auflösung ausgeschaltet
      ///</summary>
      Nothing = 0,
      ///<summary>
      /// Xinclude wird aufgelöst
      ///</summary>
      XInclude = 1,
      ///<summary>
      /// Binding XPath Pair ausgewertet
      ///</summary>
      BindingXPath = 2,
      ///<summary>
      /// Binding Variable Pair ausgearbeitet
      ///</summary>
      BindingVariable = 4,
      ///<summary>
      /// Vorhandensein des Attributes EnableNode
      ///</summary>
      EnableNode = 8,
      ///<summary>
      /// Vorhandensein des Attributes CultureInfo
      ///</summary>
      Culture = 16,

      ///<summary>
      /// Alles auflösen
      ///</summary>
      All = 0xffff,
      ///<summary>
      /// Alles auflösen - Default
      ///</summary>
      Default = 0xffff,
      ///<summary>
      /// Name the diagnostics and presentation use for Nothing: resolution switched off.
      ///</summary>
      None = Nothing,
      ///<summary>
      /// Resolve everything when the document is written.
      ///</summary>
      ResolveOnWrite = All,
      ///<summary>
      /// Name the print designer uses for All: everything resolved.
      ///</summary>
      Resolve = All,
      ///<summary>
      /// Name the print designer uses for Nothing: the raw document, never resolved.
      ///</summary>
      AlwaysIgnore = Nothing
    }
    #endregion

    #region Cstor

    ///<summary>
    /// Constructor
    ///</summary>
    public XmlDocumentEx(IReportServer server)
      : this(server, null)
    { }

    /// <summary>
    /// A new document resolves everything until a caller narrows the mode.
    /// </summary>
    private ResolveModes m_ResolveMode = ResolveModes.All;

    ///<summary>
    /// Constructor
    ///</summary>
    public XmlDocumentEx(IReportServer server, Torderel.Irw.SystemComponents.Reports.Interface.IVariablen variablen)
    {
      m_ReportServer = server;
      m_Variablen = variablen;
      // With PreserveWhitespace off, whitespace-only nodes between elements are not kept on load.
      PreserveWhitespace = false;
    }

    /// <summary>
    /// Klone das Document
    /// </summary>
    /// <param name="deep"></param>
    /// <returns></returns>
    public override XmlNode CloneNode(bool deep)
    {
      // The copy comes from Implementation.CreateDocument rather than from this type's
      // constructor, so it does not receive this document's server, variables or resolve mode.
      // With deep false, the result has no children.
      var newdoc = Implementation.CreateDocument();
      if (deep)
        foreach (XmlNode child in ChildNodes)
          newdoc.AppendChild(newdoc.ImportNode(child, true));
      return newdoc;
    }
    #endregion

    #region Properties

    ///<summary>
    /// IVariablen objekt
    ///</summary>
    public Torderel.Irw.SystemComponents.Reports.Interface.IVariablen Variablen
    {
      get { return m_Variablen; }
      set { m_Variablen = value; }
    }
    /// <summary>
    /// IReportServer oder <c>null</c>
    /// </summary>
    public IReportServer ReportServer
    {
      get { return m_ReportServer; }
      set { m_ReportServer = value; }
    }

    /// <summary>
    /// Href
    /// </summary>
    public string HRef
    {
      get;
      set;
    }

    /// <summary>
    /// Load
    /// </summary>
    /// <param name="reader"></param>
    public override void Load(XmlReader reader)
    {
      base.Load(reader);
    }

    /// <summary>
    /// Enables different resolves
    /// </summary>
    public ResolveModes ResolveMode
    {
      get { return m_ResolveMode; }
      set { m_ResolveMode = value; }
    }

    /// <summary>
    /// Flags that a mode is active
    /// </summary>
    /// <param name="mode"></param>
    /// <returns><c>true</c> if mode is active</returns>
    public bool IsResolve(ResolveModes mode)
    {
      // True only when every bit of mode is set. With ResolveMode XInclude|EnableNode (9),
      // IsResolve(EnableNode) gives 9&8 = 8 and is true, while IsResolve(XInclude|BindingXPath)
      // gives 9&3 = 1 and is false. IsResolve(Nothing) is always true.
      return (m_ResolveMode & mode) == mode;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// <see cref="XmlDocument.CreateNavigator(System.Xml.XmlNode)"/>
    /// </summary>
    /// <returns></returns>
    protected override XPathNavigator CreateNavigator(XmlNode node)
    {
      // Nodes of an XmlDocument obtain their navigators through this method, which is why Execute,
      // DoIncludeCopy and the element types can cast node.CreateNavigator() to XPathNavigatorEx.
      return CreateNavigatorEx(node);
    }

    /// <summary>
    /// Create a XPathNavigatorEx
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public XPathNavigatorEx CreateNavigatorEx(XmlNode node)
    {
      // The base navigator can be null for some node kinds; in that case null is returned instead
      // of a wrapper.
      XPathNavigator nav = base.CreateNavigator(node);
      if (nav == null)
        return null;
      return new XPathNavigatorEx(nav)
      {
        DocEx = this,
        Variablen = Variablen,
        ReportServer = ReportServer
      };
    }

    /// <summary>
    ///   <see cref="XmlDocument.CreateElement(string, string, string)"/>.
    /// </summary>
    public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
    {
      if (localName == "include" && namespaceURI.ToLower().EndsWith("/xinclude"))
        return new XmlElementExRefCopy(prefix, localName, namespaceURI, this);
      return new XmlElementEx(prefix, localName, namespaceURI, this);
    }

    /// <summary>
    ///   <see cref="XmlDocument.CreateAttribute(string, string, string)"/>.
    /// </summary>
    public override XmlAttribute CreateAttribute(string prefix, string localName, string namespaceURI)
    {
        return new XmlAttributeEx(prefix, localName, namespaceURI, this);
    }

    /// <summary>
    /// <see cref="XmlDocument.CreateTextNode(string)"/>
    /// </summary>
    public override XmlText CreateTextNode(string text)
    {
      // An ordinal, case-sensitive search for "{Binding" picks the binding-aware text node type;
      // any other text gets the plain extended type.
      if (text.Contains("{Binding"))
        return new XmlTextExUnknown(text, this);
      return new XmlTextEx(text, this);
    }
    #endregion

    #region Utilities

    /// <summary>
    /// Runs expression with a navigator from node, or from its parent when node's own navigator is
    /// not an XPathNavigatorEx. A null node gives null without any evaluation.
    /// </summary>
    internal static object Execute(XPathExpressionEx expression, XmlNode node)
    {
      object result = null;
      if (node != null)
      {
        XPathNavigatorEx navigator = node.CreateNavigator() as XPathNavigatorEx;
        if (navigator == null && node.ParentNode != null)
        {
          navigator = node.ParentNode.CreateNavigator() as XPathNavigatorEx;
        }
        result = expression.Execute(navigator);
      }
      return result;
    }
    /// <summary>
    /// Reduces an XPath result to a string. For a node set only the first node counts: its Value
    /// for an attribute or text, and its OuterXml for an element. An empty node set gives null,
    /// other node kinds go to Guard.OperationIsValid(false), and results that are not node sets go
    /// through Convert2String.
    /// </summary>
    internal static string EvalEvaluateResult(string xpath, object o)
    {
      XPathNodeIterator iter = o as XPathNodeIterator;
      if (iter != null)
      {
        if (iter.MoveNext())
        {
          switch (iter.Current.NodeType)
          {
            case XPathNodeType.Attribute:
            case XPathNodeType.Text:
              return iter.Current.Value;
            case XPathNodeType.Element:
              return iter.Current.OuterXml;
            default:
              Guard.OperationIsValid(false);
              break;
          }
        }
      }
      else
        return Convert2String(o);
      return null;
    }

    /// <summary>
    /// Replaces every regex match in input and returns the number of matches, with the rewritten
    /// text in replacement. When input is empty or node has no parent, replacement is input
    /// unchanged and 0 is returned. Example: "Total: {Binding Variable='Sum'}" with
    /// Variablen.Get("Sum") returning 5 becomes "Total: 5" and returns 1.
    /// </summary>
    internal static int DoReplace(XmlNode node, Regex regex, string input, out string replacement, EvaluateXPathTextDelegate evaluatexpathtextdelegate)
    {
      replacement = input;
      if (evaluatexpathtextdelegate == null)
      {
        // Without a caller-supplied evaluator, XPath and Eval bindings are evaluated by
        // EvaluateXPathText relative to node.
        evaluatexpathtextdelegate = EvaluateXPathText;
      }
      if (!string.IsNullOrEmpty(input) && node.ParentNode != null)
      {
        int count = 0;
        replacement = regex.Replace(input, delegate(Match m)
        {
          string rep = "";
          if (m.Success)
          {
            count++;
            string expr = m.Groups["expr"].Value;
            // Each escaped \' is turned back into a plain quote before evaluation, so a='x' is
            // evaluated for 'a=\'x\''.
            expr = expr.Replace("\\'", "'");
            // The type is compared in lower case, so XPath, xpath and Eval all take the XPath
            // branch. Variable reads from the owner document's Variablen and formats the value
            // with Convert2String, and any other type goes to Guard.OperationIsValid(false).
            switch (m.Groups["type"].Value.ToLower())
            {
              case "eval":
              case "xpath":
                rep = evaluatexpathtextdelegate(node, expr);
                break;
              case "variable":
                rep = Convert2String((node.OwnerDocument as XmlDocumentEx).Variablen.Get(expr));
                break;
              default:
                Guard.OperationIsValid(false);
                break;
            }
          }
          return rep;
        });
        // count is incremented inside the evaluator, so it holds the final total only after
        // Replace has returned.
        return count;
      }
      return 0;
    }

    /// <summary>
    /// Compiles xpath, runs it against node through Execute and reduces the result to a string
    /// through EvalEvaluateResult.
    /// </summary>
    internal static string EvaluateXPathText(XmlNode node, String xpath)
    {
      XPathExpressionEx expr = XPathExpressionEx.Create(xpath);
      object result = Execute(expr, node);
      return EvalEvaluateResult(xpath, result);
    }
    /// <summary>
    /// ORs together the flag named by each attribs capture, e.g. "ReadOnly OneTime" gives 1|4 = 5.
    /// Enum.Parse is called without ignoring case, so each word must be spelled exactly like the
    /// enum member.
    /// </summary>
    internal static VarAttribsType GetVarAttribs(Match m)
    {
      VarAttribsType result = VarAttribsType.ReadWrite;
      foreach (System.Text.RegularExpressions.Capture cap in m.Groups["attribs"].Captures)
      {
        result |= (VarAttribsType)(Enum.Parse(typeof(VarAttribsType), cap.Value));
      }
      return result;
    }
    /// <summary>
    /// Expands an XInclude element. The xpointer's XPath selects nodes from the document named by
    /// href, or from link's own document when href is empty, and the selection replaces link in its
    /// parent. Returns the first inserted node, or null when nothing was inserted.
    /// </summary>
    internal static XmlNode DoIncludeCopy(XmlElement link, String href, String xpointer)
    {
      if (string.IsNullOrEmpty(xpointer))
        xpointer = "first()";
      string xpath = s_RegexXPointer.Match(xpointer).Groups["xpath"].Value;
      if (xpath.Length == 0)
        throw new ArgumentException("xpointer ist falsch");
      XmlDocumentEx doc = (XmlDocumentEx)link.OwnerDocument;
      object objResult = null;

      if (!string.IsNullOrEmpty(href))
      {
        // Use Reportserver to Load additional xml file
        if (doc.ReportServer != null)
        {
          // When the server is the concrete ReportServer type, the document is fetched by GetDoc;
          // otherwise it comes from the interface's GetReportNavigable.
          ReportServer server = doc.ReportServer as ReportServer;

          IXPathNavigable navigable = null;
          try
          {
            if (server != null)
            {
              navigable = server.GetDoc(href);
            }
            else
              navigable = doc.ReportServer.GetReportNavigable(href);
          }
          catch (ArgumentException ex)
          {
            //  Wenn nicht aus dem Reportverzeichnis sondern direkt:
            //  z.B. TORDEREL.Reports.IRW.Vorschau.1.0\tools\fibu\NotGenUstVa.jrxml
            //  aufgerufen wird, gibt's Probleme, denn das wird nicht im ReportVerzeichnis sondern 
            //  direkt als File aufgerufen. Als Workaraoud wird hier explizit versucht
            //  das File zu finden.
            if (System.IO.File.Exists(href) == true)
            {
              // An ArgumentException from the server is recovered only when href names an existing
              // file, which is then loaded directly. Otherwise the error is traced and navigable
              // stays null for the guard below.
              Helper.TraceInfo(ReportsOPCodes.Common, "href invalid trying File:" + href);
              navigable = LoadXPathDocument(href);
            }
            else
            {
              Helper.TraceError(ReportsOPCodes.Common, ex);
            }
          }
          Guard.ArgumentNotNull(navigable, "unloadable report " + href);
          // The selection runs on the loaded document but uses link's navigator as the namespace
          // resolver, so prefixes in the XPath resolve against the namespaces in scope at the
          // include element.
          XmlNode node = ReplaceNode(link, navigable.CreateNavigator().Select(xpath, link.CreateNavigator()));
          // The first inserted node records its source href through the navigator's
          // CreateAttribute with prefix internalGR. This branch returns without reaching the
          // shared replacement code below.
          if (node != null)
            ((node.CreateNavigator() as XPathNavigatorEx)).CreateAttribute("internalGR", "href", "", href);
          return node;
        }
        else
        {
          // Without a report server, href is treated as a file path. When the document has a
          // BaseURI, the path is resolved against that URI's directory, and ".xml" is appended as
          // a second try if the plain name does not exist.
          var refuri = new Uri(@"file:\\" + href, UriKind.RelativeOrAbsolute);
          if (refuri.IsFile)
          {
            string file = refuri.GetLeftPart(UriPartial.Scheme);
            href = href.Replace(file, "");
            string basepath = "";
            if (doc.BaseURI.Length > 0)
              basepath = doc.BaseURI;
            if (!string.IsNullOrEmpty(basepath))
            {
              refuri = new Uri(Path.GetDirectoryName(basepath) + Path.DirectorySeparatorChar + href);
              if (!File.Exists(refuri.LocalPath))
              {
                refuri = new Uri(Path.GetDirectoryName(basepath) + Path.DirectorySeparatorChar + href + ".xml");
              }
            }
            // If no candidate file exists, objResult stays null, so the method returns null and
            // link stays in place.
            if (File.Exists(refuri.LocalPath))
            {
              XPathDocument result = LoadXPathDocument(refuri.LocalPath);
              // Evaluate can return a string, number or boolean as well as a node set; these cases
              // are told apart below.
              objResult = result.CreateNavigator().Evaluate(xpath);
            }
          }
        }
      }
      else
      {
        // With no href, the include points into its own document, and the XPath is evaluated from
        // the include element's position through XPathExpressionEx.
        XPathNavigatorEx cntx = link.CreateNavigator() as XPathNavigatorEx;
        objResult = XPathExpressionEx.EvalExpression(cntx, xpath);
      }

      // A node set is spliced in directly and a string is parsed as an XML fragment. Any other
      // result, such as a number or boolean, leaves link in place and returns null.
      XPathNodeIterator nodelist = objResult as XPathNodeIterator;
      if (nodelist != null)
        return ReplaceNode(link, nodelist);
      if (objResult is String)
        return ReplaceNode(link, (String)objResult);
      return null;
    }

    /// <summary>
    /// Reads a whole file into a read-only XPathDocument. DTDs are parsed, but because XmlResolver
    /// is null no external DTD or entity is fetched. The reader is disposed once the document is
    /// built.
    /// </summary>
    private static XPathDocument LoadXPathDocument(string path)
    {
      var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
      using (XmlReader reader = XmlReader.Create(path, settings))
        return new XPathDocument(reader);
    }

    /// <summary>
    /// Parses importtext as a fragment, so several top-level elements such as
    /// "&lt;a/&gt;&lt;b/&gt;" are allowed. Whitespace, comments and processing instructions are
    /// skipped before the nodes reach ReplaceNode.
    /// </summary>
    internal static XmlNode ReplaceNode(XmlNode node2replace, String importtext)
    {
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.ConformanceLevel = ConformanceLevel.Fragment;
      settings.CloseInput = true;
      settings.IgnoreWhitespace = true;               // suppress seperate white space nodes
      settings.IgnoreProcessingInstructions = true;   // suppress processing instructions <? ... ?>
      settings.IgnoreComments = true;                 //<! --  ... -->
      XmlReader reader = XmlReader.Create(new StringReader(importtext), settings);
      return ReplaceNode(node2replace, reader);
    }

    /// <summary>
    /// Reads the nodes through this document, so inserted elements are built by its factory and
    /// become the extended node types. Elements are inserted before node2replace in reading order,
    /// and nodes of other kinds are dropped. node2replace is removed even when no element was read.
    /// Returns the first inserted element or null; any exception is traced and also gives null.
    /// </summary>
    internal static XmlNode ReplaceNode(XmlNode node2replace, XmlReader importreader)
    {
      try
      {
        XmlDocumentEx doc = (XmlDocumentEx)node2replace.OwnerDocument;
        XmlNode parent = node2replace.ParentNode;
        // A null parent means node2replace is detached, so there is no place to splice the new
        // nodes into.
        if (parent == null || importreader == null)
          return null;
        //  Fertig zusammenstellen
        XmlNode firstNode = null;
        while (!importreader.EOF)
        {
          XmlNode resultNode = doc.ReadNode(importreader);
          if (resultNode.NodeType == XmlNodeType.Element)
          {
            resultNode = parent.InsertBefore(resultNode, node2replace);
            if (firstNode == null)
              firstNode = resultNode;
          }
        }
        parent.RemoveChild(node2replace);
        return firstNode;
      }
      catch (Exception ex)
      {
        Helper.TraceError(ReportsOPCodes.Common, ex);
        return null;
      }
    }
    /// <summary>
    /// Copies each node of importiter in front of node2replace and then removes node2replace. A
    /// null or empty iterator returns null and leaves node2replace in place.
    /// </summary>
    internal static XmlNode ReplaceNode(XmlNode node2replace, XPathNodeIterator importiter)
    {
      if (importiter != null)
      {
        XmlDocumentEx doc = (XmlDocumentEx)node2replace.OwnerDocument;
        XmlNode firstchild = null;
        XmlNode parent = node2replace.ParentNode;
        if (importiter.Count > 0)
        {
          foreach (XPathNavigator n in importiter)
          {
            // A leading node that is neither root nor element returns null before anything is
            // inserted. Such nodes are skipped once something has been inserted.
            if (n.NodeType != XPathNodeType.Root && n.NodeType != XPathNodeType.Element)
            {
              if (firstchild == null)
                return null;
              continue;
            }

            XPathNavigatorEx navex = n as XPathNavigatorEx;
            // Navigators from other stores, such as an XPathDocument, are copied by reading their
            // subtree into this document.
            if (navex == null)
            {
              var childnode = doc.ReadNode(n.ReadSubtree());
              childnode = parent.InsertBefore(childnode, node2replace);
              if (firstchild == null)
                firstchild = childnode;
            }
            else
            {
              // Nodes behind an XPathNavigatorEx are copied through their OuterXml and parsed
              // while this document's ResolveMode is Nothing. The finally block restores the
              // previous mode even if parsing or insertion throws.
              ResolveModes previousMode = doc.ResolveMode;
              try
              {
                doc.ResolveMode = ResolveModes.Nothing;
                String xml = ((IHasXmlNode)n).GetNode().OuterXml;
                var childnode = doc.ReadNode(XmlReader.Create(new StringReader(xml)));
                childnode = parent.InsertBefore(childnode, node2replace);
                if (firstchild == null)
                  firstchild = childnode;
              }
              finally
              {
                doc.ResolveMode = previousMode;
              }
            }
          }
          parent.RemoveChild(node2replace);
          return firstchild;
        }
      }
      return null;
    }


    /// <summary>
    /// Parses s with XmlConvert into the type given by resulttype's TypeCode, so the formats do not
    /// depend on culture: for example "true" or "1" for Boolean and "2.5" for Double. Null or empty
    /// input gives null, and unlisted types such as String return s unchanged. DateTime values are
    /// converted to local time.
    /// </summary>
    public static object ConvertFromString(String s, Type resulttype)
    {
      if (string.IsNullOrEmpty(s))
        return null;
      var t = Type.GetTypeCode(resulttype);
      switch (t)
      {
        case TypeCode.DateTime:
          return XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.Local);
        case TypeCode.Boolean:
          return XmlConvert.ToBoolean(s);
        case TypeCode.Int16:
          return XmlConvert.ToInt16(s);
        case TypeCode.Int32:
          return XmlConvert.ToInt32(s);
        case TypeCode.Int64:
          return XmlConvert.ToInt64(s);
        case TypeCode.UInt16:
          return XmlConvert.ToUInt16(s);
        case TypeCode.UInt32:
          return XmlConvert.ToUInt32(s);
        case TypeCode.UInt64:
          return XmlConvert.ToUInt64(s);
        case TypeCode.Byte:
          return XmlConvert.ToByte(s);
        case TypeCode.SByte:
          return XmlConvert.ToSByte(s);
        case TypeCode.Char:
          return XmlConvert.ToChar(s);
        case TypeCode.Decimal:
          // Only the last comma or period is examined. If it is a comma that is not at position 0,
          // it becomes a period, so "12,50" parses as 12.50.
          int last = s.LastIndexOfAny(new char[] { ',', '.' });
          if (last > 0 && s[last] == ',')
          {
            var sb = new StringBuilder(s);
            sb[last] = '.';
            s = sb.ToString();
          }

          return XmlConvert.ToDecimal(s);
        case TypeCode.Double:
          return XmlConvert.ToDouble(s);
        case TypeCode.Single:
          return XmlConvert.ToSingle(s);
      }
      return s;
    }

    ///<summary>
    /// Convert a object to a string
    ///</summary>
    public static string Convert2String(object value)
    {
      // Null gives "" and a string is returned as is. The string test must come before the
      // IEnumerable test, because a string is itself enumerable and would otherwise be split into
      // quoted characters.
      if(value == null)
       return "";
       
      if (value is string) 
        return (string)value;

      string result = "";
      var ie = value as IEnumerable;
      if (ie != null)
      {
        // Each element is converted recursively, quoted and followed by a comma. A list of 1 and 2
        // therefore gives "1","2", with the trailing comma included, and an empty collection gives
        // "".
        foreach (var o in ie)
        {
          result += "\"" + Convert2String(o) + "\",";
        }
      }
      else
      {
        // The listed primitive types are written by XmlConvert in invariant XML form: true becomes
        // "true" and 1.5m becomes "1.5" in any culture, and DateTime is written in local-time
        // form. Other types, such as Int64 or enums, fall back to ToString.
        switch (Type.GetTypeCode(value.GetType()))
        {
          case TypeCode.String:
            result = value.ToString();
            break;
          case TypeCode.DateTime:
            result = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Local);
            break;
          case TypeCode.Boolean:
            result = XmlConvert.ToString((bool)value);
            break;
          case TypeCode.Int16:
            result = XmlConvert.ToString((Int16)value);
            break;
          case TypeCode.Int32:
            result = XmlConvert.ToString((Int32)value);
            break;
          case TypeCode.Decimal:
            result = XmlConvert.ToString((Decimal)value);
            break;
          case TypeCode.Double:
            result = XmlConvert.ToString((Double)value);
            break;
          case TypeCode.Byte:
            result = XmlConvert.ToString((Byte)value);
            break;
          case TypeCode.Single:
            result = XmlConvert.ToString((Single)value);
            break;
          case TypeCode.Char:
            result = XmlConvert.ToString((Char)value);
            break;
          default:
            result = value.ToString();
            break;
        }
      }
      return result;
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// <see cref="M:System.IDisposable.Dispose"/>.
    /// </summary>
    public void Dispose()
    {
      // Drops the server and variables and removes all child nodes, so bindings and includes can
      // no longer be resolved through this document afterwards.
      m_ReportServer = null;
      m_Variablen = null;
      RemoveAll();
    }

    #endregion


  }

}
