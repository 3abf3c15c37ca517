/*
 * Writes and reads an ASN.1 SEQUENCE made of an object identifier and one encoded value wrapped in
 * an explicit context-specific [0] tag. Encode opens the outer sequence, writes the identifier,
 * and nests the value inside a constructed [0] wrapper. It then closes the inner wrapper before
 * the outer one. Decoding reads the same layers in the same order and requires each layer to be
 * fully used. Errors from the library are turned into CryptographicException.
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
    internal struct OtherNameAsn
    {
        /// <summary>
        /// Holds the identifier in dotted-decimal text form, as ReadObjectIdentifier returns it and
        /// WriteObjectIdentifier expects it.
        /// </summary>
        internal string TypeId;
        /// <summary>
        /// Holds one complete encoded value, with its own tag, which sits inside the [0] wrapper.
        /// </summary>
        internal ReadOnlyMemory<byte> Value;

        internal void Encode(AsnWriter writer)
        {
            Encode(writer, Asn1Tag.Sequence);
        }

        internal void Encode(AsnWriter writer, Asn1Tag tag)
        {
            writer.PushSequence(tag);

            try
            {
                // A malformed or null identifier string raises an ArgumentException-derived error,
                // which is reported as invalid encoding.
                writer.WriteObjectIdentifier(TypeId);
            }
            catch (ArgumentException e)
            {
                throw new CryptographicException(SR.Cryptography_Der_Invalid_Encoding, e);
            }

            // PushSequence with a context-specific [0] tag writes a constructed [0] wrapper, so
            // Value ends up explicitly tagged.
            writer.PushSequence(new Asn1Tag(TagClass.ContextSpecific, 0));

            try
            {
                // An empty Value, or one holding more than one value, is rejected by
                // WriteEncodedValue.
                writer.WriteEncodedValue(Value.Span);
            }
            catch (ArgumentException e)
            {
                throw new CryptographicException(SR.Cryptography_Der_Invalid_Encoding, e);
            }

            // The inner wrapper has to be closed before the outer sequence, because the writer
            // nests scopes.
            writer.PopSequence(new Asn1Tag(TagClass.ContextSpecific, 0));
            writer.PopSequence(tag);
        }

        internal static OtherNameAsn Decode(ReadOnlyMemory<byte> encoded, AsnEncodingRules ruleSet)
        {
            return Decode(Asn1Tag.Sequence, encoded, ruleSet);
        }

        internal static OtherNameAsn Decode(
            Asn1Tag expectedTag,
            ReadOnlyMemory<byte> encoded,
            AsnEncodingRules ruleSet)
        {
            try
            {
                AsnValueReader reader = new AsnValueReader(encoded.Span, ruleSet);
                // Any AsnContentException thrown by DecodeCore is converted by the surrounding
                // catch.
                DecodeCore(ref reader, expectedTag, encoded, out OtherNameAsn decoded);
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
            out OtherNameAsn decoded)
        {
            Decode(ref reader, Asn1Tag.Sequence, rebind, out decoded);
        }

        internal static void Decode(
            ref AsnValueReader reader,
            Asn1Tag expectedTag,
            ReadOnlyMemory<byte> rebind,
            out OtherNameAsn decoded)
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
            out OtherNameAsn decoded)
        {
            decoded = default;
            AsnValueReader sequenceReader = reader.ReadSequence(expectedTag);
            AsnValueReader explicitReader;
            ReadOnlySpan<byte> rebindSpan = rebind.Span;

            decoded.TypeId = sequenceReader.ReadObjectIdentifier();
            // Reads the constructed [0] wrapper, and explicitReader is limited to its contents.
            explicitReader = sequenceReader.ReadSequence(new Asn1Tag(TagClass.ContextSpecific, 0));
            {
                ReadOnlySpan<byte> tmpSpan;
                int offset;

                tmpSpan = explicitReader.ReadEncodedValue();
                // The value is sliced from rebind when it lies inside it, and copied otherwise.
                decoded.Value = rebindSpan.Overlaps(tmpSpan, out offset)
                    ? rebind.Slice(offset, tmpSpan.Length)
                    : tmpSpan.ToArray();
            }
            // The wrapper must hold exactly one value, and the outer sequence must end right after
            // the wrapper.
            explicitReader.ThrowIfNotEmpty();
            sequenceReader.ThrowIfNotEmpty();
        }
    }
}
