namespace RenriVel.Licensing
{
    /// <summary>
    /// The kind of a licence, as its XML names it (see <see cref="License.LicenseTypeToString"/> and
    /// <see cref="License.LicenseTypeFromString"/>); Unknown for a name the client does not know.
    /// </summary>
    public enum LicenseType
    {
        Unknown,
        Normal,
        NormalWithLifetimeUpdates,
        Free,
        NotForResale,
        Subscription,
        Demo
    }
}
