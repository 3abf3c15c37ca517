/*
 * Represents an IMAP parenthesized list: it holds values, writes them to a pipe, and parses them
 * from incoming response lines. Output walks the items recursively, passes SpecialParameter items
 * to their own writers and nested read-only lists back to itself, then flushes. Parsing keeps a
 * stack of open lists to track nesting and sends each token to the quoted, literal, BODY[...] or
 * bare-word parser. AppendPart then adds the value and decides whether to continue, close lists,
 * or stop. When a NotificationContext is given, it is told of every stack push and pop, and the
 * finally block pops whatever is still open.
 */
using RenriVel.Imap.Base.Notifications;
using RenriVel.Utils.Text;
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.IO.Pipelines;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base;

public sealed class ListParameter : SpecialParameter, IEnumerable<object>
{
    private ListParameter()
    {
        // Backing store for the shared EMPTY instance.
        this.parameters = [];
    }
    public ListParameter(IEnumerable<object> parameters)
    {
        // A ListParameter argument is wrapped as one element, so passing a list nests it instead
        // of flattening it. Read-only lists are kept as given, and any other enumerable is copied
        // into an array.
        this.parameters = parameters switch
        {
            ListParameter list => [list],
            IReadOnlyList<object> readOnly => readOnly,
            _ => [.. parameters]
        };
    }
    public ListParameter(params object[] parameters)
    {
        // The array reference is stored as is, so later changes to the caller's array show up in
        // this list.
        this.parameters = parameters;
    }

    internal override async Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
    {
        // Recursive writer: a nested IReadOnlyList item becomes its own parenthesized group.
        // ListParameter items match the SpecialParameter case first and write themselves.
        async Task WriteListAsync(IReadOnlyList<object> parameters)
        {
            bool first = true;
            writer.WriteAsciiChar('(');
            foreach (object param in parameters)
            {
                // A space goes only between items, so two items give "(x y)" and an empty list
                // gives "()".
                if (!first)
                    writer.WriteAsciiChar(' ');
                first = false;

                switch (param)
                {
                    case SpecialParameter special:
                        await special.OutputAsync(writer, literalCompletion, cancellationToken).ConfigureAwait(false);
                        break;
                    case IReadOnlyList<object> list:
                        await WriteListAsync(list).ConfigureAwait(false);
                        break;
                    default:
                        await writer.WriteObjectAsync(param, cancellationToken).ConfigureAwait(false);
                        break;
                }
            }
            writer.WriteAsciiChar(')');
        }
        await WriteListAsync(parameters).ConfigureAwait(false);

        // The flush happens once, after the whole tree is written. Nested ListParameter items also
        // flush inside their own OutputAsync.
        await writer.FlushAsync(cancellationToken).ConfigureAwait(false);
    }
    public override string ToString()
    {
        StringBuilder builder = StringBuilderCache.Acquire(16);
        builder.Append('(');
        // Each item is formatted by its own ToString, and every item is followed by a space that
        // is trimmed afterwards. Items 1 and "A" give "(1 A)".
        foreach (object parameter in parameters)
        {
            builder.Append(parameter);
            builder.Append(' ');
        }
        if (parameters.Count > 0)
            builder.Length--;
        builder.Append(')');
        return StringBuilderCache.GetStringAndRelease(builder);
    }
    public IEnumerator<object> GetEnumerator() => parameters.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public object this[int index] => parameters[index];
    public int Count => parameters.Count;

    /// <summary>
    /// Delimiters that end a bare, unquoted token.
    /// </summary>
    private static readonly ReadOnlyMemory<byte> SPACE_OR_PARENT = new byte[]
    {
        (byte)' ', (byte)')'
    };
    private static readonly SequenceComparable BODY = "BODY[";
    private static readonly SequenceComparable NIL = "NIL";
    private static readonly SequenceComparable OK = "* OK";

    public static readonly ListParameter EMPTY = new ListParameter();

    private readonly IReadOnlyList<object> parameters;

