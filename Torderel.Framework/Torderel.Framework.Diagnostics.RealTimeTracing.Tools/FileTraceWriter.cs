using System;
using System.IO;
using System.Text;

namespace Torderel.Framework.Diagnostics.RealTimeTracing.Tools
{
    /// <summary>
    /// Writes the real-time trace kept in memory to a text file.
    /// </summary>
    public sealed class FileTraceWriter : IDisposable
    {
        private StreamWriter writer;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTraceWriter"/> class; creates or overwrites the file.
        /// </summary>
        /// <param name="fileName">The path of the file.</param>
        public FileTraceWriter(string fileName)
        {
            Guard.ArgumentNotNullOrEmptyString(fileName, "fileName");
            this.writer = new StreamWriter(fileName, false, Encoding.UTF8);
        }

        /// <summary>
        /// Writes every line kept in memory, oldest first, up to the latest one.
        /// </summary>
        public void WriteToEnd()
        {
            Guard.ObjectAlreadyDisposed(this.writer == null, typeof(FileTraceWriter), "FileTraceWriter");
            foreach (string line in RealTimeTrace.Snapshot())
            {
                this.writer.WriteLine(line);
            }

            this.writer.Flush();
        }

        /// <summary>
        /// Closes the file.
        /// </summary>
        public void Dispose()
        {
            if (this.writer != null)
            {
                this.writer.Dispose();
                this.writer = null;
            }
        }
    }
}
