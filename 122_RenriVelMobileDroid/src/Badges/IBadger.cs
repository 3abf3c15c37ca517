namespace RenriVel.Mobile.Droid.Badges;

/// <summary>
/// This is one adapter for a launcher's unread-count badge. Send takes a count of zero or more and
/// reports success through its return value.
/// </summary>
public interface IBadger
{
    /// <summary>
    /// The display name of the launcher adapter.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The method of badge.
    /// </summary>
    string Method { get; }

    /// <summary>
    /// The full set of supported launchers.
    /// </summary>
    string[] SupportedLaunchers { get; }

    /// <summary>
    /// Whether this adapter is supported on the current device.
    /// </summary>
    bool IsSupported { get; }

    /// <summary>
    /// Sends the number to the current device and badges the application with it.
    /// This may fail if the number is invalid or the device is not supported.
    /// </summary>
    /// <param name="number">The number to show. This must be greater than, or equal to zero.</param>
    /// <returns>Returns a boolean value if it was successful or not.</returns>
    bool Send(int number);
}

/// <summary>
/// This adapter delivers the count as a broadcast sent with Action.
/// </summary>
public interface IBroadcastBadger : IBadger
{
    /// <summary>
    /// The action to specify when sending the broadcast.
    /// </summary>
    string? Action { get; }

    /// <summary>
    /// Sends the number to the current device and badges the application with it using a broadcast.
    /// This may fail if the number is invalid or the device is not supported.
    /// </summary>
    /// <param name="number">The number to show. This must be greater than, or equal to zero.</param>
    /// <returns>Returns a boolean value if it was successful or not.</returns>
    bool SendBroadcast(int number);
}

/// <summary>
/// This adapter writes the count to the content provider at ContentProviderUri.
/// </summary>
public interface IContentValuesBadger : IBadger
{
    /// <summary>
    /// The content provider <see cref="System.Uri"/> for the current device provider.
    /// </summary>
    System.Uri? ContentProviderUri { get; }

    /// <summary>
    /// Sends the number to the current device and badges the application with it.
    /// This may fail if the number is invalid or the device is not supported.
    /// </summary>
    /// <param name="number">The number to show. This must be greater than, or equal to zero.</param>
    /// <returns>Returns a boolean value if it was successful or not.</returns>
    bool SendContentValues(int number);
}
