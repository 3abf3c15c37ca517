-- Schema of the security profile repository (RenriVel.Storage.Security.Data.DbSecurityProfileRepository), at its current version.
CREATE TABLE security_profiles.SecurityProfileItems (id INTEGER PRIMARY KEY, uniqueId BLOB, flags INTEGER NOT NULL DEFAULT 0, name TEXT, encryptionAlgorithm TEXT, encryptionAlgorithmKeyLength INTEGER, encryptionCertificateThumbprint TEXT, signatureAlgorithm TEXT, signatureCertificateThumbprint TEXT);
PRAGMA security_profiles.user_version=1;
