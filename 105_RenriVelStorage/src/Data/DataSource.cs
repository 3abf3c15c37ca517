namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Records where a stored item came from.
    /// </summary>
    public enum DataSource
	{
		Unknown,
		EmSync,
		ServerSettings,
		SpecialAccount,
		Local,
        XmlImport,
        QrImport
    }
}
