// Replacement for AsnValueReader, the span-based ASN.1 reader that .NET's own cryptography libraries
// compile in as shared source (internal there, not served by any package). Only the members the
// certificate ASN.1 decoders call (114 Security/Asn1, ASN1EncryptionKeyPreference); each one reads
// through System.Formats.Asn1's AsnDecoder and moves past what it read.
using System;
using System.Formats.Asn1;

namespace System.Security.Cryptography.Asn1
{
    internal ref struct AsnValueReader
    {
        private static readonly Asn1Tag SequenceTag = Asn1Tag.Sequence;

        private ReadOnlySpan<byte> data;
        private readonly AsnEncodingRules ruleSet;

        public AsnValueReader(ReadOnlySpan<byte> data, AsnEncodingRules ruleSet)
        {
            this.data = data;
            this.ruleSet = ruleSet;
        }

        public bool HasData => !data.IsEmpty;

        public void ThrowIfNotEmpty()
        {
            if (!data.IsEmpty)
                throw new AsnContentException("The encoded data has extra bytes after the value.");
        }

        public Asn1Tag PeekTag() => Asn1Tag.Decode(data, out _);

        public ReadOnlySpan<byte> ReadEncodedValue()
        {
            AsnDecoder.ReadEncodedValue(data, ruleSet, out _, out _, out int consumed);
            ReadOnlySpan<byte> encoded = data.Slice(0, consumed);
            data = data.Slice(consumed);
            return encoded;
        }

        public ReadOnlySpan<byte> ReadIntegerBytes(Asn1Tag? expectedTag = null)
        {
            ReadOnlySpan<byte> value = AsnDecoder.ReadIntegerBytes(data, ruleSet, out int consumed, expectedTag);
            data = data.Slice(consumed);
            return value;
        }

        public string ReadObjectIdentifier(Asn1Tag? expectedTag = null)
        {
            string oid = AsnDecoder.ReadObjectIdentifier(data, ruleSet, out int consumed, expectedTag);
            data = data.Slice(consumed);
            return oid;
        }

        public AsnValueReader ReadSequence(Asn1Tag? expectedTag = null)
        {
            AsnDecoder.ReadSequence(data, ruleSet, out int contentOffset, out int contentLength, out int consumed, expectedTag ?? SequenceTag);
            AsnValueReader contents = new AsnValueReader(data.Slice(contentOffset, contentLength), ruleSet);
            data = data.Slice(consumed);
            return contents;
        }
    }
}
