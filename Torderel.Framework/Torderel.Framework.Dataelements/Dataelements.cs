using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Torderel.Framework.Dataelements
{
    /// <summary>
    /// The kind of a data element.
    /// </summary>
    public enum DataelementTypes
    {
        /// <summary>A standard element of the project inventory.</summary>
        Standard,

        /// <summary>An attribute (a free value of a type, length and format).</summary>
        Attribute,

        /// <summary>A text element.</summary>
        Text,

        /// <summary>An element whose values come from a value range.</summary>
        ValueRange
    }

    /// <summary>
    /// The business data type of a data element.
    /// </summary>
    public enum BusinessDatatypes
    {
        /// <summary>Text.</summary>
        Text,

        /// <summary>Text field.</summary>
        TextualField,

        /// <summary>Amount or quantity with decimals.</summary>
        QuantityField,

        /// <summary>Integer (32 bit).</summary>
        LargeIntegerField,

        /// <summary>Integer (64 bit).</summary>
        BigIntegerField,

        /// <summary>Integer with more digits than 64 bit allow.</summary>
        HugeIntegerField,

        /// <summary>Date.</summary>
        DateField,

        /// <summary>Time.</summary>
        TimeField,

        /// <summary>Date and time.</summary>
        TimestampField
    }

    /// <summary>
    /// The business format of a data element (how its values are shown and entered).
    /// </summary>
    public enum BusinessFormats
    {
        /// <summary>Text as entered.</summary>
        Text,

        /// <summary>Text in capitals.</summary>
        Grossbuchstaben,

        /// <summary>A number.</summary>
        Number,

        /// <summary>Date and time.</summary>
        DateTime,

        /// <summary>An account number.</summary>
        AccountNumber,

        /// <summary>A client (Mandant) number.</summary>
        MandantNumber,

        /// <summary>A client number.</summary>
        ClientNumber,

        /// <summary>A user number.</summary>
        UserNumber,

        /// <summary>Data of a following system, shown as delivered.</summary>
        DatenAusFolgesystem,

        /// <summary>The format of the old system.</summary>
        LegacyFormat
    }

    /// <summary>
    /// The length of a data element: characters before and behind the decimal point.
    /// </summary>
    [Serializable]
    public class BusinessLength
    {
        /// <summary>Initializes the length; behind is null for values without decimals.</summary>
        public BusinessLength(int charactersBeforePeriod, int? charactersBehindPeriod)
        {
            CharactersBeforePeriod = charactersBeforePeriod;
            CharactersBehindPeriod = charactersBehindPeriod;
        }

        /// <summary>Characters before the decimal point (the whole length of a text).</summary>
        public int CharactersBeforePeriod { get; private set; }

        /// <summary>Characters behind the decimal point, or null.</summary>
        public int? CharactersBehindPeriod { get; private set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return CharactersBehindPeriod.HasValue
                ? CharactersBeforePeriod.ToString(CultureInfo.InvariantCulture) + "," + CharactersBehindPeriod.Value.ToString(CultureInfo.InvariantCulture)
                : CharactersBeforePeriod.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A value of a value range: the stored value and the text shown for it.
    /// </summary>
    public interface ISingleValue
    {
        /// <summary>The stored value as text.</summary>
        string InternalValue { get; }

        /// <summary>The stored value in the element's type.</summary>
        object TypedInternalValue { get; }

        /// <summary>The text shown.</summary>
        string DisplayString { get; }
    }

    /// <summary>
    /// The standard value of a value range.
    /// </summary>
    [Serializable]
    public class SingleValue : ISingleValue
    {
        /// <summary>Initializes the value.</summary>
        public SingleValue(object typedInternalValue, string displayString)
        {
            TypedInternalValue = typedInternalValue;
            DisplayString = displayString;
        }

        /// <inheritdoc/>
        public string InternalValue
        {
            get { return Convert.ToString(TypedInternalValue, CultureInfo.InvariantCulture); }
        }

        /// <inheritdoc/>
        public object TypedInternalValue { get; private set; }

        /// <inheritdoc/>
        public string DisplayString { get; private set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return DisplayString;
        }
    }

    /// <summary>
    /// Describes a field: id, name, type, length, format, allowed values, and extension nodes
    /// (path to value, e.g. "defaultformat/ausgabeformat").
    /// </summary>
    public interface IDataelement
    {
        /// <summary>The id in its project inventory.</summary>
        int ProjectDeid { get; }

        /// <summary>The method id (0 when the element has no method).</summary>
        int MethodId { get; }

        /// <summary>The name.</summary>
        string Name { get; }

        /// <summary>The kind.</summary>
        DataelementTypes DataelementType { get; }

        /// <summary>The business data type.</summary>
        BusinessDatatypes BusinessDatatype { get; set; }

        /// <summary>The business format, or null.</summary>
        BusinessFormats? BusinessFormat { get; set; }

        /// <summary>The length, or null.</summary>
        BusinessLength BusinessLength { get; set; }

        /// <summary>The .NET type of the values.</summary>
        Type DotNetFrameworkType { get; }

        /// <summary>Free parameters by name.</summary>
        IDictionary<string, object> Parameters { get; }

        /// <summary>The allowed values of a value range element.</summary>
        IList<ISingleValue> ValueRangeElements { get; }

        /// <summary>Adds a value under the path.</summary>
        void AddNewExtensionNode(string path, string value);

        /// <summary>Whether values are stored under the path.</summary>
        bool ContainsExtensionNodes(string path);

        /// <summary>The nodes under the path.</summary>
        IList<IExtensionNode> GetExtensionNodes(string path);

        /// <summary>Removes the values under the path.</summary>
        void RemoveExtensionNodes(string path);

        /// <summary>The first value under the path, or null.</summary>
        string this[string path] { get; }
    }

    /// <summary>
    /// The data elements of one project, by id.
    /// </summary>
    public interface IProjectInventory
    {
        /// <summary>The name (key) of the inventory.</summary>
        string Name { get; }

        /// <summary>Creates an element (not yet added).</summary>
        IDataelement CreateNewDataelement(DataelementTypes dataelementType, int projectDeid, int methodId, string name);

        /// <summary>Adds an element; an element with the same id is replaced.</summary>
        void AddDataelement(IDataelement dataelement);

        /// <summary>Whether the inventory holds the element.</summary>
        bool ContainsDataelement(int projectDeid);

        /// <summary>The element with the id.</summary>
        IDataelement GetDataelement(int projectDeid);

        /// <summary>The element with the id, as <typeparamref name="T"/>.</summary>
        T GetDataelement<T>(int projectDeid) where T : IDataelement;
    }

    /// <summary>
    /// A data element whose values come from a list of single values (a value range).
    /// </summary>
    public interface ISingleValueEnumerationDataelement : IDataelement
    {
        /// <summary>The allowed values.</summary>
        IEnumerable<ISingleValue> SingleValues { get; }
    }

    /// <summary>
    /// Knows the project inventories and finds the data element assigned to a property.
    /// </summary>
    public interface IDataelementManager
    {
        /// <summary>Creates and registers an empty inventory.</summary>
        IProjectInventory AddNewProjectInventory(string name);

        /// <summary>Whether an inventory of the name exists.</summary>
        bool ContainsProjectInventory(string name);

        /// <summary>The inventory of the name.</summary>
        IProjectInventory GetProjectInventory(string name);

        /// <summary>
        /// The element named by the property's <see cref="DataelementAttribute"/>, or null when the
        /// property has none. When the component is <see cref="Torderel.Framework.Extenders.IExtendable"/>
        /// and has active <see cref="IDataelementsExtender"/>s, they adapt a copy of the element, which is returned.
        /// </summary>
        IDataelement GetAssignedDataelement(object component, PropertyDescriptor propertyDescriptor);
    }

    /// <summary>
    /// Assigns a data element (id and project inventory) to a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DataelementAttribute : Attribute
    {
        /// <summary>The inventory used when none is named.</summary>
        public const string DefaultProjectInventory = "Torderel.Irw.ProjectInventory";

        /// <summary>Assigns an element of the default inventory.</summary>
        public DataelementAttribute(int projectDeid)
            : this(projectDeid, DefaultProjectInventory)
        {
        }

        /// <summary>Assigns an element of the inventory.</summary>
        public DataelementAttribute(int projectDeid, string projectInventory)
        {
            ProjectDeid = projectDeid;
            ProjectInventory = string.IsNullOrEmpty(projectInventory) ? DefaultProjectInventory : projectInventory;
        }

        /// <summary>The element id.</summary>
        public int ProjectDeid { get; private set; }

        /// <summary>The inventory name.</summary>
        public string ProjectInventory { get; private set; }

        /// <summary>Whether an empty value passes validation.</summary>
        public bool ValidationNullable { get; set; }
    }

    /// <summary>
    /// The standard data element.
    /// </summary>
    [Serializable]
    public class Dataelement : ISingleValueEnumerationDataelement
    {
        private Dictionary<string, List<string>> extensionNodes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Initializes the element.</summary>
        public Dataelement(DataelementTypes dataelementType, int projectDeid, int methodId, string name)
        {
            DataelementType = dataelementType;
            ProjectDeid = projectDeid;
            MethodId = methodId;
            Name = name;
            Parameters = new Dictionary<string, object>();
            ValueRangeElements = new List<ISingleValue>();
        }

        /// <inheritdoc/>
        public int ProjectDeid { get; private set; }

        /// <inheritdoc/>
        public int MethodId { get; private set; }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public DataelementTypes DataelementType { get; private set; }

        /// <inheritdoc/>
        public BusinessDatatypes BusinessDatatype { get; set; }

        /// <inheritdoc/>
        public BusinessFormats? BusinessFormat { get; set; }

        /// <inheritdoc/>
        public BusinessLength BusinessLength { get; set; }

        /// <summary>The .NET type that the business data type stands for.</summary>
        public Type DotNetFrameworkType
        {
            get
            {
                switch (BusinessDatatype)
                {
                    case BusinessDatatypes.QuantityField:
                        return typeof(decimal);
                    case BusinessDatatypes.LargeIntegerField:
                        return typeof(int);
                    case BusinessDatatypes.BigIntegerField:
                        return typeof(long);
                    case BusinessDatatypes.HugeIntegerField:
                        return typeof(decimal);
                    case BusinessDatatypes.DateField:
                    case BusinessDatatypes.TimestampField:
                        return typeof(DateTime);
                    case BusinessDatatypes.TimeField:
                        return typeof(TimeSpan);
                    default:
                        return typeof(string);
                }
            }
        }

        /// <inheritdoc/>
        public IDictionary<string, object> Parameters { get; private set; }

        /// <inheritdoc/>
        public IList<ISingleValue> ValueRangeElements { get; private set; }

        /// <summary>The allowed values of a value range element (<see cref="ValueRangeElements"/>).</summary>
        public IEnumerable<ISingleValue> SingleValues
        {
            get { return ValueRangeElements; }
        }

        /// <inheritdoc/>
        public void AddNewExtensionNode(string path, string value)
        {
            List<string> values;
            if (!extensionNodes.TryGetValue(path, out values))
            {
                values = new List<string>();
                extensionNodes.Add(path, values);
            }

            values.Add(value);
        }

        /// <inheritdoc/>
        public bool ContainsExtensionNodes(string path)
        {
            return extensionNodes.ContainsKey(path);
        }

        /// <inheritdoc/>
        public IList<IExtensionNode> GetExtensionNodes(string path)
        {
            List<string> values;
            return extensionNodes.TryGetValue(path, out values)
                ? values.Select(v => (IExtensionNode)new ExtensionNode(v)).ToList()
                : new List<IExtensionNode>();
        }

        /// <summary>
        /// Copies the element: the copy has its own parameters and extension nodes, so changing them leaves this
        /// element as it is.
        /// </summary>
        /// <returns>The copy.</returns>
        public virtual Dataelement Copy()
        {
            Dataelement copy = (Dataelement)MemberwiseClone();
            copy.Parameters = new Dictionary<string, object>(Parameters);
            copy.ValueRangeElements = new List<ISingleValue>(ValueRangeElements);
            copy.extensionNodes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, List<string>> node in extensionNodes)
            {
                copy.extensionNodes.Add(node.Key, new List<string>(node.Value));
            }

            return copy;
        }

        /// <inheritdoc/>
        public void RemoveExtensionNodes(string path)
        {
            extensionNodes.Remove(path);
        }

        /// <inheritdoc/>
        public string this[string path]
        {
            get
            {
                List<string> values;
                return extensionNodes.TryGetValue(path, out values) && values.Count > 0 ? values[0] : null;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The standard project inventory.
    /// </summary>
    public class ProjectInventory : IProjectInventory
    {
        private readonly Dictionary<int, IDataelement> dataelements = new Dictionary<int, IDataelement>();

        /// <summary>Initializes an empty inventory.</summary>
        public ProjectInventory(string name)
        {
            Name = name;
        }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public IDataelement CreateNewDataelement(DataelementTypes dataelementType, int projectDeid, int methodId, string name)
        {
            return new Dataelement(dataelementType, projectDeid, methodId, name);
        }

        /// <inheritdoc/>
        public void AddDataelement(IDataelement dataelement)
        {
            lock (dataelements)
            {
                dataelements[dataelement.ProjectDeid] = dataelement;
            }
        }

        /// <inheritdoc/>
        public bool ContainsDataelement(int projectDeid)
        {
            lock (dataelements)
            {
                return dataelements.ContainsKey(projectDeid);
            }
        }

        /// <inheritdoc/>
        public IDataelement GetDataelement(int projectDeid)
        {
            IDataelement dataelement;
            lock (dataelements)
            {
                if (!dataelements.TryGetValue(projectDeid, out dataelement))
                {
                    throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "The inventory {0} holds no data element {1}.", Name, projectDeid));
                }
            }

            return dataelement;
        }

        /// <inheritdoc/>
        public T GetDataelement<T>(int projectDeid) where T : IDataelement
        {
            return (T)GetDataelement(projectDeid);
        }
    }

    /// <summary>
    /// The standard data element manager.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(IDataelementManager))]
    public class DataelementManager : IDataelementManager
    {
        /// <summary>The key of the storage provider that names the file of the project inventories.</summary>
        public const string StorageProviderKey = "DataelementManagerStorage";

        private readonly Dictionary<string, IProjectInventory> inventories = new Dictionary<string, IProjectInventory>(StringComparer.Ordinal);

        /// <summary>
        /// Sets the configuration manager: the project inventories are read from the file of the storage provider
        /// "DataelementManagerStorage" (its FileName, beside the program unless rooted; an application profile's data
        /// element configuration names it): each <c>projectInventory</c> (name) with its <c>dataelement</c> entries
        /// (projectDeid, methodId, name, type) and their values (<c>singleValue</c>: value, text).
        /// </summary>
        [Torderel.Framework.ServiceModel.ServiceDependency(Required = false)]
        public Torderel.Framework.ConfigurationModel.IConfigurationManager ConfigurationManager
        {
            set
            {
                var providers = value == null ? null : value.GetStorageProviders(null);
                object fileName;
                if (providers == null || !providers.Contains(StorageProviderKey) || !providers[StorageProviderKey].CustomParameters.TryGetValue("FileName", out fileName)
                    || !System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)fileName)))
                {
                    return;
                }

                var root = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)fileName)).Root;
                foreach (var inventoryElement in root.Elements("projectInventory"))
                {
                    string name = (string)inventoryElement.Attribute("name");
                    IProjectInventory inventory = ContainsProjectInventory(name) ? GetProjectInventory(name) : AddNewProjectInventory(name);
                    foreach (var element in inventoryElement.Elements("dataelement"))
                    {
                        var dataelement = (Dataelement)inventory.CreateNewDataelement((DataelementTypes)Enum.Parse(typeof(DataelementTypes), (string)element.Attribute("type") ?? "Standard"),
                            (int)element.Attribute("projectDeid"), (int?)element.Attribute("methodId") ?? 0, (string)element.Attribute("name"));
                        foreach (var singleValue in element.Elements("singleValue"))
                        {
                            dataelement.ValueRangeElements.Add(new SingleValue((string)singleValue.Attribute("value"), (string)singleValue.Attribute("text")));
                        }

                        inventory.AddDataelement(dataelement);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public IProjectInventory AddNewProjectInventory(string name)
        {
            IProjectInventory inventory = new ProjectInventory(name);
            lock (inventories)
            {
                inventories.Add(name, inventory);
            }

            return inventory;
        }

        /// <inheritdoc/>
        public bool ContainsProjectInventory(string name)
        {
            lock (inventories)
            {
                return name != null && inventories.ContainsKey(name);
            }
        }

        /// <inheritdoc/>
        public IProjectInventory GetProjectInventory(string name)
        {
            IProjectInventory inventory;
            lock (inventories)
            {
                if (name == null || !inventories.TryGetValue(name, out inventory))
                {
                    throw new KeyNotFoundException("No project inventory " + name + ".");
                }
            }

            return inventory;
        }

        /// <inheritdoc/>
        public IDataelement GetAssignedDataelement(object component, PropertyDescriptor propertyDescriptor)
        {
            DataelementAttribute attribute = propertyDescriptor == null ? null : propertyDescriptor.Attributes[typeof(DataelementAttribute)] as DataelementAttribute;
            if (attribute == null || !ContainsProjectInventory(attribute.ProjectInventory))
            {
                return null;
            }

            IProjectInventory inventory = GetProjectInventory(attribute.ProjectInventory);
            IDataelement dataelement = inventory.ContainsDataelement(attribute.ProjectDeid) ? inventory.GetDataelement<IDataelement>(attribute.ProjectDeid) : null;
            return dataelement == null ? null : Extend(component as Torderel.Framework.Extenders.IExtendable, dataelement);
        }

        private static IDataelement Extend(Torderel.Framework.Extenders.IExtendable extendable, IDataelement dataelement)
        {
            Dataelement original = dataelement as Dataelement;
            if (extendable == null || original == null)
            {
                return dataelement;
            }

            Dataelement copy = null;
            foreach (IDataelementsExtender extender in extendable.GetActiveExtenders<IDataelementsExtender>())
            {
                if (extender.CanExtend(original, null))
                {
                    copy = copy ?? original.Copy();
                    extender.ExtendDataelement(copy, null);
                }
            }

            return copy ?? dataelement;
        }
    }

    /// <summary>
    /// The context of a conversion by data element: the property and the manager that finds its element.
    /// </summary>
    public class DataelementValueTypeDescriptorContext : ITypeDescriptorContext
    {
        /// <summary>Initializes the context without a manager: the property carries no data element lookup.</summary>
        public DataelementValueTypeDescriptorContext(IContainer container, object instance, PropertyDescriptor propertyDescriptor)
            : this(container, instance, propertyDescriptor, null)
        {
        }

        /// <summary>Initializes the context.</summary>
        public DataelementValueTypeDescriptorContext(IContainer container, object instance, PropertyDescriptor propertyDescriptor, IDataelementManager dataelementManager)
        {
            Container = container;
            Instance = instance;
            PropertyDescriptor = propertyDescriptor;
            DataelementManager = dataelementManager;
        }

        /// <summary>Initializes the context with the resource data manager that names the element's values.</summary>
        public DataelementValueTypeDescriptorContext(IContainer container, object instance, PropertyDescriptor propertyDescriptor, IDataelementManager dataelementManager, Torderel.Framework.ResourceDataModel.IResourceDataManager resourceDataManager)
            : this(container, instance, propertyDescriptor, dataelementManager)
        {
            ResourceDataManager = resourceDataManager;
        }

        /// <summary>The resource data manager, or null.</summary>
        public Torderel.Framework.ResourceDataModel.IResourceDataManager ResourceDataManager { get; private set; }

        /// <summary>The manager.</summary>
        public IDataelementManager DataelementManager { get; private set; }

        /// <inheritdoc/>
        public IContainer Container { get; private set; }

        /// <inheritdoc/>
        public object Instance { get; private set; }

        /// <inheritdoc/>
        public PropertyDescriptor PropertyDescriptor { get; private set; }

        /// <summary>The data element of the property, or null.</summary>
        public IDataelement Dataelement
        {
            get { return DataelementManager == null ? null : DataelementManager.GetAssignedDataelement(Instance, PropertyDescriptor); }
        }

        /// <inheritdoc/>
        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(DataelementManager))
            {
                return DataelementManager;
            }

            return serviceType.IsInstanceOfType(ResourceDataManager) ? ResourceDataManager : null;
        }

        /// <inheritdoc/>
        public bool OnComponentChanging()
        {
            return true;
        }

        /// <summary>Raised after the component changed.</summary>
        public event EventHandler ComponentChanged;

        /// <inheritdoc/>
        public void OnComponentChanged()
        {
            EventHandler handler = ComponentChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Converts values to the type of a property's data element: text into the element's .NET
    /// type, a value range's shown text into its stored value.
    /// </summary>
    public class DataelementValueTypeConverter : TypeConverter
    {
        /// <summary>The manager used when the context brings none.</summary>
        public static IDataelementManager DefaultDataelementManager { get; set; }

        /// <summary>The resource manager set for the data elements' texts when the context brings none.</summary>
        public static Torderel.Framework.ResourceDataModel.IResourceDataManager DefaultResourceDataManager { get; set; }

        /// <inheritdoc/>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <inheritdoc/>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            IDataelement dataelement = DataelementOf(context);
            string text = value as string;
            if (dataelement == null || text == null)
            {
                return value;
            }

            if (text.Length == 0)
            {
                return null;
            }

            ISingleValue single = dataelement.ValueRangeElements.FirstOrDefault(v => string.Equals(v.DisplayString, text, StringComparison.CurrentCultureIgnoreCase));
            if (single != null)
            {
                return single.TypedInternalValue;
            }

            Type type = dataelement.DotNetFrameworkType;
            if (type == typeof(string))
            {
                return dataelement.BusinessFormat == BusinessFormats.Grossbuchstaben ? text.ToUpper(culture ?? CultureInfo.CurrentCulture) : text;
            }

            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, culture ?? CultureInfo.CurrentCulture);
            }

            return Convert.ChangeType(text, type, culture ?? CultureInfo.CurrentCulture);
        }

        private static IDataelement DataelementOf(ITypeDescriptorContext context)
        {
            if (context == null || context.PropertyDescriptor == null)
            {
                return null;
            }

            DataelementValueTypeDescriptorContext deContext = context as DataelementValueTypeDescriptorContext;
            IDataelementManager manager = deContext != null && deContext.DataelementManager != null ? deContext.DataelementManager : DefaultDataelementManager;
            return manager == null ? null : manager.GetAssignedDataelement(context.Instance, context.PropertyDescriptor);
        }
    }
}
