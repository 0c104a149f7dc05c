/*
 * Wraps a filter field made by the context's FilterFieldFactory and forwards most members to it,
 * so names, types, field info, computation info and operator lists are read and written on that
 * inner field. A few members keep their own state in the wrapper instead: DeId, the CustomInfo
 * dictionary, DefaultOperator, BusinessNullValue, AlphanumericStringSearch and
 * NullValueIsValidValue. The remaining members return fixed values, mostly null.
 */
using System;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.FilterModel;
using IFilterContext = Torderel.Framework.FilterModel.IFilterContext;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    public class CustomFilterField : ICustomFilterField
    {
        /// <summary>
        /// Created once in the constructor and never reassigned, so every forwarding member reads
        /// or writes this one instance.
        /// </summary>
        private readonly IFilterField innerFilterField;
        private int? deId;
        private readonly IDictionary<string, object> customInfo = new Dictionary<string, object>();
        
        /// <summary>
        /// filterContext is checked with Guard.ArgumentNotNull before its FilterFieldFactory is
        /// read, and the inner field is created from that same context.
        /// </summary>
        public CustomFilterField(IFilterContext filterContext)
        {
            Guard.ArgumentNotNull(filterContext, "filterContext");
            this.innerFilterField = filterContext.FilterFieldFactory.Create(filterContext);
        }

        /// <summary>
        /// Returns the same dictionary every time, so callers add entries to it directly. It is not
        /// passed to the inner field.
        /// </summary>
        public IDictionary<string, object> CustomInfo
        {
            get
            {
                return this.customInfo;
            }
        }

        /// <summary>
        /// Stored on the wrapper only; the inner field is neither consulted nor changed.
        /// </summary>
        public IOperator DefaultOperator 
        {
            get;
            set;    
        }

        public IExtendedFieldInfo AddNewFieldInfo()
        {
            return this.innerFilterField.AddNewFieldInfo();
        }

        public ListBasedDictionary<string, IOperator> AllowedCompareOperators
        {
            get
            {
                return this.innerFilterField.AllowedCompareOperators;
            }
        }
        
        /// <summary>
        /// The wrapper keeps no context of its own; both the getter and the setter go to the inner
        /// field.
        /// </summary>
        public IFilterContext Context
        {
            get
            {
                return this.innerFilterField.Context;
            }
            set
            {
                this.innerFilterField.Context = value;
            }
        }

        public string DataName
        {
            get
            {
                return this.innerFilterField.DataName;
            }
            set
            {
                this.innerFilterField.DataName = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.innerFilterField.DisplayName;
            }
            set
            {
                this.innerFilterField.DisplayName = value;
            }
        }

        public IExtendedFieldInfo FieldInfo
        {
            get
            {
                return this.innerFilterField.FieldInfo;
            }
            set
            {
                this.innerFilterField.FieldInfo = value;
            }
        }

        public bool IsMacro
        {
            get
            {
                return this.innerFilterField.IsMacro;
            }
            set
            {
                this.innerFilterField.IsMacro = value;
            }
        }

        public bool IsUsableOnce
        {
            get
            {
                return this.innerFilterField.IsUsableOnce;
            }
            set
            {
                this.innerFilterField.IsUsableOnce = value;
            }
        }

        public string Name
        {
            get
            {
                return this.innerFilterField.Name;
            }
            set
            {
                this.innerFilterField.Name = value;
            }
        }

        public Type PropertyType
        {
            get
            {
                return this.innerFilterField.PropertyType;
            }
            set
            {
                this.innerFilterField.PropertyType = value;
            }
        }

        public IComputationInfo ComputationInfo
        {
            get
            {
                return this.innerFilterField.ComputationInfo;
            }
            set
            {
                this.innerFilterField.ComputationInfo = value;
            }
        }

        public IComputationInfo AddNewComputationInfo(ComputationType computationType)
        {
            return this.innerFilterField.AddNewComputationInfo(computationType);
        }

        /// <summary>
        /// Resets the operators held by the inner field, which AllowedCompareOperators also reads
        /// from.
        /// </summary>
        public void ResetAllowedCompareOperators()
        {
            this.innerFilterField.ResetAllowedCompareOperators();
        }

        public override string ToString()
        {
            return this.innerFilterField.ToString();
        }

        public bool? EnablePreConfigMode
        {
            get
            {
                return this.innerFilterField.EnablePreConfigMode;
            }
            set
            {
                this.innerFilterField.EnablePreConfigMode = value;
            }
        }

        public bool IsFixed
        {
            get
            {
                return this.innerFilterField.IsFixed;
            }
            set
            {
                this.innerFilterField.IsFixed = value;
            }
        }


      /// <summary>
      /// Held only in the wrapper and null until set; unlike most properties here, it is not
      /// forwarded.
      /// </summary>
      public int? DeId
      {
         get
         {
            return this.deId;
         }
         set
         {
            this.deId = value;
         }
      }

        /// <summary>
        /// Always returns null, as IrwProperty and IrwTypeName below also do.
        /// </summary>
        public PropertyDescriptor GetPropertyDescriptor()
        {
            return null;
        }

        public string IrwProperty
        {
            get
            {
                return null;
            }
        }

        public string IrwTypeName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// A fixed name that does not depend on the inner field.
        /// </summary>
        public string ProjectInventoryName
        {
            get
            {
                return "Torderel.Irw.ProjectInventory";
            }
        }
      
        /// <summary>
        /// The getter always returns null and the setter discards its value, so an assigned
        /// converter is never kept.
        /// </summary>
        public TypeConverter TypeConverter
      {
         get
         {
            return null;
         }

         set
         {
         }
      }
      
        /// <summary>
        /// BusinessNullValue, AlphanumericStringSearch and NullValueIsValidValue are plain
        /// auto-properties on the wrapper, starting as null, false and false.
        /// </summary>
        public object BusinessNullValue { get; set; }

        public bool AlphanumericStringSearch { get; set; }

      public bool NullValueIsValidValue
      {
         get; set;
      }
   }
}
