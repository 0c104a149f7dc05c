/*
 * Wraps an ExtendedFilterField for the StapelId property behind the IStapelIdFilterField
 * interface, and declares a small two-way value conversion contract. The constructor checks the
 * filter service and filter context, asks the service to create the inner field, stores the
 * WjMonat property name, and, when no WjMonat property is given, cuts the inner field's compare
 * operators down to Equal and NotEqual. Each member after the constructor forwards straight to
 * that inner field and keeps no state of its own, so a value set through the wrapper is the value
 * the inner field holds. The constructor is therefore the only place where this class changes the
 * inner field's behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Security;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Interface;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.Common.DataAccessDependent;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
        #region Interface IValueConverter
        /// <summary>
        /// Contract for converting a value in both directions; both sides are typed as object, so
        /// implementers must cast and decide for themselves how null or an unexpected type is
        /// handled.
        /// </summary>
        internal interface IValueConverter
        {
            object ConvertValueFrom(object value);
            object ConvertValueTo(object value);
        }
        #endregion

        #region Class StapelIdFilterField
    
        /// <summary>Filter field for <see cref="FilterField.InventoryName">Stapel.StapelID</see>.</summary>
        /// <description>
        /// Filter field for <see cref="FilterField.InventoryName">Stapel.StapelID</see>.
        /// </description>
        public partial class StapelIdFilterField : DataAccessDependent.Interface.IStapelIdFilterField
        {
            #region Fields
    
            /// <summary>
            /// Only the filter service and filter context are checked; context, dataObject and both
            /// property names go on unchecked, and a null propertyWjMonat is meaningful because it
            /// switches on the operator pruning below.
            /// </summary>
            public StapelIdFilterField(Torderel.Irw.Kernel.Context context, FilterContextService filterContextService, Torderel.Framework.FilterModel.IFilterContext filterContext, Torderel.Framework.Data.DataObjects.IDataObject dataObject, string propertyStapelId, string propertyWjMonat)
            {
               
                Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(filterContextService, "filterContextService");
                Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(filterContext, "filterContext");
    
                // The result's Value is cast with as, so if it is null or not an
                // ExtendedFilterField the field ends up null instead of throwing; the forwarding
                // members below then dereference it directly, so they need this cast to have
                // succeeded.
                stapelIdFilterField = filterContextService.CreateExtendedFilterField(context, filterContext, dataObject, propertyStapelId, true).Value as ExtendedFilterField;
    
                // Stored whether or not the inner field was created, so PropertyWjMonat reflects
                // the argument even when pruning is skipped.
                PropertyWjMonat = propertyWjMonat;
    
                // Pruning runs only with a created field and no WjMonat property: with
                // propertyWjMonat set to some name every operator stays allowed, with null only
                // Equal and NotEqual remain.
                if (stapelIdFilterField != null && propertyWjMonat == null)
                {
                    //remove all allowed operators except Equal and NotEqual
                    StringsCollection removeCompOpList = new StringsCollection();
                    // Keys are gathered in a first loop and removed in a second so the dictionary
                    // is not changed while it is being enumerated.
                    foreach (KeyValuePair<string, Torderel.Framework.FilterModel.IOperator> entry in stapelIdFilterField.AllowedCompareOperators)
                    {
                        // Matching is on the operator's Name, not on the dictionary key, and is an
                        // exact, case-sensitive string comparison; for operators named Equal,
                        // NotEqual, Greater and Less, only the keys of Greater and Less are
                        // collected.
                        if (entry.Value.Name != "Equal" && entry.Value.Name != "NotEqual")
                        {
                            removeCompOpList.Add(entry.Key);
                        }
                    }
    
                    foreach (string removeKey in removeCompOpList)
                    {
                        // This removes from the inner field's own dictionary, which the
                        // AllowedCompareOperators property of this wrapper returns as is, so the
                        // pruning is visible through both objects.
                        stapelIdFilterField.AllowedCompareOperators.Remove(removeKey);
                    }
                }
            }
    
            #endregion
    
            #region IInternalFilterField implementation
    
            /// <see cref="Torderel.Framework.Data.IPlainTextConvertable.AlphanumericStringSearch" />
            public bool AlphanumericStringSearch
            {
                // From here on each member reads or writes the inner field directly, without
                // checks or conversion of its own.
                get{return stapelIdFilterField.AlphanumericStringSearch;}
                set{ stapelIdFilterField.AlphanumericStringSearch =value;}
            }
            /// <see cref="Torderel.Framework.Data.IPlainTextConvertable.BusinessNullValue" />
            public object BusinessNullValue
            {
                get{return stapelIdFilterField.BusinessNullValue;}
                set{ stapelIdFilterField.BusinessNullValue =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IDeIdFilterField.DeId" />
            public Nullable<int> DeId
            {
                get{return stapelIdFilterField.DeId;}
                set{ stapelIdFilterField.DeId =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IFilterField.DefaultOperator" />
            public Torderel.Framework.FilterModel.IOperator DefaultOperator
            {
                get{return stapelIdFilterField.DefaultOperator;}
                set{stapelIdFilterField.DefaultOperator =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IFilterField.GetPropertyDescriptor" />
            public System.ComponentModel.PropertyDescriptor GetPropertyDescriptor()
            {
                return stapelIdFilterField.GetPropertyDescriptor();
            }
            /// <see cref="Torderel.Framework.Data.IPlainTextConvertable.NullValueIsValidValue" />
            public bool NullValueIsValidValue
            {
                get{return stapelIdFilterField.NullValueIsValidValue;}
                set{ stapelIdFilterField.NullValueIsValidValue =value;}
            }
            
            /// <see cref="Torderel.Framework.FilterModel.IFilterField.ProjectInventoryName" />
            public string ProjectInventoryName {
                // Read-only here, since only a getter is forwarded.
                get { return stapelIdFilterField.ProjectInventoryName; }
            }
            
            /// <see cref="Torderel.Framework.Data.IPlainTextConvertable.TypeConverter" />
            public System.ComponentModel.TypeConverter TypeConverter
            {
                get{return stapelIdFilterField.TypeConverter;}
                set{ stapelIdFilterField.TypeConverter =value;}
            }
    
            #endregion
    
            #region IExtendedFilterField implementation
    
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.AddNewComputationInfo" />
            public Torderel.Framework.FilterModel.IComputationInfo AddNewComputationInfo(Torderel.Framework.FilterModel.ComputationType computationType)
            {
                return stapelIdFilterField.AddNewComputationInfo(computationType);
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.AddNewFieldInfo" />
            public Torderel.Framework.FilterModel.IExtendedFieldInfo AddNewFieldInfo()
            {
                return stapelIdFilterField.AddNewFieldInfo();
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.AllowedCompareOperators" />
            public Torderel.Framework.Collections.ListBasedDictionary<string, Torderel.Framework.FilterModel.IOperator> AllowedCompareOperators
            {
                // Returns the live dictionary already pruned in the constructor, so a caller that
                // adds or removes entries changes the inner field's allowed operators.
                get{return stapelIdFilterField.AllowedCompareOperators;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.ComputationInfo" />
            public Torderel.Framework.FilterModel.IComputationInfo ComputationInfo
            {
                get{return stapelIdFilterField.ComputationInfo;}
                set{stapelIdFilterField.ComputationInfo =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.Context" />
            public Torderel.Framework.FilterModel.IFilterContext Context
            {
                // This is the filter context of the inner field, of type IFilterContext, which is
                // a different object from the Kernel Context passed to the constructor.
                get{return stapelIdFilterField.Context;}
                set{stapelIdFilterField.Context =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.DataName" />
            public string DataName
            {
                get{return stapelIdFilterField.DataName;}
                set{ stapelIdFilterField.DataName =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.DisplayName" />
            public string DisplayName
            {
                get{return stapelIdFilterField.DisplayName;}
                set{ stapelIdFilterField.DisplayName =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.EnablePreConfigMode" />
            public Nullable<bool> EnablePreConfigMode
            {
                get{return stapelIdFilterField.EnablePreConfigMode;}
                set{ stapelIdFilterField.EnablePreConfigMode =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.FieldInfo" />
            public Torderel.Framework.FilterModel.IExtendedFieldInfo FieldInfo
            {
                get{return stapelIdFilterField.FieldInfo;}
                set{ stapelIdFilterField.FieldInfo =value;}
            }
            
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.IsFixed" />
            public bool IsFixed
            {
                get{return stapelIdFilterField.IsFixed;}
                set{stapelIdFilterField.IsFixed =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.IsMacro" />
            public bool IsMacro
            {
                get{return stapelIdFilterField.IsMacro;}
                set{ stapelIdFilterField.IsMacro =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.IsUsableOnce" />
            public bool IsUsableOnce
            {
                get{return stapelIdFilterField.IsUsableOnce;}
                set{stapelIdFilterField.IsUsableOnce =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.Name" />
            public string Name
            {
                get{return stapelIdFilterField.Name;}
                set{ stapelIdFilterField.Name =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.PropertyType" />
            public Type PropertyType
            {
                get{return stapelIdFilterField.PropertyType;}
                set{ stapelIdFilterField.PropertyType =value;}
            }
            /// <see cref="Torderel.Framework.FilterModel.IExtendedFilterField.ResetAllowedCompareOperators" />
            public void ResetAllowedCompareOperators()
            {
                // Only forwards the reset; this wrapper does not repeat the constructor's
                // Equal/NotEqual pruning afterwards, so whatever operator set the inner field
                // resets to is what remains.
                stapelIdFilterField.ResetAllowedCompareOperators();
            }
    
            #endregion
    
            /// <summary>
            /// <see cref="DataAccessDependent.Interface.IStapelIdFilterField.IrwProperty"/>
            /// </summary>
            public string IrwProperty
            {
                // These two read-only Irw-specific values come from ExtendedFilterField, which is
                // why the constructor casts the created field to that type.
                get { return stapelIdFilterField.IrwProperty; }
            }
    
            /// <summary>
            /// <see cref="DataAccessDependent.Interface.IStapelIdFilterField.IrwTypeName"/>
            /// </summary>
            public string IrwTypeName
            {
                get { return stapelIdFilterField.IrwTypeName; }
            }

        }

        #endregion
}
