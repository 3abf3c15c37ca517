namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// Trust state of a device. Unknown is the default (zero) value.
/// </summary>
public enum DeviceTrustState
{
    /// <summary>
    /// The device verification state is unknown.
    /// </summary>
    Unknown,

    /// <summary>
    /// The device was found but is not verified.
    /// </summary>
    Unverified,

    /// <summary>
    /// The device was found and has been verified.
    /// </summary>
    Verified,

    /// <summary>
    /// The user has blocked this device.
    /// </summary>
    Blocked,
}
