namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using System.Runtime.InteropServices;
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.SystemComponents.Common.Business;
    using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;
    using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;

    /// <summary>
    /// Com interop for the <see cref="IAccessPermit"/>
    /// </summary>
    [ComVisible(true)]
    [Guid("6C1FE4B0-BBE3-4813-97AE-CB5C9F7D3230")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAccessPermitInterop))]
    public sealed class AccessPermitInterop : IAccessPermitInterop
    {
        /// <summary>
        /// The access permit
        /// </summary>
        private IAccessPermit accessPermit;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPermitInterop"/> class.
        /// </summary>
        /// <param name="accessPermit">The access permit.</param>
        internal AccessPermitInterop(IAccessPermit accessPermit)
        {
            // A null permit is rejected here, so Dispose can call it without a null check.
            Guard.ArgumentNotNull(accessPermit, "accessPermit");
            Tracer.Information(TraceCategories.Default, "AccessPermitInterop: ctor");
            this.accessPermit = accessPermit;
        }

        /// <inheritdoc />
        [ComVisible(true)]
        public void Dispose()
        {
            // Each call is forwarded, and repeat calls are ignored by the permit's own disposed
            // check; the wrapper keeps no state of its own.
            this.accessPermit.Dispose();
        }
    }
}
