using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using Torderel.Framework;
using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Dataelements;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Data.StatementManager;

namespace Torderel.Irw.SystemComponents.Common.Business
{
  /// <summary>
  /// Description of VirtualReader.
  /// </summary>
  /// <remarks>Customer specific class</remarks>

  public sealed class VirtualReader<TList, TMo> : IExtendedVirtualList<TMo>
    where TList : IBaseList
    where TMo :IBaseObject
  {
    IPortionizer useThisOnlyInPortionizerProperty;
    readonly CustomPropertiesHandler customProperties = new CustomPropertiesHandler();
    readonly CustomDataelementSupportedHandler customDeSupported = new CustomDataelementSupportedHandler();

    bool portionizerFirstCall = true;

    BackgroundWorker portionBuilder = null;
    bool portionsBuilt = false;
    readonly object portionsBuildingLock = new object();
    private Exception innerBuildException = null;

    /// <summary>
    /// Assigning through the property, not the field, is what creates and starts the background
    /// build.
    /// </summary>
    internal VirtualReader(IPortionizer portionizer)
    {
      this.Portionizer = portionizer;
    }

    #region Count

    public int Count
    {
      get
      {
        Tracer.Information(TraceCategories.VirtualReader, "VirtualReaderT.Count called");
        return Portionizer.Count;
      }
    }

    /// <summary>
    /// This returns a fixed 10000 until the portions are built. Reading Count earlier would block
    /// in the Portionizer getter until the build finishes.
    /// </summary>
    public int EstimatedCount
    {
      get
      {
        int result = 10000;
        if  (portionsBuilt)
        {
          result = this.Count;
        }
        return result;
      }
    }

    /// <summary>
    /// Determines whether the <see cref="IVirtualList{TMo}.Count"/> is estimated or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is count estimated; otherwise, <c>false</c>.
    /// </value>
    public bool IsCountEstimated
    {
      // For the same reason, this reports true without touching the portionizer before the build
      // is done. Afterwards, the portionizer decides.
      get
      {
        bool result = true;
        if (portionsBuilt)
        {
          result = Portionizer.IsCountEstimated;
        }
        return result;
      }
    }

    #endregion

    #region IVirtualList implementations

    public TMo[] GetPortion(int indexFrom, int indexTo)
    {
      return Portionizer.GetPortion<TMo>(indexFrom, indexTo);
    }
    #endregion

    #region IBaseList

    public TMo this[int index]
    {
      get
      {
        // Only negative indexes are rejected here. Any upper bound is up to the portionizer's
        // GetAt.
        Guard.ArgumentMatchesCondition(index >= 0, "index is less than zero");
        return Portionizer.GetAt<TMo>(index);
      }
      set
      {
        throw new NotSupportedException("This list is readonly");
      }
    }
    object IVirtualList.this[int index]
    {
      get
      {
        return this[index];
      }
    }
    #endregion

    /// <summary>
    /// Enumeration does not use Count. It walks indexes from 0 and stops at the first null item, so
    /// a null entry in the middle ends it early.
    /// </summary>
    public IEnumerator<TMo> GetEnumerator()
    {
      int index = 0;
      TMo actual = this[index];
      while (actual != null)
      {
        yield return actual;
        index ++;
        actual = this[index];
      }
    }

    IEnumerator<TMo> IEnumerable<TMo>.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #region portionizer
    /// <summary>
    /// Every access to the portionizer goes through this getter. It blocks until the background
    /// build has finished, and the first access after that does the one-time finishing work.
    /// </summary>
    IPortionizer Portionizer
    {
      get
      {
        lock(portionsBuildingLock)
        {
          // This polls every 100 ms while holding portionsBuildingLock, so any other thread asking
          // for the portionizer queues behind it. The loop always ends, even when the build fails,
          // because BuildPortions sets portionsBuilt in its finally block.
          while (!portionsBuilt)
          {
            System.Threading.Thread.Sleep(100);
          }
          if (portionsBuilt && portionizerFirstCall)
          {
            // The flag is cleared only after the stored build exception has been checked, so every
            // caller sees that exception and none gets the portionizer back without the handler
            // registration below.
            if (innerBuildException != null)
            {
              throw innerBuildException;
            }
            portionizerFirstCall = false;

            // The custom property and dataelement handlers get the portionizer only here, once its
            // portions exist, so settings made before that point are applied when this runs.
            customDeSupported.AddItemToBeHandled(useThisOnlyInPortionizerProperty);
            customProperties.AddItemToBeHandled(useThisOnlyInPortionizerProperty);
            if (countChangedDelegate != null)
            {
              // Listeners are told that the count is now final. The arguments run from 0 to the
              // portionizer's finished Count.
              countChangedDelegate(this, new VirtualListCountChangedEventArgs(0, useThisOnlyInPortionizerProperty.Count, VirtualListCountChangedAction.CountIsFinalized));
            }
          }

          return useThisOnlyInPortionizerProperty;
        }
      }
      set
      {
        // The setter is guarded by the backing field rather than by a flag, so it can succeed only
        // once. A second assignment throws, even with the same value.
        if (useThisOnlyInPortionizerProperty == null)
        {
          useThisOnlyInPortionizerProperty = value;
          // The portionizer's count event is only subscribed while this list has listeners of its
          // own. This matches AddCountChangedEventHandler and RemoveCountChangedEventHandler,
          // which attach for the first handler and detach after the last one.
          if (countChangedDelegate != null)
          {
            useThisOnlyInPortionizerProperty.AddCountChangedEventHandler(this.OnPortionizerCountChanged);
          }

          // Intialisieren des Backgroundworkers:
          this.portionBuilder = new BackgroundWorker();
          this.portionBuilder.WorkerSupportsCancellation = true;
          this.portionBuilder.DoWork += BuildPortions;
          // The build starts right after assignment, which happens in the constructor. Any getter
          // that reads Portionizer may therefore block until the worker sets portionsBuilt.
          this.portionBuilder.RunWorkerCompleted += BuildPortionsCompleted;

          // Start der Portionierung im Hintergrund:
          this.portionBuilder.RunWorkerAsync();
        }
        else
        {
          throw new System.InvalidOperationException("May only be called once!");
        }
      }
    }

    /// <summary>
    /// This runs on the BackgroundWorker thread. Only the field is used here, because the
    /// Portionizer getter would wait on portionsBuilt, which is set only at the end of this method.
    /// </summary>
    private void BuildPortions(object sender, DoWorkEventArgs e)
    {
      Tracer.Information(TraceCategories.VirtualReader, "VirtualReaderT: BuildPortions started.");
      try
      {
        this.useThisOnlyInPortionizerProperty.BuildPortions();
      }
      catch (Exception ex)
      {
        // The exception is stored before rethrowing so that the thread reading Portionizer can
        // rethrow it. The rethrow itself ends up in the worker's completion arguments.
        this.innerBuildException = ex;
        throw;
      }
      finally
      {
        // This is set in finally so that callers waiting in the Portionizer getter are released on
        // failure as well as on success.
        portionsBuilt = true;
      }

      Tracer.Information(TraceCategories.VirtualReader, "VirtualReaderT: BuildPortions completed.");
    }

    /// <summary>
    /// This is raised when the worker ends, whether or not it succeeded. It detaches both handlers
    /// and disposes the worker.
    /// </summary>
    private void BuildPortionsCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      TraceEvent.Trace("VirtualReaderT: BuildPortionsCompleted called.");
      this.DisposePortionsBuilder();
    }

