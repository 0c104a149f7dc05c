using System;
using System.Collections.Generic;
using System.Data;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Maps the columns of a data reader onto the properties of smart data objects, so that the
    /// columns are looked up once per result rather than once per row.
    /// </summary>
    public static class DataAccessService
    {
        /// <summary>
        /// Whether the reader supplies a column (same name, case ignored) for every property of the
        /// object, so that a field mapping from <see cref="GetFieldMapping"/> reads them all.
        /// </summary>
        /// <param name="instance">An object of the type that is read.</param>
        /// <param name="reader">The reader the objects are read from.</param>
        public static bool ReadAllFieldsOrdered(SmartDataObject instance, IDataReader reader)
        {
            return Array.IndexOf(GetFieldMapping(instance, reader), -1) < 0;
        }

        /// <summary>
        /// The reader's column of each property of the object, by property position; -1 where the
        /// reader has no column of the property's name. The result is the field array of
        /// <see cref="SmartDataObject.Init(IDataReader, int[])"/>.
        /// </summary>
        /// <param name="instance">An object of the type that is read.</param>
        /// <param name="reader">The reader the objects are read from.</param>
        public static int[] GetFieldMapping(SmartDataObject instance, IDataReader reader)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                if (!ordinals.ContainsKey(name))
                {
                    ordinals.Add(name, i);
                }
            }
            int[] mapping = new int[instance.ToArray().Length];
            for (int i = 0; i < mapping.Length; i++)
            {
                int ordinal;
                mapping[i] = ordinals.TryGetValue(instance.NameFromIndex(i), out ordinal) ? ordinal : -1;
            }
            return mapping;
        }
    }
}
