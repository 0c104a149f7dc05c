/*
 * Supplies select statements for reading a list in portions, and wraps such a list so that only
 * its first or last Top rows are shown. StandardPortionsStatementProvider holds up to three
 * prepared statements. It hands out either the stored instance or a clone, and falls back to the
 * main statement when a specialised one is missing. ToppedListReader asks a provider for a
 * statement limited to Top + 1 rows and loads the list lazily, under a lock, on first access. For
 * a bottom reader it maps indexes so the reversed, descending result appears in its natural order.
 * Property and data element customisation calls are passed to handlers, which pick up the inner
 * list once it has been read.
 */
using System;
using System.ComponentModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Provides 3 select statements for standard reading data portionizer,
    /// sort fields statement and statement for fixed portion size.
    /// </summary>
    internal class StandardPortionsStatementProvider : IPortionsStatementProvider
    {
        /// <summary>
        /// Main statement. The constructor requires it, and the fallbacks in
        /// GetStatementForPortions and GetStatementForSortFields return it.
        /// </summary>
        private readonly IExtendedSelectStatement statement;
        /// <summary>
        /// May be null. GetStatementForSortFields then returns the main statement instead.
        /// </summary>
        private readonly IExtendedSelectStatement sortFieldStatement;
        /// <summary>
        /// May be null. CanBuildStatementForPortions then reports FixedSizePortions as unavailable,
        /// and GetStatementForPortions returns the main statement for that type.
        /// </summary>
        private readonly IExtendedSelectStatement fixedSizeStatement;

        public StandardPortionsStatementProvider(
            IExtendedSelectStatement statement,
            IExtendedSelectStatement sortFieldStatement,
            IExtendedSelectStatement fixedSizeStatement)
        {
            // Only the main statement is checked, because each of the other two is optional and
            // has a fallback to it.
            Guard.ArgumentNotNull(statement, "statement");

            this.statement = statement;
            this.sortFieldStatement = sortFieldStatement;
            this.fixedSizeStatement = fixedSizeStatement;
        }

        #region IPortionsStatementProvider

        /// <summary>
        /// With createClone false, the stored instance itself is returned, so changes the caller
        /// makes to it persist for later calls. T is not used by this provider. Types without a
        /// case here, such as Topped, end in the main-statement fallback below, as does a missing
        /// fixed-size statement.
        /// </summary>
        public IExtendedSelectStatement GetStatementForPortions<T>(PortionizerType portionizerType, bool createClone) where T : IBaseList
        {
            IExtendedSelectStatement statement = null;

            switch (portionizerType)
            {
                case PortionizerType.Statement:
                    if (this.statement != null)
                    {
                        statement = createClone ? this.statement.Clone() : this.statement;
                    }
                    break;

                case PortionizerType.FixedSizePortions:
                    if (this.fixedSizeStatement != null)
                    {
                        statement = createClone ? this.fixedSizeStatement.Clone() : this.fixedSizeStatement;
                   }
                    break;
            }

            // Covers both a portionizer type with no case above and FixedSizePortions when no
            // fixed-size statement was given.
            if (statement == null && this.statement != null)
            {
                statement = createClone ? this.statement.Clone() : this.statement;
            }

            return statement;
        }

        /// <summary>
        /// currentSortField is not consulted. Every sort field gets the same prepared sort-field
        /// statement, or the main statement if none was given.
        /// </summary>
        public IExtendedSelectStatement GetStatementForSortFields<T>(ISortField currentSortField, bool createClone) where T : IBaseList
        {
            IExtendedSelectStatement statement;

            if (this.sortFieldStatement != null)
            {
                statement = createClone ? this.sortFieldStatement.Clone() : this.sortFieldStatement;
            }
            else
            {
                statement = createClone ? this.statement.Clone() : this.statement;
            }

            return statement;
        }

        /// <summary>
        /// This provider prepares no topped statement and returns null. Because
        /// CanBuildStatementForPortions reports false for Topped, ToppedListReader takes its
        /// fallback path instead of calling this.
        /// </summary>
        public IExtendedSelectStatement BuildToppedStatementForPortions<T>(int top, Direction direction, bool createClone) where T : IBaseList
        {
            return null;
        }

        /// <summary>
        /// True only for Statement with a main statement, or FixedSizePortions with a fixed-size
        /// statement. Every other type, including Topped, yields false.
        /// </summary>
        public bool CanBuildStatementForPortions(PortionizerType portionizerType)
        {
            bool result = false;

            switch (portionizerType)
            {
                case PortionizerType.Statement:
                    result = this.statement != null;
                    break;
                
                case PortionizerType.FixedSizePortions:
                    result = this.fixedSizeStatement != null;
                    break;
            }
            
            return result;
        }

        #endregion
    }

    /// <summary>
    /// ToppedListReader for Toplist.
    /// </summary>
    internal class ToppedListReader<TList> : IToppedListReader, ICustomProperties, ICustomDataelementSupported, System.ComponentModel.ITypedList, ITemporalDataVersionized where TList : IBaseList
    {
        /// <summary>
        /// Backing field of InnerList. It stays null until the first read. Only InnerList and
        /// IsActive touch it directly, so checking IsActive does not start a load.
        /// </summary>
        private TList useThisOnlyInInnerListProperty;
        private readonly Context context;
        private readonly StandardServices services;
        private readonly IPortionsStatementProvider statementProvider;
        /// <summary>
        /// Selects between forward reading (TopReader) and reversed reading (BottomReader),
        /// together with the matching index mapping in GetAt, RemoveAt and IndexOf.
        /// </summary>
        private readonly ToppedReaderType readerType = ToppedReaderType.Undefined;
        private readonly Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.ToppedReaderSetup setup;
        private readonly Torderel.Irw.SystemComponents.Data.Interface.ListParam listParam;
        /// <summary>
        /// Serialises the lazy load in the InnerList getter, so concurrent first accesses run the
        /// read only once.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// May be null. ReadData then creates a standard cancel manager for that read.
        /// </summary>
        private readonly ICancelManager cancelManager;
        private readonly BaseListInfo<TList> listInfo;
        private readonly CustomPropertiesHandler customProperties;
        private readonly CustomDataelementSupportedHandler customDeSupported;

        public ToppedListReader(
            Context context,
            StandardServices services,
            IPortionsStatementProvider statementProvider,
            ToppedReaderType readerType,
            Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.ToppedReaderSetup setup,
            Torderel.Irw.SystemComponents.Data.Interface.ListParam listParam,
            ICancelManager cancelManager)
        {
            this.context = context;
            this.services = services;
            this.statementProvider = statementProvider;
            this.readerType = readerType;
            this.setup = setup;
            this.listParam = listParam;
            this.cancelManager = cancelManager;
            this.listInfo = new BaseListInfo<TList>(services);
            this.customProperties = new CustomPropertiesHandler();
            this.customDeSupported = new CustomDataelementSupportedHandler();
        }

        public int Top
        {
            get
            {
                return this.setup.Top;
            }
        }

        /// <summary>
        /// Reports at most Top rows. While the list still holds the surplus probe row, Top is
        /// returned instead of the real count. Example: with Top 10, 11 rows read gives 10 and 7
        /// rows read gives 7. Reading this loads the list.
        /// </summary>
        public int Count
        {
            get
            {
                int count = this.IsDataComplete ? this.InnerList.Count : this.Top;

                return count;
            }
        }

        public TemporalDataVersion TemporalDataVersion
        {
            // Both accessors go through InnerList, so they force the list to be read first.
            get
            {
                return this.InnerList.TemporalDataVersion;
            }
            set
            {
                TList innerList = this.InnerList;
                innerList.TemporalDataVersion = value;
            }
        }

        /// <summary>
        /// The statement asks for Top + 1 rows. A count of Top or less therefore means the source
        /// has no further rows, while Top + 1 rows means more exist beyond Top. Reading this loads
        /// the list.
        /// </summary>
        public bool IsDataComplete
        {
            get
            {
                bool result = false;

                if (InnerList.Count <= this.Top)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Gibt an, ob die innere TList schon geladen ist.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Reads the backing field rather than InnerList, so the check itself never starts
                // a read.
                return this.useThisOnlyInInnerListProperty != null;
            }
        }

        public IBaseObject this[int index]
        {
            get
            {
                return GetAt(index);
            }
        }

        /// <summary>
        /// Loads the list on first access while holding lockObject. The lock is taken with the ref
        /// flag, so the finally block releases it only if it was actually acquired.
        /// </summary>
        private TList InnerList
        {
            get
            {
                bool isLocked = false;
                TList result;

                try
                {
                    System.Threading.Monitor.Enter(this.lockObject, ref isLocked);
                    if (this.useThisOnlyInInnerListProperty == null)
                    {
                        // ReadData assigns InnerList and then reads it again on the same thread.
                        // Monitor is reentrant, and the field is already set by then, so no second
                        // read happens.
                        this.ReadSync();
                    }

                    result = this.useThisOnlyInInnerListProperty;
                }
                finally
                {
                    if (isLocked)
                    {
                        System.Threading.Monitor.Exit(this.lockObject);
                    }
                }

                return result;
            }

            // Write-once: a second assignment throws. The setter takes no lock itself; it is
            // called from ReadData while the getter already holds lockObject.
            set
            {
                if (this.useThisOnlyInInnerListProperty == null)
                {
                    this.useThisOnlyInInnerListProperty = value;
                }
                else
                {
                    throw new InvalidOperationException("List can only be set once!");
                }
            }
        }

        private void ReadSync()
        {
            this.ReadData();
            ReadDataCompleted();
        }

        private void ReadData()
        {
            // The statement is a fresh clone, so the data access layer may change it without
            // affecting the provider's stored statement.
            Torderel.Irw.SystemComponents.Data.Interface.ReadParam readParam = new Torderel.Irw.SystemComponents.Data.Interface.ReadParam
            {
                SqlInfo =
                {
                    Statement = this.BuildToppedStatement(true),
                    OriginalStatementMustnotbeChanged = false
                },
                ListInfo = listParam
            };

            // Passing the loaded list to the property setter fills the backing field before the
            // handler registrations below read InnerList.
            this.InnerList = this.services.DataAccessService.Read<TList>(this.context, readParam, this.cancelManager ?? StandardServices.CreateStandardCancelManager());
            this.customDeSupported.AddItemToBeHandled(this.InnerList as ICustomDataelementSupported); // erst hier, denn Aufrufreihenfolge
            this.customProperties.AddItemToBeHandled(this.InnerList as ICustomProperties);
        }

        private static void ReadDataCompleted()
        {
        }

        /// <summary>
        /// Limits the statement to Top + 1 rows so one surplus row reveals whether more data
        /// exists; for example, Top 20 requests 21 rows. A provider that can build topped
        /// statements receives the direction (Backwards for a bottom reader). Otherwise the main
        /// statement is fetched, limited, and for a bottom reader its sort order is reversed so the
        /// last rows come first.
        /// </summary>
        private IExtendedSelectStatement BuildToppedStatement(bool createClone)
        {
            IExtendedSelectStatement result;

            if (this.statementProvider.CanBuildStatementForPortions(PortionizerType.Topped))
            {
                Direction direction = this.readerType == ToppedReaderType.TopReader ?
                    Direction.Forwards :
                    Direction.Backwards;

                result = this.statementProvider.BuildToppedStatementForPortions<TList>(this.setup.Top + 1, direction, createClone);
            }
            else
            {
                result = this.statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, createClone);
                // The createClone argument from ReadData is true, so setting Top here changes only
                // the copy.
                result.Top = this.setup.Top + 1;

                if (this.readerType == ToppedReaderType.BottomReader)
                {
                    this.TurnAroundSortFields(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces every sort field with the same field in the opposite order; any order other
        /// than Asc becomes Asc. A new collection is built first because the existing one is being
        /// enumerated. The statement passed in is changed in place, which is why it must be a
        /// clone.
        /// </summary>
        private void TurnAroundSortFields(IExtendedSelectStatement refStatement)
        {
            ISortFieldCollection newSortFieldCollection = this.services.StatementService.CreateSortFieldCollection();
            foreach (ISortField sortField in refStatement.SortFields)
            {
                ISortField newSortField = this.services.StatementService.CreateSortField(
                    sortField.Field,
                    sortField.SortOrder == SortOrder.Asc ? SortOrder.Desc : SortOrder.Asc);
                newSortFieldCollection.Add(newSortField);
            }
            refStatement.SortFields.Clear();
            refStatement.SortFields.Add(newSortFieldCollection);
        }

        /// <summary>
        /// Maps a visible index onto the inner list; out-of-range indexes give null instead of
        /// throwing. When the data is complete, a bottom reader reverses the whole list: with 3
        /// rows, index 0 gives inner index 2. Otherwise the list holds Top + 1 rows and the surplus
        /// row is hidden. With Top 5 and 6 rows, a top reader accepts indexes 0 to 4. A bottom
        /// reader maps index 0 to inner 4 and index 4 to inner 0, and index 5 gives null.
        /// </summary>
        private IBaseObject GetAt(int index)
        {
            IBaseObject result = null;
            int listCount, tmpIndex, boundaryIndex;

            TList innerList = this.InnerList;
            listCount = innerList.Count;

            if (listCount <= this.Top)
            {
                if (this.readerType == ToppedReaderType.BottomReader)
                {
                    tmpIndex = listCount - index - 1;
                    if (tmpIndex >= 0 && tmpIndex < listCount)
                    {
                        TList innerTmpList = this.InnerList;
                        result = innerTmpList[listCount - index - 1];
                    }
                }
                else
                {
                    if (index >= 0 && index < listCount)
                    {
                        TList innerTmpList = this.InnerList;
                        result = innerTmpList[index];
                    }
                }
            }
            else
            {
                boundaryIndex = index;
                if (this.readerType == ToppedReaderType.BottomReader)
                {
                    boundaryIndex = listCount - index - 2;
                }
                if (boundaryIndex >= 0 && listCount > boundaryIndex + 1)
                {
                    result = this.InnerList[boundaryIndex];
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the inner list's own position, without the bottom-reader mapping applied by
        /// GetAt.
        /// </summary>
        public int Add(IBaseObject value)
        {
            return this.InnerList.Add(value);
        }

        /// <summary>
        /// Translates the visible index with the same reversal as GetAt, subtracting 2 instead of 1
        /// while the surplus row is present. Example: with Top 5 and 6 rows, visible index 0
        /// removes inner row 4. A top reader passes the index through unchanged.
        /// </summary>
        public void RemoveAt(int index)
        {
            TList innerList = this.InnerList;
            if (this.readerType == ToppedReaderType.BottomReader)
            {
                index = innerList.Count - index - (innerList.Count <= this.Top ? 1 : 2);
            }

            innerList.RemoveAt(index);
        }

        /// <summary>
        /// Finds the row in the inner list by primary keys and sort fields. For a bottom reader,
        /// the inner position is then mapped back to the visible one with the same formula as
        /// RemoveAt. A negative result (not found) is returned unchanged.
        /// </summary>
        public int IndexOf(IBaseObject value)
        {
            TList innerList = this.InnerList;
            int index = Common.DataAccessDependent.Interface.MappedObjectListHelper.IndexOf(
                (IBaseList)innerList,
                value,
                this.listInfo.PrimaryKeys(this.context.DatabaseInfo),
                this.listInfo.SortFields(this.statementProvider));
            if (index >= 0 && this.readerType == ToppedReaderType.BottomReader)
            {
                index = innerList.Count - index - (innerList.Count <= this.Top ? 1 : 2);
            }

            return index;
        }

        #region Hilfsmethoden ICustomProperties

        public PropertyDescriptorCollection GetProperties()
        {
            // Before any list has been read, the handler has no item. An empty TList from the
            // factory then supplies the property descriptions without loading data.
            if (this.customProperties.Count == 0)
            {
                TList list = SmartDataObjectListFactory.Create<TList>();
                Guard.ArgumentNotNull(list, "Could not create an instance of " + typeof(TList) + " via TypeCatalog");
                this.customProperties.AddItemToBeHandled(list as ICustomProperties);
            }

            return this.customProperties.GetProperties();
        }

        public void ResetProperties()
        {
            this.customProperties.ResetProperties();
        }

        public void SetConverter(string propertyName, TypeConverter typeConverter)
        {
            this.customProperties.SetConverter(propertyName, typeConverter);
        }

        public void SetDisplayIndex(string propertyName, int displayIndex)
        {
            this.customProperties.SetDisplayIndex(propertyName, displayIndex);
        }

        public void SetDisplayName(string propertyName, string displayName)
        {
            this.customProperties.SetDisplayName(propertyName, displayName);
        }

        public void SetIsBrowsable(string propertyName, bool isBrowsable)
        {
            this.customProperties.SetIsBrowsable(propertyName, isBrowsable);
        }

        public void SetIsReadOnly(string propertyName, bool isReadOnly)
        {
            this.customProperties.SetIsReadOnly(propertyName, isReadOnly);
        }

        public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
        {
            this.customProperties.SetPropertyDescriptor(propertyName, propertyDescriptor);
        }

        public void SetPropertyType(string propertyName, Type propertyType)
        {
            this.customProperties.SetPropertyType(propertyName, propertyType);
        }
        #endregion Hilfsmethoden ICustomProperties

        #region Hilfsmethoden ITypedList
        /// <summary>
        /// Holt die innere TList als ITypedList, falls sie eine solche Liste ist, ansonsten null.
        /// </summary>
        private ITypedList InnerTypedList
        {
            get
            {
                // Each access goes through InnerList, so GetItemProperties and GetListName may
                // trigger the first read.
                return this.InnerList as ITypedList;
            }
        }

        /// <summary>
        /// Holt die Properties als PropertyDescriptorCollection, falls es sich bei der inneren TList um eine TypedList handelt ansonsten null
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptorCollection result = null;

            if (this.InnerTypedList != null)
            { result = this.InnerTypedList.GetItemProperties(listAccessors); }

            return result;
        }

        /// <summary>
        /// Holt den Namen der Liste als string, falls das Innere TList ein ITypedList handlet ansonsten string.empty
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            string result = string.Empty;

            if (this.InnerTypedList != null)
            { result = this.InnerTypedList.GetListName(listAccessors); }

            return result;
        }

        #endregion Hilfsmethoden ITypedList

        #region ICustomDataelementSupported Members

        /// <summary>
        /// These settings go to customDeSupported, which receives the inner list as an item only
        /// after ReadData has loaded it.
        /// </summary>
        public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
        {
            this.customDeSupported.SetDisplayFormatString(propertyName, token, overwriteExisting);
        }

        public void SetFormatString(string propertyName, string formatString)
        {
            this.customDeSupported.SetFormatString(propertyName, formatString);
        }

        public void SetNationDependency(string propertyName, string nationDependency)
        {
            this.customDeSupported.SetNationDependency(propertyName, nationDependency);
        }

        public void SetNewDataelement(string propertyName, Framework.Dataelements.IDataelement newDataelement)
        {
            this.customDeSupported.SetNewDataelement(propertyName, newDataelement);
        }

        public void SetNullText(string propertyName, string nullText)
        {
            this.customDeSupported.SetNullText(propertyName, nullText);
        }

        public void SetNullValue(string propertyName, object nullValue)
        {
            this.customDeSupported.SetNullValue(propertyName, nullValue);
        }

        public void SetUseGridConversion(string propertyName, bool useGridConversion)
        {
            this.customDeSupported.SetUseGridConversion(propertyName, useGridConversion);
        }

        /// <summary>
        /// Kept on the data element handler rather than on the list itself.
        /// </summary>
        public WorkItem WorkItem
        {
            get
            {
                return this.customDeSupported.WorkItem;
            }

            set
            {
                this.customDeSupported.WorkItem = value;
            }
        }

        #endregion
    }
}
