namespace RenriVel.Licensing.Drameza
{
    /// <summary>
    /// Why loading, checking, activating or returning a licence through the licensing library failed.
    /// </summary>
    public enum LicensingLibraryError
    {
        NotYetInitialized,
        InvalidPlatform,
        MissingDll,
        FailedToLoadDll,
        UnknownError,
        LicenseNotFound,
        LicenseError,
        LicenseRevoked,
        TrialExpired,
        ComputerBackdated,
        ComputerAlreadyActivated,
        OfflineMode,
        FailedToActivateLicense,
    }
}
