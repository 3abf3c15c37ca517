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
        QrImport,
        // Added by a plugin.
        Plugin,
        // Taken over with an account imported from another program.
        AccountImport,
        // Imported from Postbox.
        Postbox
    }
}
