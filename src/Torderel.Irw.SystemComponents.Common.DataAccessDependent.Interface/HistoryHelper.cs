using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provide funtions to check, set, get info about history
    /// </summary>
    public class HistoryHelper
    {
        /// <summary>
        /// Plain default Constructor
        /// </summary>
        private HistoryHelper()
        {
        }

        /// <summary>
        /// parse date string sDate (format yyyyMMdd) and returns date, 
        /// </summary>
        /// <param name="sDate">string format yyyyMMdd</param>
        /// <param name="maxValue">if only one field holds a date, then return maxValue (true) or minValue (false)</param>
        /// <returns>date in range of 1999-01-01 and 9999-12-31</returns>
        public static DateTime ParseDateString(string sDate, bool maxValue)
        {
            // Non-numeric, empty or zero input maps to DateTime.MaxValue or MinValue depending on
            // maxValue; every other number goes through DateTimeFromValidField.
            DateTime retVal;

            // Negative numbers parse successfully and then reach DateTimeFromValidField, which
            // maps them to 1999-01-01.
            bool ok = int.TryParse(sDate, out var intDate);
            if (!ok || intDate == 0)
                retVal = maxValue ? DateTime.MaxValue : DateTime.MinValue;
            else
                retVal = DateTimeFromValidField(intDate);

            return retVal;
        }

        /// <summary>
        /// From a valid DateTime Int32 (in Format jjjjmmtt) to DateTime,
        /// with checking for minimum and maximum
        /// </summary>
        /// <param name="value">valid DateTime Int32 (in Format jjjjmmtt) or 0</param>
        /// <returns>DateTime from jjjjmmtt or MinValue - MaxValue for invalid jjjjmmtt</returns>
        public static DateTime DateTimeFromValidField(Int32 value)
        {
            // 99991231 is treated as open-ended and mapped straight to DateTime.MaxValue, which
            // also keeps its time part of 23:59:59.9999999.
            if (value == HistoryConstants.ValidToMaxValue)
                return DateTime.MaxValue;

            // Zero and negative values fall back to 1999-01-01, which is the lower bound of the
            // returned range.
            if (value == 0)
                return new DateTime(1999, 1, 1);

            if (value < 0)
                return new DateTime(1999, 1, 1);

            // If the conversion throws for an impossible date, such as 20070231, the 1999-01-01
            // fallback is returned instead.
            DateTime classic = new DateTime(1999, 1, 1);
            try
            {
                classic = Torderel.Irw.Kernel.DateTimeHelper.ConvertJJJJMMTTToDateTime(value);
            }
            catch { }
            return classic;
        }

        /// <summary>
        /// From DateTime to Int32 (jjjjmmtt), ignore time.date
        /// range of DateTime must be in scope of database DataType Date or DateTime!
        /// </summary>
        /// <param name="value">valid DateTime</param>
        /// <returns>DateTime in format jjjjmmtt or 0</returns>
        public static Int32 ValidValueFromDateTime(DateTime value)
        {
            // Zero remains the result only if parsing fails; for DateTime.MinValue the text is
            // 00010101, giving 10101.
            Int32 retVal = 0;

            // Invariant culture keeps the digits Gregorian, so the result is the same on every
            // machine. Example: 2007-03-15 14:30 gives 20070315.
            Int32.TryParse(value.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), out retVal);

            return retVal;
        }

        /// <summary>
        /// Transform date to string for sql statements
        /// </summary>
        /// <param name="value"></param>
        /// <returns>20070101</returns>
        public static string SqlDateString(DateTime value)
        {
            // Invariant culture gives the same digits regardless of the user's calendar; the time
            // of day is dropped.
            return value.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// add <paramref name="daysAdd"/> to <paramref name="validFieldValue"/> 
        /// </summary>
        /// <param name="validFieldValue"></param>
        /// <param name="daysAdd"></param>
        /// <returns></returns>
        public static Int32 ValidFieldDaysAdd(Int32 validFieldValue, int daysAdd)
        {
            // Round trip via DateTime so month and year ends roll over. Example: 20071231 plus 1
            // gives 20080101.
            DateTime date = DateTimeFromValidField(validFieldValue);
            // A result beyond DateTime.MaxValue, which 99991231 maps to, stays at
            // DateTime.MaxValue for any positive daysAdd.
            date = daysAdd > 0 && (DateTime.MaxValue - date).TotalDays < daysAdd ? DateTime.MaxValue : date.AddDays(daysAdd);
            return ValidValueFromDateTime(date);
        }

        /// <summary>
        /// Returns PropertyDescriptor for given PropertyName or null
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static PropertyDescriptor GetPropertyDescriptor(object obj, string propertyName)
        {
            PropertyDescriptor propRetval = null;
            // The false flag lets custom type descriptors take part, unlike GetHistoryValue, which
            // passes true and skips them.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj, false);
            if (props != null && propertyName != null)
            {
                // The collection indexer returns null for an unknown name, so no exception is
                // raised.
                propRetval = props[propertyName];
            }

            return propRetval;
        }

        /// <summary>
        /// Returns index of field or -1
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetFieldIndex(string fieldName, DataObject data)
        {
            // The index follows the enumeration order of the property descriptors, not any
            // declared column order.
            PropertyDescriptorCollection fields = TypeDescriptor.GetProperties(data);
            int i = 0;
            foreach (PropertyDescriptor field in fields)
            {
                // Matching is ordinal and case-sensitive.
                if (field.Name == fieldName)
                    return i;

                i++;
            }
            return -1;
        }

        /// <summary>
        /// Get the HasHistoryAttribute (from dataelement),
        /// returns bool? if this instance of dataelement has or has not set attribut
        /// </summary>
        /// <param name="obj">object with datelement</param>
        /// <param name="propertyName">fieldname</param>
        /// <returns>null if no attribute, true if attributes hasHistory = true</returns>
        public static bool HasHistoryAttribute(object obj, string propertyName)
        {
            // Passing null as the default makes the result non-null only when the attribute
            // exists; its HasHistory value itself is ignored.
            bool? filterVali = GetHistoryValue(obj, propertyName, null, false);
            if (filterVali != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the HasExtendedHistoryAttribute (from dataelement),
        /// returns bool? if this instance of dataelement has or has not set attribut
        /// </summary>
        /// <param name="obj">object with datelement</param>
        /// <param name="propertyName">fieldname</param>
        /// <returns>null if no attribute, true if attributes hasHistory = true</returns>
        public static bool HasExtendedHistoryAttribute(object obj, string propertyName)
        {

            // Same presence test as HasHistoryAttribute, but for the extended attribute.
            bool? filterVali = GetHistoryValue(obj, propertyName, null, true);
            if (filterVali != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the HasHistoryAttribute (true or false, if attribute not exist we define false)
        /// </summary>
        /// <param name="obj">object with datelement</param>
        /// <param name="propertyName">fieldname</param>
        /// <returns>null if no attribute, true if attributes hasHistory = true</returns>
        public static bool GetHistoryValue(object obj, string propertyName)
        {
            // With a false default the nullable result always has a value, so .Value cannot throw.
            Guard.ArgumentNotNull(obj, "obj");

            return GetHistoryValue(obj, propertyName, false, false).Value;
        }

        /// <summary>
        /// Get the HasHistoryAttribute (from dataelement),
        /// returns bool? if this instance of dataelement has or has not set attribut
        /// </summary>
        /// <param name="obj">object with datelement</param>
        /// <param name="propertyName">fieldname</param>
        /// <param name="defValue">default value if attribute not exist </param>
        /// <param name="extendedHistory">should we test for HasExtendedHistoryAttribute? </param>
        /// <returns>null if no attribute, true if attributes hasHistory = true</returns>
        public static bool? GetHistoryValue(object obj, string propertyName, bool? defValue, bool extendedHistory)
        {

            bool? historyVali = defValue;

            // The true flag bypasses custom type descriptors, so only properties declared on the
            // type itself are considered.
            PropertyDescriptorCollection testFieldCollection = TypeDescriptor.GetProperties(obj, true);
            if (testFieldCollection != null && propertyName != null)
            {
                PropertyDescriptor prop = testFieldCollection[propertyName];
                if (prop != null)
                {
                    HasHistoryAttribute histoVali = null;
                    if (extendedHistory)
                    {
                        // Stored in a HasHistoryAttribute variable, so the extended attribute type
                        // must derive from it for the cast to succeed.
                        histoVali = prop.Attributes[typeof(HasExtendedHistoryAttribute)] as HasExtendedHistoryAttribute;
                    }
                    else
                    {
                        histoVali = prop.Attributes[typeof(HasHistoryAttribute)] as HasHistoryAttribute;
                    }
                    if (histoVali != null)
                    {
                        historyVali = histoVali.HasHistory;
                    }
                }
            }

            return historyVali;
        }

        /// <summary>
        /// Overwrite History value of HasHistoryAttribute (dataelement),
        /// if there is no HasHistoryAttribute, it will be created
        /// </summary>
        /// <param name="obj">object with datelement</param>
        /// <param name="propertyName">fieldname</param>
        /// <param name="newValue">new history value</param>
        public static void SetHistoryValue(object obj, string propertyName, bool newValue)
        {

            PropertyDescriptorCollection testFieldCollection = TypeDescriptor.GetProperties(obj, true);
            if (testFieldCollection != null)
            {
                PropertyDescriptor prop = testFieldCollection[propertyName];
                if (prop != null)
                {
                    // The attribute instance is mutated directly, so the change is visible to
                    // anyone sharing that cached descriptor.
                    HasHistoryAttribute histoVali = prop.Attributes[typeof(HasHistoryAttribute)] as HasHistoryAttribute;
                    //
                    // If the attribute doesn't exist for the property, we must create it and replace
                    // it in the PropertyDescriptor instance, by accessing the internal AttributeArray field
                    //
                    if (histoVali == null)
                    {
                        Type theType = prop.GetType();
                        // Uses a non-public property found by reflection; if it is absent or
                        // read-only, the attribute is not added and nothing changes.
                        PropertyInfo piAttributeArray = theType.GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (piAttributeArray != null && piAttributeArray.CanWrite)
                        {
                            // A new attribute starts with false and is then set to newValue below.
                            AttributeCollection add = AttributeCollection.FromExisting(prop.Attributes, new[] { new HasHistoryAttribute(false) });
                            Attribute[] ar = new Attribute[add.Count];
                            add.CopyTo(ar, 0);
                            piAttributeArray.SetValue(prop, ar, null);
                        }
                        //Retrieve the attribute one more time
                        histoVali = prop.Attributes[typeof(HasHistoryAttribute)] as HasHistoryAttribute;
                    }

                    if (histoVali != null)
                    {
                        histoVali.HasHistory = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Definition of DateIn enumeration
        /// </summary>
        [Flags]
        public enum DateIn : int
        {
            /// <summary>
            /// No date
            /// </summary>
            None = 0,
            /// <summary>
            /// Date In
            /// </summary>
            In = 1,
            /// <summary>
            /// Date Higher
            /// </summary>
            Higher = 2,
            /// <summary>
            /// Date Lower
            /// </summary>
            Lower = 4,
            /// <summary>
            /// Date Exact in range
            /// </summary>
            ExactIn = 8
        }

        /// <summary>
        /// Tests in which range testData DateVon Datebis is
        /// in relation to data DateVon dateBis
        ///    test      -------------------- 
        ///    data  -----------------
        /// result is .Lower                           (testF &lt; dataF &lt; testT &lt; dataT) 
        ///    test      -------------------- 
        ///    data        ---------------
        /// result is .In                (dataF &lt; testF &lt; testT &lt; dataT) 
        ///    test      -------------------- 
        ///    data     -------------------
        /// result is .In | .ExactIn    (dataF == testF &lt; testT == dataT) 
        ///    test         --------------------- 
        ///    data     ------------------------------
        /// result is .In                (testF &gt; dataF &lt; testT &lt; testT) 
        ///    test              -------------------- 
        ///    data    -----------------------------------
        /// result is .In | Higher       (testF &gt; dataF &lt; testT &gt; testT) 
        /// </summary>
        /// <param name="testObject">with  DateVon and DateBis</param>
        /// <param name="data">with  DateVon and DateBis</param>
        /// <returns></returns>
        public static DateIn CheckDateIsIn(DataObject testObject, DataObject data)
        {
            // Flags combine: a result may be In together with Lower, Higher or ExactIn. None means
            // no overlap or a null argument.
            DateIn retVal = DateIn.None;
            if (testObject == null || data == null) { return retVal; };

            // The fields DatumVon and DatumBis must exist and hold boxed Int32 values; any other
            // type makes the unboxing cast throw.
            Int32 testDateVon = (Int32)testObject["DatumVon"];
            Int32 testDateBis = (Int32)testObject["DatumBis"];

            Int32 dataDateVon = (Int32)data["DatumVon"];
            Int32 dataDateBis = (Int32)data["DatumBis"];

            // Example: test 20070101-20070630 against data 20070301-20071231 gives Lower | In.
            if (testDateVon < dataDateVon)
            {
                retVal = DateIn.Lower;
                if (testDateBis >= dataDateVon)
                {
                    retVal |= DateIn.In;
                    if (testDateBis > dataDateBis)
                    {
                        // The test range starts before and ends after data, so all three of Lower,
                        // In and Higher are set.
                        retVal |= DateIn.Higher;
                    }
                }
            }
            else if (testDateVon == dataDateVon)
            {
                retVal = DateIn.In;
                if (testDateBis == dataDateBis)
                {
                    retVal |= DateIn.ExactIn;
                }
                else
                    if (testDateBis > dataDateBis)
                    {
                        retVal |= DateIn.Higher;
                    }
            }
            else // (testDateVon > dataDateVon)
                if (testDateVon <= dataDateBis)
                {
                    retVal = DateIn.In;
                    if (testDateBis > dataDateBis)
                    {
                        retVal |= DateIn.Higher;
                    }
                }
            // else there is no match

            return retVal;
        }

        /// <summary>
        /// only dump datafields of index in list
        /// </summary>
        /// <param name="title"></param>
        /// <param name="list"></param>
        /// <param name="index">at index position</param>
        /// <param name="withModified"></param>
        /// <returns></returns>
        public static string Dump(string title, DataObjectList list, int index, bool withModified)
        {
            StringBuilder builder = new StringBuilder();

            if (title != null)
            {
                builder.AppendFormat(Environment.NewLine + "{0}:", title);
            }

            if (list != null)
            {
                int indexFound = 0;
                foreach (DataObject data in list)
                {
                    // A negative index dumps every row; otherwise only the row at that zero-based
                    // position. Output numbering is one-based.
                    if (index < 0 || indexFound == index)
                    {
                        // The separator is added only after existing text, so the output never
                        // starts with a newline unless a title was written.
                        if (builder.Length > 0)
                        {
                            builder.Append(Environment.NewLine);
                        }
                        builder.AppendFormat(CultureInfo.CurrentCulture, "{0}: {1}", indexFound + 1, ToDefaultString(data, null, true));
                        if (withModified)
                        {
                            // RowState marks whether the row was added, modified or deleted.
                            builder.Append(string.Format(CultureInfo.CurrentCulture, " ({0})", data.DataContainer.RowState.ToString()));
                        }
                    }
                    indexFound++;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// ToDefaultString for dataObject
        /// starting at a specified field (startField), so the Dump does not have all fields in it.
        /// </summary>
        /// <param name="dataObject"></param>
        /// <param name="startField">field to start dumping</param>
        /// <param name="bInternalValue"></param>
        public static string ToDefaultString(DataObject dataObject, string startField, bool bInternalValue)
        {
            StringBuilder builder = new StringBuilder();

            if (dataObject != null)
            {
                PropertyDescriptorCollection fields = TypeDescriptor.GetProperties(dataObject);
                Int32 i = 0;
                bool bStart = false;
                // A null start field dumps from the first property. Otherwise the named field
                // itself is skipped and output starts after it.
                if (startField == null)
                {
                    bStart = true;
                }
                foreach (PropertyDescriptor field in fields)
                {
                    if (!bStart)
                    {
                        if (startField == field.Name)
                        {
                            bStart = true;
                        }
                    }
                    else
                    {
                        // Assumes every descriptor carries a BrowsableAttribute; the
                        // AttributeCollection indexer supplies the default when it is not
                        // declared.
                        bool isBrowsable = (((BrowsableAttribute)field.Attributes[typeof(BrowsableAttribute)]).Browsable);
                        // Deleted rows produce an empty string, and null fields are omitted rather
                        // than printed.
                        if (isBrowsable &&
                            !dataObject.IsDeleted &&
                            dataObject[field.Name] != null)
                        {
                            if (builder.Length > 0)
                            {
                                builder.Append(", ");
                            }
                            object retVal = dataObject[field.Name];
                            string fieldString = String.Format(CultureInfo.CurrentCulture, "{0}", retVal);
                            ISingleValue iVali = retVal as ISingleValue;
                            if (iVali != null)
                            {
                                if (bInternalValue)
                                {
                                    // Single values print their internal representation instead of
                                    // the formatted text when requested.
                                    fieldString = iVali.InternalValue;
                                }
                            }

                            builder.Append(fieldString);
                        }
                        i++;
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// copy from to, non existing fields will throw an exception
        /// </summary>
        /// <param name="dataFrom"></param>
        /// <param name="dataTo">everything is overwriten</param>
        public static void CopyTo(IDataObject dataFrom, IDataObject dataTo)
        {
            Guard.ArgumentNotNull(dataFrom, "dataFrom");
            Guard.ArgumentNotNull(dataTo, "dataTo");
            // Fields are taken from the source only; a name the target lacks makes the indexer
            // throw, and earlier fields stay copied.
            string[] fieldNames = GetFieldNames(dataFrom);
            foreach (string fieldName in fieldNames)
            {
                dataTo[fieldName] = dataFrom[fieldName];
            }
        }

        /// <summary>
        /// Get the field names of an DataObject, to make changes flexibly,
        /// with check on str and non str names
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string[] GetFieldNames(IDataObject data)
        {
            Guard.ArgumentNotNull(data, "data");
            List<string> fields = new List<string>();
            PropertyDescriptorCollection propertyList = data.GetProperties();
            foreach (PropertyDescriptor prop in propertyList)
            {
                string name = prop.Name;
                fields.Add(name);
            }
            return fields.ToArray();
        }

        /// <summary>
        /// Sets all String fields in Data to String.Empty
        /// </summary>
        /// <param name="data"></param>
        public static void SetDefaults(IDataObject data)
        {
            // A null object is ignored rather than rejected.
            if (data == null) return;

            Type aType = data.GetType();
            PropertyInfo[] allProps = aType.GetProperties();

            foreach (string fieldName in GetFieldNames(data))
            {
                string propName = fieldName;
                PropertyInfo propInfo = aType.GetProperty(propName);
                if (propInfo == null)
                {
                    // Fallback for field names with underscores. Example: a field named Datum_Von
                    // is looked up as DatumVon, ignoring case.
                    propName = propName.Replace("_", "");
                    // Looks up public instance properties, ignoring case.
                    propInfo = aType.GetProperty(propName, BindingFlags.IgnoreCase | BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);
                }
                if (propInfo != null && propInfo.CanWrite)
                {
                    try
                    {
                        string fieldType = propInfo.PropertyType.FullName;
                        // Only Int16, Int32 and Byte are set to zero and String to the empty
                        // string; every other type is left untouched.
                        switch (fieldType)
                        {
                            case "System.Int16":
                            case "System.Int32":
                            case "System.Byte":
                                // Boxed byte 0 is converted to the property's exact integer type,
                                // since SetValue will not widen a boxed value.
                                propInfo.SetValue(data, Convert.ChangeType((byte)0, propInfo.PropertyType, CultureInfo.InvariantCulture), null);
                                break;
                            case "System.String":
                                propInfo.SetValue(data, "", null);
                                break;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
