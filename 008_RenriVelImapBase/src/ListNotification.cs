/*
 * Turns an untagged LIST-style reply into a mailbox entry; the reply is a parenthesised flags
 * list, a hierarchy delimiter and a mailbox name. ParseFromInputAsync reads the delimiter and
 * splits off the flags text. It hands that text to the private constructor, which maps each
 * space-separated token through the F enum to ListResponseFlags bits, single rights letters or a
 * folder type. It then sets Path from the parsed name. Other code can also build entries through
 * ForInbox or WithNameAndFlags, and GetCategoryName reduces an entry to a label by a fixed flag
 * priority.
 */
using System.Buffers;
using System.IO.Pipelines;

namespace RenriVel.Imap.Base;

public sealed class ListNotification : Notification
{
    /// <summary>
    /// Lookup table built from the F enum's string values. The constructor casts the match result
    /// back to F, so its case labels only work while this table and F stay in step.
    /// </summary>
    private static readonly SequenceComparable[] FLAGS = SequenceComparable.FromEnum<F>();

    /// <summary>
    /// Prefix of a folder-type token. The flag loop's default branch compares a token's first bytes
    /// with it and keeps the text after it as XFolderType.
    /// </summary>
    private static readonly SequenceComparable XFOLDERTYPE = (SequenceComparable)"\\x-foldertype=";

    /// <summary>
    /// ParseFromInputAsync sets this after construction, once the name has been read, which is why
    /// the setter is private; the parsing constructor leaves it empty until then.
    /// </summary>
    public string Path { get; private set; }

    public ListResponseFlags Flags { get; internal set; }

    public char Delimiter { get; }

    /// <summary>
    /// Holds the letters collected from rights tokens in the flags list, one per token, in the
    /// order met; for example \iAclLookup then \iAclRead gives "lr". It stays empty when there are
    /// no such tokens.
    /// </summary>
    public string MyRights { get; set; }

    public string XFolderType { get; }

    public StatusNotification? StatusNotification { get; set; }

    public IReadOnlyDictionary<string, object?> Metadata { get; set; } = null!;

    /// <summary>
    /// Builds an inbox entry. The Inbox bit is always set and ORed with any extra flags, so
    /// additionalFlags HasNoChildren gives Inbox|HasNoChildren. A null path becomes "INBOX", and
    /// rights and folder type start empty.
    /// </summary>
    public static ListNotification ForInbox(string path, char delimiter, ListResponseFlags additionalFlags = 0)
    {
        string name = path ?? "INBOX";
        ListResponseFlags flags = ListResponseFlags.Inbox | additionalFlags;
        return new ListNotification(in name, in delimiter, in flags, string.Empty, string.Empty);
    }

    /// <summary>
    /// Splits at the last delimiter: "Work/Projects/Old" with '/' gives ("Work/Projects", "Old"). A
    /// name without the delimiter gives a null parent and the whole name as base name.
    /// </summary>
    private static (string? ParrentPath, string BaseName) GetParentPathAndBaseName(in string name, in char delimiter)
    {
        int index = name.LastIndexOf(delimiter);
        if(index == -1)
        {
            return (null, name);
        }

        return (name[..index], name[(index + 1)..]);
    }

    /// <summary>
    /// The keyword is fixed to LIST here. A null rights or folder-type argument is stored as an
    /// empty string, so entries built by this constructor hold no nulls in those two fields.
    /// </summary>
    internal ListNotification(in string path, in char delimiter, in ListResponseFlags flags, string myRights, string xFolderType)
        : base("LIST")
    {
        Path = path;
        Delimiter = delimiter;
        Flags = flags;
        MyRights = myRights is null ? string.Empty : myRights;
        XFolderType = xFolderType is null ? string.Empty : xFolderType;
    }

