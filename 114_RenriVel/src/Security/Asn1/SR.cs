namespace RenriVel.Security.Asn1;

/// <summary>
/// The error text these ASN.1 readers and writers raise (the framework's own SR is internal to its
/// assembly).
/// </summary>
internal static class SR
{
    internal const string Cryptography_Der_Invalid_Encoding = "ASN1 corrupted data.";
}
