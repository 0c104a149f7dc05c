/*
 * Reads, changes, comments out and deletes entries of an ini-style file, grouped under section
 * names passed as Caption, and saves the file back. It also lists all sections, exports the whole
 * file as XML and reads raw bytes into a struct buffer.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml.XPath;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	/// <summary>
	/// Internal, so only code in this assembly can see or implement it.
	/// </summary>
	internal interface IIniFile
	{
		bool commentValue(string Caption, string Entry, bool CaseSensitive);
		bool deleteValue(string Caption, string Entry, bool CaseSensitive);
		IXPathNavigable exportToXml();
		string fileName
		{
			get;
			set;
		}
		Collection<string> getAllCaptions();
		SortedList<string, string> getCaption(string Caption);
		string getDirectory();
		/// <summary>
		/// pValue is an array the caller allocates, and its length in bytes is passed separately in
		/// nSize.
		/// </summary>
		bool GetStruct(string pszSectionName, string pszKeyName, byte[] pValue, int nSize);
		string getValue(string Caption, string Entry, bool CaseSensitive);
		bool Save();
		bool setValue(string Caption, string Entry, string Value, bool CaseSensitive);
	}
}
