namespace Torderel.Framework.Licensing
{
    /// <summary>
    /// A run licence handed out by <see cref="IRunLicenseProvider.Allocate"/>.
    /// </summary>
    public interface IRunLicense
    {
        /// <summary>Gets the feature the licence is for.</summary>
        FeatureKey FeatureKey { get; }

        /// <summary>Gets a value indicating whether the licence is held.</summary>
        bool IsAllocated { get; }

        /// <summary>Gets the handle of a held licence; zero when none is held.</summary>
        int Win32StartupHandle { get; }

        /// <summary>Gets the error of the allocation, or null.</summary>
        ErrorInfo ErrorInfo { get; }
    }

    /// <summary>
    /// Checks, allocates and frees run licences.
    /// </summary>
    public interface IRunLicenseProvider
    {
        /// <summary>Checks whether a licence for the feature exists.</summary>
        CheckExistenceState CheckExistence(FeatureKey featureKey);

        /// <summary>Checks in the background and calls <paramref name="completed"/> with the answer.</summary>
        void CheckExistenceAsync(FeatureKey featureKey, CheckExistenceCompleted completed);

        /// <summary>Cancels the pending background checks; their callbacks are not called.</summary>
        void CancelAsync();

        /// <summary>Allocates a licence for the feature.</summary>
        IRunLicense Allocate(FeatureKey featureKey);

        /// <summary>Frees a licence.</summary>
        void Free(IRunLicense runLicense);
    }

    /// <summary>
    /// Queries case (client counter) licences.
    /// </summary>
    public interface ICaseLicenseProvider
    {
        /// <summary>Checks whether a case licence for the feature exists.</summary>
        CheckExistenceState CheckExistence(FeatureKey featureKey);

        /// <summary>Returns what is known about the case licence.</summary>
        CaseLicenseInfo GetCaseLicenseInfo(FeatureKey featureKey);

        /// <summary>Returns the counts of the case licence for the year.</summary>
        CaseCounts GetCounts(FeatureKey featureKey, uint year);
    }

    /// <summary>
    /// The licence service of the application.
    /// </summary>
    public interface ILicenseManager
    {
        /// <summary>Returns the run-licence provider.</summary>
        IRunLicenseProvider GetRunLicenseProvider();

        /// <summary>Returns the case-licence provider.</summary>
        ICaseLicenseProvider GetCaseLicenseProvider();
    }
}