    private void DisposePortionsBuilder()
    {
      if (this.portionBuilder != null)
      {
        this.portionBuilder.DoWork -= this.BuildPortions;
        this.portionBuilder.RunWorkerCompleted -= this.BuildPortionsCompleted;
        this.portionBuilder.Dispose();
        this.portionBuilder = null;
      }
    }
    #endregion portionizer

    #region CountChanged
    private EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate;

    /// <summary>
    /// Only the first handler added subscribes this list to the portionizer, so the portionizer
    /// holds a single subscription however many listeners there are. If the portionizer is not
    /// assigned yet, its setter subscribes instead.
    /// </summary>
    public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
    {
      bool isFirst = countChangedDelegate == null;
      countChangedDelegate += countChangedHandler;
      if (isFirst && useThisOnlyInPortionizerProperty != null)
      {
        useThisOnlyInPortionizerProperty.AddCountChangedEventHandler(this.OnPortionizerCountChanged);
      }
    }

    /// <summary>
    /// The portionizer subscription is dropped only when the last handler has been removed.
    /// </summary>
    public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
    {
      countChangedDelegate -= countChangedHandler;
      if (countChangedDelegate == null && useThisOnlyInPortionizerProperty != null)
      {
        useThisOnlyInPortionizerProperty.RemoveCountChangedEventHandler(this.OnPortionizerCountChanged);
      }
    }

