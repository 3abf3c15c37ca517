using System;
using System.Buffers;
using System.Buffers.Text;
using System.Linq;

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Base interface for IMAP response codes.
    /// Response codes are optional parts of response texts that provide additional information.
    /// </summary>
    public interface IResponseCode { }

    /// <summary>
    /// Unknown response code. Used for response codes that are not recognized by parser.
    /// </summary>
    public class UnknownResponseCode : IResponseCode
    {
        /// <summary>
        /// Gets the response text of unknown response code.
        /// </summary>
        public string ResponseText { get; }

        private UnknownResponseCode(string text)
            => ResponseText = text;

        /// <summary>
        /// Parses an unknown response code from the given input sequence.
        /// </summary>
        /// <param name="input">The raw byte sequence containing the response code</param>
        /// <returns>A new UnknownResponseCode instance with the parsed response text</returns>
        /// <remarks>
        /// This method always succeeds and creates an UnknownResponseCode with the raw response text.
        /// Use this when the response code type cannot be determined or is not explicitly supported.
        /// </remarks>
        internal static UnknownResponseCode Parse(in ReadOnlySequence<byte> input)
        {
            // Leading blanks are dropped so ResponseText starts at the code name.
            var input2 = input.TrimStart();
            return new UnknownResponseCode(input2.GetUtf8String());
        }

        /// <summary>
        /// Result is response code text.
        /// </summary>
        /// <param name="unknown"></param>
        public static implicit operator string(UnknownResponseCode unknown)
            => unknown.ResponseText;

        /// <inheritdoc/>
        public override string ToString()
            => "[" + ResponseText + "]";
    }

    /// <summary>
    /// This response code is returned as part of response line.
    /// It means that server does not suport MODSEQ value.
    /// </summary>
    public class NoModSeqResponseCode : IResponseCode
    {
        private NoModSeqResponseCode() { }

        /// <summary>
        /// These codes carry no data, so one shared instance serves every response.
        /// </summary>
        internal static NoModSeqResponseCode Instance { get; } = new NoModSeqResponseCode();

        /// <inheritdoc/>
        public override string ToString() => "[NOMODSEQ]";
    }

    /// <summary>
    /// Descriptor for a try create response code.
    /// </summary>
    public class TryCreateResponseCode : IResponseCode
    {
        private TryCreateResponseCode() { }

        internal static TryCreateResponseCode Instance { get; } = new TryCreateResponseCode();

        /// <inheritdoc/>
        public override string ToString() => "[TRYCREATE]";
    }

    /// <summary>
    /// Descriptor for an already exists response code.
    /// </summary>
    public class AlreadyExistsResponseCode : IResponseCode
    {
        private AlreadyExistsResponseCode() { }

        internal static AlreadyExistsResponseCode Instance { get; } = new AlreadyExistsResponseCode();

        /// <inheritdoc/>
        public override string ToString() => "[ALREADYEXISTS]";
    }

    /// <summary>
    /// Server implementation error response code.
    /// </summary>
    public class ServerBugResponseCode : IResponseCode
    {
        private ServerBugResponseCode() { }

        internal static ServerBugResponseCode Instance { get; } = new ServerBugResponseCode();

        /// <inheritdoc/>
        public override string ToString() => "[SERVERBUG]";
    }

    /// <summary>
    /// Represents response codes in IMAP responses per RFC 9051.
    /// </summary>
    internal static class ResponseCode
    {
        /// <summary>
        /// Member names must match the code keywords exactly, since CODES is built from the enum
        /// and Switch maps a name back to its member; Unknown is 0 so unmatched names fall to the
        /// default.
        /// </summary>
        private enum ResponseCodes
        {
            Unknown = 0,
            MODIFIED,
            COPYUID,
            APPENDUID,
            ALERT,
            PERMANENTFLAGS,
            TRYCREATE,
            ALREADYEXISTS,
            UIDNEXT,
            UIDVALIDITY,
            HIGHESTMODSEQ,
            NOMODSEQ,
            MODSEQ,
            SERVERBUG,
            CLIENTBUG,
            BADURL,
            NONEXISTENT,
            TOOBIG,
            EXPUNGEISSUED,
            UNAVAILABLE,
            CAPABILITY,
            AUTHENTICATIONFAILED,
            MESSAGELIMIT,
            ANNOTATIONS
        }
        /// <summary>
        /// Built once from ResponseCodes in declaration order; keep the enum and this table in
        /// step.
        /// </summary>
        private static readonly SequenceComparable[] CODES = SequenceComparable.FromEnum<ResponseCodes>();

        /// <summary>
        /// Parses an IMAP response code from the given sequence containing the code content.
        /// </summary>
        /// <param name="input">The sequence containing the response code content</param>
        /// <returns>A parsed response code</returns>
        public static IResponseCode Parse(in ReadOnlySequence<byte> input)
        {
            // The code name ends at the first space; a code with no arguments, such as [ALERT], is
            // the whole input.
            var sr = new SequenceReader<byte>(input);
            if (!sr.TryReadTo(out ReadOnlySequence<byte> rs, (byte)' ', true))
                rs = input;

            // Skips any extra spaces so every argument parser starts at its first non-blank byte.
            sr.AdvancePast((byte)' ');
            switch ((ResponseCodes)CODES.Switch(rs))
            {
                case ResponseCodes.MODIFIED:
                    // Codes with structured or list arguments get the entire remainder, not just
                    // the first word.
                    if (ModifiedResponseCode.TryParse(sr.Sequence.Slice(sr.Position), out var m))
                        return m;

                    break;

                case ResponseCodes.COPYUID:
                    if (CopyUidResponseCode.TryParse(sr.Sequence.Slice(sr.Position), out var c))
                        return c;

                    break;

                case ResponseCodes.APPENDUID:
                    if (AppendUidResponseCode.TryParse(sr.Sequence.Slice(sr.Position), out var a))
                        return a;

                    break;

                case ResponseCodes.UIDVALIDITY:
                    // Single-number codes get only the first word, so trailing text cannot break
                    // the number.
                    if (UidValidityResponseCode.TryParse(GetArgument(sr), out var i))
                        return i;

                    break;

                case ResponseCodes.UIDNEXT:
                    if (UidNextResponseCode.TryParse(GetArgument(sr), out var n))
                        return n;

                    break;

                case ResponseCodes.HIGHESTMODSEQ:
                    if (HighestModSeqResponseCode.TryParse(GetArgument(sr), out var h))
                        return h;

                    break;

                case ResponseCodes.PERMANENTFLAGS:
                    if (PermanentFlagsResponseCode.TryParse(sr.Sequence.Slice(sr.Position), out var p))
                        return p;

                    break;

                case ResponseCodes.NOMODSEQ:
                    return NoModSeqResponseCode.Instance;

                case ResponseCodes.MODSEQ:
                    if (ModSeqResponseCode.TryParse(GetArgument(sr), out var md))
                        return md;

                    break;

                case ResponseCodes.ALERT:
                    // When no space was found nothing was consumed, so ALERT gets an empty
                    // argument in place of the code name itself.
                    if (AlertResponseCode.TryParse(sr.Consumed <= 0 ? default : sr.Sequence.Slice(sr.Position), out var al))
                        return al;

                    break;

                case ResponseCodes.TRYCREATE:
                    return TryCreateResponseCode.Instance;

                case ResponseCodes.ALREADYEXISTS:
                    return AlreadyExistsResponseCode.Instance;

                case ResponseCodes.SERVERBUG:
                    return ServerBugResponseCode.Instance;

                case ResponseCodes.CLIENTBUG:
                    return ClientBugResponseCode.Instance;

                case ResponseCodes.NONEXISTENT:
                    return NonExistentResponseCode.Instance;

                case ResponseCodes.EXPUNGEISSUED:
                    return ExpungeIssuedResponseCode.Instance;

                case ResponseCodes.BADURL:
                    return BadUrlResponseCode.Instance;

                case ResponseCodes.TOOBIG:
                    return TooBigResponseCode.Instance;

                case ResponseCodes.UNAVAILABLE:
                    return UnavailableResponseCode.Instance;

                case ResponseCodes.AUTHENTICATIONFAILED:
                    return AuthenticationFailedResponseCode.Instance;

                case ResponseCodes.CAPABILITY:
                    if (CapabilityResponseCode.TryParse(sr.Sequence.Slice(sr.Position), out var cpb))
                        return cpb;

                    break;

                case ResponseCodes.MESSAGELIMIT:
                    if (MessageLimitResponseCode.TryParse(sr.Sequence.Slice(sr.Position), out var ml))
                        return ml;

                    break;

                case ResponseCodes.ANNOTATIONS:
                    if (AnnotationsResponseCode.TryParse(GetArgument(sr), out var ann))
                        return ann;

                    break;
            }

            // Any unmatched name or failed argument parse ends here, keeping the raw text rather
            // than throwing.
            return UnknownResponseCode.Parse(input);
        }

        /// <summary>
        /// Returns the next space-delimited word, or the rest of the sequence when there is no
        /// further space; sr is copied so the caller's position is unchanged.
        /// </summary>
        internal static ReadOnlySequence<byte> GetArgument(in SequenceReader<byte> sr)
        {
            var sr2 = sr;
            if (!sr2.TryReadTo(out ReadOnlySequence<byte> rs, (byte)' ', true))
                return sr.Sequence.Slice(sr.Position);

            return rs;
        }
    }
}
