using System;
using System.Diagnostics;
using System.Globalization;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// The trace side of a traced object: its id, operation code and title, its open/close life and its
    /// state bits, each change written to the real-time trace.
    /// </summary>
    public sealed class TraceObject : ITraceable, IDisposable
    {
        private readonly Stopwatch openWatch = new Stopwatch();
        private readonly Stopwatch lifeWatch = Stopwatch.StartNew();
        private readonly int[] values = new int[4];

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceObject"/> class with a new id.
        /// </summary>
        /// <param name="code">The operation code of the object.</param>
        public TraceObject(OPCode code)
            : this(code, ObjectId.New(), ObjectId.None, null, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceObject"/> class with the given id.
        /// </summary>
        /// <param name="code">The operation code of the object.</param>
        /// <param name="objectId">The id of the object.</param>
        public TraceObject(OPCode code, ObjectId objectId)
            : this(code, objectId, ObjectId.None, null, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceObject"/> class with a new id below a parent object.
        /// </summary>
        /// <param name="code">The operation code of the object.</param>
        /// <param name="parentId">The id of the parent object.</param>
        /// <param name="title">The title of the object.</param>
        /// <param name="open">True to open the object at once.</param>
        public TraceObject(OPCode code, ObjectId parentId, string title, bool open)
            : this(code, ObjectId.New(), parentId, title, 0)
        {
            if (open)
            {
                this.Open();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceObject"/> class.
        /// </summary>
        /// <param name="code">The operation code of the object.</param>
        /// <param name="objectId">The id of the object.</param>
        /// <param name="parentId">The id of the parent object.</param>
        /// <param name="title">The title of the object.</param>
        /// <param name="state">The initial state bits.</param>
        /// <param name="data">Additional numbers, traced when the object opens.</param>
        public TraceObject(OPCode code, ObjectId objectId, ObjectId parentId, string title, int state, params int[] data)
        {
            this.OPCode = code;
            this.ObjectId = objectId == ObjectId.None ? ObjectId.New() : objectId;
            this.ParentId = parentId;
            this.Title = title;
            this.State = state;
            this.Data = data;
        }

        /// <summary>Gets the operation code of the object.</summary>
        public OPCode OPCode { get; private set; }

        /// <summary>Gets the id of the object.</summary>
        public ObjectId ObjectId { get; private set; }

        /// <summary>Gets the id of the parent object.</summary>
        public ObjectId ParentId { get; private set; }

        /// <summary>Gets the title of the object.</summary>
        public string Title { get; private set; }

        /// <summary>Gets the state bits.</summary>
        public int State { get; private set; }

        /// <summary>Gets a value indicating whether the object is open.</summary>
        public bool IsOpen { get; private set; }

        /// <summary>Gets a value indicating whether an error was recorded for the object.</summary>
        public bool HasError { get; private set; }

        private int[] Data { get; set; }

        /// <summary>Gets this object.</summary>
        TraceObject ITraceable.TraceObject
        {
            get { return this; }
        }

        /// <summary>
        /// Opens the object and traces it.
        /// </summary>
        public void Open()
        {
            if (this.IsOpen)
            {
                return;
            }

            this.IsOpen = true;
            this.openWatch.Restart();
            RealTimeTrace.Write("Open", RealTimeTrace.CurrentDepth, this.OPCode, this.ObjectId, this.ParentId, this.Title, this.Data, -1);
        }

        /// <summary>
        /// Closes the object and traces how long it was open.
        /// </summary>
        public void Close()
        {
            if (!this.IsOpen)
            {
                return;
            }

            this.IsOpen = false;
            this.openWatch.Stop();
            RealTimeTrace.Write(this.HasError ? "Close (error)" : "Close", RealTimeTrace.CurrentDepth, this.OPCode, this.ObjectId, this.ParentId, this.Title, null, this.openWatch.Elapsed.Ticks);
        }

        /// <summary>
        /// Sets or clears one state bit and traces the change.
        /// </summary>
        /// <param name="bit">The number of the bit (0 to 31).</param>
        /// <param name="value">True to set the bit.</param>
        public void SetStateBit(int bit, bool value)
        {
            int mask = 1 << bit;
            int state = value ? (this.State | mask) : (this.State & ~mask);
            if (state != this.State)
            {
                this.State = state;
                RealTimeTrace.Write("State", RealTimeTrace.CurrentDepth, this.OPCode, this.ObjectId, ObjectId.None, "0x" + state.ToString("X8", CultureInfo.InvariantCulture), null, -1);
            }
        }

        /// <summary>Gets the time since the object was created, in microseconds.</summary>
        public long Lifetime
        {
            get { return this.lifeWatch.ElapsedTicks * 1000000L / Stopwatch.Frequency; }
        }

        /// <summary>Sets the first number of the object and traces it.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal0(int value)
        {
            this.SetValue(0, value);
        }

        /// <summary>Sets the second number of the object and traces it.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal1(int value)
        {
            this.SetValue(1, value);
        }

        /// <summary>Sets the third number of the object and traces it.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal2(int value)
        {
            this.SetValue(2, value);
        }

        /// <summary>Sets the fourth number of the object and traces it.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal3(int value)
        {
            this.SetValue(3, value);
        }

        /// <summary>
        /// Records that an error occurred for the object.
        /// </summary>
        public void SetError()
        {
            this.HasError = true;
            RealTimeTrace.Write("Error", RealTimeTrace.CurrentDepth, this.OPCode, this.ObjectId, ObjectId.None, this.Title, null, -1);
        }

        /// <summary>
        /// Traces a text for the object.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="data">Additional numbers.</param>
        public void Trace(string text, params int[] data)
        {
            RealTimeTrace.Write("Event", RealTimeTrace.CurrentDepth, this.OPCode, this.ObjectId, ObjectId.None, text, data, -1);
        }

        private void SetValue(int index, int value)
        {
            if (this.values[index] != value)
            {
                this.values[index] = value;
                RealTimeTrace.Write("Value", RealTimeTrace.CurrentDepth, this.OPCode, this.ObjectId, ObjectId.None, "IntVal" + index, new[] { value }, -1);
            }
        }

        /// <summary>
        /// Closes the object.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }
    }
}