    /// <summary>
    /// Returns (null, input) unchanged when input does not start with '('. Otherwise it returns the
    /// parsed items and the input remaining after the matching ')'. "()" yields an empty array.
    /// </summary>
    internal static async ValueTask<ParseResult<IReadOnlyList<object>>> ParseInputAsync(PipeReader reader, LineSequence input, CancellationToken cancellationToken,
        bool catchUid = false, NotificationContext? context = null)
    {
        if (input.IsEmpty || input.FirstAsciiChar != '(')
            return (null, input);

        input = input.Slice(1);
        input = input.TrimStart();
        if (input.IsEmpty)
            throw new ImapFormatException("Invalid list parameter format - no closing ')' symbol found", input);
        if (input.FirstAsciiChar == ')')
            return (Array.Empty<object>(), input.Slice(1));

        // The root list sits at the bottom of the stack, so a stack count of 1 means only the top
        // level is open.
        List<object> parameters = new List<object>();
        Stack<List<object>> listStack = new Stack<List<object>>();
        listStack.Push(parameters);
        context?.PushListParameter(parameters);
        try
        {
            while (!input.IsEmpty)
            {
                bool returnedFromLiteral = false;
                object? partContent = null;
                char c = input.FirstAsciiChar;
                if (c is ' ')
                {
                    while (!input.IsEmpty && input.FirstAsciiChar is ' ')
                        input = input.Slice(1);
                    continue;
                }
                if (c is '(')
                {
                    LineSequence list = input.Slice(1);
                    input = list.TrimStart();
                    if (input.IsEmpty)
                        throw new ImapFormatException("Invalid list parameter format - no closing ')' symbol found", input);
                    // Limits nesting depth: opening another list while more than 2048 are on the
                    // stack throws.
                    if (listStack.Count > 2048)
                        throw new ImapFormatException("Too many nested LIST parameters", input);

                    List<object> sublist = new List<object>();
                    listStack.Push(sublist);
                    context?.PushListParameter(sublist);
                    continue;
                }
                // A ')' reaches the loop only when AppendPart did not consume it. At top level
                // this ends parsing; otherwise the finished sublist is popped and appended to its
                // parent.
                if (c is ')')
                {
                    input = input.Slice(1);
                    if (listStack.Count == 1)
                        break;

                    partContent = listStack.Pop();
                    context?.PopListParameter();
                    if (AppendPart(partContent, true, false) is PartResult.Stop)
                        return (parameters, input);

                    continue;
                }

                // After the closing quote, TryGetExtraData appends any characters that run on
                // without a space or ')' and joins them to the same value.
                if (c is '"')
                {
                    (string dq, input) = await QuotedParameter.ParseInputAsync(reader, input, cancellationToken, null).ConfigureAwait(false);
                    partContent = dq;
                    if (TryGetExtraData(out string? extra))
                    {
                        partContent = (string)partContent + extra;
                    }
                }
                else if (IsLiteralStart(input))
                {
                    // A literal's data ends the current line, so the next line is read to continue
                    // the list. returnedFromLiteral lets AppendPart recognise an untagged "* OK"
                    // line.
                    partContent = await LiteralParameter.ParseDataAsync(reader, input, context, cancellationToken).ConfigureAwait(false);
                    returnedFromLiteral = true;
                    input = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);
                }
                else if (input.Sequence.StartsWith(BODY))
                {
                    // BODY[...] tokens are kept whole as one string because the brackets may
                    // contain spaces and parentheses.
                    if (!ParseBodyParameter(ref input, out partContent))
                        throw new ImapFormatException($"Invalid BODY parameter format", input);
                }
                else
                {
                    ParseNonStringParameter(out partContent);
                }

                switch (AppendPart(partContent, false, returnedFromLiteral))
                {
                    case PartResult.Stop:
                        return (parameters, input);
                    // An untagged "* OK" line after a literal is skipped: the reader is advanced
                    // past it and the following line becomes the input.
                    case PartResult.SkipOkLine:
                        reader.AdvanceTo(input);
                        input = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);
                        break;
                }
            }

