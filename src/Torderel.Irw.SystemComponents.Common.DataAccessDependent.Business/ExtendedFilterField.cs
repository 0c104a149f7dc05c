using System;
using System.Collections.Generic;
using System.ComponentModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.Common.Business;

using Core = Torderel.Framework;
using FilterModel = Torderel.Framework.FilterModel;

using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Framework.Dataelements;
using Torderel.Irw.SystemComponents.AppFrame.Interface;



namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{

    /// <summary>
    /// Filterfeld welches "typische" IRW-Filter-Attributwerte beinhaltet
    /// </summary>
    public class ExtendedFilterField : IConvertableFilterField
    {

        /// <summary>
        /// Generisches Filterfeld der Kernel-assembly (Orginal-Implementierung)
        /// </summary>
        private readonly FilterModel.IFilterField innerFilterField;

        /// <summary>
        /// Irw-Typ-Attribut
        /// </summary>
        private readonly string irwTypeName;

        /// <summary>
        /// Irw-Property-Attribut
        /// </summary>
        private readonly string irwProperty;

        /// <summary>
        /// Shortcuts for technical services
        /// </summary>
        private readonly StandardServices services;

        /// <summary>
        /// The type converter.
        /// </summary>
        private TypeConverter typeConverter;
        /// <summary>
        /// the propertydescriptor
        /// </summary>
        private PropertyDescriptor propertyDescriptor;
        /// <summary>
        /// keeps the variable for BusinessNullValue
        /// </summary>
        private object businessNullValue;

        /// <summary>
        /// Returns or sets the datelementId if it is useful in any case
        /// </summary>
        private Nullable<Int32> useOnlyInDeIdProperty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedFilterField"/> class.
        /// </summary>
        /// <param name="filterContext">Der Filter-Kontext, zu dem das Filterfeld gehört</param>
        /// <param name="workItem"></param>
        public ExtendedFilterField(Core.FilterModel.IFilterContext filterContext, Core.WorkItemModel.WorkItem workItem)
        {
            Core.Diagnostics.Guard.ArgumentNotNull(filterContext, "filterContext");

            this.innerFilterField = filterContext.FilterFieldFactory.Create(filterContext);

            this.services = new StandardServices(workItem);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedFilterField"/> class.
        /// </summary>
        /// <param name="context">context object</param>
        /// <param name="workItem">WorkItem</param>
        /// <param name="filterContext">Kontext, zu dem das Filterfeld gehört</param>
        /// <param name="dataObject">IRW-Datenobjekt auf Typ-Ebene</param>
        /// <param name="fieldData"></param>
        /// <param name="property">IRW-Typ-Eigenschaft</param>
        public ExtendedFilterField(
            Context context,
            Core.WorkItemModel.WorkItem workItem,
            Core.FilterModel.IFilterContext filterContext, Core.Data.DataObjects.IDataObject dataObject, IFieldData fieldData, string property)
            : this(filterContext, workItem)
        {
            // Only the filter context is guarded by the chained constructor; the context and the
            // data object are checked here because every Read step below dereferences them.
            Core.Diagnostics.Guard.ArgumentNotNull(context, "context");
            Core.Diagnostics.Guard.ArgumentNotNull(dataObject, "dataObject");

            // The type name and property are stored before any Read step, because
            // ReadPropertyDescriptor looks the descriptor up by irwProperty and ReadValueLists
            // uses both names.
            this.irwTypeName = dataObject.TypeName;
            this.irwProperty = property;
            // The field name is always "TypeName.Property", for example "Person.Name", whatever
            // display name is set later.
            this.innerFilterField.Name = this.irwTypeName + "." + property;

            // Runs before ReadMetadata so the descriptor's display name fills DisplayName first; a
            // display name already set on the inner field is kept.
            ReadPropertyDescriptor(dataObject);

            // Must run before ReadDeInfo, which only reads DeId, and before
            // ReadSupportedOperators, which picks the default operator from the PropertyType set
            // here. A null fieldData leaves both unset.
            ReadMetadata(fieldData);

            ReadDeInfo(context);

            // Replaces the inner field's operator list with the one supported for this property on
            // the given database.
            ReadSupportedOperators(context.DatabaseInfo, dataObject, property);

            // The field info must exist before ReadValueLists, which adds entries to
            // FieldInfo.ValueList.
            this.innerFilterField.AddNewFieldInfo();

            // The value list is looked up from the metadata again by type and property name, not
            // from the fieldData passed in, so it can differ if the two sources disagree.
            ReadValueLists(context, this.irwTypeName, property);
        }

        /// <summary>
        /// Returns the irw-typ-name 
        /// </summary>
        public string IrwTypeName
        {
            get { return this.irwTypeName; }
        }

        /// <summary>
        /// Returns the irw-porperty-name 
        /// </summary>
        public string IrwProperty
        {
            get { return this.irwProperty; }
        }

        /// <summary>
        /// Returns or sets the datelementId if it is useful in any case
        /// </summary>
        public Nullable<Int32> DeId { get { return useOnlyInDeIdProperty; } set { useOnlyInDeIdProperty = value; } }

        /// <summary>
        /// Gets the datelement id from the described project model
        /// </summary>
        /// <param name="extField">The extended filter field</param>
        /// <returns>The project model datelement id or null</returns>
        public static Nullable<Int32> DeIdFromPropertyDescriptor(IExtendedFilterField extField)
        {
            Nullable<Int32> rv = null;

            PropertyDescriptor propDescr = extField.GetPropertyDescriptor();
            if (propDescr != null)
            {
                DataelementAttribute da = propDescr.Attributes[typeof(DataelementAttribute)] as DataelementAttribute;
                if (da != null)
                    rv = da.ProjectDeid;
            }
            return rv;
        }

        /// <summary>
        /// Returns the inventory class name
        /// </summary>
        public string ProjectInventoryName
        {
            // Constant for every instance; it does not depend on the type or property of the
            // field.
            get { return "Torderel.Irw.ProjectInventory"; }
        }

        /// <summary>
        /// Gets or sets the type converter.
        /// </summary>
        public TypeConverter TypeConverter
        {
            get { return this.typeConverter; }
            set { this.typeConverter = value; }
        }

        /// <summary>
        /// Returns the PropertyDescriptor
        /// </summary>
        public PropertyDescriptor GetPropertyDescriptor()
        {
            return (this.propertyDescriptor);
        }

        #region IExtendedFilterField Members

        /// <summary>
        /// Returns or sets the default operator
        /// </summary>
        public Core.FilterModel.IOperator DefaultOperator { get; set; }

        /// <summary>
        /// BusinessNullValue represents the value of the undefined value,
        /// it may change in the current implementation,
        /// therefore it is taken as an property description.
        /// Checking the correctness of the type is the duty of the provider.
        /// </summary>
        public object BusinessNullValue
        {
            get { return this.businessNullValue; }
            set { this.businessNullValue = value; }
        }

        /// <summary>
        /// The alphanumeric string search will not compare, but search the results with "like"
        /// </summary>
        public bool AlphanumericStringSearch { get;  set; }

        public bool NullValueIsValidValue { get; set; }


        #endregion

        #region IFilterField-Members

        /// <summary>
        /// Fügt einen Attributsatz vom Typ "<see cref="Core.FilterModel.IExtendedFieldInfo"/>" zur Collection hinzu
        /// </summary>
        public Core.FilterModel.IExtendedFieldInfo AddNewFieldInfo()
        {
            return this.innerFilterField.AddNewFieldInfo();
        }

        /// <summary>
        /// Die Collection mit verfügbaren Vergleichsoperatoren zu diesem Filterfeld
        /// </summary>
        public Core.Collections.ListBasedDictionary<string, Core.FilterModel.IOperator>
            AllowedCompareOperators
        {
            get { return this.innerFilterField.AllowedCompareOperators; }
        }

        /// <summary>
        /// Der Filter-Kontext zum Filterfeld
        /// </summary>
        public Core.FilterModel.IFilterContext Context
        {
            get { return this.innerFilterField.Context; }
            set { this.innerFilterField.Context = value; }
        }

        /// <summary>
        /// Die Bezeichnung der zugrunde liegenden Businesseigenschaft
        /// </summary>
        public string DataName
        {
            get { return this.innerFilterField.DataName; }
            set { this.innerFilterField.DataName = value; }
        }

        /// <summary>
        /// Der optionale Anzeigename des Filterfeldes
        /// </summary>
        public string DisplayName
        {
            get { return this.innerFilterField.DisplayName; }
            set { this.innerFilterField.DisplayName = value; }
        }

        /// <summary>
        /// Attributsatz zu diesem Filterfeld
        /// </summary>
        public Core.FilterModel.IExtendedFieldInfo FieldInfo
        {
            get { return innerFilterField.FieldInfo; }
            set { innerFilterField.FieldInfo = value; }
        }

        /// <summary>
        /// Zeigt an, ob setter-Wert in einem Makro gespeichert wird
        /// </summary>
        public bool IsMacro
        {
            get { return this.innerFilterField.IsMacro; }
            set { this.innerFilterField.IsMacro = value; }
        }

        /// <summary>
        /// Zeigt an, ob das Makro nur einmal verwendet werden kann
        /// </summary>
        public bool IsUsableOnce
        {
            get { return this.innerFilterField.IsUsableOnce; }
            set { this.innerFilterField.IsUsableOnce = value; }
        }

        /// <summary>
        /// Der Name zum Filterfeld
        /// </summary>
        public string Name
        {
            get { return this.innerFilterField.Name; }
            set { this.innerFilterField.Name = value; }
        }

        /// <summary>
        /// Der Typ des Wertes im Filterfeld
        /// </summary>
        public Type PropertyType
        {
            get { return this.innerFilterField.PropertyType; }
            set { this.innerFilterField.PropertyType = value; }
        }

        /// <summary>
        /// Die Berechnungsdefinition zum Filterfeld
        /// </summary>
        public Core.FilterModel.IComputationInfo ComputationInfo
        {
            get { return this.innerFilterField.ComputationInfo; }
            set { this.innerFilterField.ComputationInfo = value; }
        }

        /// <summary>
        /// Defaultwerte für AllowedCompareOperatiors setzen
        /// </summary>
        public void ResetAllowedCompareOperators()
        {
            innerFilterField.ResetAllowedCompareOperators();
        }

        /// <summary>
        /// Setzt eine Neue Berechnungsdefinition
        /// </summary>
        public Core.FilterModel.IComputationInfo AddNewComputationInfo(Core.FilterModel.ComputationType computationType)
        {
            return this.innerFilterField.AddNewComputationInfo(computationType);
        }

        /// <summary>
        /// string-Repräsentation des Filterfeldes
        /// </summary>
        public override string ToString()
        {
            return this.innerFilterField.ToString();
        }

        #endregion

        #region IFilterField-Members, which are not used anymore

        /// <summary>
        /// This property will find no further use, the PreConfig is given out in he factory now.
        /// </summary>
        public Nullable<Boolean> EnablePreConfigMode
         {
             get { return this.innerFilterField.EnablePreConfigMode; }
             set { this.innerFilterField.EnablePreConfigMode = value; }   
         }
        
        /// <summary>
        /// The property IsFixed will be ignored 
        /// </summary>
        public Boolean IsFixed
        {
            get { return this.innerFilterField.IsFixed; }
            set { this.innerFilterField.IsFixed = value; }
        }

        #endregion

        

        /// <summary>
        /// Ermittelt den PropertyDescriptor
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The property descriptor or null.</returns>
        public static PropertyDescriptor GetPropertyDescriptor(Core.Data.DataObjects.IDataObject dataObject, string propertyName)
        {
            PropertyDescriptor propDescr = null;
            if (dataObject != null)
            {
                PropertyDescriptorCollection propDescrColl = dataObject.GetProperties();
                if (propDescrColl != null)
                {
                    propDescr = propDescrColl[propertyName];
                }
            }

            return (propDescr);
        }

        /// <summary>
        /// Ermittelt die Metadaten aufgrund <paramref name="propertyName"/> des Typs <paramref name="typeName"/>.
        /// </summary>
        /// <param name="dbInfo">The database information.</param>
        /// <param name="specificImplementationManager">The specific implementation manager service.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The field data or null.</returns>
        public static IFieldData GetMetadata(IDatabaseInfo dbInfo, ISpecificImplementationManager specificImplementationManager, string typeName, string propertyName)
        {
            IFieldData retVal = null;

            Data.MetaData.Interface.IMetaDataSpecificService metaDataSpecificService = StandardServices.MetadataSpecificService(dbInfo, specificImplementationManager);

            ITableData tableData = metaDataSpecificService.Table(typeName);
            if (tableData != null)
            {
                retVal = tableData[propertyName];
            }
            return retVal;
        }

        /// <summary>
        /// Ermittelt die ValueList
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="statementService">The statement service.</param>
        /// <param name="specificImplementationManager">The specific implementation manager service.</param>
        /// <param name="deManager">The dataelement manager.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="property">The property.</param>
        /// <returns>The ValueList</returns>
        public static Core.Collections.ListBasedDictionary<string, object> GetValueList(Context context, IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, Core.Dataelements.IDataelementManager deManager, string typeName, string property)
        {
            Core.Diagnostics.Guard.ArgumentNotNull(context, "context");

            Core.Collections.ListBasedDictionary<string, object> retVal = null;

            DeInfoValueAnalyzer deInfoAnalyzer = new DeInfoValueAnalyzer(statementService, deManager, null, null);
            IFieldData fieldData = GetMetadata(context.DatabaseInfo, specificImplementationManager, typeName, property);
            if (fieldData != null)
            {
                retVal = deInfoAnalyzer.GetValueList(fieldData.DEId);
            }
            return retVal;
        }

        /// <summary>
        /// Anlegen eines neuen ExtendedFieldInfo und Setzen der Eigenschaften aus Metadaten
        /// </summary>
        /// <param name="field">Meta-Daten auf Eigenschaftsebene zum Filterfeld</param>
        private void ReadMetadata(IFieldData field)
        {
            if (field != null)
            {
                this.innerFilterField.PropertyType = field.SystemType;

                // DeId takes the metadata value even when it is null or zero, overwriting any
                // value set before.
                this.DeId = field.DEId;

                // A data name set earlier on the inner field wins over the metadata property name.
                if (String.IsNullOrEmpty(this.innerFilterField.DataName))
                {
                    this.innerFilterField.DataName = field.PropertyName;
                }
            }
        }

        /// <summary>
        /// Anlegen der Deklaration und Prüfen und ggfs. Besonderheiten setzen
        /// </summary>
        /// <param name="context">IRW-Context</param>
        private void ReadDeInfo(Context context)
        {
            // A type converter is created only for a real data element: null and zero both mean
            // none, and then TypeConverter stays as it was.
            if (this.DeId.HasValue &&
                this.DeId != 0) // zero means 'no dataelement'
            {
                this.typeConverter =
                    new StandardTypeConverter(context);
            }
        }

        /// <summary>
        /// Die Property deklaration auslesen
        /// </summary>
        /// <param name="dataObject">DataObject zum Filterfeld</param>
        private void ReadPropertyDescriptor(Core.Data.DataObjects.IDataObject dataObject)
        {
            if (dataObject != null)
            {
                this.propertyDescriptor = GetPropertyDescriptor(dataObject, this.irwProperty);
                if (this.propertyDescriptor != null &&
                    string.IsNullOrEmpty(this.innerFilterField.DisplayName))
                {
                    this.innerFilterField.DisplayName = this.propertyDescriptor.DisplayName;
                }
            }
        }

        /// <summary>
        /// Anlegen der supportet Operatoren
        /// </summary>
        /// <param name="dbInfo">Database-Information</param>
        /// <param name="dataObject">DataObject zum Filterfeld</param>
        /// <param name="property">IRW-Typ-Eigenschaft</param>
        private void ReadSupportedOperators(IDatabaseInfo dbInfo, Core.Data.DataObjects.IDataObject dataObject, string property)
        {
            // The supported operator list is copied entry by entry, in its order, into the inner
            // field's own collection rather than replacing that collection instance.
            Core.Collections.ListBasedDictionary<string, Core.FilterModel.IOperator> allowedOperators =
                this.services.FilterContextService.GetSupportedOperators(dbInfo, dataObject, property).Value;
            this.innerFilterField.AllowedCompareOperators.Clear();
            foreach (KeyValuePair<string, Core.FilterModel.IOperator> allowedOperator in allowedOperators)
            {
                this.innerFilterField.AllowedCompareOperators.Add(allowedOperator);
            }
            // Depends on PropertyType from ReadMetadata; if metadata was missing, PropertyType may
            // still be unset when the default is chosen.
            this.DefaultOperator = FilterContextService.GetDefaultOperator(this.innerFilterField.PropertyType, this.innerFilterField.AllowedCompareOperators);
        }

        /// <summary>
        /// Anlegen der ValueList
        /// </summary>
        /// <param name="context">IRW-Context</param>
        /// <param name="typeName">IRW-TypName</param>
        /// <param name="property">IRW-Typ-Eigenschaft</param>
        private void ReadValueLists(Context context, string typeName, string property)
        {
            Core.Collections.ListBasedDictionary<string, object> deValueList =
                GetValueList(context, this.services.StatementService, this.services.SpecificImplementationManager, this.services.DataelementManager, typeName, property);
            // An empty or missing list leaves the field info's value list untouched.
            if (deValueList != null && deValueList.Count > 0)
            {
                foreach (KeyValuePair<string, object> kvp in deValueList)
                {
                    this.innerFilterField.FieldInfo.ValueList.Add(kvp);
                }
            }
        }

    }
}
