/*
 * Keeps the account configuration's per-device trust states and recorded Ed25519 keys in line with
 * the device keys the server returns. InitializeDeviceTrustSnapshot queries keys for contacts that
 * have a primary IM id, and ProcessDeviceLists queries the users a sync reports as changed and
 * resets those reported as left. Both query paths fetch keys through ChatClient, pass the response
 * to DeviceKeysSignatureVerifier, and then update each user's returned devices and reset tracked
 * devices that are missing. DeviceTrustStates and DeviceEd25519Keys share entry keys of the form
 * "userId|deviceId". After any non-empty device list update, RoomPrivateKeys is cleared.
 */
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Protocols.Matrix.Encryption;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Matrix;

internal sealed class DeviceTrustSynchronizer
{
    private readonly MatrixAccount account;

    public DeviceTrustSynchronizer(MatrixAccount account)
    {
        this.account = account;
    }

    public MatrixClient ChatClient => account.ChatClient;

    public MatrixAccountConfiguration Configuration => account.MatrixConfiguration;

    public async Task InitializeDeviceTrustSnapshot(CancellationToken cancellationToken)
    {
        // Only contacts of type Contact are read, and contacts without a primary IM Uin are
        // dropped by OfType<string>.
        var contactFolder = account.ContactsFolder.CreateFilteredFolder(
            new ImContactTypeQuery(IMContactType.Contact),
            false);

        var knownUsers = contactFolder.ContactItems
            .Select(item => item.PrimaryIM?.Uin)
            .OfType<string>()
            .ToArray();

        // With no known users, no key query is made and nothing is logged.
        if (knownUsers.Length == 0)
        {
            return;
        }

        var keys = await FetchFilteredDeviceKeys(
            knownUsers,
            "initial device bootstrap",
            cancellationToken)
            .ConfigureAwait(false);

        ApplyFetchedDeviceStates(knownUsers, keys);
        account.WriteLog($"Matrix E2EE: initial device bootstrap completed for {knownUsers.Length} known user(s).");
    }

    public async Task ProcessDeviceLists(DeviceLists deviceLists, CancellationToken cancellationToken)
    {
        // Null lists count as empty, so an update with neither changed nor left users leaves trust
        // state and room keys untouched.
        var changedUsers = deviceLists.Changed ?? [];
        var leftUsers = deviceLists.Left ?? [];

        if (changedUsers.Length == 0 && leftUsers.Length == 0)
        {
            return;
        }

        if (changedUsers.Length > 0)
        {
            await UpdateChangedDevices(changedUsers, cancellationToken).ConfigureAwait(false);
        }

        // Left users are reset without a server query: each tracked device becomes Unknown and
        // loses its stored key.
        foreach (var userId in leftUsers)
        {
            MarkUserDevicesUnknown(userId);
        }

        // This runs for every non-empty update, including one where users only left, and only
        // after device states have been applied.
        InvalidateOutboundRoomSessions();
        account.WriteLog($"Matrix E2EE: processed device_lists update (changed={changedUsers.Length}, left={leftUsers.Length}); invalidated outbound room sessions.");
    }

    private async Task UpdateChangedDevices(string[] changedUsers, CancellationToken cancellationToken)
    {
        var keys = await FetchFilteredDeviceKeys(changedUsers, "device_lists refresh", cancellationToken).ConfigureAwait(false);
        ApplyFetchedDeviceStates(changedUsers, keys);
    }

    private async Task<KeysQueryResponse> FetchFilteredDeviceKeys(
        string[] userIds,
        string context,
        CancellationToken cancellationToken)
    {
        // The verifier runs before anything is applied, so whatever it drops from the response is
        // treated below as absent and reset to Unknown.
        var keys = await ChatClient.GetVerificationKeys(userIds, cancellationToken).ConfigureAwait(false);
        RemoveDeviceKeys(keys, context);
        return keys;
    }

    private void ApplyFetchedDeviceStates(IEnumerable<string> userIds, KeysQueryResponse keys)
    {
        foreach (var userId in userIds)
        {
            if (keys.DeviceKeys.TryGetValue(userId, out var userDevices))
            {
                UpsertUserDeviceTrustStates(userId, userDevices);
                RemoveMissingTrackedDevices(userId, userDevices);
            }
            else
            {
                // A user missing from the response has every tracked device reset, the same as a
                // user who left.
                MarkUserDevicesUnknown(userId);
            }
        }
    }

