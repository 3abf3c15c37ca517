/*
 * Callbacks an importer calls before password-owned settings, per special setting, and after
 * import.
 */
namespace RenriVel.Settings;

public interface IGeneralSettingsImportHooks
{
    void OnBeforeImportPasswordOwnedSettings(IReadOnlyList<KeyValuePair<string, object>> passwordNodes, string startupPassword);
    bool TryApplySpecialSetting(string name, object value);
    void OnAfterImport();
}
