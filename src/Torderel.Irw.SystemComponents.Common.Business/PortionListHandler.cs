/*
 * Presents a list split into portions as one virtual list of rows, and reads each portion's rows
 * only when an index lookup, a value search or an insert needs them. Each portion keeps a row
 * count and value bounds, and once read it also holds a portionizer with its rows. A portion that
 * fits the portion size is read completely; a larger one gets a further portionizer from the
 * caller's. Row indexes are translated between whole-list and portion-local positions by summing
 * the counts of earlier portions, and count changes raised by read portions reach external
 * listeners with shifted indexes. Display and temporal settings go through shared handlers that
 * collect every read portion's data, with an empty list of T standing in for column metadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torderel.Framework.Data;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
   /// <summary>
   /// T is the list type created for completely read portions and for the empty list that supplies
   /// column metadata.
   /// </summary>
   internal class PortionListHandler<T> : PortionListMemoryHandler, ICustomProperties, ITypedList, ICustomDataelementSupported,
      ITemporalDataVersionized
      where T: IBaseList
   {
      /// <summary>
      /// External listeners only; every event raised to them uses this handler as sender and
      /// whole-list indexes.
      /// </summary>
      private EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate;
      /// <summary>
      /// Row count up to which a portion is read completely rather than split further, copied from
      /// the setup that is also given to the base class.
      /// </summary>
      private readonly int portionSize;
      /// <summary>
      /// Ordered portions; their order is the order of rows, and the sum of their CountRows is the
      /// list's count.
      /// </summary>
      private readonly IPortionizedReaderPortionList portionList;
      private readonly ListParam listParam;
      private readonly ICancelManager cancelManager;
      /// <summary>
      /// These three handlers collect the data of each read portion, and the first two also collect
      /// the empty typed list; the setters below only delegate to them.
      /// </summary>
      private readonly CustomPropertiesHandler customProperties;
      private readonly CustomDataelementSupportedHandler customDeSupported;
      private readonly TemporalDataVersionHandler temporalVersionized;
      private readonly Context context;

      #region ICountChangedCaller

      public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
      {
         // Each portion reports to this list through the handler attached when it is read, so
         // only the external handler is kept here.
         countChangedDelegate += countChangedHandler;
      }

      public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
      {
         // The portions stay subscribed, so their counts are kept without external handlers too.
         countChangedDelegate -= countChangedHandler;
      }

      #endregion

      #region ctor

      /// <summary>
      /// Only portionList is checked for null; portionSetup is dereferenced for its portion size,
      /// and context is shared with complete portionizers and the temporal handler.
      /// </summary>
      public PortionListHandler(Context context, IPortionizedReaderPortionList portionList, VirtualReaderPortionSetup portionSetup, ListParam listParam, ICancelManager cancelManager)
         : base(portionSetup)
      {
         Guard.ArgumentNotNull(portionList, "portionList");
         this.context = context;

         this.portionSize = portionSetup.PortionSize;
         this.portionList = portionList;
         this.listParam = listParam;
         this.cancelManager = cancelManager;
         this.customProperties = new CustomPropertiesHandler();
         this.customDeSupported = new CustomDataelementSupportedHandler();
         this.temporalVersionized = new TemporalDataVersionHandler(this.context);

      }

      #endregion

      #region GetDataOfIndex

      /// <summary>
      /// Maps a whole-list index to a row and reads the portion on first access; returns null when
      /// there are no portions or no portion covers the index.
      /// </summary>
      public object GetDataOfIndex(int index, IPortionizer portionizer)
      {
         object result = null;
         if (portionList.Count > 0)
         {
            bool itemNotFound = true;
            // Reading a portion can correct its estimated count, which moves later rows into other
            // portions, so the lookup repeats until the local index fits. Example: a first portion
            // estimated at 100 rows holds 90 once read; index 95 no longer fits, and the next pass
            // finds it at local index 5 of the following portion.
            while (itemNotFound)
            {
               itemNotFound = false;
               PortionWithStartIndex<IPortionizer> portionWithStartIndex = GetPortionOfIndex<IPortionizer>(portionList, index);
               if (portionWithStartIndex.PortionizedReaderPortion != null)
               {
                  // read objects in the portion if they have not been read yet
                  if (portionWithStartIndex.PortionizedReaderPortion.Data == null)
                     ReadDataOfPortion(portionizer, portionWithStartIndex.PortionizedReaderPortion);
                  var portionizerWithinPortion = portionWithStartIndex.Data;
                  if (portionizerWithinPortion != null)
                  {
                     // The local index is the whole-list index minus the portion start, e.g. index
                     // 150 in a portion starting at 100 is its row 50.
                     if (portionizerWithinPortion.Count > index - portionWithStartIndex.StartIndex)
                        result = portionizerWithinPortion.GetAt<IBaseObject>(index - portionWithStartIndex.StartIndex);
                     else
                        itemNotFound = true;
                  }
               }
            }
         }
         return result;
      }

      #endregion

      /// <summary>
      /// Attaches a portionizer to a portion that has none yet; for an already read portion it does
      /// nothing.
      /// </summary>
      private void ReadDataOfPortion(IPortionizer portionizer, IPortionizedReaderPortion portion)
      {
         Guard.ArgumentNotNull(portionizer, "portionizer");
         Guard.ArgumentNotNull(portion, "portion");
         
         if (portion.Data == null)
         {
            IPortionizer newPortionizedData;

            // A null CountRows makes this lifted comparison false, so a portion with an unknown
            // count gets the alternative portionizer like an oversized one.
            if (portion.CountRows <= portionSize)
               newPortionizedData = new CompletePortionizer<T>(context, portionizer.Services, ((IPortionListHandable)portionizer).GetStatementOfPortion(portion), this.listParam, this.cancelManager);
            else
            {
               newPortionizedData = portionizer.GetAlternativePortionizer(portion);
            }

            // The handler is attached before BuildPortions, so any count change the new
            // portionizer raises while building already reaches this list.
            newPortionizedData.AddCountChangedEventHandler(OnPortionDataCountChanged);
            newPortionizedData.BuildPortions();

            // Data is set before the count check, because OnPortionDataCountChanged finds the
            // portion by comparing Data with the sender.
            portion.Data = newPortionizedData;

            // The stored row count may be an estimate. When the real count differs, listeners are
            // told through the normal handler before CountRows is overwritten, because that
            // handler reads CountRows and changes it by the difference.
            if (portion.CountRows != newPortionizedData.Count)
            {
               // Example: an estimate of 100 and 130 real rows give 30 rows Added at local index
               // 100; 80 real rows give 20 rows Removed from local index 80. A null estimate
               // counts as 0.
               var oldCount = portion.CountRows ?? 0;
               var difference = newPortionizedData.Count - oldCount;
               var virtualListChangedEventArgs = difference > 0
                  ? new VirtualListCountChangedEventArgs(oldCount, difference, VirtualListCountChangedAction.Added)
                  : new VirtualListCountChangedEventArgs(newPortionizedData.Count, -difference, VirtualListCountChangedAction.Removed);
               OnPortionDataCountChanged(newPortionizedData, virtualListChangedEventArgs);
               // Assigning here also covers a null estimate, which the handler's lifted addition
               // leaves null.
               portion.CountRows = newPortionizedData.Count;
            }

            //Set Customized Support for Dataelements Portions

            this.customDeSupported.AddItemToBeHandled(portion.Data as ICustomDataelementSupported);
            this.customProperties.AddItemToBeHandled(portion.Data as ICustomProperties);
            this.temporalVersionized.AddItemToBeHandled(portion.Data as ITemporalDataVersionized);
         
         }

      }

      /// <summary>
      /// Turns a count change inside one portion's data into a whole-list change: it updates that
      /// portion's CountRows and raises the event with the start shifted by the rows of all earlier
      /// portions.
      /// </summary>
      private void OnPortionDataCountChanged(object sender, VirtualListCountChangedEventArgs e)
      {
         // calculate index correction / offset based on previous portions
         var indexCorrection = 0;
         // indexCorrection grows only after the sender check, so at the matching portion it holds
         // just the earlier portions' rows. Example: earlier counts 40 and 60 and a local start of
         // 5 give whole-list start 105.
         foreach (var portion in portionList)
         {
            if (portion.Data != null)
            {
               if (portion.Data == sender)
               {
                  VirtualListCountChangedEventArgs virtualCountChangedEventArgs = null;
                  switch (e.Action)
                  {
                     case VirtualListCountChangedAction.Added:
						         portion.CountRows = portion.CountRows + e.RowCount;
                        virtualCountChangedEventArgs =
                           new VirtualListCountChangedEventArgs(indexCorrection + e.StartIndex, e.RowCount, e.Action);
                        break;
                     case VirtualListCountChangedAction.Removed:
						         portion.CountRows = portion.CountRows - e.RowCount;
                        virtualCountChangedEventArgs =
                           new VirtualListCountChangedEventArgs(indexCorrection + e.StartIndex, e.RowCount, e.Action);
                        break;
                     // A reset is forwarded only when the reported count differs, and then as a
                     // reset of the whole list from index 0 over CountAllRows, which already
                     // includes the new count.
                     case VirtualListCountChangedAction.Reset:
                        if (portion.CountRows != e.RowCount)
                        {
                           portion.CountRows = e.RowCount;
                           virtualCountChangedEventArgs =
                              new VirtualListCountChangedEventArgs(0, CountAllRows, e.Action);
                        }
                        break;
                     default:
                        throw new InvalidOperationException("Unsupported VirtualListCountChangedAction + " +
                                                            e.Action);
                  }

                  // informs the callers that the count has changed
                  if (virtualCountChangedEventArgs != null)
                  {
                     if (countChangedDelegate != null)
                        countChangedDelegate(this, virtualCountChangedEventArgs);
                  }
               }
            }
            // Unread portions count too, with their stored, possibly estimated CountRows; null
            // counts add nothing.
            if (portion.CountRows.HasValue) indexCorrection += portion.CountRows.Value;
         }
      }

      #region GetPortionOfValue

      /// <summary>
      /// Finds the portion whose bounds contain the value, together with its whole-list start
      /// index. If no portion contains it, the method creates or widens a portion for the value, so
      /// the result always has a portion.
      /// </summary>
      public PortionWithStartIndex<IPortionizer> GetPortionOfValue(IPortionListHandable listhandler, IBaseObject value, bool isValueToAdd)
      {
         var portionWithStartIndex = new PortionWithStartIndex<IPortionizer>();
         foreach (var portion in portionList)
         {
            if (listhandler.IsItemWithinPortionBounds(value, portion))
            {
               portionWithStartIndex.PortionizedReaderPortion = portion;
               break;
            }
            // Only portions before the match are summed, because the loop breaks before reaching
            // this line for the match.
            if (portion.CountRows.HasValue) portionWithStartIndex.StartIndex += portion.CountRows.Value;
         }

         #region RuasGetPortionOfValue

         if (portionWithStartIndex.PortionizedReaderPortion == null)
         {
            // The first pass summed every portion, so the start is counted again from 0 while the
            // insert position is searched.
            portionWithStartIndex.StartIndex = 0;

            var newPortion = portionList.NewPortionizedReaderPortion();
            // A value being added counts as one row in the new portion; a plain lookup adds none.
            newPortion.CountRows = isValueToAdd ? 1 : 0;

            var portionValue = listhandler.GetPortionValue(value);

            var count = portionList.Count;
            for (var i = 0; i < count && portionWithStartIndex.PortionizedReaderPortion == null; i++)
            {
               var actualPortion = portionList[i];
               // The new portion goes before the first portion whose ValueFrom lies above the
               // value.
               var compare = listhandler.CompareRowValueToPortionValue(portionValue, actualPortion.ValueFrom, true);
               if (compare < 0)
               {
                  newPortion.ValueFrom = portionValue;
                  // The new portion ends just before the following portion begins, or covers only
                  // this value when no previous value is given.
                  newPortion.ValueTo = listhandler.GetPrevPortionValue(actualPortion.ValueFrom) ?? portionValue;
                  portionList.Insert(i, newPortion);
                  portionWithStartIndex.PortionizedReaderPortion = newPortion;
                  if (countChangedDelegate != null)
                     if (newPortion.CountRows.Value > 0)
                     {
                        // The new portion starts after the rows of the portions before it.
                        var virtualListChangedEventArgs = new VirtualListCountChangedEventArgs(portionWithStartIndex.StartIndex, newPortion.CountRows.Value, VirtualListCountChangedAction.Added);
                        countChangedDelegate.Invoke(this, virtualListChangedEventArgs);
                     }
               }

               // The start index grows only for portions before the insert. The loop ends through
               // its condition once a portion is assigned.
               if (actualPortion.CountRows != null && portionWithStartIndex.PortionizedReaderPortion == null)
                  portionWithStartIndex.StartIndex += actualPortion.CountRows.Value;
            }

            // No portion starts above the value, so it belongs at the end; StartIndex now holds
            // the rows of every existing portion.
            if (portionWithStartIndex.PortionizedReaderPortion == null)
            {
               if (count > 0)
               {
                  var existentLastPortion = portionList[count - 1];
                  // An unread last portion is widened to the value and its count raised by one,
                  // instead of adding a portion.
                  if (existentLastPortion.Data == null)
                  {
                     existentLastPortion.ValueTo = portionValue;
                     existentLastPortion.CountRows = existentLastPortion.CountRows + 1;
                     portionWithStartIndex.PortionizedReaderPortion = existentLastPortion;
                  }
                  else
                  {
                     // A read last portion keeps its bounds, and the new portion starts after its
                     // ValueTo.
                     newPortion.ValueFrom = listhandler.GetNextPortionValue(portionList[count - 1].ValueTo) ?? portionValue;
                     newPortion.ValueTo = portionValue;
                     portionList.Add(newPortion);
                     portionWithStartIndex.PortionizedReaderPortion = newPortion;
                  }
               }
               else
               {
                  // With no portions at all, the new portion covers just this value.
                  newPortion.ValueFrom = portionValue;
                  newPortion.ValueTo = portionValue;
                  portionList.Add(newPortion);
                  portionWithStartIndex.PortionizedReaderPortion = newPortion;
               }

               if (isValueToAdd && countChangedDelegate != null)
               {
                  // The added row is the last of the whole list. Example: portions of 10 and 5
                  // rows plus a new one-row portion give CountAllRows 16 and an Added event at
                  // index 15.
                  var virtualListChangedEventArgs = new VirtualListCountChangedEventArgs(CountAllRows - 1, 1, VirtualListCountChangedAction.Added);
                  countChangedDelegate.Invoke(this, virtualListChangedEventArgs);
               }
            }
         }
         #endregion

         return portionWithStartIndex;
      }

      #endregion

      #region RemoveItemAt

      /// <summary>
      /// Removes through the portion's portionizer at the local index; nothing happens when no
      /// portion covers the index or the portion has no data yet.
      /// </summary>
      public void RemoveItemAt(int index)
      {
         var portionWithStartIndex = GetPortionOfIndex<IPortionizer>(portionList, index);
         if (portionWithStartIndex.PortionizedReaderPortion != null)
         {
            var portionizer = portionWithStartIndex.Data;
            portionizer?.RemoveAt(index - portionWithStartIndex.StartIndex);
         }
      }

      #endregion

      /// <summary>
      /// Sums the stored counts, so estimates of unread portions are included; null portions and
      /// null counts are skipped.
      /// </summary>
      public int CountAllRows
      {
         get
         {
            var countRows = 0;
            for (int i = 0, count = portionList.Count; i < count; i++)
            {
               var portion = portionList[i];
               if (portion != null)
               {
                  if (portion.CountRows.HasValue)
                     countRows += portion.CountRows.Value;
               }
            }
            return countRows;
         }
      }

      /// <summary>
      /// True as soon as any portion has an Estimated value above 0; a null Estimated counts as not
      /// estimated.
      /// </summary>
      public bool IsCountEstimated
      {
         get
         {
            var isCountEstimated = false;
            for (int i = 0, count = portionList.Count; i < count; i++)
            {
               var actualPortion = portionList[i];
               if (actualPortion.Estimated.HasValue)
               {
                  if (actualPortion.Estimated.Value > 0)
                  {
                     isCountEstimated = true;
                     break;
                  }
               }
            }
            return isCountEstimated;
         }
      }

      /// <summary>
      /// Releases the memory of each read portion's portionizer; Data stays attached, so later
      /// lookups reuse that portionizer instead of building a new one.
      /// </summary>
      public void Refresh()
      {
         foreach (var portion in portionList)
            ReleaseMemory(portion);
      }

      /// <summary>
      /// The base class's per-portion release is routed to the same helper that Refresh uses.
      /// </summary>
      protected override void ReleaseMemoryOfPortion(IPortionizedReaderPortion portion)
      {
         ReleaseMemory(portion);
      }

      private static void ReleaseMemory(IPortionizedReaderPortion portion)
      {
         if (portion.Data != null)
         {
            // Data that is not an IPortionizer is left untouched.
            var clearPortionizer = portion.Data as IPortionizer;
            clearPortionizer?.ReleaseMemory();
         }
      }

      #region Properties

      /// <summary>
      /// Held by the temporal handler that every read portion's data is registered with.
      /// </summary>
      public TemporalDataVersion TemporalDataVersion
      {
         get { return this.temporalVersionized.TemporalDataVersion; }
         set { this.temporalVersionized.TemporalDataVersion = value; }
      }

      #endregion

      /// <summary>
      /// Same work as Refresh, for internal callers.
      /// </summary>
      internal void ReleaseMemory()
      {
         foreach (var portion in portionList)
            ReleaseMemory(portion);
      }


      /// <summary>
      /// Finds the whole-list index of a value and reads the portion that should contain it when
      /// needed.
      /// </summary>
      internal IndexOfResult IndexOf<TList>(IPortionizer portionizer, IBaseObject value) where TList : IBaseList
      {
         var startingIndex = 0;
         var indexOfResult = new IndexOfResult(IndexOfResult.IndexNotFoundInUnreadPortion);
         // With IPortionListHandable the portion is located or created by value; otherwise earlier
         // portions are summed while scanning for the first whose bounds contain the value.
         var portionListHandable = portionizer as IPortionListHandable;
         if (portionListHandable != null)
         {
            // Passing false means a portion created for the value starts with zero rows and raises
            // no Added event.
            PortionWithStartIndex<IPortionizer> portionWithStartIndex = GetPortionOfValue(portionListHandable, value, false);
            if (portionWithStartIndex != null)
            {
               indexOfResult = IndexOfPortionData<TList>(portionizer, portionWithStartIndex.PortionizedReaderPortion, value);
               // correct to position for the complete list
               startingIndex = portionWithStartIndex.StartIndex;
            }
         }
         else
         {
            // When no portion's bounds contain the value, the result stays
            // IndexNotFoundInUnreadPortion.
            foreach (var portion in portionList)
            {
               if (portionizer.IsItemWithinPortionBounds(value, portion))
               {
                  indexOfResult = IndexOfPortionData<TList>(portionizer, portion, value);
                  break;
               }

               if (portion.CountRows.HasValue)
                  startingIndex += portion.CountRows.Value;
            }
         }
         // Only a found index is shifted, and a not-found code passes through unchanged. Example:
         // start 200 and local index 7 give 207.
         var result = new IndexOfResult(indexOfResult.Index);
         if (indexOfResult.IndexFound)
         {
            // correct result to position of value in complete list
            result.Index = startingIndex + indexOfResult.Index;
         }
         return result;
      }

      private IndexOfResult IndexOfPortionData<TList>(IPortionizer portionizer, IPortionizedReaderPortion portion, IBaseObject value) where TList : IBaseList
      {
         IndexOfResult result;
         if (portion.Data != null)
         {
            // Data that is not an IPortionizer is treated like an unread portion.
            var portionizerWithinPortion = portion.Data as IPortionizer;
            if (portionizerWithinPortion != null)
               result = portionizerWithinPortion.IndexOf(value);
            else
               result = new IndexOfResult(IndexOfResult.IndexNotFoundInUnreadPortion);
         }
         else
         {
            // read objects in the portion
            ReadDataOfPortion(portionizer, portion);
            // ReadDataOfPortion leaves Data set when it returns, so this recursive call ends in
            // the first branch.
            result = IndexOfPortionData<TList>(portionizer, portion, value);
         }
         return result;
      }

      /// <summary>
      /// Only SearchInReadPortionsOnly is supported; any other mode throws.
      /// </summary>
      internal IndexOfResult IndexOf(IDictionary<string, object> keyValuePairs, int startIndex, PortionizerSearchMode portionizerSearchMode)
      {
         IndexOfResult indexOfResult;
         switch (portionizerSearchMode)
         {
            case PortionizerSearchMode.SearchInReadPortionsOnly:
               indexOfResult = IndexOfExistingPortion(keyValuePairs, startIndex);
               break;
            default:
               throw new InvalidOperationException("Unknown PortionizerSearchMode " + portionizerSearchMode);
         }
         return indexOfResult;
      }

      /// <summary>
      /// Searches only portions that already have data, beginning at the portion that reaches
      /// startIndex; unread portions are skipped but still counted. Example: counts 50 and 50 with
      /// startIndex 60 skip the first portion, search the second from local index 10, and a hit at
      /// local 25 gives 75.
      /// </summary>
      private IndexOfResult IndexOfExistingPortion(IDictionary<string, object> keyValuePairs, int startIndex)
      {
         var indexOfResult = new IndexOfResult(IndexOfResult.IndexNotFoundInUnreadPortion);
         var starting = 0;
         foreach (var portion in portionList)
         {
            var countRows = portion.CountRows.HasValue ? portion.CountRows.Value : 0;
            // The >= keeps a portion that ends exactly at startIndex; it is searched from a local
            // start equal to its count.
            if (starting + countRows >= startIndex)
            {
               if (portion.Data != null)
               {
                  var portionizerWithinPortion = portion.Data as IPortionizer;
                  if (portionizerWithinPortion != null)
                  {
                     var indexOf = portionizerWithinPortion.IndexOf(keyValuePairs, startIndex - starting,
                        PortionizerSearchMode.SearchInReadPortionsOnly);
                     if (indexOf.IndexFound)
                     {
                        // The break skips the count addition below, so the result is the portion's
                        // start plus the local hit.
                        starting += indexOf.Index;
                        indexOfResult.Index = starting;
                        break;
                     }
                  }
               }
            }
            if (portion.CountRows.HasValue) starting += portion.CountRows.Value;
         }
         return indexOfResult;
      }

      #region ITypedList Members

      private ITypedList useOnlyInInnerTypedListProperty;

      /// <summary>
      /// An empty list of T supplies column metadata before any portion has been read, and it is
      /// registered with the property and dataelement handlers like read data.
      /// </summary>
      private void CreateEmptyListWithCustomSupport()
      {
         // needed for supporting ITypedList (e.g. needed for ViewProvider):
         // create an empty list which only supports this interface
         var typedList = SmartDataObjectListFactory.Create<T>();

         // Stops with the Guard failure when the factory returns no list.
         Guard.ArgumentNotNull(typedList, "Could not create an instance of " + typeof(T) + " via TypeCatalog");
         customDeSupported.AddItemToBeHandled(typedList as ICustomDataelementSupported);
         customProperties.AddItemToBeHandled(typedList as ICustomProperties);
         // Sets the backing field, so later InnerTypedList reads reuse this list.
         InnerTypedList = typedList as ITypedList;
      }


      #region ICustomProperties Members

      /// <summary>
      /// When the property handler has nothing registered yet, the empty typed list is created so
      /// that there are properties to return.
      /// </summary>
      public PropertyDescriptorCollection GetProperties()
      {
         if (customProperties.Count == 0)
            CreateEmptyListWithCustomSupport();
         return customProperties.GetProperties();
      }

      public void ResetProperties()
      {
         customProperties.ResetProperties();
      }

      /// <summary>
      /// These setters only forward to the shared property handler.
      /// </summary>
      public void SetConverter(string propertyName, TypeConverter typeConverter)
      {
         customProperties.SetConverter(propertyName, typeConverter);
      }

      public void SetDisplayIndex(string propertyName, int displayIndex)
      {
         customProperties.SetDisplayIndex(propertyName, displayIndex);
      }

      public void SetDisplayName(string propertyName, string displayName)
      {
         customProperties.SetDisplayName(propertyName, displayName);
      }

      public void SetIsBrowsable(string propertyName, bool isBrowsable)
      {
         customProperties.SetIsBrowsable(propertyName, isBrowsable);
      }

      public void SetIsReadOnly(string propertyName, bool isReadOnly)
      {
         customProperties.SetIsReadOnly(propertyName, isReadOnly);
      }

      public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
      {
         customProperties.SetPropertyDescriptor(propertyName, propertyDescriptor);
      }

      public void SetPropertyType(string propertyName, Type propertyType)
      {
         customProperties.SetPropertyType(propertyName, propertyType);
      }

      #endregion

      #region ICustomDataelementSupported Members

      public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
      {
         // These setters only forward to the shared dataelement handler.
         customDeSupported.SetDisplayFormatString(propertyName, token, overwriteExisting);
      }

      public void SetFormatString(string propertyName, string formatString)
      {
         customDeSupported.SetFormatString(propertyName, formatString);
      }

      public void SetNationDependency(string propertyName, string nationDependency)
      {
         customDeSupported.SetNationDependency(propertyName, nationDependency);
      }

      public void SetNewDataelement(string propertyName, IDataelement newDataelement)
      {
         customDeSupported.SetNewDataelement(propertyName, newDataelement);
      }

      public void SetNullText(string propertyName, string nullText)
      {
         customDeSupported.SetNullText(propertyName, nullText);
      }

      public void SetNullValue(string propertyName, object nullValue)
      {
         customDeSupported.SetNullValue(propertyName, nullValue);
      }

      public void SetUseGridConversion(string propertyName, bool useGridConversion)
      {
         customDeSupported.SetUseGridConversion(propertyName, useGridConversion);
      }

      /// <summary>
      /// Held by the dataelement handler.
      /// </summary>
      public WorkItem WorkItem
      {
         get { return customDeSupported.WorkItem; }
         set { customDeSupported.WorkItem = value; }
      }

      #endregion

      /// <summary>
      /// Created on first use, unless a GetProperties call has already created it.
      /// </summary>
      private ITypedList InnerTypedList
      {
         get
         {
            if (useOnlyInInnerTypedListProperty == null)
               CreateEmptyListWithCustomSupport();
            return useOnlyInInnerTypedListProperty;
         }
         set
         {
            useOnlyInInnerTypedListProperty = value;
         }
      }

      public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
      {
         // ANNOTATION: Uses ITypedList strategy because using ICustomProperties breaks DataGridView
         return InnerTypedList.GetItemProperties(listAccessors);
      }

      public string GetListName(PropertyDescriptor[] listAccessors)
      {
         // ANNOTATION: Uses ITypedList strategy because using ICustomProperties breaks DataGridView
         return InnerTypedList.GetListName(listAccessors);
      }
      #endregion

   }
}
