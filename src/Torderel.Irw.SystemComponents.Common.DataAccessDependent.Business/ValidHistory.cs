using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business {
/// <summary>
/// Provides historical data for a specified row element in a database list 
/// </summary>
public class  ValidHistory {
        /// <summary>
        ///  Determines the ValidHistory
        /// </summary>
        /// <param name="dataList">Additional data list (for example a customer list)</param>
        /// <param name="validHistoryField">Database row column for which the history is to be determined (for example the address). The column must be a database object containing an [ValidHistory] attribute</param>
        /// <returns>The list of historical values, or null if there is no history</returns>
        public IValidHistoryList Get(IExtendedMappedDataObjectList dataList, string validHistoryField)
        {
            ValidHistoryList res = null;
      	    bool isHistoryRelated = false;
      		try
            {
                DataObjectList lstDataObjects = null;
                if (dataList != null)
                {
                    lstDataObjects = dataList as DataObjectList;
                }
                if (lstDataObjects != null && dataList != null)
                {
            	    int count = 0;
                    count = lstDataObjects.Count;
                    if (count > 0)
                    {
                        // The attribute is checked on the first row only; all rows are assumed to
                        // share its type.
                        if (isHistoryRelated || HistoryHelper.HasHistoryAttribute(lstDataObjects[0], validHistoryField))
 	                    {
                    		res = NewValidHistoryList(lstDataObjects[0], validHistoryField);
                            IValidHistory currentRow = null;
                            Object lastValue = null;
                            for (int i = 0; i < count; i++)
                            {
                            	object value = lstDataObjects[i][validHistoryField];
                                if (isHistoryRelated)
                                {
                                	// In whole-row mode a change in any non-empty browsable field
                                	// starts a new history entry, not only a change in the given
                                	// field.
                                	value = AllFieldsToString(lstDataObjects[i], 0);
                                }
                                // Consecutive rows with equal values merge into one entry; a new
                                // entry starts only when the value differs from the previous
                                // row's.
                                if (lastValue == null || !lastValue.Equals(value))
                                {
                                	IValidHistory newRow = ((IValidHistoryList)res).NewValidHistory();
                                	res.Add((IDataObject)newRow);
                            		// Each data row must have DatumVon and DatumBis columns; a
                            		// missing one throws and the catch below returns whatever
                            		// result was built.
                            		string str = lstDataObjects[i]["DatumVon"].ToString();
                            	    DateTime? tmpDateFrom = HistoryHelper.ParseDateString(str, false);
                                	newRow.ValidFrom = tmpDateFrom;

                            	    str = lstDataObjects[i]["DatumBis"].ToString();
                            	    DateTime? tmpDateTo = HistoryHelper.ParseDateString(str, true);
                                	newRow.ValidTo = tmpDateTo;
                        	        newRow.Value = lstDataObjects[i][validHistoryField];
                            		if (isHistoryRelated)
                                	{
                            			newRow.Value = value;
                                	}
                            	    currentRow = newRow;
                            	    lastValue = value;
                                }
                                else if (currentRow != null)
                                {
                        	        // For a merged row, ValidFrom is overwritten with that row's
                        	        // DatumVon, so the entry ends up with the last merged row's
                        	        // start date while keeping the first row's ValidTo; this
                        	        // presumes rows come in descending date order.
                        	        DateTime? tmpDateFrom = HistoryHelper.ParseDateString(lstDataObjects[i]["DatumVon"].ToString(), true);
                           	        currentRow.ValidFrom = tmpDateFrom;
                                }
                            }
                            // A single entry is no history, so the result is null unless at least
                            // two distinct periods exist.
                            if (res.Count <= 1)
                            {
                            	res = null;
                            }
						    SortDesc(res);
                        }
                    }
                }
            }
	        catch (Exception ewx)
	        {
	            // Errors are only traced, never rethrown, so callers see a null or partial result
	            // instead of an exception.
	            Tracer.Error(TraceCategories.Default, ewx);
	        }
            return res;
        }
		/// <summary>
		/// Returns all columns as a string seperated by a comma
		/// </summary>
		private static string AllFieldsToString(IDataObject dataObject, int startIndex)
        {
			string result = "";
			try
			{
				result = ToDefaultString(dataObject, startIndex, true);
			}
			catch
			{
				;
			}
			return result;
		}

		private static string ToDefaultString(IDataObject dataObject, int startIndex, bool bInternalValue)
        {
			StringBuilder sb = new StringBuilder();

			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(dataObject);
			int propCounter = 0;
			foreach (PropertyDescriptor prop in pdc)
            {
                    bool browsable = ((BrowsableAttribute)prop.Attributes[typeof(BrowsableAttribute)]).Browsable;
                    // Properties before startIndex are skipped by position in the descriptor
                    // collection, so their order matters.
                    if (startIndex > propCounter)
                    {
                        browsable = false;
                    }
                    // Null values are left out entirely, so no separator marks their position;
                    // rows differing only in which field is null may produce the same string.
                    if (browsable && dataObject[prop.Name] != null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
						
						object dataObjectColumnValue = dataObject[prop.Name];
						
						string dataObjectColumnValueAsString = string.Format(CultureInfo.CurrentCulture, "{0}", dataObjectColumnValue);
						
						// Versuch einen internal Value zu holen, wenn der typ dies unterstuetzt
						Torderel.Framework.Dataelements.ISingleValue singleValue = dataObjectColumnValue as Torderel.Framework.Dataelements.ISingleValue;
						// Where supported, the internal value is used so the text does not depend
						// on the current culture's display format.
						if(bInternalValue && singleValue != null)
						{
							dataObjectColumnValueAsString = singleValue.InternalValue;
						}
						
						sb.Append(dataObjectColumnValueAsString);
					}
				propCounter++;
			}
			return sb.ToString();
		}

		private static ValidHistoryList NewValidHistoryList(object objRow, string propertyName)
        {
			return new ValidHistoryList();
		}

        /// <summary>
        /// Sorts newest first: a later ValidFrom ranks before an earlier one. Rows where either
        /// value or date is null compare as equal.
        /// </summary>
        private static int CompareValidFromDesc(IValidHistory x, IValidHistory y)
        {
            if (x != null && y != null)
            {
				if (x.ValidFrom < y.ValidFrom)
                {
                    return 1;
                }
            	if (x.ValidFrom > y.ValidFrom)
                {
                    return -1;
                }
            }
            return 0;
        }
	
        private static void SortDesc(IValidHistoryList list)
        {
            ValidHistoryList lstTmp = (ValidHistoryList)list;
            if (lstTmp != null)
            {
                lstTmp.Sort((x, y) => CompareValidFromDesc((IValidHistory)x, (IValidHistory)y));
            }
        }
    }
    /// <summary>
    ///  ValidHistoryService:
    /// </summary>
    [Service(typeof(IValidHistoryService), AddOnDemand = true)]
    public class ValidHistoryService : ServiceBase, IValidHistoryService, IRefreshableService
    {
        private IDataAccessService dataAccessService;

        /// <summary>
        /// DataAccessService Property
        /// </summary>
        [ServiceDependency(Type = typeof(IDataAccessService))]
        public IDataAccessService DataAccessService
        {
            get { return dataAccessService; }
            set { dataAccessService = value; }
        }

        private IExtendedSqlStatementService extendedSqlStatementService;

        /// <summary>
        /// SelectionService Property
        /// </summary>
        [ServiceDependency(Type = typeof(IExtendedSqlStatementService))]
        public IExtendedSqlStatementService SelectionService
        {
            get { return extendedSqlStatementService; }
            set { extendedSqlStatementService = value; }
        }

        /// <summary>
        /// ValidHistory implementation
        /// </summary>
        /// <param name="dataList">Additional data list (for example a customer list)</param>
        /// <param name="validHistoryField">Database row column for which the history is to be determined (for example the address). The column must be a database object containing an [ValidHistory] attribute</param>
        /// <returns>The list of historical values, or null if there is no history</returns>
        public IValidHistoryList Get(IExtendedMappedDataObjectList dataList, string validHistoryField)
        {
            IValidHistoryList res = null;
            try
            {
                ValidHistory ins = CreateBusinessObject();
                res = ins.Get(dataList, validHistoryField);
            }
            catch (Exception err)
            {
                ServerTrace(TraceCategories.Default, err);
                // Failures are traced on the server and then rethrown to the caller unchanged.
                throw;
            }
            return res;
        }

        /// <summary>
        /// Returns the boolean value which is assigned to the profile ID dedicated to the calling user.
        /// </summary>
        /// <param name="obj">A data object implementing values for DatumVon, DatumBis und the profile ID</param>
        /// <param name="propertyName">The column containing the profile ID</param>
        /// <param name="defValue">The value to be returned if the profile ID has no value or if the database object could not be found</param>
        public bool? GetHistoryValue(Object obj, string propertyName, bool? defValue)
        {
            return HistoryHelper.GetHistoryValue(obj, propertyName, defValue, false);
        }

        /// <summary>
        /// Sets the boolean value which is assigned to the profile ID dedicated to the calling user.
        /// </summary>
        /// <param name="obj">A data object implementing values for DatumVon, DatumBis und the profile ID</param>
        /// <param name="propertyName">The column containing the profile ID</param>
        /// <param name="newValue">The boolean value to be set</param>
        public void SetHistoryValue(Object obj, string propertyName, bool newValue)
        {
            HistoryHelper.SetHistoryValue(obj, propertyName, newValue);
        }

        /// <summary>
        ///   create business object
        /// </summary>
        protected static ValidHistory CreateBusinessObject()
        {
            return new ValidHistory();
        }

    }
} // end Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
