/*
 * Certificate validation error categories; the default value zero is Untrusted, while success is
 * the separate NoError member.
 */
namespace RenriVel.Security;

public enum ValidationErrorType
{ 
    Untrusted = 0,
    Revoked = 1,
    DateExpired = 2,
    DateNotValidYet = 3,
    KeySigningCredentials = 4,
    InvalidCertificate = 5,
    ValidationError = 6,
    MissingReferencedCertificate = 7,
    NoError = 8,
    Unknown = 9
}
