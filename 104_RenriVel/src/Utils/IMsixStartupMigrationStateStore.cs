/*
 * Reads and tries to write stored version numbers, each by value name.
 */
namespace RenriVel.Utils;

internal interface IMsixStartupMigrationStateStore
{
	int GetVersion(string valueName);

	bool TrySetVersion(string valueName, int version);
}
