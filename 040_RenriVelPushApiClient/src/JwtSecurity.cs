using System;

namespace RenriVel.Push.Api.Client;

/// <summary>
/// Specifies the JSON Web Token protection mechanisms that are in effect.
/// </summary>
[Flags]
public enum JwtSecurity
{
    /// <summary>
    /// No JSON Web Token protection.
    /// </summary>
    None = 0x0,

    /// <summary>
    /// The JSON Web Token contains a digital signature.
    /// </summary>
    Sign = 0x1,

    /// <summary>
    /// The payload is encrypted.
    /// </summary>
    Encrypt = 0x2
}
