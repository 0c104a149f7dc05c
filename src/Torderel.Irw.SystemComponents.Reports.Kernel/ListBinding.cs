/*
 * Wraps a report data source behind one surface that a report reads rows and columns through. The
 * source can be a DataObjectList, a DataView or other typed list, a virtual list, a plain IList or
 * any enumerable. GetAnyListFromBinding resolves the source named in the report XML's Bindings
 * from the state, and GetPropertyDescCollection builds the column descriptors once and caches
 * them. GetEnumerator hands out rows, for most sources wrapped in TypedListTypeDescriptor so that
 * each column read goes back through GetValue for type conversion and optional formatting.
 * RowNumber is shared state: the inner enumerators advance it and RowNumberPropertyDescriptor
 * reports it as an extra column, while Sort and Select replace the list that enumeration and the
 * indexer walk.
 */
namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Globalization;
  using System.Text.RegularExpressions;
  using Torderel.Framework;
  using Torderel.Framework.Data;
  using Torderel.Framework.Data.DataObjects;
  using Torderel.Framework.Diagnostics;
  using Torderel.Framework.Windows.Controls;
  using Torderel.Irw.Kernel;

  /// <summary>
  /// Concurrent enumerations of one binding share RowNumber, because the inner enumerators write it
  /// on the binding itself.
  /// </summary>
  public class ListBinding : IEnumerable
  {
    #region Constructor

    /// <summary>
    /// Each cast yields null when the source lacks that interface, and one object can fill several
    /// fields at once; a DataView, for example, fills the typed-list, binding-list and IList
    /// fields. A null source leaves every field null.
    /// </summary>
    public ListBinding(object liste)
    {
      m_Liste = liste;
      m_Dataobjectlist = liste as DataObjectList;
      m_itypedlist = liste as ITypedList;
      m_ibindinglist = liste as IBindingList;
      m_IVirtualList = liste as IVirtualList;
      m_IList = liste as IList;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Read only when GetPropertyDescCollection first builds its cached collection, so setting it
    /// afterwards neither adds nor removes the row-number column.
    /// </summary>
    public bool AddRownumberColumn
    {
      get
      {
        return m_AddRownumberColumn;
      }

      set
      {
        m_AddRownumberColumn = value;
      }
    }

    /// <summary>
    /// When true, column reads through wrapped rows return a FormattedValueType holding both the
    /// converted value and its formatted text instead of the bare value.
    /// </summary>
    public bool AddFormatProperties
    {
      get
      {
        return m_AddFormatProperties;
      }

      set
      {
        m_AddFormatProperties = value;
      }
    }

    /// <summary>
    /// Zero-based index of the row the active inner enumerator stands on, and -1 before the first
    /// MoveNext. Because RowNumberPropertyDescriptor reads it, its value only means something
    /// during enumeration.
    /// </summary>
    public int RowNumber { get; set; }

    /// <summary>
    /// The list this binding wraps, as it was resolved from the state.
    /// </summary>
    public object Liste
    {
      get
      {
        return m_Liste;
      }
    }

    #endregion

    #region Methods

    #region Öffentlich

    /// <summary>
    /// Returns null when no list could be resolved, so callers must check before using the binding.
    /// </summary>
    public static ListBinding GetListFromBinding(System.Xml.XPath.XPathNavigator report, string tablename, Torderel.Framework.StateModel.State state, Torderel.Irw.Kernel.IContext context)
    {
      object obj = GetAnyListFromBinding(report, tablename, state, context);
      if (obj != null)
      {
        return new ListBinding(obj);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Acts only when the current source is a DataView and leaves any other source as it is. The
    /// new view is built on the view's table, so the filter and sort start from all table rows
    /// rather than narrowing the previous view. The cached column collection is kept.
    /// </summary>
    public void Select(string filterExpression, string sort)
    {
      DataView v = m_Liste as DataView;

      if (v == null)
      {
        return;
      }

      v = new DataView(v.Table);

      v.RowFilter = filterExpression;
      v.Sort = sort;
      // Rebinding the interface fields makes GetEnumerator and the indexer walk the new view.
      m_Liste = v;
      m_itypedlist = v;
      m_ibindinglist = v;
      m_IList = v;
    }

    /// <summary>
    /// Finds the report's Binding element whose Name equals tablename and resolves its Source
    /// attribute against the state. Source has the form 'list' or 'root:list', where only the part
    /// after the colon is used, and either form may carry a bracketed index. For example,
    /// 'Root:Orders[2]' gives list 'Orders' and index text '2'. Returns null when state is null, no
    /// binding matches, or the lookup finds nothing.
    /// </summary>
    public static object GetAnyListFromBinding(System.Xml.XPath.XPathNavigator report, string tablename, Torderel.Framework.StateModel.State state, Torderel.Irw.Kernel.IContext context)
    {
      object liste = null;
      if (state != null)
      {
        System.Xml.XPath.XPathNavigator binding = null;
        // The first matching binding wins. It is cloned because the iterator's current navigator
        // moves on with the loop.
        foreach (System.Xml.XPath.XPathNavigator candidate in report.CreateNavigator().Select("./Bindings/Binding"))
        {
          if (candidate.GetAttribute("Name", string.Empty) == tablename)
          {
            binding = candidate.Clone();
            break;
          }
        }

        if (binding != null)
        {
          var quellen = binding.GetAttribute("Source", string.Empty).Split(new[] { ':' });

          var source = string.Empty;

          var name = binding.GetAttribute("Name", string.Empty);

          // With more than two colon-separated parts, the first part is taken as the source.
          if (quellen.Length == 2)
          {
            var root = quellen[0]; // Name des Datenelementes im Z-Tree
            source = quellen[1]; // Liste in der die Daten dann schlussendlich stecken
          }
          else
          {
            source = quellen[0];
          }

          // Tracing 'Orders[2]': offset is 6, end is 8, list is 'Orders' and indexName is '2'. A
          // bracket at position 0 gives offset 0 and falls through to the plain lookup.
          var offset = source.IndexOf('[');

          if (offset > 0)
          {
            var list = source.Remove(offset);
            var end = source.IndexOf(']');
            var indexName = source.Substring(offset + 1, end - offset - 1);
            var dosliste = state[list] as DataObjectSet;
            int index;
            // A numeric index picks by position. Other text picks a DataObjectList or DataTable by
            // name, while a plain IList has no name lookup and yields null.
            var isIndex = int.TryParse(indexName, out index);
            if (dosliste != null)
            {
              if (isIndex)
              {
                // The cast selects the positional indexer; the uncast collection below is indexed
                // by name.
                liste = ((IList<IDataObjectList>)dosliste.DataObjectLists)[index] as DataObjectList;
              }
              else
              {
                liste = dosliste.DataObjectLists[indexName] as DataObjectList;
              }
            }
            else if (state[list] is DataSet s)
            {
              if (isIndex)
              {
                // A DataSet yields the table's DefaultView, so the binding sees a DataView that
                // Select can refilter.
                liste = s.Tables[index].DefaultView;
              }
              else
              {
                liste = s.Tables[indexName].DefaultView;
              }
            }
            else if (state[list] is IList l)
            {
              if (isIndex)
              {
                liste = l[index];
              }
              else
              {
                liste = null;
              }
            }
          }
          else
          {
            // Without brackets the whole source text is the state key, and whatever object sits
            // there becomes the list.
            liste = state[source];
            if (liste == null)
            {
              Helper.TraceInfo(ReportsOPCodes.Common, "State " + source + " ist null oder nicht vorhanden");
            }
          }

          // Runs for both lookup paths, but only when a context is given.
          if (liste is ICustomProperties list1 && context != null)
          {
            StandardListManager.AttachStandardListExtensions(list1, context);
          }

          return liste;
        }
        else
        {
          Helper.TraceInfo(ReportsOPCodes.Common, "Kein Binding in XML-Datei für " + tablename + " gefunden");
        }
      }

      return null;
    }

    /// <summary>
    /// Copies every descriptor into the cached m_Properties collection, which must already exist.
    /// </summary>
    private void AddToPDC(PropertyDescriptorCollection pdc)
    {
      foreach (PropertyDescriptor p in pdc)
      {
        m_Properties.Add(p);
      }
    }

    /// <summary>
    /// Chooses the column source by precedence: DataObjectList properties first, then ITypedList
    /// item properties, then reflection on the element type of an IList, a binding list or any
    /// other object. The element type is the first generic argument, else the array element type;
    /// List&lt;Customer&gt;, for example, gives Customer. The row-number column, if enabled, is
    /// appended last. The result is cached, so every later call, including Sort(int) and
    /// Sort(string), sees the same collection.
    /// </summary>
    public PropertyDescriptorCollection GetPropertyDescCollection()
    {
      // if this method was called before, return the saved result, because performance!!
      if (m_Properties != null)
      {
        return m_Properties;
      }

      // empty property descriptor collection
      m_Properties = new PropertyDescriptorCollection(new PropertyDescriptor[0], false);

      if (m_Dataobjectlist != null)
      {
        AddToPDC(m_Dataobjectlist.GetProperties());
      }
      else if (m_itypedlist != null)
      {
        AddToPDC(m_itypedlist.GetItemProperties(null));
      }
      else if (m_IList != null)
      {
        // no TypeDesc.GetItemProperties, because we only get one object here
        Type t;
        if (m_Liste.GetType().IsGenericType)
        {
          t = m_Liste.GetType().GetGenericArguments()[0];
        }
        else
        {
          t = m_Liste.GetType().GetElementType();
        }

        // Items that describe themselves (ICustomTypeDescriptor, e.g. the records of a grid's direct print) have
        // their columns on the instance only: the type's reflected properties would not name them.
        if (typeof(ICustomTypeDescriptor).IsAssignableFrom(t) && m_IList.Count > 0)
        {
          AddToPDC(TypeDescriptor.GetProperties(m_IList[0]));
        }
        else
        {
          // Also taken when a self-describing list is empty, since there is then no instance whose
          // columns could be read.
          AddToPDC(TypeDescriptor.GetProperties(t));
        }
      }
      else if (m_ibindinglist != null)
      {
        Type t;
        if (m_Liste.GetType().IsGenericType)
        {
          t = m_Liste.GetType().GetGenericArguments()[0];
        }
        else
        {
          t = m_Liste.GetType().GetElementType();
        }

        AddToPDC(TypeDescriptor.GetProperties(t));
      }
      else
      {
        // no TypeDesc.GetItemProperties, because we only get one object here
        Type t;
        if (m_Liste.GetType().IsGenericType)
        {
          t = m_Liste.GetType().GetGenericArguments()[0];
        }
        else
        {
          t = m_Liste.GetType().GetElementType();
        }

        AddToPDC(TypeDescriptor.GetProperties(t));
      }

      if (m_Properties != null && m_AddRownumberColumn)
      {
        m_Properties.Add(new RowNumberPropertyDescriptor(this));
      }

      return m_Properties;
    }

    /// <summary>
    /// Returns only the named columns, in the order given, with names split on commas and spaces;
    /// 'Name, Price', for example, gives Name then Price. The name lookup is case-sensitive, and a
    /// name not found adds a null entry.
    /// </summary>
    public PropertyDescriptorCollection GetPropertyDescCollection(string columns)
    {
      IEnumerable<string> SplittedColumns = columns.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

      var pdc = new List<PropertyDescriptor>();
      PropertyDescriptorCollection gesamtPDC = GetPropertyDescCollection();
      foreach (string colname in SplittedColumns)
      {
        pdc.Add(gesamtPDC[colname]);
      }

      return new PropertyDescriptorCollection(pdc.ToArray());
    }

    /// <summary>
    /// Reads each column of one row in descriptor order, converting through the type converter to
    /// the property's own type. A column whose conversion fails contributes null.
    /// </summary>
    public List<object> GetRow(object row, PropertyDescriptorCollection pdc)
    {
      var l = new List<object>();
      foreach (PropertyDescriptor p in pdc)
      {
        var o = GetValue(row, p, null, true);
        l.Add(o);
      }

      return l;
    }

    /// <summary>
    /// The checks run in this order, so a sorted copy is only enumerated when the source is neither
    /// an IVirtualList nor an ITypedList. Rows come back wrapped in TypedListTypeDescriptor except
    /// from a virtual list or a DataObjectList's own enumerator. RowNumber is kept up only by the
    /// two inner enumerators; a DataObjectList's enumerator leaves it unchanged.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      IEnumerator ie = null;

      if (m_IVirtualList != null)
      {
        // we have an IVirtualList, cool stuff is already there
        ie = new enumeratervirtuallist(m_IVirtualList, this);
      }
      else if (m_itypedlist != null)
      {
        // we have an ITypedlist, cool stuff is not there
        ie = new enumeratervirtualobject(m_IList, this);
      }
      else if (m_SortList != null)
      {
        // we have an sorted IVirtual, cool stuff is also there
        ie = m_Dataobjectlist != null ? m_SortList.GetEnumerator() : new enumeratervirtualobject(m_SortList, this);
      }
      else if (m_Dataobjectlist != null)
      {
        // we have an dataobjectlist, normal thing is also there
        ie = m_Dataobjectlist.GetEnumerator();
      }
      else if (m_IList != null)
      {
        // we have an IList, normal thing is not there
        ie = new enumeratervirtualobject(m_IList, this);
      }
      else
      {
        // we have something totaly different
        ie = new enumeratervirtualobject(m_Liste, this);
      }

      return ie;
    }

    /// <summary>
    /// Reads one column of a row and converts it to resulttype, which defaults to the property type
    /// with Nullable unwrapped (int? becomes int). For wrapped rows the read goes to the wrapped
    /// object, and any exception there becomes null. Conversion failures also end as null rather
    /// than an exception, and a null read value is returned without conversion.
    /// </summary>
    public object GetValue(object row, PropertyDescriptor property, Type resulttype, bool useTypeConverter)
    {
      object o = null;
      if (row is TypedListTypeDescriptor tltd)
      {
        try
        {
          o = tltd.GetPropertyOwner(property);

          o = property.GetValue(o);
        }
        catch
        {
          // coalesce to null
        }
      }
      else
      {
        o = property.GetValue(row);
      }

      // get underlying System.Type behind a Nullable
      var proptype = property.PropertyType;
      if (proptype.IsGenericType && proptype.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
      {
        proptype = Nullable.GetUnderlyingType(proptype);
      }

      // don't know why?!
      var vtd = new Torderel.Framework.Dataelements.DataelementValueTypeDescriptorContext(null, row, property);

      if (resulttype == null)
      {
        resulttype = proptype;
      }

      // workaround: als int gespeicherte, von Hand hochgezaehlte Datumswerte in System.DateTime umwandeln
      if (proptype == typeof(int) && resulttype == typeof(DateTime))
      {
        try
        {
          // The integer is read as decimal digits in yyyyMMdd layout; for example, 10203 gives
          // year 1, month 2, day 3. Parts that form no valid date throw, and the catch leaves
          // null.
          int v = Convert.ToInt32(o);
          var d = new DateTime((v / 10000) % 10000, (v / 100) % 100, v % 100);
          o = d;
        }
        catch
        {
          o = null;
        }
      }

      // Only non-null values are converted; null passes through unchanged.
      if (o != null)
      {
        try
        {
          // Every converter call gets the context holding row and property. Converters that offer
          // a standard value list are asked for string output in invariant culture when a string
          // is requested.
          if (useTypeConverter && property.Converter != null)
          {
            if (property.Converter.GetStandardValuesSupported(vtd) && resulttype == typeof(string) && property.Converter.CanConvertTo(vtd, typeof(string)))
            {
              o = property.Converter.ConvertTo(vtd, CultureInfo.InvariantCulture, o, typeof(string));
            }
            else
            {
              if (property.Converter.CanConvertTo(vtd, resulttype))
              {
                // sicher ist sicher, allemal besser als nichts
                try
                {
                  o = property.Converter.ConvertTo(vtd, CultureInfo.InvariantCulture, o, resulttype);
                }
                catch
                {
                  // Wert unveraendert lassen
                }
              }
              else
              {
                // ansonsten einfach das nehmen, was da ist, da sich der TypeConverter auf diese Ausgabe verpflichtet hat
                resulttype = o.GetType();
                // The value is converted to its own runtime type here, so the result keeps that
                // type instead of resulttype; a string stays a string even when an int was asked
                // for.
                if (property.Converter.CanConvertTo(vtd, resulttype))
                {
                  o = property.Converter.ConvertTo(vtd, CultureInfo.InvariantCulture, o, resulttype);
                }
                else
                {
                  o = Convert.ChangeType(o, resulttype);
                }
              }
            }
          }
          else
          {
            // Without a converter, Convert.ChangeType needs an IConvertible value to reach a
            // different type. The string '12' to int gives 12, while 'abc' throws and the catch
            // below turns it into null.
            o = Convert.ChangeType(o, resulttype);
          }
        }
        catch
        {
          // jetzt ist es zu spaet, als dass es noch eine Exception werfen koennte
          o = null;
        }
      }

      return o;
    }

    /// <summary>
    /// Returns nulltext for null, plain ToString when no format string is found, and otherwise the
    /// value formatted with that string. IFormattable values use invariant culture, so 1234.5 with
    /// 'N2' gives '1,234.50'. Other values go through string.Format with the current culture.
    /// </summary>
    public string FormatValue(object o, object row, PropertyDescriptor property, string nulltext)
    {
      string s = null;
      if (o == null)
      {
        return nulltext;
      }

      string format = GetFormatString(row, property);
      if (string.IsNullOrEmpty(format))
      {
        s = o.ToString();
      }
      else
      {
        if (o is IFormattable f)
        {
          s = f.ToString(format, CultureInfo.InvariantCulture);
        }
        else
        {
          s = string.Format("{0:" + format + "}", o);
        }
      }

      return s;
    }

    /// <summary>
    /// An assigned data element with a positive ProjectDeid supplies the format; otherwise the
    /// format comes from the property's type.
    /// </summary>
    public string GetFormatString(object row, PropertyDescriptor property)
    {
      // nach Format-Strings suchen (aus den Dataelementen)
      string format = string.Empty;

      var vtd = new Torderel.Framework.Dataelements.DataelementValueTypeDescriptorContext(null, row, property);

      // Without a data element manager, the type-based format is used directly.
      if (Torderel.Framework.Dataelements.DataelementValueTypeConverter.DefaultDataelementManager != null)
      {
        var d = Torderel.Framework.Dataelements.DataelementValueTypeConverter.DefaultDataelementManager.GetAssignedDataelement(row, property);
        if (d != null && d.ProjectDeid > 0)
        {
          format = TypeFormatter.GetFormatString(d);
          return format;
        }
      }

      var proptype = property.PropertyType;
      format = TypeFormatter.GetFormatString(proptype);
      return format;
    }

    /// <summary>
    /// Reads from the sorted copy once Sort has built one, otherwise from the source list, so
    /// positions follow the last copying sort.
    /// </summary>
    public object this[int i]
    {
      get
      {
        if (m_SortList != null)
        {
          return m_SortList[i];
        }
        else
        {
          return m_IList[i];
        }
      }
    }

    /// <summary>
    /// Needs the column collection to be built first.
    /// </summary>
    public void Sort(int colnr, ListSortDirection dir)
    {
      this.Sort(m_Properties[colnr], dir);
    }

    public void Sort(string colname, ListSortDirection dir)
    {
      // Column names are matched ignoring case.
      this.Sort(m_Properties.Find(colname, true), dir);
    }

    /// <summary>
    /// Does nothing for an empty source or one that is not an IList. When the items themselves are
    /// IComparable, they are ordered by their own comparison: a DataObjectList that supports
    /// sorting sorts itself by prop, and any other list is copied and sorted. Otherwise items are
    /// ordered by prop's value, using IComparable when the first item's value has it, else
    /// case-insensitive text.
    /// </summary>
    public void Sort(PropertyDescriptor prop, ListSortDirection dir)
    {
      if (m_IList != null && m_IList.Count > 0)
      {
        var testc = m_IList[0] as System.IComparable;
        if (testc != null)
        {
          // DatobjectList kann nur sortieren wenn das Item IComparable ist
          if (m_Dataobjectlist != null && m_Dataobjectlist.SupportsSorting)
          {
            m_Dataobjectlist.ApplySort(prop, dir);
            return;
          }

          // compare()-Methode ist schneller als IComparer:
          m_SortList = new ArrayList(m_IList);
          m_SortList.Sort();
          // Descending order is produced by reversing the ascending sort.
          if (dir == ListSortDirection.Descending)
          {
            m_SortList.Reverse();
          }

          return;
        }

        // Only the first item's value decides the comparer for the whole list.
        testc = prop.GetValue(m_IList[0]) as System.IComparable;
        m_SortList = new ArrayList(m_IList);
        System.Collections.IComparer comp;
        if (testc != null)
        {
          comp = new ComparableComparer(prop);
        }
        else
        {
          comp = new StringComparer(prop);
        }

        m_SortList.Sort(comp);
        if (dir == ListSortDirection.Descending)
        {
          m_SortList.Reverse();
        }
      }
    }

    /// <summary>
    /// Parses 'column direction' entries separated by commas, where column is a name or a
    /// zero-based position of up to three digits. 'Name desc, 2 asc', for example, calls Sort for
    /// Name descending, then for the third column ascending. A direction starting with 'des' in any
    /// case means descending, and any other word means ascending.
    /// </summary>
    public void Sort(string sortstring)
    {
      var cols = GetPropertyDescCollection();
      // Entries without a direction word do not match and are skipped, so 'Name' alone sorts
      // nothing.
      foreach (System.Text.RegularExpressions.Match m in regex.Matches(sortstring))
      {
        var name = m.Groups["name"].Value;
        PropertyDescriptor prop = null;
        if (string.IsNullOrEmpty(name))
        {
          int i = -1;
          if (int.TryParse(m.Groups["nr"].Value, out i))
          {
            prop = cols[i];
          }
        }
        else
        {
          prop = cols.Find(name, true);
        }

        // A name that matches no column stops parsing here with the guard's exception, after
        // earlier entries have already been applied.
        Guard.ArgumentNotNull(prop, "wrong Column");
        var dir = m.Groups["sort"].Value;
        var sortdir = ListSortDirection.Ascending;
        if (dir.ToLower().StartsWith("des"))
        {
          sortdir = ListSortDirection.Descending;
        }

        this.Sort(prop, sortdir);
      }
    }

    #endregion

    #endregion

    /// <summary>
    /// The source as passed in, or the DataView that Select built.
    /// </summary>
    private object m_Liste;
    /// <summary>
    /// Column cache that stays null until GetPropertyDescCollection first runs.
    /// </summary>
    private PropertyDescriptorCollection m_Properties;
    private DataObjectList m_Dataobjectlist;
    private IList m_IList;
    private ITypedList m_itypedlist;
    IBindingList m_ibindinglist;
    private IVirtualList m_IVirtualList;
    /// <summary>
    /// Sorted copy built by Sort; while it is null, the indexer reads the source list.
    /// </summary>
    private ArrayList m_SortList = null;

    private bool m_AddRownumberColumn;

    private bool m_AddFormatProperties = false;

    /// <summary>
    /// Each match is one sort entry: group nr or name holds the column, and group sort holds the
    /// direction word.
    /// </summary>
    private Regex regex = new Regex(@"((^|,)\s*(((?<nr>\d{1,3})|(?<name>\w+))\s+(?<sort>\w+)))", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

    #region Innere Klassen

    /// <summary>
    /// pseudo-enumerator for fake-lists
    /// </summary>
    private class enumeratervirtualobject : IEnumerator
    {
      #region Constructor

      /// <summary>
      /// Accepts either an enumerable, whose enumerator is fetched, or an enumerator used directly.
      /// Resets the parent's RowNumber to -1.
      /// </summary>
      internal enumeratervirtualobject(object liste, ListBinding parent)
      {
        m_List = liste;
        var ie = liste as IEnumerable;
        var ilie = liste as IEnumerator;
        if (ie != null)
        {
          ilie = ie.GetEnumerator();
        }

        m_Enum = ilie;
        m_Parent = parent;
        m_Parent.RowNumber = -1;
      }

      #endregion

      // note: current entryindex is kept by _containing list)
      #region Methods

      #region Öffentlich

      public object Current
      {
        get
        {
          // Wraps each item afresh, so columns read from it go through TypedListPropertyDescriptor
          // and the parent's GetValue.
          return new TypedListTypeDescriptor(m_Enum.Current, m_Parent);
        }
      }

      public bool MoveNext()
      {
        // Counts before moving, so RowNumber is 0 on the first row and equals the item count after
        // the final MoveNext.
        m_Parent.RowNumber += 1;
        return m_Enum.MoveNext();
      }

      public void Reset()
      {
        m_Parent.RowNumber = -1;
        m_Enum.Reset();
      }
      #endregion

      #endregion
      private object m_List;
      private ListBinding m_Parent;
      private IEnumerator m_Enum;
    }

    /// <summary>
    /// Read-only wrapper around a column descriptor. Reads on a TypedListTypeDescriptor row go
    /// through that row's GetValue, which converts to the column type and may add formatting. Reads
    /// on any other object go straight to the wrapped descriptor, and setting or resetting does
    /// nothing.
    /// </summary>
    private class TypedListPropertyDescriptor : PropertyDescriptor
    {
      #region Constructor

      /// <summary>
      /// Keeps only the name; the wrapped descriptor's attributes are not carried over.
      /// </summary>
      internal TypedListPropertyDescriptor(PropertyDescriptor basedescriptor)
          : base(basedescriptor.Name, new Attribute[0])
      {
        m_Basedescriptor = basedescriptor;
      }
      #endregion

      #region Methods

      #region Öffentlich

      public override bool CanResetValue(object component)
      {
        return false;
      }

      public override Type ComponentType
      {
        get
        {
          return m_Basedescriptor.ComponentType;
        }
      }

      public override object GetValue(object component)
      {
        var tltd = component as TypedListTypeDescriptor;
        if (tltd == null)
        {
          return m_Basedescriptor.GetValue(component);
        }

        // Passes its own PropertyType, so the value is converted to the column's declared type.
        return tltd.GetValue(m_Basedescriptor, this.PropertyType, true);
      }

      public override bool IsReadOnly
      {
        get { return true; }
      }

      public override System.Type PropertyType
      {
        get { return m_Basedescriptor.PropertyType; }
      }

      public override void ResetValue(object component)
      {
      }

      public override void SetValue(object component, object value)
      {
      }

      public override bool ShouldSerializeValue(object component)
      {
        return m_Basedescriptor.ShouldSerializeValue(component);
      }
      #endregion

      #endregion
      private readonly PropertyDescriptor m_Basedescriptor;
    }

    /// <summary>
    /// implements ICustomPropertyDesciptor for fakeing PropertyDescriptors
    /// </summary>
    private class TypedListTypeDescriptor : ICustomTypeDescriptor
    {
      #region Constructor

      /// <summary>
      /// Pairs one row with its binding, which supplies both the column list and the value
      /// conversion.
      /// </summary>
      internal TypedListTypeDescriptor(object o, ListBinding liste)
      {
        m_Liste = liste;
        m_O = o;
      }
      #endregion

      // to be used by XML - serializer (get all available properties)

      #region Methods

      #region Öffentlich

      internal object GetValue(PropertyDescriptor pd, Type resulttype, bool useTypeConverter)
      {
        // With format properties on, the converted value is returned together with its formatted
        // text, where an empty string stands for null. Otherwise the converted value is returned
        // alone.
        if (m_Liste.AddFormatProperties)
        {
          var v = m_Liste.GetValue(m_O, pd, resulttype, true);
          return new FormattedValueType
          {
            Value = v,
            Binding = m_Liste,
            FormattedValue = m_Liste.FormatValue(v, m_O, pd, "")
          };
        }
        else
        {
          return m_Liste.GetValue(m_O, pd, resulttype, true);
        }
      }

      /// <summary>
      /// Reports no attributes, converter, default members, editor or events; only the property
      /// list and the owner carry information.
      /// </summary>
      public AttributeCollection GetAttributes()
      {
        return new AttributeCollection(null);
      }

      public string GetClassName()
      {
        return m_O.GetType().Name;
      }

      public string GetComponentName()
      {
        return m_O.GetType().Name;
      }

      public TypeConverter GetConverter()
      {
        return null;
      }

      public EventDescriptor GetDefaultEvent()
      {
        return null;
      }

      public PropertyDescriptor GetDefaultProperty()
      {
        return null;
      }

      public object GetEditor(Type editorBaseType)
      {
        return null;
      }

      public EventDescriptorCollection GetEvents(Attribute[] attributes)
      {
        return new EventDescriptorCollection(null);
      }

      public EventDescriptorCollection GetEvents()
      {
        return this.GetEvents(null);
      }

      public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
      {
        // implementation of interface ICustomTypeDescriptor
        // that is used when the property descriptors must be changed at run time
        PropertyDescriptorCollection pdc = m_Liste.GetPropertyDescCollection();
        // The attribute filter is ignored. Each call wraps every column of the binding's cached
        // collection in a new TypedListPropertyDescriptor.
        var n2 = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
        foreach (PropertyDescriptor pd in pdc)
        {
          n2.Add(new TypedListPropertyDescriptor(pd));
        }

        return n2;
      }

      public PropertyDescriptorCollection GetProperties()
      {
        return this.GetProperties(null);
      }

      /// <summary>
      /// Returns the wrapped row for any descriptor, and ListBinding.GetValue relies on this to
      /// read columns from the real object.
      /// </summary>
      public object GetPropertyOwner(PropertyDescriptor pd)
      {
        return m_O;
      }
      #endregion

      #endregion

      #region fields

      private ListBinding m_Liste;

      private object m_O;

      #endregion
    }

    /// <summary>
    /// Extra column named 'RowNumber' whose value is the binding's current RowNumber, whichever
    /// component is asked. It is therefore only meaningful while an enumerator of the same binding
    /// is positioned on a row.
    /// </summary>
    public class RowNumberPropertyDescriptor : PropertyDescriptor
    {
      #region Constructor
      public RowNumberPropertyDescriptor(ListBinding listbinding) : base("RowNumber", new Attribute[0])
      {
        m_ListBinding = listbinding;
      }

      #endregion // constructor

      #region Methods

      public override bool CanResetValue(object component)
      {
        return false;
      }

      public override Type ComponentType
      {
        get { return typeof(int); }
      }

      public override object GetValue(object component)
      {
        return m_ListBinding.RowNumber;
      }

      public override bool IsReadOnly
      {
        get { return true; }
      }

      public override Type PropertyType
      {
        get { return typeof(int); }
      }

      public override void ResetValue(object component)
      {
      }

      public override void SetValue(object component, object value)
      {
      }

      public override bool ShouldSerializeValue(object component)
      {
        return true;
      }
    #endregion


    private ListBinding m_ListBinding;
  }

    /// <summary>
    /// Enumerator for IVirtualList, handles = true, nonhandle=false and setCurrent if RowNumber should be changed 
    /// </summary>
    private class enumeratervirtuallist : IEnumerator
    {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="enumeratervirtuallist"/> class.
      /// </summary>
      /// <param name="vlist">List to enumerate</param>
      /// <nodocumentation/>
      internal enumeratervirtuallist(IVirtualList vlist, ListBinding parent)
      {
        // Starts before the first item; the parent's RowNumber is set only by MoveNext and Reset.
        m_VList = vlist;
        m_Indexer = -1;
        m_Parent = parent;
      }
      #endregion

      /// <summary>
      /// gets the current object
      /// </summary>
      /// <returns>current object</returns>
      /// <nodocumentation/>

      #region IEnumerator Members

      public object Current
      {
        get
        {
          object o = null;
          if (m_Indexer >= 0 || m_Indexer >= m_VList.Count)
          {
            o = m_VList[m_Indexer];
          }

          return o;
        }
      }

      /// <summary>
      /// Moves to next.
      /// </summary>
      /// <returns>true for success</returns>
      /// <nodocumentation/>
      public bool MoveNext()
      {
        // RowNumber tracks the index directly, so it is 0 on the first row. Indexes run from 0 to
        // Count-1, and the call that reaches Count returns false.
        m_Indexer += 1;
        m_Parent.RowNumber = m_Indexer;

        return m_Indexer < m_VList.Count;
      }

      /// <summary>
      /// Resets this instance.
      /// </summary>
      /// <nodocumentation/>
      public void Reset()
      {
        m_Parent.RowNumber = -1;
        m_Indexer = -1;
      }
      #endregion

      /// <summary>
      /// The IVirtualList
      /// </summary>
      /// <nodocumentation/>
      private IVirtualList m_VList = null;

      /// <summary>
      /// The index
      /// </summary>
      private int m_Indexer;
      private ListBinding m_Parent;
    }

    /// <summary>
    /// Compares two rows by a column's values, using the first value's IComparable comparison when
    /// it has one. Otherwise both values are compared as text, case-insensitively under the current
    /// culture.
    /// </summary>
    private class ComparableComparer : IComparer
    {
      private PropertyDescriptor m_SortProperty;
      internal ComparableComparer(PropertyDescriptor sortproperty)
      {
        m_SortProperty = sortproperty;
      }

      public int Compare(object x, object y)
      {
        x = m_SortProperty.GetValue(x);
        y = m_SortProperty.GetValue(y);
        // A null first value is not IComparable, so it falls to the text comparison, where null
        // converts to an empty string.
        var c = x as IComparable;
        if (c != null)
        {
          return c.CompareTo(y);
        }
        else
        {
          return CultureInfo.CurrentCulture.CompareInfo.Compare(Convert.ToString(x), Convert.ToString(y), CompareOptions.IgnoreCase);
        }
      }
    }

    /// <summary>
    /// Compares two rows by a column's values as text, ignoring case under the current culture.
    /// 'apple' and 'Apple' compare equal, and '10' sorts before '9'.
    /// </summary>
    private class StringComparer : IComparer
    {
      private PropertyDescriptor m_SortProperty;
      internal StringComparer(PropertyDescriptor sortproperty)
      {
        m_SortProperty = sortproperty;
      }

      public int Compare(object x, object y)
      {
        x = m_SortProperty.GetValue(x);
        y = m_SortProperty.GetValue(y);
        return CultureInfo.CurrentCulture.CompareInfo.Compare(Convert.ToString(x), Convert.ToString(y), CompareOptions.IgnoreCase);
      }
    }

    #endregion
  }

  /// <summary>
  /// Pairs a column value with its formatted text, produced when the binding's AddFormatProperties
  /// is on. The binding field is excluded from serialization, so a serialized instance carries only
  /// the value and the text.
  /// </summary>
  [Serializable]
  internal class FormattedValueType
  {
    #region Methods

    internal FormattedValueType()
    {
    }

    #region Öffentlich
    #endregion

    #region Nicht öffentlich
    #endregion

    #endregion

    #region Properties

    public object Value
    {
      get
      {
        return m_Value;
      }

      set
      {
        m_Value = value;
      }
    }

    /// <summary>
    /// Text from ListBinding.FormatValue, which is empty when the value is null.
    /// </summary>
    public string FormattedValue
    {
      get
      {
        return m_FormattedValue;
      }

      set
      {
        m_FormattedValue = value;
      }
    }

    public ListBinding Binding
    {
      get
      {
        return m_Binding;
      }

      set
      {
        m_Binding = value;
      }
    }
    #endregion

    #region Fields

    private object m_Value;

    private string m_FormattedValue;

    [NonSerialized]
    private ListBinding m_Binding;

    #endregion
  }
}
