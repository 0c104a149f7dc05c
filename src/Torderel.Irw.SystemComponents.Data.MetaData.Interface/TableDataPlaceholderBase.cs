/*
 * Stands in for a named object that has no database metadata. The base is told not to assert, so
 * names without a recognized prefix are accepted. Most answers are fixed: always valid, file id
 * -1, no special columns, a plain table, and no STP4 or bulk writing. Subclasses supply the
 * fields, key and indexers.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    public abstract class TableDataPlaceholderBase : TableDataBase, ITableData
    {
        private readonly string name;

        /// <summary>
        /// ensureIdentity false keeps an unrecognized name from tripping the Trace.Assert in
        /// TableDataBase.
        /// </summary>
        protected TableDataPlaceholderBase(string name)
            : base(ensureIdentity: false)
        {
            this.name = name;
        }

        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Metadata cannot be attached; subclasses provide fields through the abstract members.
        /// </summary>
        public void SetDBObjectMetadata(IDbObjectMetadata metaData)
        {
            throw new NotImplementedException();
        }

        public string AliasName
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// -1 marks the absence of a file id; TableData's short constructor uses 0 instead.
        /// </summary>
        public int FileId
        {
            get
            {
                return -1;
            }
        }

        public string FullTableName
        {
            get
            {
                return this.name;
            }
        }

        public bool HasGueltigkeit
        {
            get
            {
                return false;
            }
        }

        public bool HasKostSystemNr
        {
            get
            {
                return false;
            }
        }

        public bool HasMdtId
        {
            get
            {
                return false;
            }
        }

        public bool HasVersion
        {
            get
            {
                return false;
            }
        }

        public bool HasWJ
        {
            get
            {
                return false;
            }
        }

        public bool HasWJId
        {
            get
            {
                return false;
            }
        }

        public bool IsKonsistenzRelevant
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both this and IsKonsistenzRelevant are false, while TableData always reports them as
        /// opposites.
        /// </summary>
        public bool IsStammdatum
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// IsTableValuedFunction and Type are fixed, so the name only affects ProjectPrefix. That
        /// is still computed from TableName via RawTableName: "u_kor_x" gives "kor".
        /// </summary>
        public override bool IsTableValuedFunction
        {
            get
            {
                return false;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public override string TableName
        {
            get
            {
                return this.name;
            }
        }

        public override TableTypes Type
        {
            get
            {
                return TableTypes.Table;
            }
        }

        public bool UseSTP4Writing
        {
            get
            {
                return false;
            }
        }

        public bool WriteBulk
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The field-related members are left to subclasses.
        /// </summary>
        public abstract IEnumerable<IFieldData> AllFields { get; }
        public abstract int AnzPrimaryKeySegm { get; }
        public abstract IFieldData this[string property] { get; }
        public abstract IFieldData this[int ordinal] { get; }
        public abstract IEnumerable<IFieldData> Fields { get; }
        public abstract IEnumerable<IFieldData> PrimaryKeyFields { get; }

        /// <summary>
        /// Forwards to the abstract indexers so the subclass implementations serve ITableData
        /// callers.
        /// </summary>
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
