/*
 * Converts between an issuer name plus upper-case hex serial number and their ASN.1
 * IssuerAndSerialNumber encoding under implicit context-specific tag 0. One constructor parses
 * existing bytes into the two strings. The other builds the bytes from a certificate's first
 * serial number and its issuer name.
 */
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Formats.Asn1;
using System.Linq;
using RenriVel.Security.Asn1;
using RenriVel.Storage.Certificate;
using RenriVel.Utils;
using RenriVel.Utils.Buffers;

namespace RenriVel.Security
{
    /// <summary>
    /// https://datatracker.ietf.org/doc/html/draft-ietf-lamps-cms-sha256-05#section-2.1
    /// https://google.github.io/end-to-end/internal/specification/api_documents/autocrypt.pdf
    /// </summary>
    public class ASN1EncryptionKeyPreference
    {
        #region CTOR

        public ASN1EncryptionKeyPreference(byte[] data)
        {
            RawData = data;
            AsnValueReader valueReader = new AsnValueReader(data, AsnEncodingRules.BER);

            // If the data is empty or starts with any other tag, nothing is decoded and
            // SerialNumber and IssuerName stay null while RawData still holds the input.
            if (valueReader.HasData && valueReader.PeekTag().HasSameClassAndValue(new Asn1Tag(TagClass.ContextSpecific, 0, false)))
            {
                IssuerAndSerialNumberAsn.Decode(ref valueReader, new Asn1Tag(TagClass.ContextSpecific, 0, false), data, out IssuerAndSerialNumberAsn decoded);
                IssuerName = new System.Security.Cryptography.X509Certificates.X500DistinguishedName(decoded.Issuer.ToArray()).Name;
                // Serial bytes become two upper-case hex digits each, so bytes 0x0A 0x1F give
                // "0A1F".
                SerialNumber = HexConverter.ToString(decoded.SerialNumber.Span, HexConverter.Casing.Upper);
            }
        }

        [SuppressMessage("ReSharper", "InvokeAsExtensionMethod")]
        [SuppressMessage("Performance", "SYSLIB1045:Convert to \'GeneratedRegexAttribute\'.", Justification = "<Pending>")]
        [SuppressMessage("Minor Code Smell", "S3267:Loops should be simplified with \"LINQ\" expressions", Justification = "<Pending>")]
        public ASN1EncryptionKeyPreference(Certificate certificate)
        {
            // First throws if the certificate has no serial numbers.
            SerialNumber = certificate.SerialNumbers.First();
            IssuerName = certificate.IssuerName;

            // Each byte takes two hex characters, so "0A1F" gives 2 bytes.
            int serialByteCount = SerialNumber.Length / 2;
            using (ArrayPool<byte>.Shared.RefRent(serialByteCount, out byte[] bytes))
            {
                // A rented array can be longer than requested, so only the first serialByteCount
                // bytes are used.
                Memory<byte> decoded = bytes.AsMemory(0, serialByteCount);
                bool operation = HexConverter.TryDecodeFromUtf16(SerialNumber, decoded.Span);
                System.Formats.Asn1.AsnWriter writer = new System.Formats.Asn1.AsnWriter(AsnEncodingRules.DER);

                IssuerAndSerialNumberAsn issuerAndSerialNumber =
                    new IssuerAndSerialNumberAsn()
                    {
#pragma warning disable SYSLIB0026
                        Issuer = new System.Security.Cryptography.X509Certificates.X500DistinguishedName(IssuerName).RawData,
#pragma warning restore SYSLIB0026
                        SerialNumber = decoded
                    };

                issuerAndSerialNumber.Encode(writer, new Asn1Tag(TagClass.ContextSpecific, 0, false));

                // Encoding happens inside the using block because the serial number still points
                // into the rented array, which is returned when the block ends.
                RawData = writer.Encode();
            }
        }

        #endregion

        public string SerialNumber { get; private set; }

        public string IssuerName { get; private set; }

        public byte[] RawData { get; private set; }
    }
}
