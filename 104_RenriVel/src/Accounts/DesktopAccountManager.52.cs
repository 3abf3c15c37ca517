using RenriVel.Storage;
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

/// <summary>
/// Desktop account manager implementation.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
	}
}
