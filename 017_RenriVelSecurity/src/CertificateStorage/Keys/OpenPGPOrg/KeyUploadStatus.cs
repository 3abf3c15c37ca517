/*
 * Key upload states, read and written as JSON strings matching these lowercase member names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg;

[JsonConverter(typeof(JsonStringEnumConverter<KeyUploadStatus>))]
public enum KeyUploadStatus
{ 
    unpublished = 0,
    published = 1,
    revoked = 2,
    pending = 3
}
