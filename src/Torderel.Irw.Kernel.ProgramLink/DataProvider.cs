/*
 * An in-memory IDataProvider that keeps values in separate dictionaries by type: strings, shorts,
 * ints (the OBLONG calls), start parameters and system data. The Get methods use TryGetValue, and
 * when the id is missing they return false along with a sentinel: an empty string, int.MinValue,
 * short.MinValue, null or 0. SetOBBSTR, SetOBLONG and SetOBSHORT raise ClientSetsNewOBValue before
 * they store the value. The Set methods return true in every case. Id 67 exists in both the string
 * and the int dictionary, so WjBeg and WirtschaftsjahrBeg are independent values.
 */
using Torderel.Irw.Kernel.DirectStart;
using Torderel.Framework.DirectStart;
using System;
using System.Collections.Generic;

namespace Torderel.Irw.Kernel.ProgramLink
{
	public class DataProvider : IDataProvider
	{
		public DataProvider() {
		}

		#region IDataProvider Member

		public event EventHandler<ProgrammLinkClientNewOBValueSetEventArg> ClientSetsNewOBValue;

		public string Datapath
		{
			get {
				// This reads the dictionary indexer directly, so unlike GetOBBSTR it throws
				// KeyNotFoundException when id 56 was never set; the other typed properties behave
				// the same way.
				return obStringVals[56];
			}
			set {
				obStringVals[56] = value;
			}
		}

		public string MandantenName
		{
			get {
				return obStringVals[28];
			}
			set {
				obStringVals[28] = value;
			}
		}

		public int MandantenNummer
		{
			get {
				return obLongVals[27];
			}
			set {
				obLongVals[27] = value;
			}
		}

		public int BeraterNummer
		{
			get {
				return obLongVals[38];
			}
			set {
				obLongVals[38] = value;
			}
		}

		public int ZmsdNummer
		{
			get {
				return obLongVals[33];
			}
			set {
				obLongVals[33] = value;
			}
		}

		public short Jahr
		{
			get {
				// This bypasses GetOBSHORT, so it skips the year range check and returns any
				// stored short.
				return obShortVals[22];
			}
			set {
				obShortVals[22] = value;
			}
		}

		public int WjBeg
		{
			get {
				return obLongVals[67];
			}
			set {
				obLongVals[67] = value;
			}
		}

		public int CommandId
		{
			get {
				return obLongVals[42];
			}
			set {
				obLongVals[42] = value;
			}
		}

		public string WirtschaftsjahrBeg
		{
			get {
				return obStringVals[67];
			}
			set {
				obStringVals[67] = value;
			}
		}

		public virtual bool GetOBBSTR(int id, out string data)
		{
			// A stored null is returned as null with true; the empty string is used only when the
			// id is missing.
			if (obStringVals.TryGetValue(id, out data)) {
				return true;
			}
			data = string.Empty;
			return false;
		}

		public string GetOBBSTR(int id)
		{
			string str;
			GetOBBSTR(id, out str);
			return str;
		}

		public virtual bool GetOBLONG(int id, out int data)
		{
			if (obLongVals.TryGetValue(id, out data)) {
				return true;
			}
			data = int.MinValue;
			return false;
		}

		public int GetOBLONG(int id)
		{
			int data;
			GetOBLONG(id, out data);
			return data;
		}

		public virtual bool GetOBSHORT(int id, out short data)
		{
			// Id 25 is read as an alias for the year under id 22.
			if (id == 25) {
				id = 22;
			}
			if (obShortVals.TryGetValue(id, out data)) {
				// For id 22, only years from 1961 through the current year plus one are accepted;
				// 1960 and anything later than next year fail. Other ids accept any stored value.
				if (id != 22 || (data > 1960 && data < DateTime.Now.Year + 2)) {
					return true;
				}
			}
			// A year outside the range is treated like a missing one, even though it stays stored.
			data = short.MinValue;
			return false;
		}

		/// <summary>
		/// The short id is widened to int, and any failure shows only as short.MinValue.
		/// </summary>
		public short GetOBSHORT(short id)
		{
			short data;
			GetOBSHORT(id, out data);
			return data;
		}

		public virtual bool GetOBTyp(out short data)
		{
			// Stays null until SetOBTyp is called, so 0 counts as a real type and is not taken as
			// unset.
			if (obType != null) {
				data = obType.Value;
				return true;
			}
			data = short.MinValue;
			return false;
		}

		private IDictionary<int, object> startParams = new Dictionary<int, object> ();
		private IDictionary<int, string> obStringVals = new Dictionary<int, string> (); 
		private IDictionary<int, short> obShortVals = new Dictionary<int, short> ();
		private IDictionary<int, int> obLongVals = new Dictionary<int, int> ();

		protected IDictionary<int, object> StartParams
		{
			get {
				return startParams;
			}
		}

		protected IDictionary<int, string> OBStringVals
		{
			get {
				return obStringVals;
			}
		}

		protected IDictionary<int, short> OBShortVals
		{
			get {
				return obShortVals;
			}
		}

		protected IDictionary<int, int> OBLongVals
		{
			get {
				return obLongVals;
			}
		}

		public virtual bool GetStartParam(int id, out object data)
		{
			if (startParams.TryGetValue(id, out data)) {
				return true;
			}
			data = null;
			return false;
		}

		//daten aus dem Systemobjekt
		private readonly IDictionary<int, string> sysStringVals = new Dictionary<int, string> ();
		private readonly IDictionary<int, int> sysLongVals = new Dictionary<int, int> ();
		private readonly IDictionary<int, object> sysVals = new Dictionary<int, object>();

		public virtual bool GetSystemDataBSTR(int id, out string data)
		{
			if (sysStringVals.TryGetValue(id, out data)) {
				return true;
			}
			data = string.Empty;
			return false;
		}

		public virtual bool GetSystemDataLONG(int id, out int data)
		{
			if (sysLongVals.TryGetValue(id, out data)) {
				return true;
			}
			data = int.MinValue;
			return false;
		}

		public virtual bool GetSystemData(int id, out object data)
		{
			if (sysVals.TryGetValue(id, out data)) {
				return true;
			}
			// Returns a boxed int 0 with false, unlike the typed getters' MinValue sentinels.
			data = 0;
			return false;
		}

		public virtual bool SetOBBSTR(int id, string data)
		{
			// The event fires before the value is stored, so a handler that reads the provider
			// still sees the old value.
			if (ClientSetsNewOBValue != null) {
				ClientSetsNewOBValue(this, new ProgrammLinkClientNewOBValueSetEventArg(id, data));
			}
			obStringVals[id] = data;
			return true;
		}

		public virtual bool SetOBLONG(int id, int data)
		{
			if (ClientSetsNewOBValue != null) {
				ClientSetsNewOBValue(this, new ProgrammLinkClientNewOBValueSetEventArg(id, data));
			}
			obLongVals[id] = data;
			return true;
		}

		public virtual bool SetOBSHORT(int id, short data)
		{
			if (ClientSetsNewOBValue != null) {
				ClientSetsNewOBValue(this, new ProgrammLinkClientNewOBValueSetEventArg(id, data));
			}
			obShortVals[id] = data;
			return true;
		}

		public virtual bool SetOBTyp(short data)
		{
			obType = data;
			return true;
		}

		public virtual bool SetStartParam(int id, object data)
		{
			startParams[id] = data;
			return true;
		}

		private short? obType = null;

		#endregion
	}
}
