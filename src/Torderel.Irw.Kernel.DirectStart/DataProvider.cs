/*
 * Keeps values in a DirectStartClassifier under numeric ids, which become invariant-culture string
 * keys. Typed properties read and write fixed ids through the int indexer, which passes them to
 * the string indexer to add or change a classifier part. The static helpers read a part from any
 * classifier and unbox it, giving 0 or null when the part is absent. RaiseNewNewOBValueSet passes
 * an id and its value to NewOBValueSet subscribers; the string overload parses the key into an int
 * first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Torderel.Framework.DirectStart;
using Torderel.Irw.Kernel.ProgramLink;

namespace Torderel.Irw.Kernel.DirectStart
{
	public class DataProvider
	{
		private readonly Dictionary<int, string> infos = new Dictionary<int, string>();
		private readonly Dictionary<int, object> nextObjects = new Dictionary<int, object>();

		public event EventHandler<ProgrammLinkClientNewOBValueSetEventArg> NewOBValueSet;

		/// <summary>
		/// The event argument is built only when at least one handler is subscribed; with no
		/// subscribers the call does nothing.
		/// </summary>
		public void RaiseNewNewOBValueSet(object sender, int id, object data)
		{
			if (NewOBValueSet != null) {
				ProgrammLinkClientNewOBValueSetEventArg e = new ProgrammLinkClientNewOBValueSetEventArg(id, data);
				NewOBValueSet(sender, e);
			}
		}

		public void RaiseNewNewOBValueSet(object sender, string classifierKey, object data)
		{
			// The key must be a plain integer such as "56", which gives id 56; any other text
			// makes Int32.Parse throw a FormatException.
			int dataId = Int32.Parse(classifierKey, CultureInfo.InvariantCulture);
			RaiseNewNewOBValueSet(sender, dataId, data);
		}

		public DirectStartClassifier DirectStartClassifier { get; set; } = new DirectStartClassifier();

		public object this[string classifierKey]
		{
			get
			{
				return DirectStartClassifier.GetClassifierPart(classifierKey);
			}
			set
			{
				// Assigning the same key twice replaces the part instead of adding a second one,
				// because the setter checks for the key first.
				if (DirectStartClassifier.ContainsClassifierPartKey(classifierKey))
					DirectStartClassifier.ChangeClassifierPart(classifierKey, value);
				else
					DirectStartClassifier.AddNewClassifierPart(classifierKey, value);
			}
		}

		public object this[int dataId]
		{
			get
			{
				return GetClassifier(dataId, DirectStartClassifier);
			}
			set
			{
				// For example, 56 becomes "56". The invariant culture makes this key match what
				// the string overload of RaiseNewNewOBValueSet parses back.
				string classifierKey = dataId.ToString(CultureInfo.InvariantCulture);
				this[classifierKey] = value;
			}
		}

		public string Datapath
		{
			get
			{
				return this[56] as string;
			}
			set
			{
				this[56] = value;
			}
		}

		public virtual string MandantenName
		{
			get
			{
				return this[28] as string;
			}
			set
			{
				this[28] = value;
			}
		}

		public virtual int MandantenNummer
		{
			get
			{
				// Gives 0 when id 27 has never been set, so 0 and a missing number cannot be told
				// apart.
				return GetIntVal(27);
			}
			set
			{
				this[27] = value;
			}
		}

		public virtual int BeraterNummer
		{
			get
			{
				return GetIntVal(38);
			}
			set
			{
				this[38] = value;
			}
		}

		public virtual int ZmsdNummer
		{
			get
			{
				return GetIntVal(33);
			}
			set
			{
				this[33] = value;
			}
		}

		public virtual short Jahr
		{
			get
			{
				// The year is a short, as the setter stores it and the server asks for it (GetOBSHORT 22).
				return GetInt16Classifier(22, DirectStartClassifier);
			}
			set
			{
				this[22] = value;
			}
		}

		public object Environment { get; set; }

		public Dictionary<int, object> NextObjects
		{
			get
			{
				return nextObjects;
			}
		}

		public Dictionary<int, string> Infos
		{
			get
			{
				return infos;
			}
		}

		private int GetIntVal(int id)
		{
			return GetInt32Classifier(id, DirectStartClassifier);
		}

		/// <summary>
		/// The classifier is guarded against null, and the id is turned into the same
		/// invariant-culture string key the indexers use.
		/// </summary>
		public static object GetClassifier(int dataId, DirectStartClassifier directStartClassifier)
		{
			Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(directStartClassifier, "directStartClassifier");
			string classifierKey = dataId.ToString(CultureInfo.InvariantCulture);
			return directStartClassifier.GetClassifierPart(classifierKey);
		}

		/// <summary>
		/// This is an unboxing cast, so the part must hold a boxed int exactly. A boxed short or
		/// long throws InvalidCastException, and only a missing part (null) gives 0.
		/// </summary>
		public static int GetInt32Classifier(int dataId, DirectStartClassifier directStartClassifier)
		{
			object data = GetClassifier(dataId, directStartClassifier);
			if (data != null)
				return (int) data;
			return 0;
		}

		/// <summary>
		/// Needs a boxed short. The Jahr setter stores a short, so a value written through Jahr
		/// reads back here.
		/// </summary>
		public static short GetInt16Classifier(int dataId, DirectStartClassifier directStartClassifier)
		{
			object data = GetClassifier(dataId, directStartClassifier);
			if (data != null)
				return (short) data;
			return 0;
		}

		public static string GetStringClassifier(int dataId, DirectStartClassifier directStartClassifier)
		{
			object data = GetClassifier(dataId, directStartClassifier);
			if (data != null)
				return (string) data;
			return null;
		}
	}
}
