/*
 * Persists arbitrary objects as XML files, one file per key, in a folder under a configured data
 * path. Each method maps the key to a file name with ReplaceIllegalChars and appends ".xml". Put
 * serializes with DataContractSerializer using the value's runtime type, and the Get overloads
 * deserialize with the type the caller names. Get, Put and Remove report to a trace scope, and
 * failures are traced and rethrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Provides a mechanism to store key-value pairs 
    /// </summary>
    public class XmlKeyValueStore : IPersistentKeyValueStore
    {
        private readonly DirectoryInfo rootDir;

        public XmlKeyValueStore()
        {
            var cfg = new ConfigDbHelper("IRW20000");
            // The folder is XmlKeyValueStoreRepository under the active data path that
            // ConfigDbHelper returns for "Einstellungen"; it is created if missing.
            rootDir = new DirectoryInfo(Path.Combine(cfg.GetActiveDataPath("Einstellungen"),"XmlKeyValueStoreRepository"));

            if (rootDir.Exists == false)
            {
                rootDir.Create();
            }
        }

        /// <summary>
        /// Only checks that the file exists; it does not check that the content can be
        /// deserialized.
        /// </summary>
        public bool Contrains(string key)
        {
            var f = new FileInfo(Path.Combine(rootDir.FullName, ReplaceIllegalChars(key) + ".xml"));
            return f.Exists;
        }

        public T Get<T>(string key)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.KvsGet, "Get"))
            {
                var f = new FileInfo(Path.Combine(rootDir.FullName, ReplaceIllegalChars(key) + ".xml"));

                if (f.Exists == false)
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Workflow {0} not found", key));
                }

                using (Stream stream = f.Open(FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        // Put writes with the value's runtime type, so T should be that same type;
                        // DataContractSerializer checks the root element against T's data contract
                        // and throws on a mismatch.
                        var dataContractSerializer = new DataContractSerializer(typeof(T));
                        var toReturn = (T)dataContractSerializer.ReadObject(stream);
                        tracing.Done();
                        return toReturn;
                    }
                    catch (Exception ex)
                    {
                        tracing.Error(ex);
                        throw;
                    }
                }
            }
        }

        public object Get(string key, Type type)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.KvsGet, "Get"))
            {
                var f = new FileInfo(Path.Combine(rootDir.FullName, ReplaceIllegalChars(key) + ".xml"));

                if (f.Exists == false)
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Workflow {0} not found", key));
                }

                using (Stream stream = f.Open(FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        // Same lookup and reading steps as Get<T>, but for a type that is known
                        // only at run time.
                        var dataContractSerializer = new DataContractSerializer(type);
                        var toReturn = dataContractSerializer.ReadObject(stream);
                        tracing.Done();
                        return toReturn;
                    }
                    catch (Exception ex)
                    {
                        tracing.Error(ex);
                        throw;
                    }
                }
            }
        }
        public void Put(string key, object value)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.KvsPut, "Put"))
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                var f = new FileInfo(Path.Combine(rootDir.FullName, ReplaceIllegalChars(key) + ".xml"));
                if (f.Exists == false)
                {
                    // FileMode.Truncate requires an existing file, so a missing file is first
                    // created empty and closed.
                    f.Create().Close();
                }

                try
                {
                    // If serialization throws after truncation, the file is left empty or partly
                    // written and a later Get will fail.
                    using (Stream stream = f.Open(FileMode.Truncate, FileAccess.Write))
                    {
                        var dataContractSerializer = new DataContractSerializer(value.GetType());
                        dataContractSerializer.WriteObject(stream, value);
                        stream.Flush();
                    }
                    tracing.Done();
                }
                catch (Exception ex)
                {
                    tracing.Error(ex);
                    throw;
                }
            }
        }
        public void Remove(string key)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.KvsRemove, "Remove"))
            {
                var f = new FileInfo(Path.Combine(rootDir.FullName, ReplaceIllegalChars(key) + ".xml"));
                // Removing a key that has no file does nothing.
                if (f.Exists)
                {
                    f.Delete();
                }
                tracing.Done();
            }
        }

        /// <summary>
        /// Replaces every character that is invalid in a file name or a path with an underscore. On
        /// Windows, "a/b" and "a:b" both become "a_b", so such keys share one file. A null key
        /// throws NullReferenceException at the first Replace.
        /// </summary>
        private static string ReplaceIllegalChars(string filename)
        {
            var invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            return invalidChars.Aggregate(filename, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), "_"));
        }
    }
}
