namespace RenriVel.Accounts;

/// <summary>
/// Account manager implementation for regular Desktop application.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
	/// <summary>
	/// Create JSON serializer context for account configuration and also those additional models about features we support.
	/// </summary>
	private partial class AccountJsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, IAccountJsonSerializerContext
	{
	}
}