            return (parameters, input);
        }
        catch (ImapFormatException ex)
        when (catchUid)
        {
            // With catchUid, the failure is tagged with the UID seen so far: each "UID" word
            // followed by a ulong that fits in uint is stored in ex.Data["UID"], and the last
            // match wins.
            for (int i = 0; i < parameters.Count - 1; i++)
            {
                if (parameters[i] is string str && str.Equals("UID", StringComparison.OrdinalIgnoreCase) &&
                    parameters[i + 1] is ulong uid && uid <= uint.MaxValue)
                {
                    ex.Data["UID"] = (uint)uid;
                }
            }
            throw;
        }
        finally
        {
            // Pops the context once for every list still on the stack, the root included. Lists
            // already popped were reported when they were removed, so the context's count ends
            // balanced.
            if (context is not null)
            {
                while (listStack.Count > 0)
                {
                    context.PopListParameter();
                    listStack.Pop();
                }
            }
        }

        bool TryGetExtraData(out string? extra)
        {
            extra = null;
            // Runs only when the closing quote is followed by something other than a space or ')'.
            // It scans for a later quote that is followed by a space, ')' or the end of the input.
            // The extra text stops before that quote, which stays in the input. If no such quote
            // exists, the rest of the line is taken. For input abc" x, extra is "abc" and the
            // input becomes " x.
            if (!input.IsEmpty && input.FirstAsciiChar is not ' ' and not ')')
            {
                SequenceReader<byte> reader = new SequenceReader<byte>(input);
                while (reader.TryAdvanceTo((byte)'"'))
                {
                    if (reader.TryPeek(out byte next) && next is not (byte)' ' and not (byte)')')
                        continue;

                    reader.Rewind(1);
                    extra = input.Sequence.Slice(0, reader.Position).GetUtf8String();
                    input = input.Slice(reader.Position);
                    return true;
                }
                extra = input.Sequence.GetUtf8String();
                input = input.Slice(input.End);
                return true;
            }

            return false;
        }
        // Adds the value to the innermost open list, then checks the next character. Each ')'
        // closes a list, and the loop appends the closed list to its parent and checks again. For
        // "a))" at depth 2: a is added, the first ')' pops the sublist into the root, and the
        // second ')' returns Stop.
        PartResult AppendPart(object? partContent, bool returnedFromList, bool returnedFromLiteral)
        {
            while (true)
            {
                var list = listStack.Peek();
                // Throws once a list already holds more than 65,536 items.
                if (list.Count > 65_536)
                    throw new ImapFormatException("Too many LIST parameters", input);
                list.Add(partContent);

                // An item must be followed by something on the same line; a line that ends without
                // ')' is a format error.
                if (input.IsEmpty)
                    throw new ImapFormatException("Missing LIST parameter ending ')'", input);

                switch (input.FirstAsciiChar)
                {
                    case ' ':
                        input = input.Slice(1);
                        return PartResult.Continue;
                    case '{':
                        return PartResult.Continue; // continued
                    // Only after a literal is an untagged "* OK" line expected here.
                    case '*' when returnedFromLiteral:
                        return input.Sequence.StartsWith(OK) ? PartResult.SkipOkLine : PartResult.Continue; // continued (SELECT, EXAMINE)
                    case '(':
                        return PartResult.Continue;
                    case ')':
                        input = input.Slice(1);
                        if (listStack.Count == 1)
                            return PartResult.Stop;
                        break;
                    // After a closed sublist, the character is left for the next token. Otherwise,
                    // at top level parsing stops without consuming it, and when nested, the
                    // current list is closed.
                    default:
                        if (returnedFromList)
                            return PartResult.Continue; // cannot be after a LIST.

                        if (listStack.Count <= 1)
                            return PartResult.Stop; // Exits the top-level list.
                        break;
                }

                partContent = listStack.Pop();
                context?.PopListParameter();
                returnedFromList = true;
                returnedFromLiteral = false;
            }
        }
        // Reads up to a space or ')' and throws if the line ends without either. "0" becomes 0UL,
        // digits starting with 1 to 9 become a ulong, NIL becomes null, known IMAP words become
        // their cached string, and anything else becomes UTF-8 text. For example, "0123" stays a
        // string.
        void ParseNonStringParameter(out object? p)
        {
            p = null;
            SequenceReader<byte> reader = new SequenceReader<byte>(input);
            if (!reader.TryReadToAny(out ReadOnlySequence<byte> param, SPACE_OR_PARENT.Span, advancePastDelimiter: false))
                throw new ImapFormatException("failed to read any unquoted string", input);
            input = input.Slice(reader.Position);

            if (!param.IsEmpty)
            {
                var span = param.FirstSpan;
                if (span[0] is (byte)'0' && param.Length == 1)
                {
                    p = 0UL;
                    return;
                }
            }

            // When the number cannot be read as a ulong, the token falls through to the word
            // checks below.
            if (param.FirstAsciiInRange('1', '9') && param.TryReadUnsignedLong(out ulong ul))
            {
                p = ul;
                return;
            }

            if (param.EqualsTo(NIL))
            {
                return;
            }

            if (param.IsKnownImapWord(out string? word))
            {
                p = word;
                return;
            }

            p = param.GetUtf8String();
        }
        // Takes the token through ']' plus an optional <...> partial range, so "BODY[HEADER]<0> x"
        // yields "BODY[HEADER]<0>". It returns false when either closing bracket is missing.
        bool ParseBodyParameter(ref LineSequence input, out object? partContent)
        {
            partContent = null;
            SequenceReader<byte> reader = new SequenceReader<byte>(input.Sequence);
            if (!reader.TryAdvanceTo((byte)']', true))  // ]
                return false;
            if (reader.TryPeek(out byte b) && b is (byte)'<' &&
                    !reader.TryAdvanceTo((byte)'>', true)) // <23>
                return false;

            partContent = input.Sequence.Slice(0, reader.Position).GetUtf8String();
            input = input.Slice(reader.Position);
            return true;
        }
        // A literal starts with '{' or with "~{", the binary literal8 form.
        bool IsLiteralStart(in LineSequence input)
        {
            if (input.FirstAsciiChar == '{')
                return true;

            if (input.FirstAsciiChar == '~')
            {
                LineSequence next = input.Slice(1);
                if (!next.IsEmpty && next.FirstAsciiChar == '{')
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Continue keeps parsing, Stop means the top-level list has closed, and SkipOkLine asks the
    /// caller to read past an untagged OK line.
    /// </summary>
    enum PartResult
    {
        Continue,
        Stop,
        SkipOkLine
    }
}