    void OnPortionizerCountChanged(object sender, VirtualListCountChangedEventArgs e)
    {
      if (countChangedDelegate != null)
      {
        countChangedDelegate(this, e);
      }
    }
    #endregion CountChanged

    #region ITemporalDataVersionized
    /// <summary>
    /// Version of the temporal data for which the data object is represented.
    /// </summary>
    public TemporalDataVersion TemporalDataVersion
    {
      get
      {
        return ((ITemporalDataVersionized) Portionizer).TemporalDataVersion;
      }
      set
      {
        ((ITemporalDataVersionized) Portionizer).TemporalDataVersion = value;
      }
    }
    #endregion

    /// <summary>
    /// An IDataObject is wrapped in an ExtendedMappedObject so it can go through the IBaseObject
    /// path.
    /// </summary>
    public int Add(IDataObject value)
    {
      IBaseObject dataobject = new ExtendedMappedObject(value);
      return this.Add(dataobject);
    }

    public int Add(IBaseObject value)
    {
      Portionizer.Add(value);
      // The new record's position is not known here. -1 tells the caller that a fresh read is
      // needed to locate it.
      return -1; // indicates that a new statement has to be executed to read the just inserted record.
    }

    public void RemoveAt(int index)
    {
      Portionizer.RemoveAt(index);
    }

    public int IndexOf(IBaseObject value)
    {
      // When IndexFound is false, the index in the result has no meaning, so -1 is returned in its
      // place.
      IndexOfResult indexOfResult = Portionizer.IndexOf(value);
      if (!indexOfResult.IndexFound)
      {
        indexOfResult.Index = -1;
      }

      return indexOfResult.Index;
    }
    #region IndexOf(IDictionary<string, object> keyValuePairs, int startIndex)
    /// <summary>
    /// Determines the index of the specified item.
    /// </summary>
    /// <param name="keyValuePairs">the key represents the PropertyName you want to search for and the value the value of this property (AND)</param>
    /// <param name="startIndex">the index which has to be greate or equal the found index</param>
    /// <returns>
    /// The index of item if found in the list; otherwise, -1.
    /// </returns>
    /// <exception cref="ArgumentNullException">if keyValuePairs is null</exception>
    public int IndexOf(IDictionary<string, object> keyValuePairs, int startIndex)
    {
      Guard.ArgumentNotNull(keyValuePairs, "keyValuePairs");
      // Only portions already in memory are searched first. The database is queried only when the
      // result reports the match may lie in an unread portion.
      IndexOfResult indexOfResult = Portionizer.IndexOf(keyValuePairs, startIndex, PortionizerSearchMode.SearchInReadPortionsOnly);

      if (indexOfResult.IndexIsInUnreadPortion)
      {
        // The statement is cloned so the list's own query keeps its conditions. Top = 1 limits the
        // read to a single matching row.
        IExtendedSelectStatement statementClone = Portionizer.Statement.Clone();
        statementClone.Top = 1;
        foreach (KeyValuePair<string, object> keyValuePair in keyValuePairs)
        {
          // Each key must be the output name of a select field, otherwise the guard throws. All
          // the pairs are joined with AND as equality tests.
          IForSelect field = statementClone.SelectFields.GetItemByOutputName(keyValuePair.Key);
          Guard.ArgumentNotNull(field, keyValuePair.Key + " is not a SelectField");

          ICompareElement compareElement = Portionizer.Services.StatementService.CreateCompareElement(field, keyValuePair.Value, CompareType.Equal);
          statementClone.Where.And.Add(compareElement);
        }

        ReadParam param = new ReadParam();
        param.ListInfo.ListType = ListType.BaseList;
        param.SqlInfo.Statement = statementClone;
        // Hide internal statement changes to outside because statement is a clone:
        param.SqlInfo.OriginalStatementMustnotbeChanged = false;
        // This reads with the list's current context and a standard cancel manager.
        TList searchResult = Portionizer.Services.DataAccessService.Read<TList>(Portionizer.Context, param, StandardServices.CreateStandardCancelManager());

        // Each record found is mapped back to its position through IndexOf(IBaseObject). The first
        // position at or after startIndex is taken. For example, with startIndex 50, a match at 30
        // is skipped, and with Top = 1 that leaves no result.
        foreach (int index in searchResult.Cast<TMo>().Select(searchItem => this.IndexOf(searchItem)).Where(searchResult2 => searchResult2 >= startIndex))
        {
          indexOfResult.Index = index;
          break;
        }
      }

      // This covers both cases: no match in the read portions, and no qualifying match from the
      // database.
      if (!indexOfResult.IndexFound)
      {
        indexOfResult.Index = -1;
      }

      return indexOfResult.Index;
    }
    #endregion

