using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
  /// <summary>
  /// Klasse, die die Variablen zur Verfuegung stellt.
  /// </summary>
  public partial class BaseVariablen : IVariablen, IDisposable
  {
    /// <summary>
    /// Each alternative needs at least two characters and must not end in a backslash. So an
    /// escaped "\}" does not close a placeholder, and one-character names such as {a} are never
    /// replaced. With IgnorePatternWhitespace the spaces in this pattern are ignored.
    /// </summary>
    private const string RegExpressionVariablen = @"( (?<variable>[\w\\\{\}#%+-\.']+?[^\\])|(?<expression>[^/]+?[^\\])|(?<xpath>.+?[^\\]) ) ";
    #region protected

    protected Hashtable m_Hashtable = new Hashtable();
    /// <summary>
    /// Change handlers per key for this scope only. They fire only when a key is written in this
    /// scope's own table, not when Set writes through to a parent.
    /// </summary>
    protected Hashtable m_Events = new Hashtable();
    /// <summary>
    /// Lookups that miss here continue up this chain. A write to an existing key goes to the
    /// nearest scope holding it.
    /// </summary>
    protected BaseVariablen m_Parent;

    private IXPathNavigable m_Node;

    #endregion

    #region static

    private static Regex s_ReplaceRegex;
    private static Regex s_ReplaceCrystalRegex;

    #endregion

    #region Constructors

	public BaseVariablen(IXPathNavigable node)
    {
      m_Node = node;
    }

    #endregion

    #region Properties

    /// <summary>
    /// This is the current node (of the current file) for all expressions and varibales
    /// </summary>
    public IXPathNavigable Node
    {
		get { return m_Node; }
		set { m_Node = value; }
    }

    /// <summary>
    /// Creates an empty child scope over the same node. Reads fall through to this scope, new keys
    /// stay in the child, and change handlers are not carried over.
    /// </summary>
    public BaseVariablen CloneHierarchically()
    {
      // die ganze Parent-Hirarchie soll übergeben werden
      BaseVariablen var = new BaseVariablen(m_Node);
      var.m_Parent = this;
      return var;
    }

    #endregion

    #region Get

    /// <summary>
    /// Key must not be null or an empty string, since ContainsKey(null) and s[0] on "" both throw.
    /// Formatted lookups ("name#format") always return a string, empty when unset; plain lookups
    /// may return null.
    /// </summary>
    public object Get(object key)
    {
      object val = null;

      string s = key as string;
      if (s != null)
      {
        // check if variable should not be returned
        if (s[0] == '~')
        {
          // A leading '~' skips the format handling. The search below uses the key without the
          // '~'.
          s = s.Substring(1);
          key = s;
          // this construct returns the whole variable container
          if (string.Compare(s, "AlleVariablen", true) == 0)
          {
            return m_Hashtable;
          }
        }
        else
        {
          // check for format
          int pos = s.IndexOf('#');
          if (pos >= 0)
          {
            // Splits at the first '#' only: "betrag#0.00" reads "betrag" and formats it with
            // "0.00". A key ending in '#' formats with an empty format.
            string[] ss = {s.Substring(0, pos), s.Substring(pos + 1, s.Length - pos - 1)};
            string valstr = String.Empty;

            val = Get(ss[0]);

            //*** Array
            Array valuearr = val as Array;
            // Arrays become a quoted, comma-terminated list: {1, 2} with "00" gives "01","02",
            // with the trailing comma kept. An empty array gives "".
            if (valuearr != null)
            {
              foreach (object fval in valuearr)
              {
                if (fval is IFormattable && ss[1].Length > 0)
                {
                  string valstrtmp = ((IFormattable) fval).ToString(ss[1], null);
                  valstr += "\"" + valstrtmp + "\",";
                }
                else
                {
                  valstr += "\"" + fval.ToString() + "\",";
                }
              }
              return valstr;
            } //*** end array

            IFormattable ifval = val as IFormattable;
            if (ifval != null)
            {
              // A null provider formats with the current culture.
              valstr = ifval.ToString(ss[1], null);
            }
            else if (val != null)
            {
              valstr = val.ToString();
            }

            return valstr;
          }
        }
      }

      // handle key with value
      if (val == null)
      {
        bool bFound = false;

        lock (m_Hashtable.SyncRoot)
        {
          //*** search in current container
          bFound = m_Hashtable.ContainsKey(key);
          // Uses ContainsKey, not a null check: a key stored here with a null value ends the
          // search and hides the parent's value.
          if (bFound)
          {
            val = m_Hashtable[key];
          }
        }
        if (!bFound && m_Parent != null)
        {
          val = m_Parent.Get(key);
        }
      }

      //*** handling the 2 delegate/asyncjob for the variable get functions
      if (val != null)
      {
        // Stored getters run on every read and receive this scope, the one asked, not the one
        // holding them.
        GetVariable gfunc = val as GetVariable;
        if (gfunc != null)
        {
          // always call the current function
          val = gfunc(this, key);
        }
        else
        {
          AsyncJob job = val as AsyncJob;
          if (job != null)
          {
            // Blocks the caller until the job finishes, then reads the key again so the current
            // entry is resolved by the same rules.
            job.WaitForFinish();
            // always call the current function
            val = Get(key);
          }
        }
      }

      return val;
    }

    #endregion

    #region private Get

    #region SetInParent

    /// <summary>
    /// Im Parent Hierarchie nach der Variable suchen und diese belegen.
    /// Falls nichts gefunden wurde, wird die Variable im aktuellen Layer angelegt.
    /// </summary>
    /// <returns>Variable belegt: true, sonst false.</returns>
    private bool SetInParent(object key, object val)
    {
      // Only one scope's lock is held at a time; it is released before moving to the parent.
      lock (m_Hashtable.SyncRoot)
      {
        if (m_Hashtable.ContainsKey(key))
        {
          SetInternal(key, val);
          return true;
        }
      }
      if (m_Parent != null)
      {
        return m_Parent.SetInParent(key, val);
      }
      return false;
    }

    #endregion

    #endregion

    #region Set

    public void Set(object key, object val)
    {
      // Falls back to the current scope only when no scope in the chain has the key.
      if (!SetInParent(key, val))
      {
        lock (m_Hashtable.SyncRoot)
        {
          SetInternal(key, val);
        }
      }
    }

    #endregion

    #region private Set

    #region SetInternal

    /// <summary>
    /// Setzt die Variable im aktuellen Layer.
    /// </summary>
    private void SetInternal(object key, object val)
    {
      // Caller must hold m_Hashtable's lock. A value equal to the stored one neither writes nor
      // notifies. A missing or null entry is always written and notified, even with null. Handlers
      // run while the lock is held.
      object test = m_Hashtable[key];
      if (test == null || !test.Equals(val))
      {
        m_Hashtable[key] = val;

        EventHandler eventhandler = (EventHandler) m_Events[key];
        if (eventhandler != null)
          eventhandler(key, EventArgs.Empty);
      }
    }

    #endregion

    #endregion

    #region private XPath evaluation

    /// <summary>
    /// Evaluates the XPath expression on the current node and merges the texts of all found nodes.
    /// </summary>
    /// <param name="xpath">XPath-Ausdruck.</param>
    /// <returns>Zusammengefasster Text der Knoten.</returns>
    public string GetXml(string xpath)
    {
      // Node must be set. A result that is not a node set (number, string, boolean) gives "". Node
      // texts are joined with no separator.
      XPathNavigator navi = m_Node.CreateNavigator();

      object ret = EvalExpression(navi, xpath);
      XPathNodeIterator nodes = ret as XPathNodeIterator;
      string retstr = "";
      if (nodes != null)
      {
        // merge all texts of nodes
        while (nodes.MoveNext())
        {
          XPathNavigator node = nodes.Current;
          if (node.NodeType == XPathNodeType.Text)
          {
            retstr += node.Value;
          }
          else
          {
            retstr += node.InnerXml;
          }
        }
      }

      return retstr;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Client-Interface des Container.
    /// Wenn eine Variable des Levels und aller Parent-Level nicht schreibbar ist,
    /// wird sie im aktuellen Level angelegt und belegt.
    /// Wenn die Variable im aktuellen Level belegt werden darf, dann nur dort.
    /// </summary>
    ///<param name="Name">Variablenname.</param>
    public object this[string Name]
    {
      get { return Get(Name); }
      set { Set(Name, value); }
    }

    public void AddChangedEvent(object key, EventHandler eventhandler)
    {
      if (m_Events.ContainsKey(key))
      {
        // Combine keeps earlier handlers. Remove can leave a null entry, which SetInternal skips.
        m_Events[key] = Delegate.Combine(m_Events[key] as Delegate, eventhandler);
      }
      else
      {
        m_Events[key] = eventhandler;
      }
    }

    public void RemoveChangedEvent(object key, EventHandler eventhandler)
    {
      if (m_Events.ContainsKey(key))
      {
        m_Events[key] = Delegate.Remove(m_Events[key] as Delegate, eventhandler);
      }
    }

    protected virtual string RegExReplacer(Match m)
    {
      string s = "";
      if (m != null && m.Success)
      {
        // handles normal variables #variable#
        Group g = m.Groups["variable"];
        if (g != null && g.Success)
        {
          string to_eval = g.Value;
          // Appending '#' forces the formatting path, which returns "" instead of null for unset
          // names, so ToString cannot fail here.
          if (to_eval.IndexOf('#') < 0)
            to_eval += '#';

          s = Get(to_eval).ToString();
        }

        g = m.Groups["expression"];
        if (g != null && g.Success)
        {
          object ret = EvalExpression(m_Node.CreateNavigator(), g.Value);
          s = ret is XPathNodeIterator ? GetXml(g.Value) : Convert.ToString(ret);
        }

        g = m.Groups["xpath"];
        if (g != null && g.Success)
        {
            string xpath = g.Value;
            s = GetXml(xpath).ToString();
        }

        // IgnoreCase lets VVS match in any case, hence the lowercasing. Only VVS results are
        // quoted; VVN, VVD and VVB stay bare.
        if (m.Value.ToLower().StartsWith("vvs"))
        {
          s = "\"" + s + "\"";
        }
      }
      // The result is expanded again with the {} syntax, so a value containing {name} placeholders
      // is resolved as well.
      s = Replace(s);
      return s;
    }

    private static void CreateRegex(string startdelimiter, string enddelimiter, ref Regex regex)
    {
      // Built once per process; the delimiters of the first call stay fixed for each static field.
      if (regex == null)
      {
        regex = new Regex(startdelimiter + RegExpressionVariablen + enddelimiter,
                          RegexOptions.IgnoreCase
                          | RegexOptions.Compiled
                          | RegexOptions.Singleline
                          | RegexOptions.IgnorePatternWhitespace);
      }
    }


    /// <summary>
    /// evaluates str and replaces the variables
    /// variable syntax e.g. {variablename#%+2s}
    /// format specifiers starts after the # sign - nothing => default; look for c# for avilable format specifiers
    /// </summary>
    /// <param name="str"> (with vaiables)</param>
    /// <returns>string (with vaiables eplaced)</returns>
    public string Replace(string str)
    {
      //*** handels {}-Variables
      const string startdelimiter = @"(?<!\\)\{";
      const string enddelimiter = @"\}";

      CreateRegex(startdelimiter, enddelimiter, ref s_ReplaceRegex);
      return Replace(str, s_ReplaceRegex);
    }

    /// <summary>
    /// evaluates str and replaces the variables for crystal reports (special syntax)
    /// variable syntax e.g. VVS("variablename#%+2s")
    /// </summary>
    /// <param name="str"> (with vaiables)</param>
    /// <returns>string (with vaiables eplaced)</returns>
    public string ReplaceCrystal(string str)
    {
      const string startdelimiter = @"VV[ndsb]\s*\(\s*""";
      const string enddelimiter = @"""\s*\)";

      CreateRegex(startdelimiter, enddelimiter, ref s_ReplaceCrystalRegex);

      string str2 = Replace(str, s_ReplaceCrystalRegex);

      // Unescapes \{ and \} in the whole result after all placeholders are replaced. Escaped
      // braces survive Replace because its start delimiter needs a non-backslash before '{'.
      return str2.Replace("\\{", "{").Replace(@"\}", @"}");
    }


    #endregion

    #region Private Methods

    #region Replace

    /// <summary>
    /// evaluates str and replaces the variables matched by the given regex
    /// </summary>
    /// <param name="str"> (with vaiables)</param>
    /// <returns>string (with vaiables eplaced)</returns>
    internal string Replace(string str, Regex regex)
    {
      return regex.Replace(str, RegExReplacer);
    }

    #endregion

    #endregion

    #region IDisposable Members

    #region Dispose

    public void Dispose()
    {
      try
      {
        if (m_Hashtable != null)
        {
          ArrayList vals = null;
          lock (m_Hashtable.SyncRoot)
          {
            // Snapshot under the lock, then wait outside it, so a job that needs this table's lock
            // can still finish.
            vals = new ArrayList(m_Hashtable.Values);
          }
          foreach (object value in vals)
          {
            if (value is AsyncJob)
            {
              AsyncJob job = (AsyncJob) value;
              job.WaitForFinish();
            }
          }
          lock (m_Hashtable.SyncRoot)
          {
            m_Hashtable.Clear();
            // Any later Get or Set on this scope fails.
            m_Hashtable = null;
          }
        }

        if (m_Events != null)
        {
          m_Events.Clear();
          m_Events = null;
        }

        m_Node = null;
        
        // Only this scope is released; the parent stays with its owner and with the other
        // children from CloneHierarchically.
        m_Parent = null;
      }
      catch (Exception e)
      {
        // Errors are traced and swallowed, so Dispose never throws, but steps after the failure
        // are skipped.
        Tracer.Error(TraceCategories.Default, e);
      }
    }

    #endregion //Dispose

    #endregion // IDisposable Members
  } // class BaseVariablen
} // namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business 
