/*
 * Read-only profile data: id, display name, photo URI and lookup key.
 */
namespace RenriVel.Mobile.Utils;

public interface IDeviceProfile
{
    string Id { get; }

    string DisplayName { get; }

    string PhotoUri { get; }

    string LookupKey { get; }
}