    /// <summary>
    /// Refreshes this list with the newContext. (TemporalEnd.DontCare is supported!)
    /// </summary>
    /// <param name="newContext">The new context.</param>
    public void Refresh(Torderel.Irw.Kernel.Context newContext)
    {
      Portionizer.Refresh(newContext);
    }

    #region ICustomProperties, CustomPropertiesHandler

    /// <summary>
    /// Returns the property descriptors describing the items in this list.
    /// </summary>
    public PropertyDescriptorCollection GetProperties()
    {
      // When no handler has been registered yet, for example before the build has finished, a new
      // empty TList supplies the property descriptors. That way binding does not wait for the
      // portions.
      if (customProperties.Count == 0)
      {
        IBaseList list = SmartDataObjectListFactory.Create<TList>();
        this.customProperties.AddItemToBeHandled(list as ICustomProperties);
      }

      return customProperties.GetProperties();
    }

    /// <summary>
    /// Resets all properties.
    /// </summary>
    public void ResetProperties()
    {
      customProperties.ResetProperties();
    }

    /// <summary>
    /// Sets the converter.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="typeConverter">The type converter.</param>
    public void SetConverter(string propertyName, TypeConverter typeConverter)
    {
      customProperties.SetConverter(propertyName, typeConverter);
    }

    /// <summary>
    /// Sets the index of the display.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="displayIndex">Name of the display.</param>
    public void SetDisplayIndex(string propertyName, int displayIndex)
    {
      customProperties.SetDisplayIndex(propertyName, displayIndex);
    }

    /// <summary>
    /// Sets the display name.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="displayName">Display name.</param>
    public void SetDisplayName(string propertyName, string displayName)
    {
      customProperties.SetDisplayName(propertyName, displayName);
    }

    /// <summary>
    /// Sets the is browsable.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="isBrowsable">if set to <c>true</c> [is browsable].</param>
    public void SetIsBrowsable(string propertyName, bool isBrowsable)
    {
      customProperties.SetIsBrowsable(propertyName, isBrowsable);
    }

    /// <summary>
    /// Sets the is read only.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="isReadOnly">if set to <c>true</c> [is read only].</param>
    public void SetIsReadOnly(string propertyName, bool isReadOnly)
    {
      customProperties.SetIsReadOnly(propertyName, isReadOnly);
    }

    /// <summary>
    /// Sets the property descriptor.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="propertyDescriptor">The property descriptor.</param>
    public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
    {
      customProperties.SetPropertyDescriptor(propertyName, propertyDescriptor);
    }

    /// <summary>
    /// Sets the type of the property.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="propertyType">Type of the property.</param>
    public void SetPropertyType(string propertyName, Type propertyType)
    {
      customProperties.SetPropertyType(propertyName, propertyType);
    }

    #endregion


