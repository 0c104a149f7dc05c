/*
 * Wraps an existing PropertyDescriptor so that data-binding and printing code can read properties
 * through a PrintDataRecord. When the component is a PrintDataRecord, each call is redirected to
 * the record's ListObject, and a missing ListObject yields a neutral result instead of a call.
 * GetValue chooses its source by the wrapped descriptor's name prefix: a constant for the total
 * column, a sort column read through the record's manager, a per-record layout entry, or a
 * converted property value. The metadata properties forward to the wrapped descriptor.
 */
using System;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	public class PrintDataRecordPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Supplies the property metadata. The name passed to the constructor can differ from this
		/// descriptor's Name: prefix checks use this descriptor's name, while the layout lookup
		/// uses the constructor's name.
		/// </summary>
		private readonly PropertyDescriptor originalPropertyDescriptor;

		public PrintDataRecordPropertyDescriptor(PropertyDescriptor propertyDescriptor, string name, Attribute[] attributes)
			: base(name, attributes)
		{
			originalPropertyDescriptor = propertyDescriptor;
		}

		public override bool CanResetValue(object component)
		{
			PrintDataRecord printDataRecord = component as PrintDataRecord;
			if (printDataRecord != null)
			{
				// With no list object there is nothing to reset, so this answers false rather than
				// delegating.
				if (printDataRecord.ListObject == null)
				{
					return false;
				}
				return originalPropertyDescriptor.CanResetValue(printDataRecord.ListObject);
			}
			return originalPropertyDescriptor.CanResetValue(component);
		}

		public override Type ComponentType
		{
			get
			{
				return originalPropertyDescriptor.ComponentType;
			}
		}

		public override object GetValue(object component)
		{
			PrintDataRecord printDataRecord = component as PrintDataRecord;
			if (printDataRecord != null)
			{
				if (printDataRecord.ListObject == null)
				{
					return null;
				}

				try
				{
					// This check must precede the general "Sort_AttrGrid_" test, because this name
					// also starts with that prefix.
					if (originalPropertyDescriptor.Name.StartsWith("Sort_AttrGrid_TotalCol99")) // Column "Summe"
					{
						return "T";
					}

					if (originalPropertyDescriptor.Name.StartsWith("Sort_AttrGrid_")) // for sortGrids
					{
						// For example, "Sort_AttrGrid_Price" becomes "Price", which is looked up
						// case-sensitively in the manager's collection. If no descriptor is found,
						// the next line throws NullReferenceException, which the catch below turns
						// into null.
						string sortColumnName = originalPropertyDescriptor.Name.Substring("Sort_AttrGrid_".Length);
						PropertyDescriptor sortPropertyDescriptor = printDataRecord.PrintDataRecordManager.PropertyDescriptorCollection.Find(sortColumnName, false);
						object value = sortPropertyDescriptor.GetValue(printDataRecord.ListObject);
						if (value == null)
						{
							value = "";
						}
						return value;
					}
					else if (originalPropertyDescriptor.Name.Contains("_AttrGrid_")) // for subsequent columns (Linien 1, 2, 3 etc)
					{
						// Layouts are keyed by the name given to the constructor. A missing key
						// yields an empty string, not null.
						if (printDataRecord.layouts.ContainsKey(this.Name))
						{
							return printDataRecord.layouts[this.Name];
						}
						return "";
					}
					else
					{
						object result = DoConverter(printDataRecord);
						return result;
					}
				}
				catch (NullReferenceException ex)
				{
					Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
					return null;
				}
			}
			return originalPropertyDescriptor.GetValue(component);
		}

		private object DoConverter(PrintDataRecord record)
		{
			// Reads the raw value from the list object. Nullable<T> is unwrapped so that, for
			// example, int? targets int in the conversions below.
			object result = originalPropertyDescriptor.GetValue(record.ListObject);
			Type printInfoType = originalPropertyDescriptor.PropertyType;

			if (printInfoType.IsGenericType && printInfoType.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				printInfoType = Nullable.GetUnderlyingType(printInfoType);
			}

			ITypeDescriptorContext context = new Framework.Dataelements.DataelementValueTypeDescriptorContext((IContainer)null, record.ListObject, originalPropertyDescriptor);

			if (printInfoType == typeof(Int32) && printInfoType == typeof(DateTime))
			{
				int value = Convert.ToInt32(result);
				DateTime converted = new DateTime(value / 10000 % 10000, value / 100 % 100, value % 100);
				result = converted;
			}
			bool propertyDescriptorUseConverter = true;

			// A null result is returned unconverted. Otherwise the wrapped converter is tried in
			// order: a display string when it offers standard values, then the declared type, then
			// the value's runtime type.
			if (result != null)
			{
				if (propertyDescriptorUseConverter && originalPropertyDescriptor.Converter != null)
				{
					if (originalPropertyDescriptor.Converter.GetStandardValuesSupported(context) && originalPropertyDescriptor.Converter.CanConvertTo(context, typeof(string)))
					{
						result = originalPropertyDescriptor.Converter.ConvertTo(context, System.Globalization.CultureInfo.CurrentCulture, result, typeof(string));
					}
					else
						if (originalPropertyDescriptor.Converter.CanConvertTo(context, printInfoType))
					{
						result = originalPropertyDescriptor.Converter.ConvertTo(context, System.Globalization.CultureInfo.CurrentCulture, result, printInfoType);
					}
					else
					{
						printInfoType = result.GetType();
						if (originalPropertyDescriptor.Converter.CanConvertTo(context, printInfoType))
						{
							result = originalPropertyDescriptor.Converter.ConvertTo(context, System.Globalization.CultureInfo.CurrentCulture, result, printInfoType);
						}
						else
						{
							// This is the last fallback, used when the converter cannot produce
							// even the runtime type.
							result = Convert.ChangeType(result, printInfoType);
						}
					}
				}
				else
				{
					// Without a converter, the value is coerced to the declared, unwrapped
					// property type.
					result = Convert.ChangeType(result, printInfoType);
				}
			}

			return result;
		}

		public override bool IsBrowsable
		{
			get
			{
				return originalPropertyDescriptor.IsBrowsable;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return originalPropertyDescriptor.IsReadOnly;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return originalPropertyDescriptor.PropertyType;
			}
		}

		public override string DisplayName
		{
			get
			{
				return originalPropertyDescriptor.DisplayName;
			}
		}

		public override void ResetValue(object component)
		{
			PrintDataRecord printDataRecord = component as PrintDataRecord;
			if (printDataRecord != null)
			{
				// A record without a list object is left untouched.
				if (printDataRecord.ListObject == null)
				{
					return;
				}
				originalPropertyDescriptor.ResetValue(printDataRecord.ListObject);
				return;
			}
			originalPropertyDescriptor.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			PrintDataRecord printDataRecord = component as PrintDataRecord;

			// Writes happen only through a PrintDataRecord with a list object. Other components
			// are ignored here.
			try
			{
				if (printDataRecord != null)
				{
					if (printDataRecord.ListObject == null)
					{
						return;
					}
					object previousValue = originalPropertyDescriptor.GetValue(printDataRecord.ListObject);
					if (value != previousValue)
					{
						originalPropertyDescriptor.SetValue(printDataRecord.ListObject, value);
					}
					return;
				}
			}
			catch (NullReferenceException ex)
			{
				Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, ex);
			}


		}

		public override bool ShouldSerializeValue(object component)
		{
			PrintDataRecord printDataRecord = component as PrintDataRecord;
			if (printDataRecord != null)
			{
				if (printDataRecord.ListObject == null)
				{
					// A record without a list object reports nothing to serialize.
					return false;
				}
				return originalPropertyDescriptor.ShouldSerializeValue(printDataRecord.ListObject);
			}
			return originalPropertyDescriptor.ShouldSerializeValue(component);
		}

		public override TypeConverter Converter
		{
			get
			{
				// This descriptor exposes no converter. Value conversion happens inside GetValue
				// through the wrapped descriptor's converter instead.
				return null;
			}
		}
	}
}
