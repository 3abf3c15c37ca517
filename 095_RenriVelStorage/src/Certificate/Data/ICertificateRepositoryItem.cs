using System;
using System.Collections.Generic;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Certificate.Data;

/// <summary>
/// Represents a certificate object in the storage system, including its associated metadata, serialized data, and
/// relationships with other related objects.
/// </summary>
public interface ICertificateRepositoryItem : IRepositoryItem {
    #region -- Interface ICertificateRepositoryItem --

    /// <summary>
    /// A collection, so one item may carry several serial numbers; the interface sets no order or
    /// uniqueness for them.
    /// </summary>
    ICollection<string> SerialNumbers { get; }

    /// <summary>
    /// Gets a string that identifies the subject of the certificate.
    /// </summary>
    string Subject { get; }

    /// <summary>
    /// Gets a string that identifies the issuer of the certificate.
    /// </summary>
    string? Issuer { get; }

    /// <summary>
    /// Gets a string that identifies the thumbprint for the certificate.
    /// </summary>
    string Thumbprint { get; }

    /// <summary>
    /// Settable, unlike most members here. Several bits can be set at once, so combine them with
    /// bitwise OR and test them with a mask or HasFlag rather than with equality.
    /// </summary>
    CertificateObjectFlags Flags { get; set; }

    /// <summary>
    /// Gets the user-friendly name for the certificate.
    /// </summary>
    string FriendlyName { get; }

    /// <summary>
    /// Gets the NotBefore DateTime value for the certificate.
    /// </summary>
    DateTime NotBefore { get; }

    /// <summary>
    /// Gets the NotAfter DateTime value for the certificate.
    /// </summary>
    DateTime NotAfter { get; }

    /// <summary>
    /// Gets a reference to the byte serialization( .pfx .p12 .pem).
    /// </summary>
    byte[] SerializedCertificate { get; }

    /// <summary>
    /// Gets or sets the encrypted password used to access the private key of the certificate.
    /// </summary>
    string EncryptedPassword { get; set; }

    /// <summary>
    /// Gets the collection of email addresses that are associated with this certificate.
    /// </summary>
    ICollection<string> Emails { get; }

    /// <summary>
    /// A collection, so one certificate may hold several upload states; the interface sets no count
    /// or order for them.
    /// </summary>
    ICollection<CertificateUploadStatus> UploadStatus { get; }

    #endregion
}
