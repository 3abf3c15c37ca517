/*
 * Turns the stored third-party AI settings into an AIServiceConfiguration and caches it,
 * rebuilding only when a snapshot of the six watched setting values changes. Current compares that
 * snapshot with the live settings under a lock and calls BuildCurrent on a miss. The ValueStored
 * handler refreshes the snapshot and clears saved provider profiles when the URL or the assistant
 * model list really changed, then raises ConfigurationChanged. The stored API key is decrypted
 * through the master password manager when options are built, and re-encrypted when the master
 * password changes.
 */
using System.Linq;
using System.Text.Json;
using RenriVel.AI.Chat;
using RenriVel.Protocols.AI;
using RenriVel.Security;
using RenriVel.Settings;
using static RenriVel.Storage.Data.KeyValueStore;

namespace RenriVel.AI;

internal sealed class DesktopAIServiceConfigurationProvider : IAIServiceConfigurationProvider, IDisposable
{
    private readonly RenriVel.Settings.Settings settings;
    private readonly IMasterPasswordManager masterPasswordManager;
    /// <summary>
    /// Guards rawSettingsValues and current, which both Current and the ValueStored handler read
    /// and replace.
    /// </summary>
    private readonly Lock @lock = new();
    /// <summary>
    /// Last seen values of the watched settings; taken in the constructor and replaced only by the
    /// ValueStored handler.
    /// </summary>
    private RawSettingsValues rawSettingsValues;
    /// <summary>
    /// Cached result; null means the next read of Current must rebuild it.
    /// </summary>
    private AIServiceConfiguration? current;

    public DesktopAIServiceConfigurationProvider(
        RenriVel.Settings.Settings settings,
        IMasterPasswordManager masterPasswordManager)
    {
        this.settings = settings;
        this.masterPasswordManager = masterPasswordManager;
        this.rawSettingsValues = ReadRawSettingsValues();
        settings.ValueStored += Settings_ValueStored;
        masterPasswordManager.MasterPasswordChanged += MasterPasswordManager_MasterPasswordChanged;
    }

    /// <summary>
    /// Keeps the saved API key readable under the new master password. If re-encryption throws, the
    /// key is cleared instead of being left in its previous form, and either way the change is
    /// saved at once.
    /// </summary>
    private void MasterPasswordManager_MasterPasswordChanged(MasterPasswordChangedEventArgs e)
    {
        if (string.IsNullOrEmpty(settings.ThirdPartyAIApiKey))
        {
            return;
        }

        try
        {
            settings.ThirdPartyAIApiKey = e.Reencrypt(settings.ThirdPartyAIApiKey);
        }
        catch
        {
            settings.ThirdPartyAIApiKey = string.Empty;
        }

        settings.ForceSave();
    }

    public event EventHandler? ConfigurationChanged;

