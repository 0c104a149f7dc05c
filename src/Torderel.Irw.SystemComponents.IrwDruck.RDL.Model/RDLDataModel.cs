/*
 * Gives typed access to the elements of an RDL report definition: report parameters and their
 * values, data sets with fields and queries, data sources with connection properties, and query
 * parameters. Every class wraps one XElement in the RDL namespace and follows the same pattern.
 * XmlName names its element. An implicit conversion from XElement builds the wrapper through
 * ReportFactory.Create, and the conversion back hands out the wrapped XEle. Create makes a bare
 * element to start from. Child values are read and written by element name through GetProperty and
 * SetProperty, and the collection classes take their items from ReportCollection or
 * ReportSimpleCollection.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// Die Berichtsparameter.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ReportParameters : ReportCollection<ReportParameter>
	{
		/// <summary>
		/// The constructor only hands ele to the base class; the implicit conversion below is the
		/// path that goes through ReportFactory.
		/// </summary>
		public ReportParameters(XElement ele) : base(ele) { }

		/// <summary>
		/// The qualified name is the RDL namespace plus "ReportParameters"; Create uses it, so a
		/// new element carries the same namespace as elements read from a report.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "ReportParameters";
		/// <summary>
		/// Asks ReportFactory.Create for a ReportParameters over x; the as cast turns a result of
		/// any other type into null instead of throwing.
		/// </summary>
		public static implicit operator ReportParameters(XElement x)
		{
			return ReportFactory.Create(x, typeof(ReportParameters)) as ReportParameters;
		}
		/// <summary>
		/// Returns the wrapped element itself, so a wrapper can be passed wherever an XElement is
		/// expected; a null wrapper throws NullReferenceException here.
		/// </summary>
		public static implicit operator XElement(ReportParameters x)
		{
			return x.XEle;
		}
		/// <summary>
		/// Returns a new element with no attributes or children and no parent; convert it to
		/// ReportParameters to work with it as a wrapper.
		/// </summary>
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Ein Berichtsparameter.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ReportParameter : ReportBase
	{
		/// <summary>
		/// Same pattern as ReportParameters, for a single parameter element.
		/// </summary>
		public ReportParameter(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "ReportParameter";
		/// <summary>
		/// typeof(ReportParameter) selects the wrapper type the factory is asked for; a mismatching
		/// result becomes null.
		/// </summary>
		public static implicit operator ReportParameter(XElement x)
		{
			return ReportFactory.Create(x, typeof(ReportParameter)) as ReportParameter;
		}
		public static implicit operator XElement(ReportParameter x)
		{
			return x.XEle;
		}
		/// <summary>
		/// As with every Create in this model, the result is a plain XElement, not a wrapper.
		/// </summary>
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die gültigen Werte eines Berichtsparameters.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ValidValues : ReportBase
	{
		public ValidValues(XElement ele) : base(ele) { }

		/// <summary>
		/// Element "ValidValues" in the RDL namespace.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "ValidValues";
		public static implicit operator ValidValues(XElement x)
		{
			// Conversion through the factory; null if it returns anything but a ValidValues.
			return ReportFactory.Create(x, typeof(ValidValues)) as ValidValues;
		}
		public static implicit operator XElement(ValidValues x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Verweis auf ein Dataset, das Parameterwerte liefert.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class DataSetReference : ReportBase
	{
		public DataSetReference(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "DataSetReference";
		/// <summary>
		/// The factory is asked for a DataSetReference; a different result type becomes null
		/// through the as cast.
		/// </summary>
		public static implicit operator DataSetReference(XElement x)
		{
			return ReportFactory.Create(x, typeof(DataSetReference)) as DataSetReference;
		}
		public static implicit operator XElement(DataSetReference x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Feste Liste von Parameterwerten.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ParameterValues : ReportCollection<ParameterValue>
	{
		/// <summary>
		/// Collection of ParameterValue items, taken from ReportCollection.
		/// </summary>
		public ParameterValues(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "ParameterValues";
		public static implicit operator ParameterValues(XElement x)
		{
			// Conversion through the factory, as for the other collection classes.
			return ReportFactory.Create(x, typeof(ParameterValues)) as ParameterValues;
		}
		public static implicit operator XElement(ParameterValues x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Ein Parameterwert mit Bezeichnung.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ParameterValue : ReportBase
	{
		/// <summary>
		/// Wraps one ParameterValue element.
		/// </summary>
		public ParameterValue(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "ParameterValue";
		public static implicit operator ParameterValue(XElement x)
		{
			return ReportFactory.Create(x, typeof(ParameterValue)) as ParameterValue;
		}
		public static implicit operator XElement(ParameterValue x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			// Creates an empty ParameterValue element without parent.
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Der Vorgabewert eines Berichtsparameters.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class DefaultValue : ReportBase
	{
		/// <summary>
		/// Wraps the DefaultValue element of a parameter.
		/// </summary>
		public DefaultValue(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "DefaultValue";
		public static implicit operator DefaultValue(XElement x)
		{
			return ReportFactory.Create(x, typeof(DefaultValue)) as DefaultValue;
		}
		public static implicit operator XElement(DefaultValue x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die Werte eines Vorgabewerts.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Values : ReportSimpleCollection<object>
	{
		/// <summary>
		/// Unlike the other collections here, the items are typed object, through
		/// ReportSimpleCollection.
		/// </summary>
		public Values(XElement ele) : base(ele) { }

		public static readonly XName XmlName = ReportBase.nsRDL + "Values";
		public static implicit operator Values(XElement x)
		{
			// Conversion through the factory; null if the result is not a Values.
			return ReportFactory.Create(x, typeof(Values)) as Values;
		}
		public static implicit operator XElement(Values x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die Datasets des Berichts.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class DataSets : ReportCollection<DataSet>
	{
		public DataSets(XElement ele) : base(ele) { }

		/// <summary>
		/// Element "DataSets" in the RDL namespace; its items are DataSet wrappers.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "DataSets";
		public static implicit operator DataSets(XElement x)
		{
			return ReportFactory.Create(x, typeof(DataSets)) as DataSets;
		}
		public static implicit operator XElement(DataSets x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Ein Dataset: Felder und Abfrage.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class DataSet : ReportBase
	{
		/// <summary>
		/// A DataSet exposes its Query and Fields children as properties.
		/// </summary>
		public DataSet(XElement ele) : base(ele) { }

		/// <summary>
		/// Die Abfrage des Datasets; null, wenn das Element fehlt.
		/// </summary>
		public Query Query
		{
			// The as cast gives null both when GetProperty returns null and when it returns some
			// other type.
			get { return GetProperty("Query", typeof(Query)) as Query; }
			// Writes under the same name "Query" that the getter reads.
			set { this.SetProperty("Query", value); }
		}

		public static readonly XName XmlName = ReportBase.nsRDL + "DataSet";
		public static implicit operator DataSet(XElement x)
		{
			return ReportFactory.Create(x, typeof(DataSet)) as DataSet;
		}
		public static implicit operator XElement(DataSet x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
		/// <summary>
		/// Die Felder des Datasets; null, wenn das Element fehlt.
		/// </summary>
		public Fields Fields
		{
			// Reads the child named "Fields" and asks for the Fields wrapper type.
			get { return GetProperty("Fields", typeof(Fields)) as Fields; }
			set { this.SetProperty("Fields", value); }
		}

		/// <summary>
		/// Die Felder des Datasets; fehlt das Element, wird es leer angelegt.
		/// </summary>
		public Fields GetFields()
		{
			// Goes through the Fields property, so an existing Fields child is returned as it is
			// and nothing is created.
			Fields prop = Fields;
			if (prop == null)
			{
				// Inside DataSet the name Fields denotes both the property and the type;
				// Fields.Create() binds to the static method of the type, and the cast runs the
				// implicit conversion through ReportFactory.
				prop = (Fields)Fields.Create();
				// Stores the new collection under the same name the Fields property reads, then
				// returns that same wrapper to the caller.
				SetProperty("Fields", prop);
			}
			return prop;
		}

	}

	/// <summary>
	/// Verweis auf ein freigegebenes Dataset.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class SharedDataSet : ReportBase
	{
		public SharedDataSet(XElement ele) : base(ele) { }

		/// <summary>
		/// Element "SharedDataSet" in the RDL namespace.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "SharedDataSet";
		public static implicit operator SharedDataSet(XElement x)
		{
			return ReportFactory.Create(x, typeof(SharedDataSet)) as SharedDataSet;
		}
		public static implicit operator XElement(SharedDataSet x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die Felder eines Datasets.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Fields : ReportCollection<Field>
	{
		public Fields(XElement ele) : base(ele) { }

		/// <summary>
		/// Collection of Field items, taken from ReportCollection.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "Fields";
		public static implicit operator Fields(XElement x)
		{
			return ReportFactory.Create(x, typeof(Fields)) as Fields;
		}
		public static implicit operator XElement(Fields x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Ein Feld eines Datasets.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Field : ReportBase
	{
		/// <summary>
		/// Wraps one field of a data set.
		/// </summary>
		public Field(XElement ele) : base(ele) { }

		/// <summary>
		/// Der Name des Felds in der Abfrage.
		/// </summary>
		public string DataField
		{
			// A direct cast to string rather than as: a null result passes through as null.
			get { return (string)GetProperty("DataField", typeof(string)); }
			set { SetProperty("DataField", value); }
		}

		public static readonly XName XmlName = ReportBase.nsRDL + "Field";
		public static implicit operator Field(XElement x)
		{
			return ReportFactory.Create(x, typeof(Field)) as Field;
		}
		public static implicit operator XElement(Field x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die Abfrage eines Datasets.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Query : ReportBase
	{
		/// <summary>
		/// Wraps the query of a data set.
		/// </summary>
		public Query(XElement ele) : base(ele) { }

		/// <summary>
		/// Der Abfragetext.
		/// </summary>
		public string CommandText
		{
			// Reads the child "CommandText" as a string; null passes through the cast.
			get { return (string)GetProperty("CommandText", typeof(string)); }
			set { SetProperty("CommandText", value); }
		}

		/// <summary>
		/// Der Name der Datenquelle, an die sich die Abfrage richtet.
		/// </summary>
		public string DataSourceName
		{
			// Read and written under the element name "DataSourceName".
			get { return (string)GetProperty("DataSourceName", typeof(string)); }
			set { SetProperty("DataSourceName", value); }
		}

		public static readonly XName XmlName = ReportBase.nsRDL + "Query";
		public static implicit operator Query(XElement x)
		{
			return ReportFactory.Create(x, typeof(Query)) as Query;
		}
		public static implicit operator XElement(Query x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die Datenquellen des Berichts.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class DataSources : ReportCollection<DataSource>
	{
		public DataSources(XElement ele) : base(ele) { }

		/// <summary>
		/// Element "DataSources" in the RDL namespace; its items are DataSource wrappers.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "DataSources";
		public static implicit operator DataSources(XElement x)
		{
			return ReportFactory.Create(x, typeof(DataSources)) as DataSources;
		}
		public static implicit operator XElement(DataSources x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Eine Datenquelle.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class DataSource : ReportBase
	{
		public DataSource(XElement ele) : base(ele) { }

		/// <summary>
		/// Die Verbindungsangaben; null, wenn das Element fehlt.
		/// </summary>
		public ConnectionProperties ConnectionProperties
		{
			// Reads the child "ConnectionProperties"; the as cast yields null for any other
			// result.
			get { return GetProperty("ConnectionProperties", typeof(ConnectionProperties)) as ConnectionProperties; }
			set { this.SetProperty("ConnectionProperties", value); }
		}

		public static readonly XName XmlName = ReportBase.nsRDL + "DataSource";
		public static implicit operator DataSource(XElement x)
		{
			return ReportFactory.Create(x, typeof(DataSource)) as DataSource;
		}
		public static implicit operator XElement(DataSource x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die Verbindungsangaben einer Datenquelle.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ConnectionProperties : ReportBase
	{
		/// <summary>
		/// Wraps the connection properties of a data source.
		/// </summary>
		public ConnectionProperties(XElement ele) : base(ele) { }

		/// <summary>
		/// Der Datenanbieter (z. B. "XML").
		/// </summary>
		public string DataProvider
		{
			// String child "DataProvider", read with a direct cast like the other string
			// properties.
			get { return (string)GetProperty("DataProvider", typeof(string)); }
			set { SetProperty("DataProvider", value); }
		}

		/// <summary>
		/// Die Verbindungszeichenfolge.
		/// </summary>
		public string ConnectString
		{
			// String child "ConnectString", written through SetProperty under the same name.
			get { return (string)GetProperty("ConnectString", typeof(string)); }
			set { SetProperty("ConnectString", value); }
		}

		public static readonly XName XmlName = ReportBase.nsRDL + "ConnectionProperties";
		public static implicit operator ConnectionProperties(XElement x)
		{
			return ReportFactory.Create(x, typeof(ConnectionProperties)) as ConnectionProperties;
		}
		public static implicit operator XElement(ConnectionProperties x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Die Parameter einer Abfrage.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class QueryParameters : ReportCollection<QueryParameter>
	{
		public QueryParameters(XElement ele) : base(ele) { }

		/// <summary>
		/// Collection of QueryParameter items, taken from ReportCollection.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "QueryParameters";
		public static implicit operator QueryParameters(XElement x)
		{
			// Conversion through the factory; null if the result is not a QueryParameters.
			return ReportFactory.Create(x, typeof(QueryParameters)) as QueryParameters;
		}
		public static implicit operator XElement(QueryParameters x)
		{
			return x.XEle;
		}
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Ein Abfrageparameter.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class QueryParameter : ReportBase
	{
		public QueryParameter(XElement ele) : base(ele) { }

		/// <summary>
		/// Element "QueryParameter" in the RDL namespace.
		/// </summary>
		public static readonly XName XmlName = ReportBase.nsRDL + "QueryParameter";
		public static implicit operator QueryParameter(XElement x)
		{
			return ReportFactory.Create(x, typeof(QueryParameter)) as QueryParameter;
		}
		public static implicit operator XElement(QueryParameter x)
		{
			return x.XEle;
		}
		/// <summary>
		/// Creates an empty QueryParameter element without parent.
		/// </summary>
		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

}
