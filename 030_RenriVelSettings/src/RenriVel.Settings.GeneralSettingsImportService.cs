/*
 * Imports a server-supplied settings dictionary into a Settings object and counts what was applied
 * or skipped. Import works on a copy of the input, then runs these steps in order: drop swipe
 * values it cannot use, clear every known allow-edit flag, pass the master-password keys to the
 * hooks, then apply each valid key. Any "-AllowEdit" companion entry locks its key after it is
 * applied. CanImportSettingsSilently reuses GetPasswordNodes so the caller's callback can decide
 * whether the user must be asked.
 */
using RenriVel.Settings.Schema;

namespace RenriVel.Settings;

public sealed class GeneralSettingsImportOptions
{
	public bool RemoveUnsupportedMobileOnlySettings { get; init; } = true;
	public bool ResetAllowEditFlags { get; init; } = true;
	public bool ApplyAllowEditRestrictions { get; init; } = true;
	public bool SkipMasterPasswordOwnedSettings { get; init; } = true;
}

public sealed class GeneralSettingsImportResult
{
	public int ImportedSettingsCount { get; set; }
	public int SkippedInvalidSettingsCount { get; set; }
	public int SkippedMasterPasswordOwnedCount { get; set; }
}

public sealed class GeneralSettingsImportService
{
	public const string AllowEditPostfix = "-AllowEdit";

	public bool CanImportSettingsSilently(
		Dictionary<string, object> serverSettings,
		string startupPassword,
		Func<IReadOnlyList<KeyValuePair<string, object>>, string, bool> canImportWithoutAskingUser)
	{
		// A null or empty payload is treated as importable without a prompt, and the callback is
		// not invoked.
		if (serverSettings is null || serverSettings.Count == 0)
		{
			return true;
		}

		var passwordNodes = GetPasswordNodes(serverSettings);
		return canImportWithoutAskingUser(passwordNodes, startupPassword);
	}

	public GeneralSettingsImportResult Import(
		Settings settings,
		Dictionary<string, object> serverSettings,
		string? startupPassword = null,
		GeneralSettingsImportOptions? options = null,
		IGeneralSettingsImportHooks? hooks = null)
	{
		var result = new GeneralSettingsImportResult();
		if (serverSettings is null || serverSettings.Count == 0)
		{
			return result;
		}

		options ??= new GeneralSettingsImportOptions();
		hooks ??= GeneralSettingsImportHooks.NoOp;

		// Filtering works on this copy, so RemoveMobileOnlySettings never removes entries from the
		// caller's dictionary.
		var sanitizedSettings = new Dictionary<string, object>(serverSettings);
		if (options.RemoveUnsupportedMobileOnlySettings)
		{
			RemoveMobileOnlySettings(sanitizedSettings);
		}

		// Flags are cleared before the loop, so only locks present in this payload remain
		// afterwards.
		if (options.ResetAllowEditFlags)
		{
			foreach (var settingName in GeneralSettings.AllSettingNames)
			{
				settings.DeleteAllowEdit(settingName);
			}
		}

		var passwordNodes = GetPasswordNodes(sanitizedSettings);
		hooks.OnBeforeImportPasswordOwnedSettings(passwordNodes, startupPassword);

		var validKeys = GeneralSettings.GetValidSettingKeys(null);
		foreach (var (key, value) in sanitizedSettings)
		{
			if (!validKeys.Contains(key))
			{
				result.SkippedInvalidSettingsCount++;
				continue;
			}

			// The lock comes from the companion key: "X" with "X-AllowEdit" = false gives false. A
			// missing or non-bool companion gives true, leaving the key editable.
			bool isAllowEdit = sanitizedSettings.TryGetValue(key + AllowEditPostfix, out object? allowEdit) && allowEdit is bool allowEditBoolean ? allowEditBoolean : true;
			if (!hooks.TryApplySpecialSetting(key, value))
			{
				// This check runs only when no hook has handled the key.
				if (options.SkipMasterPasswordOwnedSettings && IsMasterPasswordOwnedSettingKey(key))
				{
					result.SkippedMasterPasswordOwnedCount++;
				}
				else
				{
					settings.SetDynamicKeyValueUnsafe(key, value);
				}
			}

			if (options.ApplyAllowEditRestrictions && !isAllowEdit)
			{
				settings.SetAllowEdit(key, false);
			}

			// The count includes keys taken by a hook or skipped as master-password-owned, not
			// just values written.
			result.ImportedSettingsCount++;
		}

		hooks.OnAfterImport();
		return result;
	}

	public static List<KeyValuePair<string, object>> GetPasswordNodes(Dictionary<string, object> serverSettings)
		=> serverSettings.Where(kvp => IsMasterPasswordOwnedSettingKey(kvp.Key)).ToList();

	public static bool IsMasterPasswordOwnedSettingKey(string key)
		=> key is "StartupPasswordHash" or "UsePasswordProtectedStartup";

	public static void RemoveMobileOnlySettings(Dictionary<string, object> settings)
	{
		// Entries that are not an int in the range -1 to 6 are removed: 7 and the string "3" are
		// removed, while -1 and 6 are kept.
		if (settings.TryGetValue("MailSwipeLeftAction", out var left) && (left is not int l || l < -1 || l > 6))
		{
			settings.Remove("MailSwipeLeftAction");
		}
		if (settings.TryGetValue("MailSwipeRightAction", out var right) && (right is not int r || r < -1 || r > 6))
		{
			settings.Remove("MailSwipeRightAction");
		}
	}
}
