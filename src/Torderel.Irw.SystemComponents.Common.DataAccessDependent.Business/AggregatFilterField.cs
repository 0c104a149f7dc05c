/*
 * Wraps an IConvertableFilterField together with a BuildCondition delegate so that several
 * aggregate filter fields can stand for the same base field. Every filter-field property and
 * method passes straight through to the wrapped field, so reads and writes through any wrapper
 * change the one shared field. Only CreateConditionField behaves differently: it calls the
 * delegate. Two wrappers around one field therefore share name, operators, type and settings, but
 * each can build its own SQL condition.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using System;
    using System.ComponentModel;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.FilterModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

    /// <summary>
    /// The decorator is used, to be able to add various aggregat filter fields
    /// which represent the same base _field.
    /// </summary>
    public class AggregatFilterField : IAggregatFilterField
    {
        /// <summary>
        /// The represented _field.
        /// </summary>
        private readonly IConvertableFilterField representedField;

        /// <summary>
        /// Stores the method to build the condition.
        /// </summary>
        private readonly BuildCondition buildCondition;

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregatFilterField"/> class.
        /// </summary>
        /// <param name="representedField">The represented _field.</param>
        /// <param name="buildCondition">The method to build the condition.</param>
        public AggregatFilterField(IConvertableFilterField representedField, BuildCondition buildCondition)
        {
            // The constructor does not check for null. A null field only fails later, with a
            // NullReferenceException, on the first member that forwards to it.
            this.representedField = representedField;
            // The delegate is kept as given and is not called here. A null delegate only fails
            // when CreateConditionField runs.
            this.buildCondition = buildCondition;
        }

        /// <inheritdoc cref="IAggregatFilterField.CreateConditionField"/>
        public IForSelect CreateConditionField(Context context, IFieldCreator fieldCreator)
        {
            // The condition comes entirely from the delegate, which receives only context and
            // fieldCreator, not representedField. Whatever the delegate returns is passed back
            // unchanged, including null.
            return this.buildCondition(context, fieldCreator);
        }

        #region Properties related to representedField

        /// <inheritdoc cref="IFilterField.DeId"/>
        public int? DeId
        {
            get { return this.representedField.DeId; }
            // The setter writes through to the shared field. Any other AggregatFilterField
            // wrapping the same field sees the new DeId as well.
            set { this.representedField.DeId = value; }
        }

        /// <inheritdoc cref="IFilterField.GetPropertyDescriptor"/>
        public PropertyDescriptor GetPropertyDescriptor()
        {
            // This wrapper has no descriptor of its own, so binding code sees the represented
            // field's descriptor.
            return this.representedField.GetPropertyDescriptor();
        }

        /// <inheritdoc cref="IFilterField.IrwProperty"/>
        public string IrwProperty
        {
            // This is read-only here because the wrapper exposes only the getter of the
            // represented field.
            get { return this.representedField.IrwProperty; }
        }

        /// <inheritdoc cref="IFilterField.IrwTypeName"/>
        public string IrwTypeName
        {
            get { return this.representedField.IrwTypeName; }
        }

        /// <inheritdoc cref="IFilterField.TypeConverter"/>
        public TypeConverter TypeConverter
        {
            get { return this.representedField.TypeConverter; }
            // Assigning a converter replaces it on the shared field, which affects value
            // conversion for every wrapper of that field.
            set { this.representedField.TypeConverter = value; }
        }

        /// <inheritdoc cref="IFilterField.NullValueIsValidValue"/>
        public bool NullValueIsValidValue
        {
            get { return this.representedField.NullValueIsValidValue; }
            // This is forwarded in both directions, so toggling it through one aggregate field
            // changes null handling for all wrappers of that field.
            set { this.representedField.NullValueIsValidValue = value; }
        }

        /// <inheritdoc cref="IFilterField.AlphanumericStringSearch"/>
        public bool AlphanumericStringSearch
        {
            get { return this.representedField.AlphanumericStringSearch; }
            set { this.representedField.AlphanumericStringSearch = value; }
        }

        /// <inheritdoc cref="IFilterField.BusinessNullValue"/>
        public object BusinessNullValue
        {
            get { return this.representedField.BusinessNullValue; }
            set { this.representedField.BusinessNullValue = value; }
        }

        /// <inheritdoc cref="IFilterField.DefaultOperator"/>
        public IOperator DefaultOperator
        {
            get { return this.representedField.DefaultOperator; }
            // Setting the default operator here changes it on the shared field, not just for this
            // aggregate.
            set { this.representedField.DefaultOperator = value; }
        }

        /// <inheritdoc cref="IFilterField.ProjectInventoryName"/>
        public string ProjectInventoryName
        {
            get { return this.representedField.ProjectInventoryName; }
        }
        #endregion

        #region Properties related to base _field

        /// <inheritdoc cref="IFilterField.AddNewFieldInfo"/>
        public IExtendedFieldInfo AddNewFieldInfo()
        {
            // The new field info is created on the wrapped field. A later FieldInfo read through
            // this wrapper returns whatever the represented field then holds.
            return this.representedField.AddNewFieldInfo();
        }

        /// <inheritdoc cref="IFilterField.AllowedCompareOperators"/>
        public Torderel.Framework.Collections.ListBasedDictionary<string, IOperator> AllowedCompareOperators
        {
            // This returns whatever the wrapped field returns. The wrapper keeps no operator list
            // of its own.
            get { return this.representedField.AllowedCompareOperators; }
        }

        /// <inheritdoc cref="IFilterField.Context"/>
        public IFilterContext Context
        {
            get
            {
                return this.representedField.Context;
            }

            set
            {
                // The filter context lives on the shared field, so assigning it here moves every
                // wrapper of that field to the new context.
                this.representedField.Context = value;
            }
        }

        /// <inheritdoc cref="IFilterField.DataName"/>
        public string DataName
        {
            get
            {
                return this.representedField.DataName;
            }

            set
            {
                // The data name is stored only on the represented field.
                this.representedField.DataName = value;
            }
        }

        /// <inheritdoc cref="IFilterField.DisplayName"/>
        public string DisplayName
        {
            get
            {
                return this.representedField.DisplayName;
            }

            set
            {
                // Changing the display name through one wrapper renames the field for all
                // wrappers, so aggregates cannot carry distinct display names this way.
                this.representedField.DisplayName = value;
            }
        }

        /// <inheritdoc cref="IFilterField.FieldInfo"/>
        public IExtendedFieldInfo FieldInfo
        {
            get
            {
                return this.representedField.FieldInfo;
            }

            set
            {
                // The field info is replaced on the shared field, so a later AddNewFieldInfo or
                // FieldInfo read sees this value.
                this.representedField.FieldInfo = value;
            }
        }

        /// <inheritdoc cref="IFilterField.IsMacro"/>
        public bool IsMacro
        {
            get
            {
                return this.representedField.IsMacro;
            }

            set
            {
                this.representedField.IsMacro = value;
            }
        }

        /// <inheritdoc cref="IFilterField.IsUsableOnce"/>
        public bool IsUsableOnce
        {
            get
            {
                return this.representedField.IsUsableOnce;
            }

            set
            {
                this.representedField.IsUsableOnce = value;
            }
        }

        /// <inheritdoc cref="IFilterField.Name"/>
        public string Name
        {
            get
            {
                return this.representedField.Name;
            }

            set
            {
                // A rename goes to the represented field. Wrappers of the same field always report
                // the same Name.
                this.representedField.Name = value;
            }
        }

        /// <inheritdoc cref="IFilterField.PropertyType"/>
        public Type PropertyType
        {
            get
            {
                return this.representedField.PropertyType;
            }

            set
            {
                // The property type is stored on the shared field.
                this.representedField.PropertyType = value;
            }
        }

        /// <inheritdoc cref="IFilterField.ComputationInfo"/>
        public IComputationInfo ComputationInfo
        {
            get
            {
                return this.representedField.ComputationInfo;
            }

            set
            {
                // This replaces the computation info on the shared field, which
                // AddNewComputationInfo below also writes to.
                this.representedField.ComputationInfo = value;
            }
        }

        /// <inheritdoc cref="IFilterField.AddNewComputationInfo"/>
        public IComputationInfo AddNewComputationInfo(ComputationType computationType)
        {
            // The computation info is created on the wrapped field for the given type and becomes
            // visible through ComputationInfo of every wrapper.
            return this.representedField.AddNewComputationInfo(computationType);
        }

        /// <inheritdoc cref="IFilterField.ResetAllowedCompareOperators"/>
        public void ResetAllowedCompareOperators()
        {
            // The reset acts on the shared field's allowed operators, which
            // AllowedCompareOperators exposes.
            this.representedField.ResetAllowedCompareOperators();
        }

        /// <inheritdoc cref="IFilterField.ToString"/>
        public override string ToString()
        {
            // ToString forwards as well, so two wrappers of the same field print identically and
            // cannot be told apart by their text.
            return this.representedField.ToString();
        }
        #endregion

        #region Properties related to Extended filed
        /// <inheritdoc cref="IExtendedFilterField.EnablePreConfigMode"/>
        public bool? EnablePreConfigMode
        {
            get
            {
                return this.representedField.EnablePreConfigMode;
            }

            set
            {
                // The nullable value is forwarded unchanged, so null stays null on the represented
                // field.
                this.representedField.EnablePreConfigMode = value;
            }
        }

        /// <inheritdoc cref="IFilterField.IsFixed"/>
        public bool IsFixed
        {
            get
            {
                return this.representedField.IsFixed;
            }

            set
            {
                // Fixing or unfixing the field through any wrapper changes the shared field.
                this.representedField.IsFixed = value;
            }
        }
        #endregion
    }
}
