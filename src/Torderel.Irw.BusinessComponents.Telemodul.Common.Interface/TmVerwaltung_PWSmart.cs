namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
   using System;
   using System.ComponentModel;
   using System.Data;
   using System.Runtime.Serialization;

   using Torderel.Irw.Kernel;
   using Torderel.Framework.Data.DataObjects;


   /// <summary>
   /// Authentifizierung Smart DataObject implementation
   /// </summary>
   [DbInfo(Alias = "TmVerwaltung_PW")]
   [TypeDescriptionProvider(typeof(SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .TypeDescriptionProvider))]
   [Serializable, DataContract]
   [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
   public sealed class TmVerwaltung_PWSmart : SmartDataObject, ITmVerwaltung_PW
   {
      #region Fields

      [DataMember(Name="InsVersion", Order=0)] private int _InsVersion;
      [DataMember(Name="DelVersion", Order=1)] private int _DelVersion;
      [DataMember(Name="LfdNr", Order=2)] private int _LfdNr;
      [DataMember(Name="RijndaelManagedKey", Order=3)] private object _RijndaelManagedKey;
      [DataMember(Name="RijndaelManagedIV", Order=4)] private object _RijndaelManagedIV;
      #endregion Fields

      #region Properties

      /// <summary>
      /// Gets or sets the INS_VERSION
      /// </summary>
      /// <value>The INS_VERSION.</value>
      [ReadOnly(false)]
      [Browsable(true)]
      public int InsVersion
      {
         get { return _InsVersion; }
         set
         {
            if(_InsVersion == value)
            {
               return;
            }

            _InsVersion = value;
            NotifyPropertyChanged("InsVersion");
         }
      }
      /// <summary>
      /// Gets or sets the DEL_VERSION
      /// </summary>
      /// <value>The DEL_VERSION.</value>
      [PrimaryKey(2)]
      [ReadOnly(false)]
      [Browsable(true)]
      public int DelVersion
      {
         get { return _DelVersion; }
         set
         {
            if(_DelVersion == value)
            {
               return;
            }

            _DelVersion = value;
            NotifyPropertyChanged("DelVersion");
         }
      }
      /// <summary>
      /// Gets or sets the LFD_NR
      /// </summary>
      /// <value>The LFD_NR.</value>
      [PrimaryKey(1)]
      [ReadOnly(false)]
      [Browsable(true)]
      public int LfdNr
      {
         get { return _LfdNr; }
         set
         {
            if(_LfdNr == value)
            {
               return;
            }

            _LfdNr = value;
            NotifyPropertyChanged("LfdNr");
         }
      }
      /// <summary>
      /// Gets or sets the RIJNDAEL_MANAGED_KEY
      /// </summary>
      /// <value>The RIJNDAEL_MANAGED_KEY.</value>
      [ReadOnly(false)]
      [Browsable(true)]
      public object RijndaelManagedKey
      {
         get { return _RijndaelManagedKey; }
         set
         {
            if(_RijndaelManagedKey == value)
            {
               return;
            }

            _RijndaelManagedKey = value;
            NotifyPropertyChanged("RijndaelManagedKey");
         }
      }
      /// <summary>
      /// Gets or sets the RIJNDAEL_MANAGED_IV
      /// </summary>
      /// <value>The RIJNDAEL_MANAGED_IV.</value>
      [ReadOnly(false)]
      [Browsable(true)]
      public object RijndaelManagedIV
      {
         get { return _RijndaelManagedIV; }
         set
         {
            if(_RijndaelManagedIV == value)
            {
               return;
            }

            _RijndaelManagedIV = value;
            NotifyPropertyChanged("RijndaelManagedIV");
         }
      }
      /// <summary>
      /// Gets or sets the specific field
      /// </summary>
      /// <param name="index">The index of the field.</param>
      /// <value>The specific field.</value>
      [Browsable(false)]
      public override object this[string index]
      {
         get { return this[IndexFromName(index)]; }
         set { this[IndexFromName(index)] = value; }
      }
      /// <summary>
      /// Gets or sets the specific field
      /// </summary>
      /// <param name="index">The index of the field.</param>
      /// <value>The field.</value>
      [Browsable(false)]
      public override object this[int index]
      {
         get { return SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .GetValue(this, index); }
         set { SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .SetValue(this, index, value); }
      }

      /// <summary>
      /// Gets the property name by index.
      /// </summary>
      /// <param name="propertyIndex">Index of the property.</param>
      /// <returns>The name of the field.</returns>
      public override string NameFromIndex(int propertyIndex)
      {
         return TmVerwaltung_PWConstants.NameFromIndex(propertyIndex);
      }

      /// <summary>
      /// Gets the property index by name.
      /// </summary>
      /// <param name="propertyName">Name of the property.</param>
      /// <returns>The index of the field.</returns>
      public int IndexFromName(string propertyName)
      {
         return TmVerwaltung_PWConstants.IndexFromName(propertyName);
      }

      #endregion Properties

      #region ITmVerwaltung_PW Members
      /// <summary>
      /// Creates a new, empty instance of the <see cref="TmVerwaltung_PWSmart" /> object.
      /// </summary>
      /// <returns>A new ITmVerwaltung_PW object.</returns>
      public ITmVerwaltung_PW Clone()
      {
         return new TmVerwaltung_PWSmart();
      }

      /// <summary>
      /// Returns a copy of this instance.
      /// </summary>
      /// <returns>A new TmVerwaltung_PWSmart object that is a copy of this instance.</returns>
      public ITmVerwaltung_PW Copy()
      {
         TmVerwaltung_PWSmart newItem = new TmVerwaltung_PWSmart();

         Copy(newItem, this);

         return newItem;
      }

      /// <summary>
      /// Copies the specified src.
      /// </summary>
      /// <param name="dest">The dest.</param>
      /// <param name="src">The src.</param>
      public static void Copy(ITmVerwaltung_PW dest, ITmVerwaltung_PW src)
      {
         SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .Copy(src, dest);
      }

      /// <summary>
      /// Creates and initializes a TmVerwaltung_PWSmart object.
      /// </summary>
      /// <param name="values">Array of values matching the column count</param>
      /// <returns>An initialized TmVerwaltung_PWSmart.</returns>
      public static TmVerwaltung_PWSmart FromArray(object[] values)
      {
         TmVerwaltung_PWSmart item = new TmVerwaltung_PWSmart();

         SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .Init(item, values);

         return item;
      }
      /// <summary>
      /// Returns the values of this instance as an array.
      /// </summary>
      /// <returns>Array of values matching the column count</returns>
      public override object[] ToArray()
      {
         return SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .ToArray(this);
      }

      /// <summary>
      /// Initializes this instance by the specified object.
      /// </summary>
      /// <param name="item">An object to initialize from.</param>
      public void Init(ITmVerwaltung_PW item)
      {
         Copy(this, item);
      }

      /// <summary>
      /// Initializes the TmVerwaltung_PWSmart by the specified reader.
      /// </summary>
      /// <param name="reader">The reader to initialize from.</param>
      public override void Init(IDataReader reader)
      {
         SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .Init(this, reader);
      }
      /// <summary>
      /// Initializes the TmVerwaltung_PWSmart by the specified reader.
      /// </summary>
      /// <param name="reader">The reader to initialize from.</param>
      /// <param name="fieldArray">An array (SQL) numbers for some fields to initialize - not 'one' is 'zero' based</param>
      /// <exception cref="ArgumentNullException">Error if fieldArray is null / empty (nothing to defined / initialized)</exception>
      /// <exception cref="ArgumentOutOfRangeException">Error if a fieldArray position is not a valid</exception>
      /// <remarks> Usually use it on non TEMPORAL_DATA_VERSION tables</remarks>
      public override void Init(IDataReader reader, int[] fieldArray)
      {
         SmartObjectExtensions<TmVerwaltung_PWSmart, ITmVerwaltung_PW> .Init(this, reader, fieldArray);
      }

      /// <summary>
      /// Compare two ITmVerwaltung_PW objects
      /// </summary>
      /// <param name="item">The other object</param>
      /// <returns>Returns true if both objects are equal otherwise false</returns>
      public bool Equals(ITmVerwaltung_PW item)
      {
         return object.ReferenceEquals(this, item);
      }

      #endregion ITmVerwaltung_PW Members
   }
}
