using System.Collections.Generic;

namespace RenriVel.Settings;

/// <summary>
/// Container for <see cref="IGeneralSettingsImportHooks.NoOp"/>, the default no-op implementation of
/// <see cref="IGeneralSettingsImportHooks"/> for consumers who do not need import hooks.
/// </summary>
public static class GeneralSettingsImportHooks
{
    /// <summary>
    /// Gets a <see cref="IGeneralSettingsImportHooks"/> instance that does nothing.
    /// </summary>
    public static IGeneralSettingsImportHooks NoOp { get; } = new NoOpGeneralSettingsImportHooks();

    /// <summary>
    /// Every hook is empty, so the importer runs exactly as it would with no hooks attached.
    /// </summary>
    private sealed class NoOpGeneralSettingsImportHooks : IGeneralSettingsImportHooks
    {
        public void OnBeforeImportPasswordOwnedSettings(IReadOnlyList<KeyValuePair<string, object>> passwordNodes, string startupPassword)
        {
        }

        public bool TryApplySpecialSetting(string name, object value)
        {
            // Returning false leaves every setting to the default import path.
            return false;
        }

        public void OnAfterImport()
        {
        }
    }
}
