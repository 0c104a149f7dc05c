using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.XPath;

using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	/// <summary>
	/// Zusammenfassung für Variablen.
	/// </summary>
	public class BaseVariablen : IVariablen, IDisposable, IEnumerable<string>
	{
		private const string RegExpressionVariablen =
				@"( (?<variable>[\w\\\{\}#%+-\.']+?[^\\])|(?<expression>[^/]+?[^\\])|(?<xpath>.+?[^\\]) ) ";
		protected Hashtable	m_Hashtable;
		protected Hashtable	m_Events;
		protected	BaseVariablen			m_Parent;
		private		IXPathNavigable			m_Node;
		private static Regex				s_ReplaceRegex;
		private static Regex				s_ReplaceCrystalRegex;

		/// <summary>
		/// Liefert die übergeordneten Variablen.
		/// </summary>
		/// <returns>Die übergeordneten Variablen.</returns>
		internal BaseVariablen GetParent()
		{
			return this.m_Parent;
		}

		/// <summary>
		/// Konstruktor der Basisklasse für Variable.
		/// </summary>
		/// <param name="node">Knoten, zu dem die Variablen gehören.</param>
		public BaseVariablen(IXPathNavigable node)
		{
			m_Hashtable = new Hashtable();
			m_Events = new Hashtable();
			m_Node = node;
		}

		/// <summary>
		/// Die Datenbasis der Variablen.
		/// </summary>
		/// <value>Der Knoten, zu dem die Variablen gehören.</value>
		public IXPathNavigable Node
		{
			get
			{
				return m_Node;
			}
			set
			{
				m_Node = value;
			}
		}

		/// <summary>Erzeugt untergeordnete Variablen, die diese Variablen als Parent haben.</summary>
		/// <returns>Die geclonte Variable</returns>
		public BaseVariablen CloneHierarchically()
		{
			// Erzeugen einer neuen Variablen Klasse
			BaseVariablen New = new BaseVariablen(m_Node);
			New.m_Parent = this;
			if (m_Node != null)
			{
				XPathNavigatorEx exp = m_Node.CreateNavigator() as XPathNavigatorEx;
				if (exp != null)
				{
					exp.DocEx.Variablen = New;
				}
			}
			return New;
		}

		/// <summary>
		/// Get-Methode.
		/// </summary>
		/// <param name="key">Der Schlüssel.</param>
		/// <returns>Der Wert.</returns>
		public object Get(object key)
		{
			object obj = null;

			// Name nach komplexen Anteilen durchsuchen
			if (key is string)
			{
				string name = (string)key;

				// Sonderzugriff auf alle Variablen
				if (name[0] == '~')
				{
					name = name.Substring(1);
					key = name;
					if (String.Compare(name, "AlleVariablen", StringComparison.OrdinalIgnoreCase) == 0)
					{
						return m_Hashtable;
					}
				}
					// Einen CultureToString aktiv
				else
				{
					int index = name.IndexOf('#');

					if (index >= 0)
					{
						var s = new string[2];
						s[0] = name.Substring(0, index);
						s[1] = name.Substring(index + 1, name.Length - index - 1);
						var sb = "";
						obj = Get(s[0]);
						if (obj is Array)
						{
							foreach (object cobj in (obj as Array))
							{
								IFormattable iformattable = cobj as IFormattable;
								if (iformattable != null && s[1].Length > 0)
								{
									var cObj = iformattable.ToString(s[1], null);
									sb += "\"" + cObj + "\",";
								}
								else
								{
									sb += "\"" + cobj + "\",";
								}
							}
						}
						else
						{
							IFormattable iformattable = obj as IFormattable;
							if (iformattable != null)
							{
								sb = iformattable.ToString(s[1], null);
							}
							else if (obj != null)
							{
								sb = obj.ToString();
							}
						}
						return sb;
					}
				}
			}

			// Wert aus der HashTable extrahieren
			if (obj == null)
			{
				bool containsKey = false;

				lock (m_Hashtable.SyncRoot)
				{
					containsKey = m_Hashtable.ContainsKey(key);
					if (containsKey)
					{
						obj = m_Hashtable[key];
					}
				}
				// In Parent vorhanden
				if (!containsKey && m_Parent != null)
				{
					obj = m_Parent.Get(key);
				}
			}
			if (obj != null)
			{
				GetVariable p_GetVariabelMethod = obj as GetVariable;
				if (p_GetVariabelMethod != null)
				{
					obj = p_GetVariabelMethod(this, key);
				}
				else
				{
					AsyncJob p_AsyncJob = obj as AsyncJob;
					if (p_AsyncJob != null)
					{
						p_AsyncJob.WaitForFinish();
						// Neu holen der Variablen
						obj = Get(key);
					}
				}
			}
			return obj;
		}

		private bool SetInParent(object key, object val)
		{
			lock (m_Hashtable.SyncRoot)
			{
				if (m_Hashtable.ContainsKey(key))
				{
					SetInternal(key, val);
					return true;
				}
			}
			if (this.m_Parent != null)
			{
				return m_Parent.SetInParent(key, val);
			}
			return false;
		}

		/// <summary>
		/// Set-Methode.
		/// </summary>
		/// <param name="key">Der Schlüssel.</param>
		/// <param name="val">Der Wert.</param>
		public void Set(object key, object val)
		{
			if (!SetInParent(key, val))
			{
				lock (m_Hashtable.SyncRoot)
				{
					SetInternal(key, val);
				}
			}
		}

		private void SetInternal(object key, object val)
		{
			object curVal = m_Hashtable[key];

			if (curVal == null || !curVal.Equals(val))
			{
				m_Hashtable[key] = val;
				EventHandler eh = (EventHandler)m_Events[key];
				if (eh != null)
				{
					eh(key, EventArgs.Empty);
				}
			}
		}

		public string GetXml(string xpath)
		{
			var exp = m_Node.CreateNavigator() as XPathNavigatorEx;
			object result = XPathExpressionEx.EvalExpression(exp, xpath);

			var result1 = result as XPathNodeIterator;
			var sret = "";
			if (result1 != null)
			{
				while (result1.MoveNext())
				{
					XPathNavigator navigator = result1.Current;
					if (navigator.NodeType == XPathNodeType.Text)
					{
						sret += navigator.Value;
					}
					else
					{
						sret += navigator.InnerXml;
					}
				}
			}
			return sret;
		}

		/// <summary>
		/// Indexer
		/// </summary>
		public object this[string Name]
		{
			get
			{
				return Get(Name);
			}
			set
			{
				Set(Name, value);
			}
		}

		public void AddChangedEvent(object key, EventHandler eventhandler)
		{
			if (m_Events.ContainsKey(key))
			{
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
			string ret = "";
			if (m.Success)
			{
				var g = m.Groups["variable"];
				if (g != null && g.Success)
				{
					string s = g.Value;
					if (s.IndexOf('#') < 0)
					{
						s += "#";
					}
					ret = Get(s).ToString();
				}
				g = m.Groups["expression"];
				if (g != null && g.Success)
				{
					object result = XPathExpressionEx.EvalExpression(m_Node.CreateNavigator() as XPathNavigatorEx, g.Value);
					ret = result is XPathNodeIterator ? GetXml(g.Value) : Convert.ToString(result);
				}
				g = m.Groups["xpath"];
				if (g != null && g.Success)
				{
					string s = g.Value;
					ret = GetXml(s).ToString();
				}
				if (m.Value.ToLower().StartsWith("vvs"))
				{
					ret = "\"" + ret + "\"";
				}
			}
			ret = Replace(ret);
			return ret;
		}

		private static void CreateRegex(string startdelimiter, string enddelimiter, ref Regex regex)
		{
			if (regex == null)
			{
				// Muster eines regulären Ausdrucks toleriert Groß- und Kleinschreibung durch IgnoreCase 
				// verarbeitet mehrere Zeilen als Einheit mit dem Muster (Enthält ein Punkt) durch Singleline 
				// kompiliert das Muster in IL als Assemblay für bessere Performance durch Compiled 
				// durch IgnorePatternWhitespace werden Blanks im regulären Ausdruck ignoriert

				regex = new Regex(startdelimiter + RegExpressionVariablen + enddelimiter,
								  RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline |
								  RegexOptions.IgnorePatternWhitespace);
			}
		}

		public string Replace(string str)
		{
			// Wenn ein '\{' ein Klammer im Titel ist, sie als solche gelassen wird
			// Der Titel muss dann so aussehen: \{nur eine Klammer\}VV{'StdInt.Titel_Hinzu_Wann'#u}
			// auf keinen Fall reicht der reine Tausch der StartDelimiter \{ bzw. \} aus, 
			// da die sonst ausgefilterten Delimiter nicht mehr ausgefiltert werden.
			string startdelimiter = @"(?<!\\)\{";
			string enddelimiter = @"\}";

			CreateRegex(startdelimiter, enddelimiter, ref s_ReplaceRegex);
			return Replace(str, s_ReplaceRegex);
		}

		public string ReplaceCrystal(string str)
		{
			string startdelimiter = @"VV[ndsb]\s*\(\s*""";
			string enddelimiter = @"""\s*\)";

			CreateRegex(startdelimiter, enddelimiter, ref s_ReplaceCrystalRegex);
			string ret = Replace(str, s_ReplaceCrystalRegex);
			return ret.Replace(@"\{", "{").Replace(@"\}", "}");
		}


		internal string Replace(string str, Regex regex)
		{
			var s = regex.Replace(
				str,
				new MatchEvaluator(RegExReplacer));
			return s;
		}

		public void Dispose()
		{
			try
			{
				if (m_Hashtable != null)
				{
					ArrayList cloned_list = null;
					lock (m_Hashtable.SyncRoot)
					{
						cloned_list = new ArrayList(m_Hashtable.Values);
					}
					foreach (object key in cloned_list)
					{
						if (key is AsyncJob)
						{
							AsyncJob job = (AsyncJob)key;
							job.WaitForFinish();
						}
					}
					lock (m_Hashtable.SyncRoot)
					{
						m_Hashtable.Clear();
						m_Hashtable = null;
					}
				}
				if (m_Events != null)
				{
					m_Events.Clear();
					m_Events = null;
				}
				m_Node = null;
				// Only these variables are released; the parent stays with its owner and with the
				// other children from CloneHierarchically.
				m_Parent = null;
			}
			catch (Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Variablen, ex);
			}
		}

		private class VariablenEnumerator : IEnumerator<string>
		{
			private readonly BaseVariablen m_BaseVariablen;
			IEnumerator m_Current;
			private bool m_InParent;

			public VariablenEnumerator(BaseVariablen baseVariablen)
			{
				this.m_BaseVariablen = baseVariablen;
				Reset();
			}
			#region IEnumerator<string> Members

			public string Current
			{
				get
				{
					if (this.m_Current != null)
					{
						return this.m_Current.Current.ToString();
					}
					return "";
				}
			}

			public void Dispose()
			{
			}

			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get
				{
					if (this.m_Current != null)
					{
						return this.m_Current.Current.ToString();
					}
					return "";
				}
			}

			public bool MoveNext()
			{
				if (m_Current != null)
				{
					var ret = m_Current.MoveNext();
					if (ret)
					{
						return ret;
					}
					m_Current = null;
				}
				if (!m_InParent && m_BaseVariablen.m_Parent != null)
				{
					m_InParent = true;
					m_Current = m_BaseVariablen.m_Parent.GetEnumerator();
					if (m_Current != null)
					{
						return m_Current.MoveNext();
					}
				}
				return false;
			}

			public void Reset()
			{
				m_InParent = false;
				m_Current = m_BaseVariablen.m_Hashtable.Keys.GetEnumerator();
			}

			#endregion
		}

		public IEnumerator<string> GetEnumerator()
		{
			return new VariablenEnumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new VariablenEnumerator(this);
		}

	}
}