    public AIServiceConfiguration Current
    {
        get
        {
            using var scope = @lock.EnterScope();
            // Record struct equality compares all six fields, strings by ordinal value, so an edit
            // made without a ValueStored notification still drops the cache here; this getter does
            // not update the snapshot itself.
            if (this.rawSettingsValues != ReadRawSettingsValues())
            {
                this.current = null;
            }

            return this.current ??= this.BuildCurrent();
        }
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure decides the error. When the third-party
    /// provider is off, no other setting is read and the result carries no options.
    /// </summary>
    private AIServiceConfiguration BuildCurrent()
    {
        if (!settings.UseThirdPartyAIProvider)
        {
            return new AIServiceConfiguration(AIServiceKind.ZaltaVik, ThirdPartyOptions: null);
        }

        if (string.IsNullOrWhiteSpace(settings.ThirdPartyAIUrl))
        {
            return new AIServiceConfiguration(
                AIServiceKind.ThirdParty,
                ThirdPartyOptions: null,
                AIServiceConfigurationError.MissingThirdPartyBaseUrl);
        }

        // Both the success flag and a non-null Uri are required before baseUri is used below.
        if (!ThirdPartyAIProviderOptions.TryNormalizeBaseUri(settings.ThirdPartyAIUrl, out var baseUri) ||
            baseUri is null)
        {
            return new AIServiceConfiguration(
                AIServiceKind.ThirdParty,
                ThirdPartyOptions: null,
                AIServiceConfigurationError.InvalidThirdPartyBaseUrl);
        }

        if (string.IsNullOrWhiteSpace(settings.ThirdPartyAIPrimaryModel))
        {
            return new AIServiceConfiguration(
                AIServiceKind.ThirdParty,
                ThirdPartyOptions: null,
                AIServiceConfigurationError.MissingThirdPartyPrimaryModel);
        }

        try
        {
            var assistantModels = ParseAssistantModels(settings.ThirdPartyAIAssistantModels);
            // For example "[1, true]" yields no strings and lands here, while "{}" throws and
            // becomes InvalidThirdPartyAssistantModels.
            if (assistantModels.Length == 0)
            {
                return new AIServiceConfiguration(
                    AIServiceKind.ThirdParty,
                    ThirdPartyOptions: null,
                    AIServiceConfigurationError.MissingThirdPartyAssistantModels);
            }

            var options = new ThirdPartyAIProviderOptions(
                baseUri,
                DecryptApiKey(settings.ThirdPartyAIApiKey),
                settings.ThirdPartyAIPrimaryModel,
                assistantModels);
            return new AIServiceConfiguration(AIServiceKind.ThirdParty, options);
        }
        catch (AIServiceConfigurationException)
        {
            return new AIServiceConfiguration(
                AIServiceKind.ThirdParty,
                ThirdPartyOptions: null,
                AIServiceConfigurationError.InvalidThirdPartyAssistantModels);
        }
        catch (ArgumentException)
        {
            // ParseAssistantModels already converts its own ArgumentException, so this one covers
            // the remaining calls, such as the ThirdPartyAIProviderOptions constructor.
            return new AIServiceConfiguration(
                AIServiceKind.ThirdParty,
                ThirdPartyOptions: null,
                AIServiceConfigurationError.IncompleteThirdPartyConfiguration);
        }
    }

    /// <summary>
    /// Empty or null input is returned unchanged. When decryption fails, the stored key is erased
    /// and saved, so later builds take the early return, and the options get an empty key.
    /// </summary>
    private string DecryptApiKey(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        try
        {
            return masterPasswordManager.Decrypt(value);
        }
        catch
        {
            settings.ThirdPartyAIApiKey = string.Empty;
            settings.ForceSave();
            return string.Empty;
        }
    }

    /// <summary>
    /// Keeps only the string elements of a JSON array, in their order, dropping numbers, nulls and
    /// objects; blank input gives an empty array. A non-array root or malformed JSON throws
    /// AIServiceConfigurationException, so callers only need to catch that type.
    /// </summary>
    private static string[] ParseAssistantModels(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return [];
        }

        try
        {
            using var document = JsonDocument.Parse(value);
            if (document.RootElement.ValueKind != JsonValueKind.Array)
            {
                throw new AIServiceConfigurationException(
                    "Third-party AI provider assistant models must be a JSON array.");
            }

            return document.RootElement.EnumerateArray()
                .Where(item => item.ValueKind == JsonValueKind.String)
                .Select(item => item.GetString())
                .OfType<string>()
                .ToArray();
        }
        catch (JsonException exception)
        {
            throw new AIServiceConfigurationException(
                "Third-party AI provider assistant models are invalid.",
                exception);
        }
        catch (ArgumentException exception)
        {
            throw new AIServiceConfigurationException(
                "Third-party AI provider configuration is incomplete.",
                exception);
        }
    }

