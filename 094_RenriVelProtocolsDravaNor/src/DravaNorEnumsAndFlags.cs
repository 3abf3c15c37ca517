namespace RenriVel.Protocols.DravaNor;

/// <summary>
/// Enumerates the options that automatically add accounts to the server.
/// </summary>
public enum DravaNorAutomaticallyAddAccountsToServer

{
	/// <summary>
	/// Do not automatically add accounts to the server.
	/// </summary>
	Never,

	/// <summary>
	/// Automatically add accounts to the server.
	/// </summary>
	Always
}

/// <summary>
/// Enumerates the options that automatically import accounts from the server.
/// </summary>
public enum DravaNorAutomaticallyImportAccountsFromServer

{
	/// <summary>
	/// Do not automatically import accounts from the server.
	/// </summary>
	Never,

	/// <summary>
	/// Automatically import accounts from the server.
	/// </summary>
	Always,

	/// <summary>
	/// Ask to import accounts from the server.
	/// </summary>
	Ask
}
