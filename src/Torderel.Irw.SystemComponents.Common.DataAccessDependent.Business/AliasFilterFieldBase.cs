using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torderel.Framework.Collections;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using DataContext = Torderel.Irw.Kernel.Context;
using System.Collections.Specialized;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// base class for AliasFilterField
    /// </summary>
    public class AliasFilterFieldBase
    {
        /// <summary>
        /// the irw context
        /// </summary>
        private readonly DataContext irwContext;

        /// <summary>
        /// the filter context service
        /// </summary>
        private readonly IFilterContextService filterContextService;

        /// <summary>
        /// the filter context
        /// </summary>
        private readonly IFilterContext filterContext;

        /// <summary>
        /// the data object
        /// </summary>
        private readonly IDataObject dataObject;

        /// <summary>
        /// the inner fields
        /// </summary>
        private IList<IConvertableFilterField> innerFields;

        /// <summary>
        /// the type converter
        /// </summary>
        private TypeConverter typeConverter;

        /// <summary>
        /// the main property
        /// </summary>
        private readonly string mainProperty;

        /// <summary>
        /// The inner field
        /// </summary>
        private readonly IFilterField innerField;

        /// <summary>
        /// Initializes a new instance of the <see cref="AliasFilterFieldBase" /> class.
        /// </summary>
        /// <param name="filterContextService">The filter context service.</param>
        /// <param name="filterContext">The filter context.</param>
        public AliasFilterFieldBase(IFilterContextService filterContextService, IFilterContext filterContext)
        {
            this.filterContextService = filterContextService;
            this.filterContext = filterContext;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="AliasFilterFieldBase" /> class from being created.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="metadataService">The metadata service.</param>
        /// <param name="filterContextService">The filter context service.</param>
        /// <param name="filterContext">The filter context.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="mainProperty">The main property.</param>
        /// <param name="aliasName">Name of the alias.</param>
        private AliasFilterFieldBase(DataContext context, IMetaDataSpecificService metadataService,
                                     IFilterContextService filterContextService, IFilterContext filterContext,
                                     IDataObject dataObject, string mainProperty, string aliasName) :
                                         this(filterContextService, filterContext)
        {
            this.irwContext = context;
            this.dataObject = dataObject;
            this.mainProperty = mainProperty;

            // The inner field is created before metadata is read because ReadMetadata writes its
            // PropertyType; every public property of this class delegates to it.
            this.innerField = this.filterContext.FilterFieldFactory.Create(this.filterContext);
            // Data, display and internal name are all set to the alias, so the field is addressed
            // by the alias and not by the main property it reads.
            this.innerField.DataName = aliasName;
            this.innerField.DisplayName = aliasName;
            this.innerField.Name = aliasName;

            // When the metadata table or the field is not found, PropertyType and DeId keep their
            // defaults and construction still goes on.
            this.ReadMetadata(metadataService, this.dataObject.TypeName, mainProperty);

            // Runs after ReadMetadata so the new field info is created once PropertyType has been
            // taken from the metadata.
            this.innerField.AddNewFieldInfo();

            // Set eagerly here; the TypeConverter getter also creates one lazily when a caller has
            // set it to null.
            this.typeConverter = new StandardTypeConverter(this.irwContext);

            // Es werden jetzt alle AllowedCompareoperatoren entfernt (Der Filter auf ExtendedSql 
            //  versucht sonst leider immer, die PropertyType auf MajorType = string zu setzen):
            this.innerField.AllowedCompareOperators.Clear();

            // Operators are taken for the main property, not the alias, so the alias offers the
            // same comparisons as the property it stands for.
            ListBasedDictionary<string, IOperator> supportedOperators =
                this.filterContextService.GetSupportedOperators(context.DatabaseInfo, dataObject, mainProperty).Value;

            foreach (KeyValuePair<string, IOperator> supportedOperator in supportedOperators)
            {
                this.innerField.AllowedCompareOperators.Add(supportedOperator);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AliasFilterFieldBase" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="metadataService">The metadata service.</param>
        /// <param name="filterContextService">The filter context service.</param>
        /// <param name="filterContext">The filter context.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="mainProperty">The main property.</param>
        /// <param name="aliasName">Name of the alias.</param>
        public AliasFilterFieldBase(DataContext context, IMetaDataSpecificService metadataService, IFilterContextService filterContextService, 
                                    IFilterContext filterContext, IDataObject dataObject, 
                                    StringCollection properties, string mainProperty, string aliasName) : 
                                        this(context, metadataService, filterContextService, filterContext, dataObject, mainProperty, 
                                            aliasName)
        {
            // Each property in the collection becomes its own convertible field; this throws
            // NotSupportedException if the service returns a field that is not convertible.
            this.ReadInnerFieldsFromProperties(properties);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AliasFilterFieldBase" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="metadataService">The metadata service.</param>
        /// <param name="filterContextService">The filter context service.</param>
        /// <param name="filterContext">The filter context.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="innerConvertableFields">The inner convertable fields.</param>
        /// <param name="mainProperty">The main property.</param>
        /// <param name="aliasName">Name of the alias.</param>
        public AliasFilterFieldBase(DataContext context, IMetaDataSpecificService metadataService, 
                                    IFilterContextService filterContextService, 
                                IFilterContext filterContext, IDataObject dataObject, 
                                IList<IConvertableFilterField> innerConvertableFields, string mainProperty, string aliasName) : 
                                    this(context, metadataService, filterContextService, 
                                        filterContext, dataObject, mainProperty, aliasName)
        {
            // The list is stored as given, not copied, so later changes by the caller show up in
            // InnerFields.
            this.innerFields = innerConvertableFields;
        }

        /// <summary>
        /// Gets inner fields.
        /// </summary>
        /// <value><see cref="IList{IConvertableFilterField}"/>.</value>
        public IList<IConvertableFilterField> InnerFields
        {
            get
            {
                // Null when only the two-argument constructor was used, since neither inner field
                // path ran.
                return this.innerFields;
            }
        }

        /// <summary>
        /// Gets the name of the object for which this filter field is defined.
        /// </summary>
        /// <value>The name of the object for which this filter field is defined.</value>
        /// <remarks>
        /// The intention of this property is to relate this filter field to a
        /// data model. Technically spoken a type name here.
        /// </remarks>
        public string TypeName
        {
            get
            {
                // Throws NullReferenceException when built through the two-argument constructor,
                // which leaves dataObject null.
                return this.dataObject.TypeName;
            }
        }

        public IOperator DefaultOperator { get; set; }

        /// <summary>
        /// Adds a new field info.
        /// </summary>
        /// <returns>An <see cref="IExtendedFieldInfo"/></returns>
        public IExtendedFieldInfo AddNewFieldInfo()
        {
            return this.innerField.AddNewFieldInfo();
        }

        /// <summary>
        /// Gets a list with all allowed compare operators for this field.
        /// </summary>
        /// <value>A list of allowed operators.</value>
        public ListBasedDictionary<string, IOperator> AllowedCompareOperators
        {
            get
            {
                return this.innerField.AllowedCompareOperators;
            }
        }

        /// <summary>
        /// Gets or sets the context of a filter field.
        /// </summary>
        /// <value>The context of a filter field.</value>
        /// <remarks>If the <c>FilterContext</c> is <c>null</c>, this indicates
        /// the filter field is not in any filter. Each FilterField instance
        /// can only be added to one FilterContext instance </remarks>
        public IFilterContext Context
        {
            get
            {
                return this.innerField.Context;
            }
            set
            {
                this.innerField.Context = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the data data.
        /// </summary>
        /// <value>The name of the data.</value>
        /// <remarks>	
        /// Specifies the field name of, for example, a SQL which is filtered with this field.
        /// <para>DataName and the Name of FilterField can be different</para>
        /// </remarks>
        public string DataName
        {
            get
            {
                return this.innerField.DataName;
            }
            set
            {
                this.innerField.DataName = value;
            }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        /// <remarks>The display name is meant to be used in UserInterfaces when displaying FilterFields.</remarks>
        public string DisplayName
        {
            get
            {
                return this.innerField.DisplayName;
            }
            set
            {
                this.innerField.DisplayName = value;
            }
        }

        /// <summary>
        /// Gets or sets the field info.
        /// </summary>
        /// <value>A FieldInfo object, or <see langword="null"/>.</value>
        /// <remarks><para>This object (if present) should be created using <see cref="IExtendedFieldInfo"/> method.</para></remarks>
        public IExtendedFieldInfo FieldInfo
        {
            get
            {
                return this.innerField.FieldInfo;
            }
            set
            {
                this.innerField.FieldInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is macro.
        /// </summary>
        /// <value><c>true</c> if this instance is macro; otherwise, <c>false</c>.</value>
        /// <remarks>This flag must be set through the property <c>IsMacro</c>.</remarks>
        /// <seealso cref="IsMacro"/>
        public bool IsMacro
        {
            get
            {
                return this.innerField.IsMacro;
            }
            set
            {
                this.innerField.IsMacro = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is usable once.
        /// </summary>
        /// <value><c>true</c> if this instance is usable once; otherwise, <c>false</c>.</value>
        public bool IsUsableOnce
        {
            get
            {
                return this.innerField.IsUsableOnce;
            }
            set
            {
                this.innerField.IsUsableOnce = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        /// <remarks>	
        /// Specifies the field name of, for example, a SQL which is filtered with this field.
        /// <para>DataName and the Name of FilterField can be different</para>
        /// </remarks>
        /// <seealso cref="IFilterField.DataName"/>
        public string Name
        {
            get
            {
                return this.innerField.Name;
            }
            set
            {
                this.innerField.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the property type.
        /// </summary>
        /// <value>The property type.</value>
        /// <remarks>For best support of various compare operators, 
        /// the FilterField is being subdivided according to types. E.g. using ".Equals()" 
        /// with all kinds of Fields of which some are defined as Strings and some otherwise
        /// will not suffice. A complicated split based on SQL type (not .NET type) will be the result.
        /// Therefore, it is vital that the Datatype be set correctly. Preferably using this property.</remarks>
        public Type PropertyType
        {
            get
            {
                return this.innerField.PropertyType;
            }
            set
            {
                this.innerField.PropertyType = value;
            }
        }

        /// <summary>
        /// Gets or sets the computation info.
        /// </summary>
        /// <value>The computation info.</value>
        /// <remarks>Read relevant documentation on how to assign a <see cref="ComputationInfo"/>.</remarks>
        public IComputationInfo ComputationInfo
        {
            get
            {
                return this.innerField.ComputationInfo;
            }
            set
            {
                this.innerField.ComputationInfo = value;
            }
        }

        /// <summary>
        /// Adds a new instance of a computation info.
        /// </summary>
        /// <param name="computationType">Type of the computation.</param>
        /// <returns>An <see cref="IComputationInfo"/>.</returns>
        public IComputationInfo AddNewComputationInfo(ComputationType computationType)
        {
            return this.innerField.AddNewComputationInfo(computationType);
        }

        /// <summary>
        /// Resets the list of allowed compare operators to the default list valid for this field.
        /// </summary>
        public void ResetAllowedCompareOperators()
        {
            this.innerField.ResetAllowedCompareOperators();
        }

        /// <summary>
        /// Returns a string that represents this filter field.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents this filter field.</returns>
        public override string ToString()
        {
            return this.innerField.ToString();
        }

        /// <summary>
        /// Allow restricted number of operators for filtering
        /// </summary>
        public bool? EnablePreConfigMode
        {
            get
            {
                return this.innerField.EnablePreConfigMode;
            }
            set
            {
                this.innerField.EnablePreConfigMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is fixed.
        /// </summary>
        /// <value><c>true</c> if this instance is fixed; otherwise, <c>false</c>.</value>
        public bool IsFixed
        {
            get
            {
                return this.innerField.IsFixed;
            }
            set
            {
                this.innerField.IsFixed = value;
            }
        }

        public int? DeId { get; set; }

        /// <summary>
        /// Gets the property descriptor.
        /// </summary>
        /// <returns>The property descriptor</returns>
        public PropertyDescriptor GetPropertyDescriptor()
        {
            // Returns null when there is no data object, no property collection, or no property
            // with the main property's name.
            PropertyDescriptor result = null;

            if (this.dataObject != null)
            {
                PropertyDescriptorCollection propertyDescriptorCollection = this.dataObject.GetProperties();

                if (propertyDescriptorCollection != null)
                {
                    // The descriptor is looked up under the main property name, not the alias
                    // name.
                    result = propertyDescriptorCollection[this.mainProperty];
                }
            }

            return result;
        }

        #region IConvertableFilterField Members

        /// <summary>
        /// Gets the name of the IRW property.
        /// </summary>
        /// <value>The name of the IRW property.</value>
        public string IrwProperty
        {
            get
            {
                // Always null; the alias has no property of its own to report.
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the IRW type.
        /// </summary>
        /// <value>The name of the IRW type.</value>
        public string IrwTypeName
        {
            get
            {
                return this.dataObject.TypeName;
            }
        }

        /// <summary>
        /// Gets the name of the project to which this field is being applied.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectInventoryName
        {
            get
            {
                return "Torderel.Irw.ProjectInventory";
            }
        }

        #endregion

        #region ITypeConvertableObject Members

        /// <summary>
        /// Gets or sets the type converter.
        /// </summary>
        /// <value>The type converter.</value>
        /// <remarks>The type converter posesses the base functionality to convert
        /// value of type T to value of type T'. However, the type converter is context-dependent as, for instance,
        /// specific business objects might need a specified initialization. This is why the a value
        /// of type T' must instantiated and initialized by the external service provider.</remarks>
        public TypeConverter TypeConverter
        {
            get
            {
                // Recreated on demand so that assigning null falls back to a standard converter on
                // the next read.
                if (this.typeConverter == null)
                {
                    this.typeConverter = new StandardTypeConverter(this.irwContext);
                }

                return this.typeConverter;
            }
            set
            {
                this.typeConverter = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [alphanumeric string search].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [alphanumeric string search]; otherwise, <c>false</c>.
        /// </value>
        public bool AlphanumericStringSearch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [null value is valid value].
        /// </summary>
        /// <value>
        /// <c>true</c> if [null value is valid value]; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.InvalidOperationException">AliasFilterFieldBase does not support NullValueIsValidValue</exception>
        public bool NullValueIsValidValue
        {
            get
            {
                // Always false; the setter accepts only false.
                return false;
            }

            set
            {
                // Assigning false is allowed and does nothing, so callers that reset the flag do
                // not fail.
                if (value)
                {
                    throw new InvalidOperationException("AliasFilterFieldBase does not support NullValueIsValidValue");
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads the metadata.
        /// </summary>
        /// <param name="metadataService">The metadata service.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="property">The property.</param>
        private void ReadMetadata(IMetaDataSpecificService metadataService, string typeName, string property)
        {
            ITableData tableData = metadataService.Table(typeName);

            if (tableData != null)
            {
                IFieldData fieldData = tableData[property];

                if (fieldData != null)
                {
                    this.innerField.PropertyType = fieldData.SystemType;
                    // DeId is set only when the field metadata is found; otherwise it stays null.
                    this.DeId = fieldData.DEId;
                }
            }
        }

        /// <summary>
        /// Reads the inner fields from properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="System.NotSupportedException">newField is not an ConvertableFilterField</exception>
        private void ReadInnerFieldsFromProperties(StringCollection properties)
        {
            // Replaces any earlier list, so each call starts from an empty set of inner fields.
            this.innerFields = new List<IConvertableFilterField>();

            foreach (string property in properties)
            {
                IExtendedFilterField newField = this.filterContextService.CreateExtendedFilterField(this.irwContext,
                        this.filterContext, this.dataObject, property).Value;

                IConvertableFilterField convertableFilter = newField as IConvertableFilterField;
                if (convertableFilter != null)
                {
                    this.innerFields.Add(convertableFilter);
                }
                else
                {
                    // One unsupported property aborts the whole constructor; fields added before
                    // it are discarded with the instance.
                    throw new NotSupportedException("newField is not an ConvertableFilterField");
                }
            }
        }
    }
}
