using System;

namespace RenriVel.Security.CertificateStorage;

/// <summary>
/// Presence status.
/// </summary>
[Flags]
public enum CertificatePresenceStatus
{   
    /// <summary>
    /// Certificate not found after searching.
    /// </summary>
    NotFound = 0,

    /// <summary>
    /// Certificate found.
    /// </summary>
    Found = 1,

    /// <summary>
    /// Certificate has been searched for.
    /// </summary>
    Searched = 2,

    /// <summary>
    /// Certificate has been downloaded.
    /// </summary>
    Downloaded = 4,
    
    /// <summary>
    /// It is an SMIME certificate.
    /// </summary>
    SMIME = 8, 
    
    /// <summary>
    /// It is a PGP certificate.
    /// </summary>
    PGP = 16
}
