/*
 * Writes and reads an ASN.1 SEQUENCE holding an already encoded issuer name followed by an INTEGER
 * serial number. Encode checks that the issuer starts with a universal SEQUENCE tag, copies it in
 * as is, and then writes the serial number. Every public Decode overload ends in DecodeCore, and
 * any AsnContentException raised on the way is turned into a CryptographicException. When the
 * decoded bytes lie inside the caller's rebind memory, the fields slice that memory instead of
 * copying it.
 */
using System.Formats.Asn1;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.Asn1;
using System.Security.Cryptography.Asn1.Pkcs7;
using System.Security.Cryptography;
using System;

namespace RenriVel.Security.Asn1
{
    internal struct IssuerAndSerialNumberAsn
    {
        /// <summary>
        /// Holds the whole encoded issuer value, including its own tag and length, and that tag
        /// must be a universal SEQUENCE.
        /// </summary>
        internal ReadOnlyMemory<byte> Issuer;
        /// <summary>
        /// Holds the integer's content octets, as returned by ReadIntegerBytes and written back by
        /// WriteInteger.
        /// </summary>
        internal ReadOnlyMemory<byte> SerialNumber;

        internal void Encode(AsnWriter writer)
        {
            Encode(writer, Asn1Tag.Sequence);
        }

        /// <summary>
        /// The tag lets a caller write the structure under an implicit tag instead of SEQUENCE, and
        /// PopSequence must be given the same tag.
        /// </summary>
        internal void Encode(AsnWriter writer, Asn1Tag tag)
        {
            writer.PushSequence(tag);

            // Only the leading tag of Issuer is checked here: an empty span fails TryDecode, and a
            // tag such as SET throws before anything is written.
            if (!Asn1Tag.TryDecode(Issuer.Span, out Asn1Tag issuerTag, out _) ||
                !issuerTag.HasSameClassAndValue(new Asn1Tag(TagClass.Universal, (int)UniversalTagNumber.Sequence)))
            {
                throw new CryptographicException();
            }

            try
            {
                // WriteEncodedValue throws ArgumentException unless the span is exactly one
                // well-formed value, and that is reported as invalid DER.
                writer.WriteEncodedValue(Issuer.Span);
            }
            catch (ArgumentException e)
            {
                throw new CryptographicException(SR.Cryptography_Der_Invalid_Encoding, e);
            }

            writer.WriteInteger(SerialNumber.Span);
            writer.PopSequence(tag);
        }

        internal static IssuerAndSerialNumberAsn Decode(ReadOnlyMemory<byte> encoded, AsnEncodingRules ruleSet)
        {
            return Decode(Asn1Tag.Sequence, encoded, ruleSet);
        }

        internal static IssuerAndSerialNumberAsn Decode(
            Asn1Tag expectedTag,
            ReadOnlyMemory<byte> encoded,
            AsnEncodingRules ruleSet)
        {
            try
            {
                AsnValueReader reader = new AsnValueReader(encoded.Span, ruleSet);
                Decode(ref reader, expectedTag, rebind: encoded, out IssuerAndSerialNumberAsn decoded);
                // Rejects any bytes left after the sequence, so trailing data in the input fails.
                reader.ThrowIfNotEmpty();
                return decoded;
            }
            catch (AsnContentException e)
            {
                throw new CryptographicException(SR.Cryptography_Der_Invalid_Encoding, e);
            }
        }

        internal static void Decode(
            ref AsnValueReader reader,
            ReadOnlyMemory<byte> rebind,
            out IssuerAndSerialNumberAsn decoded)
        {
            Decode(ref reader, Asn1Tag.Sequence, rebind, out decoded);
        }

        internal static void Decode(
            ref AsnValueReader reader,
            Asn1Tag expectedTag,
            ReadOnlyMemory<byte> rebind,
            out IssuerAndSerialNumberAsn decoded)
        {
            try
            {
                DecodeCore(ref reader, expectedTag, rebind, out decoded);
            }
            catch (AsnContentException e)
            {
                throw new CryptographicException(SR.Cryptography_Der_Invalid_Encoding, e);
            }
        }

        private static void DecodeCore(
            ref AsnValueReader reader,
            Asn1Tag expectedTag,
            ReadOnlyMemory<byte> rebind,
            out IssuerAndSerialNumberAsn decoded)
        {
            decoded = default;
            // Moves the outer reader past the whole sequence, while sequenceReader sees only its
            // contents.
            AsnValueReader sequenceReader = reader.ReadSequence(expectedTag);
            ReadOnlySpan<byte> rebindSpan = rebind.Span;
            // PeekTag on empty contents throws AsnContentException, which the caller converts.
            if (!sequenceReader.PeekTag().HasSameClassAndValue(new Asn1Tag(TagClass.Universal, (int)UniversalTagNumber.Sequence)))
            {
                throw new CryptographicException();
            }
            ReadOnlySpan<byte> tmpSpan;
            int offset;

            tmpSpan = sequenceReader.ReadEncodedValue();
            // Overlaps gives the position of tmpSpan within rebind. For example, an issuer of 60
            // bytes that starts 4 bytes into rebind becomes rebind.Slice(4, 60). Otherwise the
            // bytes are copied, so the result never points into an unrelated buffer.
            decoded.Issuer = rebindSpan.Overlaps(tmpSpan, out offset)
                ? rebind.Slice(offset, tmpSpan.Length)
                : tmpSpan.ToArray();

            tmpSpan = sequenceReader.ReadIntegerBytes();
            decoded.SerialNumber = rebindSpan.Overlaps(tmpSpan, out offset)
                ? rebind.Slice(offset, tmpSpan.Length)
                : tmpSpan.ToArray();
            // Any element after the serial number makes the decode fail.
            sequenceReader.ThrowIfNotEmpty();
        }
    }
}
