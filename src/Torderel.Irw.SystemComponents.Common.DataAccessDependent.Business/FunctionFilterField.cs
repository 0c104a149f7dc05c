using System;
using System.Collections.Generic;
using System.ComponentModel;

using Core = Torderel.Framework;
using FilterModel = Torderel.Framework.FilterModel;

using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{

    /// <summary>
    /// Filterfeld, welches eine individuelle Bedingung/Funktion an die Datenbank übergibt (Abbildung auf IFilter).
    /// </summary>
    public class FunctionFilterField : IFunctionFilterField
    {

        /// <summary>
        /// Generisches Filterfeld der Kernel-assembly (Orginal-Implementierung)
        /// </summary>
        private readonly FilterModel.IFilterField innerField;

        /// <summary>
        /// Irw-Typ-Attribut
        /// </summary>
        public string IrwTypeName
        {
            get;
            private set;
        }

        /// <summary>
        /// Irw-Property-Attribut
        /// </summary>
        public string IrwProperty
        {
            get;
            private set;
        }
        
        /// <summary>
        /// if the value is set to true, the field outputs an filter term in the form "key <operator> value" if the value is NULL
        /// Therefore it is possible to filter for an undefined value in the database.
        /// This is important to accept the null value as an expected value, and implement it with the original filterField via <see cref="TypeConverter"/>
        /// </summary>
        /// <remarks>Das UI ersetzt in Selected auf AlphaEditControl den leeren String generell mit <see cref="DBNull.Value"/>. Somit geht der Wert verloren nd im Methodenfilter kommt NULL an</remarks>
        public bool NullValueIsValidValue { get; set; }

        
        /// <summary>
        /// The alphanumeric string compare forces the alpha numeric string search, ignoring any preconfigured selected alphanumeric operator
        /// When you enter a single value including * it compares like (FilterField.Value) By default or if you select Endswith it compares LIKE 'Value%'
        /// by this setting you can force LIKE '%Value%' by default and with * LIKe 'mid%mean%tail'.
        /// Example with <see cref="FunctionFilterField">Person Suchbegriff 1</see>  is converted to an AlphaNumericString for which this is the case
        /// </summary>
        public bool AlphanumericStringSearch { get; set; }

        /// <summary>
        /// BusinessNullValue represents the value of the undefined value,
        /// it may change in the current implementation,
        /// therefore it is taken as an property description.
        /// Checking the correctness of the type is the duty of the provider.
        /// </summary>
        public object BusinessNullValue
        {
            get;
            set;
        }

        /// <summary>
        /// Returns or sets the datelementId if it is useful in any case
        /// </summary>
        Nullable<int> IExtendedFilterField.DeId { get; set; }
        
        /// <summary>
        /// Gets or sets the default operator
        /// </summary>
        public Core.FilterModel.IOperator DefaultOperator
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the inventory class name
        /// </summary>
        public string ProjectInventoryName
        {
            // Always null; a function field has no inventory class.
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the type converter.
        /// </summary>
        public TypeConverter TypeConverter
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionFilterField"/> class.
        /// </summary>
        /// <param name="filterContext">Der Filter-Kontext, zu dem das Filterfeld gehört</param>
        /// <param name="conditionDic">Liste bestehend aus FilterKeyNamen und Delegates.</param>
        /// <param name="displayName">Der DisplayName des Filterfelds.</param>
        public FunctionFilterField(Core.FilterModel.IFilterContext filterContext, 
                                    IEnumerable<KeyValuePair<string, ICustomFiltervalueToConditionConverter>> conditionDic, 
                                    string displayName)
        {
            Core.Diagnostics.Guard.ArgumentNotNull(filterContext, "filterContext");
            Core.Diagnostics.Guard.ArgumentNotNull(conditionDic, "conditionDic");

            // Display name, name and data name are all the same string, so two function fields
            // with the same display name cannot be told apart by name.
            this.innerField = filterContext.FilterFieldFactory.Create(filterContext);
            this.innerField.DisplayName = displayName;
            this.innerField.Name = displayName;
            this.innerField.DataName = displayName;
            // The field info must be created before the condition converters are added to its
            // value list.
            this.innerField.AddNewFieldInfo();
            
            foreach (var item in conditionDic)
            {
                // Each value list entry maps a filter key name to the converter that builds its
                // condition, instead of a plain value.
                this.innerField.FieldInfo.ValueList.Add(item.Key, item.Value);
            }

            // Only Equal is allowed: the user picks one key from the value list, and no other
            // comparison has a meaning for it.
            this.innerField.AllowedCompareOperators.Clear();
            this.innerField.AllowedCompareOperators.Add("Equal", Core.FilterModel.CompareOperator.Equal);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionFilterField"/> class.
        /// </summary>
        /// <param name="filterContext">Der Filter-Kontext, zu dem das Filterfeld gehört</param>
        /// <param name="conditionDic">Liste bestehend aus FilterKeyNamen und Delegates.</param>
        /// <param name="displayName">Der DisplayName des Filterfelds.</param>
        /// <param name="irwTypeName">The type name of the filtered irw-object.</param>
        /// <param name="irwProperty">The name of the filtered irw-property.</param>
        public FunctionFilterField(Core.FilterModel.IFilterContext filterContext,
                                    IEnumerable<KeyValuePair<string, ICustomFiltervalueToConditionConverter>> conditionDic,
                                    string displayName, string irwTypeName, string irwProperty)
            : this(filterContext, conditionDic, displayName)
        {
            this.IrwTypeName = irwTypeName;
            this.IrwProperty = irwProperty;
        }

        /// <summary>
        /// Liefert keine Datenelement-Id, ein Funktionsfilterfeld hat kein Datenelement
        /// </summary>
        public Nullable<Int32> DeId { get { return default(Nullable<Int32>); } }

        /// <summary>
        /// Liefert Metadaten des Datenfeldes
        /// </summary>
        /// <returns>wir liefern hier immer null zurück da der Typ auf Grund der ungültigen Vergleichsoperatoren ohnehin ignoriert wird.</returns>
        public PropertyDescriptor GetPropertyDescriptor()
        {
            return null;
        }

        #region IFilterField-Members

        /// <summary>
        /// Fügt einen Attributsatz vom Typ "<see cref="Core.FilterModel.IExtendedFieldInfo"/>" zur Collection hinzu
        /// </summary>
        public Core.FilterModel.IExtendedFieldInfo AddNewFieldInfo()
        {
            return this.innerField.AddNewFieldInfo();
        }

        /// <summary>
        /// Die Collection mit verfügbaren Vergleichsoperatoren zu diesem Filterfeld
        /// </summary>
        public Core.Collections.ListBasedDictionary<string, Core.FilterModel.IOperator>
            AllowedCompareOperators
        {
            get { return this.innerField.AllowedCompareOperators; }
        }

        /// <summary>
        /// Der Filter-Kontext zum Filterfeld
        /// </summary>
        public Core.FilterModel.IFilterContext Context
        {
            get { return this.innerField.Context; }
            set { this.innerField.Context = value; }
        }

        /// <summary>
        /// Die Bezeichnung der zugrunde liegenden Businesseigenschaft
        /// </summary>
        public string DataName
        {
            get { return this.innerField.DataName; }
            set { this.innerField.DataName = value; }
        }

        /// <summary>
        /// Der optionale Anzeigename des Filterfeldes
        /// </summary>
        public string DisplayName
        {
            get { return this.innerField.DisplayName; }
            set { this.innerField.DisplayName = value; }
        }

        /// <summary>
        /// Attributsatz zu diesem Filterfeld
        /// </summary>
        public Core.FilterModel.IExtendedFieldInfo FieldInfo
        {
            get { return innerField.FieldInfo; }
            set { innerField.FieldInfo = value; }
        }

        /// <summary>
        /// Zeigt an, ob setter-Wert in einem Makro gespeichert wird
        /// </summary>
        public bool IsMacro
        {
            get { return this.innerField.IsMacro; }
            set { this.innerField.IsMacro = value; }
        }

        /// <summary>
        /// Zeigt an, ob das Makro nur einmal verwendet werden kann
        /// </summary>
        public bool IsUsableOnce
        {
            get { return this.innerField.IsUsableOnce; }
            set { this.innerField.IsUsableOnce = value; }
        }

        /// <summary>
        /// Der Name zum Filterfeld
        /// </summary>
        public string Name
        {
            get { return this.innerField.Name; }
            set { this.innerField.Name = value; }
        }

        /// <summary>
        /// Der Typ des Wertes im Filterfeld
        /// </summary>
        public Type PropertyType
        {
            get { return this.innerField.PropertyType; }
            set { this.innerField.PropertyType = value; }
        }

        /// <summary>
        /// Die Berechnungsdefinition zum Filterfeld
        /// </summary>
        public Core.FilterModel.IComputationInfo ComputationInfo
        {
            get { return this.innerField.ComputationInfo; }
            set { this.innerField.ComputationInfo = value; }
        }

        /// <summary>
        /// Defaultwerte für AllowedCompareOperatiors setzen
        /// </summary>
        public void ResetAllowedCompareOperators()
        {
            innerField.ResetAllowedCompareOperators();
        }

        /// <summary>
        /// string-Repräsentation des Filterfeldes
        /// </summary>
        public override string ToString()
        {
            return this.innerField.ToString();
        }

        /// <summary>
        /// Setzt eine Neue Berechnungsdefinition
        /// </summary>
        public Core.FilterModel.IComputationInfo AddNewComputationInfo(Core.FilterModel.ComputationType computationType)
        {
            return this.innerField.AddNewComputationInfo(computationType);
        }

        #endregion

        #region IFilterField-Members, which are not used anymore

        /// <summary>
        /// This property will find no further use, the PreConfig is given out in he factory now.
        /// </summary>
        public Nullable<Boolean> EnablePreConfigMode
        {
            get { return this.innerField.EnablePreConfigMode; }
            set { this.innerField.EnablePreConfigMode = value; }
        }

        /// <summary>
        /// The property IsFixed will be ignored
        /// </summary>
        public bool IsFixed
        {
            get { return this.innerField.IsFixed; }
            set { this.innerField.IsFixed = value; }
        }

        #endregion

    }
}