    #region ITypedList
    /// <summary>
    /// Reading this waits for the build like any other Portionizer access. ITypedList calls from
    /// binding can therefore block until the portions exist.
    /// </summary>
    private ITypedList InnerTypedList
    {
      get
      {
        return Portionizer;
      }
    }
    /// <summary>
    ///  Returns the properties used for binding to members of a particular <see cref="T:System.Collections.IEnumerable" /> list.
    /// </summary>
    /// <param name="listAccessors">The list of <see cref="T:System.ComponentModel.PropertyDescriptor" /> objects representing the properties for which to return the <see cref="T:System.ComponentModel.PropertyDescriptorCollection" />.</param>
    /// <returns>
    /// Returns an empty list if listAccessors is null; otherwise any properties.
    /// </returns>
    public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      return InnerTypedList.GetItemProperties(listAccessors);
    }

    /// <summary>
    /// Gets the name of the list supported by the data source for binding purposes.
    /// </summary>
    /// <param name="listAccessors">Not used!</param>
    /// <returns>
    /// with the name of the data store
    /// </returns>
    /// <remarks>we do not fully understand the IVirtualList logic, but the name of the corresponding MO is returned.</remarks>
    public string GetListName(PropertyDescriptor[] listAccessors)
    {
      return InnerTypedList.GetListName(listAccessors);
    }

    #endregion // ITypedList


    #region IBindingList

    public void AddIndex(PropertyDescriptor property)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// For internal use only!
    /// </summary>
    /// <remarks>Binding is implemented in customer specific class (e.g. <see cref="ScreenBindingListClass"/>)</remarks>
    ///<exception cref="NotImplementedException">AddNew is not implemented, yet.</exception>
    public Object AddNew()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// The list reports itself as read-only to binding. Add still forwards to the portionizer,
    /// though.
    /// </summary>
    public bool AllowEdit
    {
      get
      {
        return false;
      }
    }

    public bool AllowNew
    {
      get
      {
        return false;
      }
    }

    public bool AllowRemove
    {
      get
      {
        return false;
      }
    }

    public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
    {
      throw new NotImplementedException();
    }

    public int Find(PropertyDescriptor property, object key)
    {
      throw new NotImplementedException();
    }

    public bool IsSorted
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public event ListChangedEventHandler ListChanged;

    public void RemoveIndex(PropertyDescriptor property)
    {
      throw new NotImplementedException();
    }

    public void RemoveSort()
    {
      throw new NotImplementedException();
    }

    public ListSortDirection SortDirection
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public PropertyDescriptor SortProperty
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public bool SupportsChangeNotification
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public bool SupportsSearching
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public bool SupportsSorting
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    #endregion // IBindingList

    #region IList
    ///<exception cref="InvalidOperationException">if value is not an IBaseObject</exception>
    public int Add(object value)
    {
      // Only IBaseObject values are accepted. An IDataObject passed as object is not wrapped and
      // leads to InvalidOperationException.
      Guard.ArgumentNotNull(value, "value");
      if (value is IBaseObject)
      {
        return this.Add((IBaseObject)value);
      }
      throw new InvalidOperationException(value.GetType() + " is not IBaseObject");
    }

    public void Clear()
    {
      throw new NotImplementedException();
    }

    public bool Contains(object value)
    {
      Guard.ArgumentNotNull(value, "value");
      throw new NotImplementedException();
    }

    public bool Contains(TMo value)
    {
      Guard.ArgumentNotNull(value, "value");
      throw new NotImplementedException();
    }

    /// <summary>
    /// A non-null value that is not an IBaseObject throws here instead of returning -1.
    /// </summary>
    public int IndexOf(object value)
    {
      Guard.ArgumentNotNull(value, "value");
      if (value is IBaseObject)
      {
        return this.IndexOf((IBaseObject)value);
      }
      throw new InvalidOperationException(value.GetType() + " is not IBaseObject");
    }

    /// <summary>
    /// The index is ignored. The value is handed to Add and so ends up wherever the portionizer
    /// places it.
    /// </summary>
    public void Insert(int index, object value)
    {
      Guard.ArgumentNotNull(value, "value");
      if (value is IBaseObject)
      {
        this.Add((IBaseObject)value);
        return;
      }
      throw new InvalidOperationException(value.GetType() + " is not IBaseObject");
    }

    /// <summary>
    /// The index is only checked for being non-negative and is otherwise ignored, just as in the
    /// object overload.
    /// </summary>
    public void Insert(int index, TMo value)
    {
      Guard.ArgumentNotNull(value, "value");
      Guard.ArgumentMatchesCondition(index >= 0, "index out of range");
      this.Add(value);
    }

    public bool IsFixedSize
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public bool IsReadOnly
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public void Remove(object value)
    {
      throw new NotImplementedException();
    }

    public void Remove(TMo value)
    {
      Guard.ArgumentNotNull(value, "value");
      throw new NotImplementedException();
    }

    object IList.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        throw new NotImplementedException();
      }
    }
    #endregion IList

    #region ICollection

    public void CopyTo(Array array, int index)
    {
      Guard.ArgumentNotNull(array, "array");
      Guard.ArgumentMatchesCondition(index >= 0, "index out of range");
      throw new NotImplementedException();
    }

    public void CopyTo(TMo[] array, int index)
    {
      Guard.ArgumentNotNull(array, "array");
      Guard.ArgumentMatchesCondition(index >= 0, "index out of range");
      throw new NotImplementedException();
    }

    public bool IsSynchronized
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }

    public object SyncRoot
    {
      get
      {
        throw new NotSupportedException("Not implemented, yet.");
      }
    }
    #endregion // ICollection

    #region ICustomDataelementSupported
    /// <summary>
    /// Sets the display format string for the specified property.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="token">The token.</param>
    /// <param name="overwriteExisting">
    /// if set to <c>true</c> token overwrites existing
    /// </param>
    public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
    {
      customDeSupported.SetDisplayFormatString(propertyName, token, overwriteExisting);
    }

    /// <summary>
    /// Sets the format string.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="formatString">The format string.</param>
    public void SetFormatString(string propertyName, string formatString)
    {
      customDeSupported.SetFormatString(propertyName, formatString);
    }

    /// <summary>
    /// Sets the nation dependency.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="nationDependency">The nation dependency.</param>
    public void SetNationDependency(string propertyName, string nationDependency)
    {
      customDeSupported.SetNationDependency(propertyName, nationDependency);
    }

    /// <summary>
    /// Sets the new dataelement based on the specified dataelement.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="newDataelement">The new dataelement.</param>
    public void SetNewDataelement(string propertyName, IDataelement newDataelement)
    {
      customDeSupported.SetNewDataelement(propertyName, newDataelement);
    }

    /// <summary>
    /// Sets the null text.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="nullText">The null text.</param>
    public void SetNullText(string propertyName, string nullText)
    {
      customDeSupported.SetNullText(propertyName, nullText);
    }

    /// <summary>
    /// Sets the null value.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="nullValue">The null value.</param>
    public void SetNullValue(string propertyName, object nullValue)
    {
      customDeSupported.SetNullValue(propertyName, nullValue);
    }

    /// <summary>
    /// Sets the use grid conversion.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="useGridConversion">if set to <c>true</c> [use grid conversion].</param>
    public void SetUseGridConversion(string propertyName, bool useGridConversion)
    {
      customDeSupported.SetUseGridConversion(propertyName, useGridConversion);

    }
    #endregion // ICustomDataelementSupported

    #region WorkItem
    /// <summary>
    /// Gets or sets the work item.
    /// </summary>
    /// <value>The work item.</value>
    public WorkItem WorkItem
    {
      get
      {
        if (this.customDeSupported.CountCustomDeSupported == 0 && this.Portionizer != null)
        {
          return this.customDeSupported.WorkItem;
        }
        return this.customDeSupported.WorkItem;
      }
      set
      {
        customDeSupported.WorkItem = value;
      }
    }
    #endregion // WorkItem

    #region IDisposable
    /// <summary>
    /// This detaches from the portionizer and clears the field. Unlike the completion handler, it
    /// does not call Dispose on a worker that is still set.
    /// </summary>
    public void Dispose()
    {
      if (useThisOnlyInPortionizerProperty != null)
      {
        useThisOnlyInPortionizerProperty.RemoveCountChangedEventHandler(this.OnPortionizerCountChanged);
        useThisOnlyInPortionizerProperty = null;
      }

      if (this.portionBuilder != null)
      {
        this.portionBuilder.DoWork -= this.BuildPortions;
        this.portionBuilder.RunWorkerCompleted -= this.BuildPortionsCompleted;
        this.portionBuilder = null;
      }
    }
    #endregion // IDisposable

    #region IList<T>
    int IList<TMo>.IndexOf(TMo item)
    {
      return IndexOf(item);
    }

    void IList<TMo>.Insert(int index, TMo item)
    {
      Insert(index, item);
    }

    void IList<TMo>.RemoveAt(int index)
    {
      RemoveAt(index);
    }

    TMo IList<TMo>.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    #endregion //IList<T>

    #region ICollection<T>
    void ICollection<TMo>.Add(TMo item)
    {
      Add(item);
    }

    void ICollection<TMo>.Clear()
    {
      Clear();
    }

    bool ICollection<TMo>.Contains(TMo item)
    {
      return Contains(item);
    }

    void ICollection<TMo>.CopyTo(TMo[] array, int arrayIndex)
    {
      CopyTo(array, arrayIndex);
    }

    int ICollection<TMo>.Count
    {
      get
      {
        return this.Count;
      }
    }

    bool ICollection<TMo>.IsReadOnly
    {
      get
      {
        return this.IsReadOnly;
      }
    }

    bool ICollection<TMo>.Remove(TMo item)
    {
      this.Remove(item);
      return true;
    }
    #endregion //ICollection<T>
  }
}
