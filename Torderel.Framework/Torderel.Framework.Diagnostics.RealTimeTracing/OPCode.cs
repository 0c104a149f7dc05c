using System;
using System.Globalization;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// The domain an operation code belongs to, the first part of an <see cref="OPCode"/>.
    /// </summary>
    public enum OPDomain
    {
        /// <summary>The framework itself.</summary>
        Torderel = 0,

        /// <summary>System parts.</summary>
        System = 1,

        /// <summary>System components.</summary>
        SystemComponents = 2,

        /// <summary>System components (short name).</summary>
        SYSCOMP = 2,

        /// <summary>Application parts of the system components.</summary>
        SYSCOMP_APPLICATION = 3,

        /// <summary>The navigation of the system (application frame).</summary>
        SystemNavigation = 4,

        /// <summary>The Irw domain.</summary>
        Irw = 5,

        /// <summary>The Irw domain (upper case name).</summary>
        IRW = 5,

        /// <summary>Applications.</summary>
        Application = 6,

        /// <summary>Products.</summary>
        Product = 7,

        /// <summary>The NGIN engine.</summary>
        NGIN = 8,

        /// <summary>The NGIN engine, 20XX generation.</summary>
        NGIN20XX = 9,
    }

    /// <summary>
    /// Tags of an operation code that say how much of its tracing is wanted.
    /// </summary>
    [Flags]
    public enum OPCodeTags
    {
        /// <summary>No tag.</summary>
        None = 0,

        /// <summary>Traced in regular operation.</summary>
        Regular = 1,

        /// <summary>Traced only when verbose tracing is wanted.</summary>
        Verbose = 2,
    }

    /// <summary>
    /// Marks a class that defines operation codes for a domain.
    /// </summary>
    public interface IOPCodeDefinition
    {
    }

    /// <summary>
    /// Identifies a traced operation by domain, area, component, module and code.
    /// </summary>
    public sealed class OPCode : IEquatable<OPCode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OPCode"/> class without tags.
        /// </summary>
        public OPCode(OPDomain domain, int area, int component, int module, int code)
            : this(domain, area, component, module, code, OPCodeTags.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OPCode"/> class.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <param name="area">The area or application within the domain.</param>
        /// <param name="component">The component within the area.</param>
        /// <param name="module">The module within the component.</param>
        /// <param name="code">The operation within the module.</param>
        /// <param name="tags">The tags.</param>
        public OPCode(OPDomain domain, int area, int component, int module, int code, OPCodeTags tags)
        {
            this.Domain = domain;
            this.Area = area;
            this.Component = component;
            this.Module = module;
            this.Code = code;
            this.Tags = tags;
        }

        /// <summary>Gets the domain.</summary>
        public OPDomain Domain { get; private set; }

        /// <summary>Gets the area.</summary>
        public int Area { get; private set; }

        /// <summary>Gets the component.</summary>
        public int Component { get; private set; }

        /// <summary>Gets the module.</summary>
        public int Module { get; private set; }

        /// <summary>Gets the operation within the module.</summary>
        public int Code { get; private set; }

        /// <summary>Gets the tags.</summary>
        public OPCodeTags Tags { get; private set; }

        /// <inheritdoc/>
        public bool Equals(OPCode other)
        {
            return other != null && other.Domain == this.Domain && other.Area == this.Area
                && other.Component == this.Component && other.Module == this.Module && other.Code == this.Code;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as OPCode);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return ((((int)this.Domain * 31 + this.Area) * 31 + this.Component) * 31 + this.Module) * 31 + this.Code;
        }

        /// <summary>
        /// Gives the code as "domain.area.component.module.code".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}.{4}", this.Domain, this.Area, this.Component, this.Module, this.Code);
        }

        /// <summary>
        /// The operation codes of the framework for general events of every program.
        /// </summary>
        public static class General
        {
            /// <summary>The program starts.</summary>
            public static readonly OPCode Start = Create(1);

            /// <summary>An error occurred.</summary>
            public static readonly OPCode Error = Create(2);

            /// <summary>The name of the program.</summary>
            public static readonly OPCode AppName = Create(3);

            /// <summary>The id of the program.</summary>
            public static readonly OPCode AppId = Create(4);

            /// <summary>The version of the program.</summary>
            public static readonly OPCode AppVersion = Create(5);

            /// <summary>The file of the running executable.</summary>
            public static readonly OPCode ExeFile = Create(6);

            /// <summary>The file version of the running executable.</summary>
            public static readonly OPCode ExeFileVersion = Create(7);

            /// <summary>An exception was traced.</summary>
            internal static readonly OPCode Exception = Create(8);

            /// <summary>A text without operation code was traced.</summary>
            internal static readonly OPCode Text = Create(9);

            /// <summary>An assertion failed.</summary>
            internal static readonly OPCode Assert = Create(10);

            /// <summary>An obsolete member was called.</summary>
            internal static readonly OPCode Obsolete = Create(11);

            private static OPCode Create(int code)
            {
                return new OPCode(OPDomain.Torderel, 0, 0, 0, code, OPCodeTags.Regular);
            }
        }
    }
}
