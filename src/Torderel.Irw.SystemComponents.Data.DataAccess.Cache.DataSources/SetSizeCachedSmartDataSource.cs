/*
 * Estimates how much memory a smart data object takes and builds cache keys for SQL data. The
 * estimator works out a fixed size for the type once, in its constructor. It also keeps compiled
 * getters for the type's string properties, so each GetSizeOf call only adds the cost of the
 * string contents. SqlDataIdentifier is a value-type key that pairs a context with statement text.
 * Equality compares the contexts through IsEqual, and the hash is built from selected context
 * fields plus the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Streaming;

namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources
{
  internal class SmartObjectSizeEstimator<TSmartDataObject> where TSmartDataObject : SmartDataObject
  {
    private const int SmartObjectBaseSize = 17;
    private const int StringBaseSize = 14;

    private readonly int valueTypeSize;
    private readonly List<Func<TSmartDataObject, string>> listOfStringGetters = new List<Func<TSmartDataObject, string>>();

    public SmartObjectSizeEstimator()
    {
      // The fixed size is 17 plus a cost for each property: 16 for a DateTime, the managed size
      // from GetManagedFixedTypeSize for any other value type, and 0 for the rest. If the size
      // lookup throws, the property counts as 0. For example, a type with one DateTime and one
      // string property gets 17 + 16 + 0 = 33.
      this.valueTypeSize = SmartObjectBaseSize
                    + typeof(TSmartDataObject).GetProperties().Sum(property =>
                    {
                      Type propertyType = property.PropertyType;

                      try
                      {
                        if(propertyType == typeof(DateTime))
                        {
                          return 16;
                        }
                        if(propertyType.IsValueType)
                        {
                          return SerializationHelper.GetManagedFixedTypeSize(propertyType);
                        }
                      }
                      catch(Exception)
                      {
                        // ignored
                      }

                      if(propertyType == typeof(string))
                      {
                        // The getter is bound once as a typed delegate, so later size estimates
                        // read strings without going through reflection each time.
                        this.listOfStringGetters.Add((Func<TSmartDataObject, string>)Delegate.CreateDelegate(typeof(Func<TSmartDataObject, string>), property.GetGetMethod()));
                      }

                      return 0;
                    });
    }

    public int GetSizeOf(TSmartDataObject instance)
    {
      if(null == instance)
      {
        return 0;
      }

      // A null instance counts as 0 bytes, not as the fixed size of its type.
      return this.valueTypeSize + this.GetDynamicSizeOf(instance);
    }

    private int GetDynamicSizeOf(TSmartDataObject instance)
    {
      int sumOfDynamicSizes = 0;

      foreach(Func<TSmartDataObject, string> stringGetter in this.listOfStringGetters)
      {
        try
        {
          // A null string throws here and is skipped, so it adds no characters but still costs the
          // per-string base below.
          sumOfDynamicSizes += stringGetter(instance).Length;
        }
        catch
        {
          // ignored
        }
      }


      // Each string property costs 14 plus 2 bytes per character. For two strings of lengths 3 and
      // 5, that is 14*2 + 2*8 = 44; added to the example fixed size of 33, the total is 77.
      return StringBaseSize * this.listOfStringGetters.Count + (2 * sumOfDynamicSizes);
    }
  }

  internal struct SqlDataIdentifier : IEquatable<SqlDataIdentifier>
  {
    private readonly string statementText;

    public readonly IContext context;

    public SqlDataIdentifier(IContext context, string statementText)
    {
      this.context = context;
      this.statementText = statementText;
    }

    public bool Equals(SqlDataIdentifier other)
    {
      // Statement text is compared ordinally, so it is case-sensitive; context equality is left to
      // IsEqual.
      return this.context.IsEqual(other.context) && string.Equals(this.statementText, other.statementText, StringComparison.Ordinal);
    }

    public override bool Equals(object obj)
    {
      if(ReferenceEquals(null, obj))
      {
        return false;
      }
      return obj is SqlDataIdentifier && this.Equals((SqlDataIdentifier)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Folds the context hash and the text hash together with the factor 397, in unchecked
        // arithmetic so overflow wraps instead of throwing.
        return (this.ContextHashCode() * 397) ^ this.statementText.GetHashCode();
      }
    }

    private int ContextHashCode()
    {
      unchecked
      {
        var hashCode = this.context.Consult;
        hashCode = (hashCode * 397) ^ this.context.Client;
        hashCode = (hashCode * 397) ^ this.context.WjBegin;
        hashCode = (hashCode * 397) ^ this.context.MdtId;
        // Datapath is upper-cased before hashing, so paths that differ only in letter case hash
        // alike; a null path contributes 0.
        hashCode = (hashCode * 397) ^ (this.context.Datapath != null ? this.context.Datapath.ToUpperInvariant().GetHashCode() : 0);

        return hashCode;
      }
    }

    public static bool operator ==(SqlDataIdentifier left, SqlDataIdentifier right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(SqlDataIdentifier left, SqlDataIdentifier right)
    {
      return !left.Equals(right);
    }
  }

}