    private void Settings_ValueStored(object? sender, ValueStoredEventArgs e)
    {
        // Only the six watched keys matter; any other stored setting returns early without taking
        // the lock.
        if (e.Key is not (
            "UseThirdPartyAIProvider" or
            "ThirdPartyAIUrl" or
            "ThirdPartyAIApiKey" or
            "ThirdPartyAIAssistantModels" or
            "ThirdPartyAIPrimaryModel" or
            "ThirdPartyAIWebSearch"))
        {
            return;
        }

        bool changed;
        bool profileBindingChanged;
        using (@lock.EnterScope())
        {
            var next = this.ReadRawSettingsValues();
            changed = this.rawSettingsValues != next;
            // Profiles are cleared only if the provider URL or the assistant model list changed in
            // meaning. Edits to the key, the primary model, the toggle or the web search flag
            // alone set changed but not this flag.
            profileBindingChanged = changed &&
                (!HaveSameProviderUrl(this.rawSettingsValues.ThirdPartyAIUrl, next.ThirdPartyAIUrl) ||
                 !HaveSameAssistantModels(
                    this.rawSettingsValues.ThirdPartyAIAssistantModels,
                    next.ThirdPartyAIAssistantModels));
            if (changed)
            {
                this.rawSettingsValues = next;
                this.current = null;
            }
        }

        // Clearing the profiles, saving and raising the event all happen after the lock is
        // released, so the lock is not held while that other code runs.
        if (profileBindingChanged)
        {
            AIProviderProfileStore.Clear(value =>
                settings.SetDynamicKeyStringValue(
                    "__AiChat_ProviderProfiles",
                    value));
            settings.ForceSave();
        }

        if (changed)
        {
            this.ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Unequal strings still match when both normalize to the same absolute URI. If either side
    /// fails to normalize, they count as different, which clears the profiles.
    /// </summary>
    private static bool HaveSameProviderUrl(string before, string after)
    {
        return string.Equals(before, after, StringComparison.Ordinal) ||
            (ThirdPartyAIProviderOptions.TryNormalizeBaseUri(before, out var beforeUri) &&
             ThirdPartyAIProviderOptions.TryNormalizeBaseUri(after, out var afterUri) &&
             string.Equals(
                beforeUri.AbsoluteUri,
                afterUri.AbsoluteUri,
                StringComparison.Ordinal));
    }

    /// <summary>
    /// Compares the normalized model lists element by element, so order matters. A null value is
    /// treated as empty, and unparsable JSON on either side counts as a change.
    /// </summary>
    private static bool HaveSameAssistantModels(string before, string after)
    {
        if (string.Equals(before, after, StringComparison.Ordinal))
        {
            return true;
        }

        try
        {
            var beforeModels = ThirdPartyAIProviderOptions.NormalizeAssistantModels(
                ParseAssistantModels(before ?? string.Empty));
            var afterModels = ThirdPartyAIProviderOptions.NormalizeAssistantModels(
                ParseAssistantModels(after ?? string.Empty));
            return beforeModels.SequenceEqual(afterModels);
        }
        catch (AIServiceConfigurationException)
        {
            return false;
        }
    }

    private RawSettingsValues ReadRawSettingsValues() =>
        new(
            settings.UseThirdPartyAIProvider,
            settings.ThirdPartyAIUrl,
            settings.ThirdPartyAIApiKey,
            settings.ThirdPartyAIAssistantModels,
            settings.ThirdPartyAIPrimaryModel,
            settings.ThirdPartyAIWebSearch);

    /// <summary>
    /// Detaches both handlers so the settings and the password manager stop calling into this
    /// provider.
    /// </summary>
    public void Dispose()
    {
        settings.ValueStored -= Settings_ValueStored;
        masterPasswordManager.MasterPasswordChanged -= MasterPasswordManager_MasterPasswordChanged;
    }

    private readonly record struct RawSettingsValues(
        bool UseThirdPartyAIProvider,
        string ThirdPartyAIUrl,
        string ThirdPartyAIApiKey,
        string ThirdPartyAIAssistantModels,
        string ThirdPartyAIPrimaryModel,
        bool ThirdPartyAIWebSearch);
}
