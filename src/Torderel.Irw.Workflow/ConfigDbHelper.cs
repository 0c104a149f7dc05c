namespace Torderel.Irw.Workflow
{
	using System;
	using System.Linq;
	using Torderel.ConfigDB;

	/// <summary>
	/// Finds the data folders that the configuration database records for one installed component.
	/// </summary>
	internal class ConfigDbHelper
	{
		/// <summary>
		/// Gets the path data for the given category.
		/// </summary>
		/// <param name="category">category name data.</param>
		/// <returns>
		/// path of the data
		/// </returns>
		public string GetActiveDataPath(string category)
		{
			// If no category has this name, DataCategory returns null and this line throws a
			// NullReferenceException.
			return DataCategory(category).GetActiveDirectory().Path;
		}

		/// <summary>
		/// Gets the data category.
		/// </summary>
		/// <param name="category">category name data.</param>
		/// <returns>data category for the given data set</returns>
		private IConfigDataCategory DataCategory(string category)
		{
			// Names are compared with exact, case-sensitive string equality; the first match wins.
			// This throws if the constructor left the array null.
			return dataCategorys.FirstOrDefault(item => item.Name == category);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigDbHelper"/> class.
		/// </summary>
		public ConfigDbHelper(string compId)
		{
			InitConfigDB(compId);
		}

		/// <summary>
		/// Initializes the config DB.
		/// </summary>
		private void InitConfigDB(string compId)
		{
			IConfigDB configDB;
			try
			{
				// Any failure to create the configuration database is rethrown with a message
				// saying it is installed wrongly.
				configDB = ConfigDBFactory.CreateConfigDBInstance();
			}
			catch (Exception ex)
			{
				throw new Exception("ConfigDb fehlerhaft installiert. Keine Analyse  möglich.", ex);
			}

			// If the factory returns null, the categories stay null and every later lookup fails.
			if (configDB != null)
			{
				try
				{
					IConfigComponent component = configDB.GetComponent(compId);
					dataCategorys = component.GetDataCategories();
				}
				catch (Exception ex)
				{
					throw new Exception("Datenkomponente für Kanzlei-Rechungswesen pro ist nicht oder fehlerhaft installiert. Keine Analyse dafür möglich.", ex);
				}
			}
		}

		/// <summary>
		/// The configdb data categorys
		/// </summary>
		private IConfigDataCategory[] dataCategorys;
	}
}
