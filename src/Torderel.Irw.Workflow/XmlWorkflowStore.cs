/*
 * Keeps each StoryboardItem root as an XML file named after its token, in a folder under the
 * system temp path. Tokens are used as file names without any character replacement. Every read
 * and write uses a DataContractSerializer for StoryboardItem. The two bulk reads differ in how
 * they handle bad files: Get with a selector deletes files it cannot deserialize and skips them,
 * while GetAll rethrows on the first one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Provides a mechanism to store storyboard items as XML files
    /// </summary>
    public class XmlWorkflowStore : IWorkflowStore
    {
        private readonly DirectoryInfo rootDir;

        public XmlWorkflowStore()
        {
            // The folder is under the temp path, so its contents are subject to whatever cleans
            // that location.
            rootDir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "XmlWorkflowStore"));
            if (rootDir.Exists == false)
            {
                rootDir.Create();
            }
        }

        public void Clear()
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WfClear, "Clear"))
            {
                // Deletes every .xml file in the folder, which is every stored item; other files
                // are left.
                foreach (FileInfo file in rootDir.GetFiles("*.xml"))
                {
                    file.Delete();
                }
                tracing.Done();
            }
        }
        public void Delete(string token)
        {
            using(var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WfRemove, "Delete"))
            {
                var f = new FileInfo(Path.Combine(rootDir.FullName, token + ".xml"));
                // FileInfo.Delete does not throw when the file is missing, so deleting an unknown
                // token does nothing.
                f.Delete();
                tracing.Done();
            }
        }
        public StoryboardItem Get(string token)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WfGet, "Get"))
            {
                var f = new FileInfo(Path.Combine(rootDir.FullName, token + ".xml"));

                // A missing token throws InvalidOperationException rather than returning null.
                if (f.Exists == false)
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Workflow {0} not found", token));
                }

                try
                {
                    using (Stream stream = f.Open(FileMode.Open, FileAccess.Read))
                    {
                        var dataContractSerializer = new DataContractSerializer(typeof(StoryboardItem));
                        var toReturn = (StoryboardItem)dataContractSerializer.ReadObject(stream);
                        tracing.Done();
                        return toReturn;
                    }
                }
                catch (Exception ex)
                {
                    tracing.Error(ex);
                    throw;
                }
            }
        }

        public IEnumerable<StoryboardItem> Get(Expression<Func<StoryboardItem, bool>> selector)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WfGet, "Get with Expression"))
            {
                if (selector == null)
                {
                    throw new ArgumentNullException("selector");
                }

                List<StoryboardItem> all = new List<StoryboardItem>();

                // The expression is compiled once and then run against every deserialized item; an
                // exception thrown by the selector propagates.
                Func<StoryboardItem, bool> compiled = selector.Compile();

                foreach (FileInfo file in rootDir.GetFiles("*.xml"))
                {
                    bool corrupt = false;
                    StoryboardItem item = null;
                    // Only failures inside ReadObject are caught; an exception from opening the
                    // file propagates and ends the query.
                    using (Stream stream = file.Open(FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            var dataContractSerializer = new DataContractSerializer(typeof(StoryboardItem));
                            item = (StoryboardItem)dataContractSerializer.ReadObject(stream);
                        }
                        catch (Exception ex)
                        {
                            tracing.Error(ex);
                            corrupt = true;
                        }
                    }
                    // A file that cannot be read or deserialized is deleted and skipped, so one bad
                    // file does not break the query.
                    if (corrupt)
                    {
                        // The delete runs after the using block has closed the stream, because an
                        // open stream would block deleting the file.
                        file.Delete();
                    }
                    else if (compiled(item))
                    {
                        all.Add(item);
                    }
                }
                tracing.Done();
                return all;
            }
        }

        public IEnumerable<StoryboardItem> GetAll()
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WfGetAll, "GetAll"))
            {
                List<StoryboardItem> all = new List<StoryboardItem>();
                // Every file is read into a list before anything is returned; unlike Get with a
                // selector, a file that fails to deserialize is neither deleted nor skipped, and
                // the whole call fails.
                foreach (FileInfo file in rootDir.GetFiles("*.xml"))
                {
                    using (Stream stream = file.Open(FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            var dataContractSerializer = new DataContractSerializer(typeof(StoryboardItem));
                            var item = (StoryboardItem)dataContractSerializer.ReadObject(stream);
                            all.Add(item);
                        }
                        catch (Exception ex)
                        {
                            tracing.Error(ex);
                            throw;
                        }
                    }
                }
                tracing.Done();
                return all;
            }
        }

        public void Put(StoryboardItem root, string token)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WfPut, "Put"))
            {
                var f = new FileInfo(Path.Combine(rootDir.FullName, token + ".xml"));
                // FileMode.Truncate needs an existing file, so a new token's file is created empty
                // first; an existing file for the token is overwritten.
                if (f.Exists == false)
                {
                    f.Create().Close();
                    tracing.ExtraTrace(string.Format(CultureInfo.InvariantCulture, "File {0} created", f));
                }
                using (Stream stream = f.Open(FileMode.Truncate, FileAccess.Write))
                {
                    try
                    {
                        // The serializer uses the declared type StoryboardItem, and Get and GetAll
                        // read with the same type.
                        var dataContractSerializer = new DataContractSerializer(typeof(StoryboardItem));
                        dataContractSerializer.WriteObject(stream, root);
                        stream.Flush();
                        tracing.Done();
                    }
                    catch (Exception ex)
                    {
                        tracing.Error(ex);
                        throw;
                    }
                }
            }
        }
    }
}
