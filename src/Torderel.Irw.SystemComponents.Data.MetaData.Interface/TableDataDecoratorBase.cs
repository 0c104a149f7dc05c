/*
 * Wraps another ITableData and presents it under a new name. AliasName, Name, FullTableName,
 * TableName and RawTableName all return that name. Field lists, indexers, keys, column flags, file
 * id and classification are read from the wrapped object on each access. The wrapper is always
 * valid and cannot take metadata. Most members are virtual so subclasses can replace single
 * answers.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    public abstract class TableDataDecoratorBase : ITableData
    {
        private readonly ITableData metaData;
        private readonly string name;

        /// <summary>
        /// Neither argument is checked here. Every forwarding member reads metaData, so a null
        /// wrapped object fails only when one of them is used.
        /// </summary>
        protected TableDataDecoratorBase(string name, ITableData metaData)
        {
            this.metaData = metaData;
            this.name = name;
        }

        /// <summary>
        /// Reports true whatever the wrapped object's own IsValid is.
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                return true;
            }
        }

        public virtual string AliasName
        {
            get
            {
                return this.name;
            }
        }

        public virtual IEnumerable<IFieldData> AllFields
        {
            get
            {
                return this.metaData.AllFields;
            }
        }

        public virtual int AnzPrimaryKeySegm
        {
            get
            {
                return this.metaData.AnzPrimaryKeySegm;
            }
        }

        public virtual IEnumerable<IFieldData> Fields
        {
            get
            {
                return this.metaData.Fields;
            }
        }

        public virtual int FileId
        {
            get
            {
                return this.metaData.FileId;
            }
        }

        /// <summary>
        /// Returns the bare name, not the bracketed schema form that TableData builds.
        /// </summary>
        public virtual string FullTableName
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Comes from the wrapped object even though TableName here is the wrapper's own name.
        /// </summary>
        public virtual bool IsTableValuedFunction
        {
            get
            {
                return this.metaData.IsTableValuedFunction;
            }
        }

        public virtual string Name
        {
            get
            {
                return this.name;
            }
        }

        public virtual IEnumerable<IFieldData> PrimaryKeyFields
        {
            get
            {
                return this.metaData.PrimaryKeyFields;
            }
        }

        public virtual string TableName
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Not virtual, so subclasses cannot change it.
        /// </summary>
        public string RawTableName
        {
            get
            {
                return this.name;
            }
        }

        public virtual string ProjectPrefix
        {
            get
            {
                return this.metaData.ProjectPrefix;
            }
        }

        public virtual TableTypes Type
        {
            get
            {
                return this.metaData.Type;
            }
        }

        public virtual bool UseSTP4Writing
        {
            get
            {
                return this.metaData.UseSTP4Writing;
            }
        }

        /// <summary>
        /// The decorator cannot receive metadata; it only reflects what the wrapped object holds.
        /// </summary>
        public virtual void SetDBObjectMetadata(IDbObjectMetadata metaData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Virtual, and the explicit ITableData indexers below call these, so subclass overrides
        /// also apply through the interface.
        /// </summary>
        public virtual IFieldData this[string property]
        {
            get
            {
                return this.metaData[property];
            }
        }

        public virtual IFieldData this[int ordinal]
        {
            get
            {
                return this.metaData[ordinal];
            }
        }

        public virtual bool HasGueltigkeit
        {
            get
            {
                return this.metaData.HasGueltigkeit;
            }
        }

        public virtual bool HasKostSystemNr
        {
            get
            {
                return this.metaData.HasKostSystemNr;
            }
        }

        public virtual bool HasMdtId
        {
            get
            {
                return this.metaData.HasMdtId;
            }
        }

        public virtual bool HasVersion
        {
            get
            {
                return this.metaData.HasVersion;
            }
        }

        public virtual bool HasWJ
        {
            get
            {
                return this.metaData.HasWJ;
            }
        }

        public virtual bool HasWJId
        {
            get
            {
                return this.metaData.HasWJId;
            }
        }

        public virtual bool IsKonsistenzRelevant
        {
            get
            {
                return this.metaData.IsKonsistenzRelevant;
            }
        }

        public virtual bool IsStammdatum
        {
            get
            {
                return this.metaData.IsStammdatum;
            }
        }

        /// <summary>
        /// Not virtual, so it always reports the wrapped object's setting.
        /// </summary>
        public bool WriteBulk
        {
            get
            {
                return this.metaData.WriteBulk;
            }
        }

        IFieldData ITableData.this[int ordinal]
        {
            get
            {
                return this[ordinal];
            }
        }

        IFieldData ITableData.this[string property]
        {
            get
            {
                return this[property];
            }
        }
    }
}
