using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	/// <summary>
	/// This class provides numeric range grid cell text comparers.
	/// </summary>
	/// <remarks>
	/// This is a workaround for UT 163614.
	/// </remarks>
	public class DataObjectNumericRangeGridCellTextComparerProvider : IGridCellTextComparerProvider
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="DataObjectNumericRangeGridCellTextComparerProvider"/> class.
		/// </summary>
		private DataObjectNumericRangeGridCellTextComparerProvider(string dataObjectTypeName, string fromPropertyName, string toPropertyName)
		{
			this.DataObjectTypeName = string.Empty;
			this.FromPropertyName = string.Empty;
			this.ToPropertyName = string.Empty;

			this.DataObjectTypeName = dataObjectTypeName;
			this.FromPropertyName = fromPropertyName;
			this.ToPropertyName = toPropertyName;
		}
		#endregion Construction
		#region Properties
		/// <summary>
		/// Gets the name of the data object type.
		/// </summary>
		public string DataObjectTypeName { get; private set; }

		/// <summary>
		/// Gets the name of the from property.
		/// </summary>
		public string FromPropertyName { get; private set; }

		/// <summary>
		/// Gets the name of the to property.
		/// </summary>
		public string ToPropertyName { get; private set; }
		#endregion Properties
		#region Methods
		/// <summary>
		/// Registers the provider.
		/// </summary>
		/// <param name="dataObjectTypeName">Name of the data object type.</param>
		/// <param name="fromPropertyName">Name of the from property.</param>
		/// <param name="toPropertyName">Name of the to property.</param>
		public static void RegisterProvider(string dataObjectTypeName, string fromPropertyName, string toPropertyName)
		{
			// The key is the three names joined together. Registering the same triple again
			// returns here, so the factory never gets a second provider for it.
			var key = dataObjectTypeName + fromPropertyName + toPropertyName;

			if (providerTable.ContainsKey(key))
			{
				return;
			}

			var provider = new DataObjectNumericRangeGridCellTextComparerProvider(dataObjectTypeName, fromPropertyName, toPropertyName);
			// The instance is kept in the table so UnregisterProvider can hand the factory the
			// same object it was given.
			providerTable.Add(key, provider);
			DefaultGridCellTextComparerFactory.Instance.AddProvider(provider);
		}

		/// <summary>
		/// Unregisters the provider.
		/// </summary>
		/// <param name="dataObjectTypeName">Name of the data object type.</param>
		/// <param name="fromPropertyName">Name of the from property.</param>
		/// <param name="toPropertyName">Name of the to property.</param>
		public static void UnregisterProvider(string dataObjectTypeName, string fromPropertyName, string toPropertyName)
		{
			var key = dataObjectTypeName + fromPropertyName + toPropertyName;

			if (providerTable.ContainsKey(key))
			{
				// The table entry is looked up before it is removed, because it is the only
				// reference to the instance the factory holds.
				DefaultGridCellTextComparerFactory.Instance.RemoveProvider(providerTable[key]);
				providerTable.Remove(key);
			}
		}
		#endregion Methods

		#region IGridCellTextComparerProvider Members
		/// <summary>
		/// Gets the providers.
		/// </summary>
		/// <remarks><see cref="IGridCellTextComparerFactory"/> is not dispatching this providers.</remarks>
		public static ReadOnlyCollection<DataObjectNumericRangeGridCellTextComparerProvider> Providers
		{
			get
			{
				// This is a snapshot copy. Later register or unregister calls do not change a
				// collection already returned.
				return new ReadOnlyCollection<DataObjectNumericRangeGridCellTextComparerProvider>(new List<DataObjectNumericRangeGridCellTextComparerProvider>(providerTable.Values));
			}
		}

		/// <summary>
		/// Creates the grid cell text comparer.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <returns>The grid cell text comparer or <c>null</c>.</returns>
		public IGridCellTextComparer CreateGridCellTextComparer(GridColumn column)
		{
			if (column != null && column.ExtendedGrid != null)
			{
				var typedList = column.ExtendedGrid.DataSource as ITypedList;

				if (typedList != null)
				{
					// The list name of the bound source is compared, case-sensitively, with the
					// registered data object type name.
					var dataObjectTypeName = typedList.GetListName(null);

					if (!string.IsNullOrEmpty(dataObjectTypeName) && dataObjectTypeName.Equals(DataObjectTypeName) && column.Key != null)
					{
						if (!string.IsNullOrEmpty(column.Key) && column.Key.Equals(FromPropertyName) || column.Key.Equals(ToPropertyName))
						{
							// A new comparer is created for each column. During a compare it keeps
							// the current coordinate in an instance field.
							var comparer = new NumericRangeGridCellTextComparer(FromPropertyName, ToPropertyName);
							comparer.UseDifferenceMatching = true;

							return comparer;
						}
					}
				}
			}

			// Null means the column is not on the registered type or is not its from or to column.
			return null;
		}
		#endregion
		#region Private Variables
		/// <summary>
		/// The table is static, so registrations are process-wide and apply to every grid that uses
		/// the default factory.
		/// </summary>
		private static Dictionary<string, DataObjectNumericRangeGridCellTextComparerProvider> providerTable = new Dictionary<string, DataObjectNumericRangeGridCellTextComparerProvider>();
		#endregion Private Variables
	}
}