    private void UpsertUserDeviceTrustStates(string userId, Dictionary<string, DeviceKeys> userDevices)
    {
        foreach (var (deviceId, deviceKeys) in userDevices)
        {
            // A device with no non-empty "ed25519:<deviceId>" key keeps its earlier state and
            // stored key, and because it is still in userDevices it is not reset either.
            if (!TryGetCurrentEd25519Key(deviceId, deviceKeys, out var currentEd25519))
            {
                continue;
            }

            var trustKey = $"{userId}|{deviceId}";
            // The comparison reads the previously stored key, so it has to run before the next
            // line overwrites it; swapping them would hide every key change.
            UpdateObservedTrustState(userId, deviceId, trustKey, currentEd25519);
            Configuration.DeviceEd25519Keys[trustKey] = currentEd25519;
        }
    }

    private static bool TryGetCurrentEd25519Key(string deviceId, DeviceKeys deviceKeys, out string currentEd25519)
    {
        if (deviceKeys.Keys.TryGetValue($"ed25519:{deviceId}", out var key) && !key.IsNullOrEmpty())
        {
            currentEd25519 = key;
            return true;
        }

        currentEd25519 = string.Empty;
        return false;
    }

    private void UpdateObservedTrustState(string userId, string deviceId, string trustKey, string currentEd25519)
    {
        var state = Configuration.GetDeviceTrustState(userId, deviceId);

        // No stored key means a first sighting or a device reset earlier; only an Unknown state is
        // initialized, so any other existing state is kept.
        if (!Configuration.DeviceEd25519Keys.TryGetValue(trustKey, out var knownEd25519))
        {
            InitializeUnknownTrustState(userId, deviceId, state);
            return;
        }

        // Any ordinal difference in the key demotes the device to Unverified unless it is Blocked;
        // a matching key leaves the state as it is.
        if (!string.Equals(knownEd25519, currentEd25519, StringComparison.Ordinal))
        {
            MarkChangedDeviceUnverified(userId, deviceId, state);
        }
    }

    private void InitializeUnknownTrustState(string userId, string deviceId, DeviceTrustState state)
    {
        if (state != DeviceTrustState.Unknown)
        {
            return;
        }

        // Only the account's own device becomes Verified, and only when the configuration
        // IsVerified and both ids match exactly; every other device starts Unverified.
        DeviceTrustState initialState = IsOwnVerifiedDevice(userId, deviceId)
            ? DeviceTrustState.Verified
            : DeviceTrustState.Unverified;

        Configuration.SetDeviceTrustState(userId, deviceId, initialState);
    }

    private void MarkChangedDeviceUnverified(string userId, string deviceId, DeviceTrustState state)
    {
        if (state != DeviceTrustState.Blocked)
        {
            Configuration.SetDeviceTrustState(userId, deviceId, DeviceTrustState.Unverified);
        }
    }

    private bool IsOwnVerifiedDevice(string userId, string deviceId)
    {
        return Configuration.IsVerified
            && string.Equals(Configuration.UserId, userId, StringComparison.Ordinal)
            && string.Equals(Configuration.DeviceId, deviceId, StringComparison.Ordinal);
    }

    private void RemoveMissingTrackedDevices(string userId, Dictionary<string, DeviceKeys> userDevices)
    {
        foreach (var trackedKey in GetTrackedDeviceKeys(userId))
        {
            // For example, tracked key "@a:x|DEV" with userId "@a:x" (length 4) is sliced from
            // index 5, giving "DEV".
            var deviceId = trackedKey[(userId.Length + 1)..];
            if (!userDevices.ContainsKey(deviceId))
            {
                MarkTrackedDeviceUnknown(trackedKey);
            }
        }
    }

    private void MarkUserDevicesUnknown(string userId)
    {
        foreach (var trackedKey in GetTrackedDeviceKeys(userId))
        {
            MarkTrackedDeviceUnknown(trackedKey);
        }
    }

    private List<string> GetTrackedDeviceKeys(string userId)
    {
        // The "|" suffix keeps "@a:x" from matching "@a:xy|...", and ToList takes a snapshot
        // before entries are changed.
        return Configuration.DeviceTrustStates.Keys
            .Where(key => key.StartsWith($"{userId}|", StringComparison.Ordinal))
            .ToList();
    }

    private void MarkTrackedDeviceUnknown(string trackedKey)
    {
        // The entry stays as Unknown while the stored key is dropped, so when the device reappears
        // it is treated as a first sighting and gets an initial state again.
        Configuration.DeviceTrustStates[trackedKey] = DeviceTrustState.Unknown;
        Configuration.DeviceEd25519Keys.Remove(trackedKey);
    }

    private void InvalidateOutboundRoomSessions()
    {
        var outboundSessions = Configuration.RoomPrivateKeys;
        if (outboundSessions.Count > 0)
        {
            outboundSessions.Clear();
        }
    }

    private void RemoveDeviceKeys(KeysQueryResponse keys, string context)
    {
        DeviceKeysSignatureVerifier.RemoveUnsignedOrInvalidDeviceKeys(keys, context, account.WriteLog);
    }
}
