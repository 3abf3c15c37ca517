-- Schema of the certificate repository (RenriVel.Storage.Certificate.Data.DbCertificateRepository), at its current version.
CREATE TABLE certificates.CertificateItems (id INTEGER PRIMARY KEY, subject TEXT, issuer TEXT, thumbprint TEXT, friendlyName TEXT, notBefore INTEGER, notAfter INTEGER, flags INTEGER NOT NULL DEFAULT 0, certificate BLOB, password TEXT);
CREATE TABLE certificates.CertificateEmails (parentId INTEGER NOT NULL, email TEXT NOT NULL);
CREATE INDEX certificates.idx_CertificateEmailsParentId ON CertificateEmails (parentId);
CREATE INDEX certificates.idx_CertificateEmailsEmail ON CertificateEmails (email);
CREATE TABLE certificates.SerialNumbers (parentId INTEGER NOT NULL, serialNumber TEXT NOT NULL);
CREATE INDEX certificates.idx_SerialNumbersParentId ON SerialNumbers (parentId);
CREATE TABLE certificates.UploadStatus (id INTEGER PRIMARY KEY, parentId INTEGER NOT NULL, provider TEXT, uploaded INTEGER, verified INTEGER);
CREATE INDEX certificates.idx_UploadStatusParentId ON UploadStatus (parentId);
PRAGMA certificates.user_version=6;