    /// <summary>
    /// Builds an entry from the raw bytes between the parentheses, keeping the keyword the caller
    /// read; Path is left empty for the caller to fill. Tokens are split on single spaces, and each
    /// one is matched against FLAGS.
    /// </summary>
    private ListNotification(byte delimiter, string keyword, in ReadOnlySequence<byte> flagsSeq)
        : base(keyword)
    {
        Path = string.Empty;
        Delimiter = (char)delimiter;
        MyRights = string.Empty;
        XFolderType = string.Empty;

        Flags = ListResponseFlags.None;
        SequenceReader<byte> parser = new(flagsSeq);
        while(true)
        {
            // TryReadTo also consumes the space. When no space remains but bytes do, the tail is
            // the last token, and the next pass hits the End check and stops. For example,
            // "\Marked \Sent" yields "\Marked", then "\Sent", then stops. An empty flags list
            // stops at once, leaving Flags as None.
            bool found = parser.TryReadTo(out ReadOnlySequence<byte> f, (byte)' ');
            if (!found && parser.End)
            {
                break;
            }

            if (!found)
            {
                // Slicing flagsSeq at the reader's position is valid because the reader was built
                // on flagsSeq. Advancing over the remainder makes the next pass break.
                f = flagsSeq.Slice(parser.Position);
                parser.Advance(parser.Remaining);
            }

            // Several tokens fold into one flag: \Spam and \Junk both set Spam, and slash and
            // backslash HasChildren forms both set HasChildren. Because bits are ORed, a flag seen
            // twice changes nothing.
            switch ((F)FLAGS.Switch(in f))
            {
                case F.NoInferiors:
                    Flags |= ListResponseFlags.NoInferiors;
                    break;

                case F.NoSelect:
                    Flags |= ListResponseFlags.NoSelect;
                    break;

                case F.Marked:
                    Flags |= ListResponseFlags.Marked;
                    break;

                case F.Unmarked:
                    Flags |= ListResponseFlags.Unmarked;
                    break;

                case F.HasChildrenSlash:
                case F.HasChildren:
                case F.HashChildren:
                    Flags |= ListResponseFlags.HasChildren;
                    break;

                case F.HasNochildrenSlash:
                case F.HasNochildren:
                    Flags |= ListResponseFlags.HasNoChildren;
                    break;

                case F.NonExistent:
                    Flags |= ListResponseFlags.NonExistent;
                    break;

                case F.Inbox:
                    Flags |= ListResponseFlags.Inbox;
                    break;

                case F.Drafts:
                    Flags |= ListResponseFlags.Drafts;
                    break;

                case F.Trash:
                    Flags |= ListResponseFlags.Trash;
                    break;

                case F.Sent:
                    Flags |= ListResponseFlags.Sent;
                    break;

                case F.Spam:
                case F.Junk:
                    Flags |= ListResponseFlags.Spam;
                    break;

                case F.Flagged:
                case F.Starred:
                    Flags |= ListResponseFlags.Starred;
                    break;

                case F.All:
                case F.Allmail:
                    Flags |= ListResponseFlags.AllMail;
                    break;

                case F.Archive:
                    Flags |= ListResponseFlags.Archive;
                    break;

                case F.Important:
                    Flags |= ListResponseFlags.Important;
                    break;

                case F.Public:
                    Flags |= ListResponseFlags.Public;
                    break;

                case F.Shared:
                    Flags |= ListResponseFlags.Shared;
                    break;

                // Rights tokens leave Flags untouched; each one appends its one-letter right to
                // MyRights, so a repeated token repeats the letter.
                case F.IwAclLookup:
                    MyRights += "l";
                    break;

                case F.IwAclRead:
                    MyRights += "r";
                    break;

                case F.IwAclKeep:
                    MyRights += "s";
                    break;

                case F.IwAclWrite:
                    MyRights += "w";
                    break;

                case F.IwAclInsert:
                    MyRights += "i";
                    break;

                case F.IwAclPost:
                    MyRights += "p";
                    break;

                case F.IwAclCreate:
                    MyRights += "k";
                    break;

                case F.IwAclDelete:
                    MyRights += "t";
                    break;

                case F.IwAclExpunge:
                    MyRights += "e";
                    break;

                case F.IwAclDeleteMailBox:
                    MyRights += "x";
                    break;

                case F.IwAclAdminister:
                    MyRights += "a";
                    break;

                case F.IwArchiveInbox:
                    Flags |= ListResponseFlags.IwArchiveInbox;
                    break;

                case F.IwArchiveSent:
                    Flags |= ListResponseFlags.IwArchiveSent;
                    break;

                case F.XCalendar:
                    Flags |= ListResponseFlags.XCalendar;
                    break;

                case F.XContacts:
                    Flags |= ListResponseFlags.XContacts;
                    break;

                case F.XCollected:
                    Flags |= ListResponseFlags.XCollected;
                    break;

                case F.XTasks:
                    Flags |= ListResponseFlags.XTasks;
                    break;

                case F.XJournal:
                    Flags |= ListResponseFlags.XJournal;
                    break;

                case F.XNotes:
                    Flags |= ListResponseFlags.XNotes;
                    break;

                // A token matching none of the cases above is dropped unless it starts with the
                // folder-type prefix and has at least one byte after it. For example,
                // "\x-foldertype=mail" sets XFolderType to "mail". A later such token overwrites
                // an earlier one, and a token that is just the prefix is ignored.
                default:
                    if (f.Length > XFOLDERTYPE.Length)
                    {
                        ReadOnlySequence<byte> xf = f.Slice(0, XFOLDERTYPE.Length);
                        if (xf.EqualsTo(XFOLDERTYPE))
                        {
                            xf = f.Slice(XFOLDERTYPE.Length);
                            XFolderType = xf.GetUtf8String();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Copies the delimiter, rights and folder type into a fresh LIST entry with a new name and
    /// flag set. StatusNotification and Metadata are not carried over, and this instance is left
    /// unchanged.
    /// </summary>
    public ListNotification WithNameAndFlags(string name, ListResponseFlags flags)
    {
        char delimiter = Delimiter;
        return new ListNotification(in name, in delimiter, in flags, MyRights, XFolderType);
    }

    /// <summary>
    /// Given (\HasNoChildren) "/" Work/Old, the flags text goes to the private constructor and the
    /// quoted delimiter becomes the single byte '/'. The name is then read by FolderNameParameter,
    /// which returns it together with the rest of the line, and that rest replaces line.
    /// </summary>
    internal static async ValueTask<ListNotification> ParseFromInputAsync(string keyword, LineSequence line, PipeReader reader, CancellationToken cancellationToken)
    {
        SequenceReader<byte> parser = new(line);

        // List: (flags) delimiter name
        _ = parser.AdvancePast((byte)'(');
        // TryReadTo consumes the ')', so the next step starts at the space before the delimiter; a
        // line with no ')' is rejected.
        if (!parser.TryReadTo(out ReadOnlySequence<byte> flagsSeq, (byte)')'))
        {
            throw new ImapFormatException("Invalid * LIST syntax - no ')' symbol terminating flags list found", line);
        }

        _ = parser.AdvancePast((byte)' ');

        // Stays 0 when the server sends NIL, meaning the hierarchy has no separator.
        byte delimiter = 0;
        if (!parser.TryRead(out byte d))
        {
            throw new ImapFormatException("Invalid syntax - no LIST delimiter found", line);
        }

        // A quoted delimiter is the byte after the opening quote. A backslash there is the
        // quoted-string escape, so the wire form "\\" yields '\'. Any first byte other than a
        // quote must be the start of NIL.
        if (d == '"')
        {
            _ = parser.TryRead(out delimiter);
            if (delimiter == '\\')
            {
                _ = parser.TryRead(out delimiter);
            }
        }
        else if (d is not (byte)'N' and not (byte)'n')
        {
            throw new ImapFormatException("Invalid LIST delimiter", line);
        }

        // Skips the rest of the delimiter token (the closing quote or "IL") up to and past the
        // next space, then any further spaces, so the reader sits on the name.
        _ = parser.TryAdvanceTo((byte)' ', true);
        _ = parser.AdvancePast((byte)' ');

        // Flags are parsed before the name; if nothing follows the delimiter, the entry keeps an
        // empty Path.
        ListNotification result = new(delimiter, keyword, in flagsSeq);
        if (!parser.End)
        {
            line = line.Slice(parser.Position);
            (result.Path, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
            // Trailing delimiters are stripped, so "Work/" with '/' becomes "Work"; TrimEnd
            // removes every trailing repeat, not just one.
            if (result.Path.EndsWith((char)delimiter))
            {
                result.Path = result.Path.TrimEnd((char)delimiter);
            }
        }

        reader.AdvanceTo(in line);
        return result;
    }

    /// <summary>
    /// Checks in a fixed order and returns the first match: Inbox (by flag or a case-insensitive
    /// "INBOX" path), then Sent, Drafts, Starred and Important. Otherwise it returns the path
    /// itself. For example, Sent|Starred gives "\Sent", and "Projects" with none of these flags
    /// gives "Projects".
    /// </summary>
    public string GetCategoryName()
    {
        if ((Flags & ListResponseFlags.Inbox) != 0 || Path.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
        {
            return "\\Inbox";
        }
        if ((Flags & ListResponseFlags.Sent) != 0)
        {
            return "\\Sent";
        }
        if ((Flags & ListResponseFlags.Drafts) != 0)
        {
            return "\\Draft";
        }
        if ((Flags & ListResponseFlags.Starred) != 0)
        {
            return "\\Starred";
        }
        if ((Flags & ListResponseFlags.Important) != 0)
        {
            return "Important";
        }

        return Path;
    }

    public override string ToString() => Path;

    /// <summary>
    /// Wire tokens for the flags list, each in its StringValue attribute. FLAGS is built from this
    /// enum, so a new token needs both a member here and a case in the constructor's switch to have
    /// any effect.
    /// </summary>
    private enum F
    {
        [StringValue(@"\NoInferiors")]
        NoInferiors,

        [StringValue("\\NoSelect")]
        NoSelect,

        [StringValue("\\Marked")]
        Marked,

        [StringValue("\\Unmarked")]
        Unmarked,

        /// <summary>
        /// Slash forms are accepted alongside the backslash forms and map to the same flags.
        /// </summary>
        [StringValue("/HasChildren")]
        HasChildrenSlash,

        [StringValue("\\HasChildren")]
        HasChildren,

        [StringValue(@"\HasfChildren")] // some Thai mail servers have a mistake there
        HashChildren,

        [StringValue("/HasNochildren")]
        HasNochildrenSlash,

        [StringValue("\\HasNochildren")]
        HasNochildren,

        [StringValue("\\NonExistent")]
        NonExistent,

        [StringValue("\\Inbox")]
        Inbox,

        [StringValue(@"\Drafts")]
        Drafts,

        [StringValue("\\Trash")]
        Trash,

        [StringValue(@"\Sent")]
        Sent,

        [StringValue(@"\Spam")]
        Spam,

        [StringValue("\\Junk")]
        Junk,

        [StringValue(@"\Flagged")]
        Flagged,

        [StringValue(@"\Starred")]
        Starred,

        [StringValue(@"\All")]
        All,

        [StringValue(@"\Allmail")]
        Allmail,

        [StringValue(@"\Archive")]
        Archive,

        [StringValue(@"\ArchiveInbox")]
        IwArchiveInbox,

        [StringValue(@"\ArchiveSent")]
        IwArchiveSent,

        [StringValue(@"\Important")]
        Important,

        [StringValue(@"\Public")]
        Public,

        [StringValue(@"\Shared")]
        Shared,

        /// <summary>
        /// The \iAcl tokens carry rights rather than mailbox attributes; the constructor turns each
        /// one into a letter in MyRights.
        /// </summary>
        [StringValue(@"\iAclLookup")]
        IwAclLookup,        // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclRead")]
        IwAclRead,          // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclKeep")]
        IwAclKeep,          // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclWrite")]
        IwAclWrite,         // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclInsert")]
        IwAclInsert,        // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclPost")]
        IwAclPost,          // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclCreate")]
        IwAclCreate,        // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclDelete")]
        IwAclDelete,        // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclExpunge")]
        IwAclExpunge,       // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclDeleteMailBox")]
        IwAclDeleteMailBox, // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\iAclAdminister")]
        IwAclAdminister,    // See http://www.icewarp.com/blog/195/administration-by-email/

        [StringValue(@"\X-Calendar")]
        XCalendar,

        [StringValue(@"\X-Contacts")]
        XContacts,

        [StringValue(@"\X-Collected")]
        XCollected,

        [StringValue(@"\X-Tasks")]
        XTasks,

        [StringValue(@"\X-Journal")]
        XJournal,

        [StringValue(@"\X-Notes")]
        XNotes
    }
}
