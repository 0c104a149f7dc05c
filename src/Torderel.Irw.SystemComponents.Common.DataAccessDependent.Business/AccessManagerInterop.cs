namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.PlugInModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Common.Business;
    using Torderel.Irw.SystemComponents.Data.Interface;
    using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;
    using Torderel.Irw.SystemComponents.ServiceProvider;
    using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;

    /// <summary>
    /// Com interop for the <see cref="IAccessManager"/>
    /// </summary>
    [ComVisible(true)]
    [Guid("7E6D2AEE-A8E0-4acf-9DC6-9B042BC3DED9")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAccessManagerInterop))]
    [SuppressMessage(
        "Microsoft.Maintailability",
        "CA1502:AvoidExcessiveComplexity",
        Justification = "Is Fine")]
    public sealed class AccessManagerInterop : IAccessManagerInterop, IDisposable
    {
        /// <summary>
        /// The succeeded
        /// </summary>
        private const int SOk = 0;

        /// <summary>
        /// Converted E_FAIL from winerror.h via LookHR.exe to an int
        /// </summary>
        private const int EFail = unchecked((int)0x80004005);

        /// <summary>
        /// The dynamic service provider
        /// </summary>
        private IDynamicServiceProvider dynamicServiceProvider;

        /// <summary>
        /// The data access service
        /// </summary>
        private IDataAccessService dataAccessService;

        /// <summary>
        /// The access manager
        /// </summary>
        private IAccessManager accessManager;

        /// <summary>
        /// If dispose is been called
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessManagerInterop" /> class.
        /// </summary>
        public AccessManagerInterop()
        {
            // The constructor starts its own service provider, so every COM-created instance owns
            // one; Dispose must stop it, or the provider keeps running until the process ends.
            Tracer.Information(TraceCategories.Default, "AccessManagerInterop: ctor");

            // Start must come before the Get calls, which resolve the data access service and the
            // access manager from the started provider.
            this.dynamicServiceProvider = DynamicServiceProvider.CreateInstance();
            this.dynamicServiceProvider.Start();
            this.dataAccessService = this.dynamicServiceProvider.Get<IDataAccessService>();
            this.accessManager = this.dynamicServiceProvider.Get<IAccessManager>();
        }

        /// <summary>
        /// Destructor for AccessManagerInterop
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2216:DisposableTypesShouldDeclareFinalizer",
            Justification = "No Managed Code in here")]
        ~AccessManagerInterop()
        {
            // The finalizer passes false, so nothing is stopped from the finalizer thread; the
            // provider is only stopped through an explicit Dispose.
            this.Dispose(false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // A second call does nothing, so Dispose may be called any number of times from COM
            // clients.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The provider is stopped before the fields are cleared; afterwards any
                    // GetNewAccessPermit call fails on a cleared reference.
                    this.dynamicServiceProvider.Stop();
                    this.dynamicServiceProvider = default(IDynamicServiceProvider);
                    this.dataAccessService = default(IDataAccessService);
                    this.accessManager = default(IAccessManager);
                }

                // The flag is set on both paths, so a finalizer run after a skipped Dispose never
                // stops the provider later.
                this.disposed = true;
            }
        }

        /// <inheritdoc cref="IAccessManagerInterop.GetNewAccessPermit"/>
        [ComVisible(true)]
        public IAccessPermitInterop GetNewAccessPermit(
            int berNr,
            int mdtNr,
            int wjBeginn,
            string datenpfad,
            string specificServiceComponentName,
            string accessPermitIdentifier,
            string simpleAdditionalStrParam)
        {
            Guard.ArgumentNotNullOrEmptyString(datenpfad, "datenpfad");
            Guard.ArgumentNotNullOrEmptyString(accessPermitIdentifier, "accessPermitIdentifier");
            // The condition lets through zero, negative values and values of five or more digits;
            // for example 20240101 passes and 2024 is rejected.
            Guard.ArgumentMatchesCondition(
                wjBeginn <= 0 || wjBeginn >= 10000,
                "wjBeginn must be JJJJMMTT");

            Tracer.Information(TraceCategories.Default, "AccessManagerInterop: GetNewAccessPermit");

            DatabaseInfo databaseInfo = new DatabaseInfo(datenpfad, specificServiceComponentName);
            // The trailing zero is passed through unchanged to GetMdtId.
            int mdtId = this.dataAccessService.GetMdtId(databaseInfo, berNr, mdtNr, 0);
            // The context carries both the resolved mdtId and the raw berNr and mdtNr, so the
            // access manager sees both forms.
            Context context = new Context(databaseInfo, mdtId, berNr, mdtNr, wjBeginn);

            IAccessPermit accessPermit = this.accessManager.GetNewAccessPermit(context, accessPermitIdentifier, simpleAdditionalStrParam);
            // The wrapper holds the permit, and disposing the wrapper disposes the permit and
            // releases its lock.
            return new AccessPermitInterop(accessPermit);
        }

        /// <summary>
        /// Gets a new access permit and reports failures as HRESULT with an error message.
        /// </summary>
        /// <param name="berNr">The consultant number.</param>
        /// <param name="mdtNr">The client number.</param>
        /// <param name="wjBeginn">The begin of the business year (JJJJMMTT).</param>
        /// <param name="datenpfad">The data path.</param>
        /// <param name="specificServiceComponentName">The name of the specific service component.</param>
        /// <param name="accessPermitIdentifier">The access permit identifier.</param>
        /// <param name="simpleAdditionalStrParam">An additional string parameter.</param>
        /// <param name="accessPermit">The created access permit.</param>
        /// <param name="errorMessage">The error message if the access permit could not be created.</param>
        /// <returns><c>S_OK</c> on success; otherwise <c>E_FAIL</c>.</returns>
        [ComVisible(true)]
        public int GetNewAccessPermit(
            int berNr,
            int mdtNr,
            int wjBeginn,
            string datenpfad,
            string specificServiceComponentName,
            string accessPermitIdentifier,
            string simpleAdditionalStrParam,
            out IAccessPermitInterop accessPermit,
            out string errorMessage)
        {
            // Out values are set first, so a COM caller never reads an unassigned permit or a null
            // message on failure.
            accessPermit = null;
            errorMessage = string.Empty;

            try
            {
                accessPermit = this.GetNewAccessPermit(berNr, mdtNr, wjBeginn, datenpfad, specificServiceComponentName, accessPermitIdentifier, simpleAdditionalStrParam);
                return SOk;
            }
            catch (AccessPermitException e)
            {
                // The message comes from the first source that gives text: the message object with
                // replaced parameters, then the innermost of two exception levels, then the
                // exception itself.
                if (e.MessageObject != null && !string.IsNullOrEmpty(e.MessageObject.TextWithReplacedParameters))
                {
                    errorMessage = e.MessageObject.TextWithReplacedParameters;
                }
                else if (e.InnerException != null && e.InnerException.InnerException != null && !string.IsNullOrEmpty(e.InnerException.InnerException.Message))
                {
                    // Only the second-level inner exception is checked; a single-level inner
                    // exception falls through to e.Message.
                    errorMessage = e.InnerException.InnerException.Message;
                }
                else
                {
                    errorMessage = e.Message;
                }

                // Failures are never rethrown across COM; they always become E_FAIL plus a
                // message.
                return EFail;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return EFail;
            }
        }

        /// <summary>
        /// Triggers the Dispose of the object
        /// </summary>
        [ComVisible(true)]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Correct implementation")]
        public void Dispose()
        {
            // SuppressFinalize runs only after a completed Dispose(true), so a throwing Stop
            // leaves the finalizer registered.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
