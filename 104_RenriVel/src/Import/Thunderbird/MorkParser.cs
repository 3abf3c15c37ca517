/*
 * Builds a ParsedFile from a Mork-format text file by reading it in fixed-size byte chunks. Parse
 * skips whitespace and comments, then passes each top-level opening character to readDict,
 * readOrUpdateRow, readOrUpdateTable or readGroup; a '+', '-' or '!' just before a row or table
 * sets its edit type. All readers share charIndex, bufferTop and the two buffers. readIntoBuffer
 * refills the window, nextChar slides it to look ahead, and previousChar uses backBuffer to look
 * behind it. currentlyParsedObject is the parent recorded on nested objects and the source of
 * default id scopes. Readers set it to null again when they return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace RenriVel.Import.Thunderbird
{
    internal class MorkParser
    {
        /// <summary>
        /// Size of the byte window. nextChar's sliding also assumes the window is filled to this
        /// length when it shifts the unread bytes.
        /// </summary>
        private const int FILE_BUFFER_LENGTH = 4092;
        /// <summary>
        /// How many bytes before the window start previousChar can reach. It must not exceed
        /// FILE_BUFFER_LENGTH, because readIntoBuffer copies this many bytes from the tail of
        /// fileBuffer.
        /// </summary>
        private const int BACK_BUFFER_LENGTH = 1024;

        /// <summary>
        /// Index of the current byte in fileBuffer; the valid bytes are those from 0 up to, but not
        /// including, bufferTop. Every refill or slide resets it to 0.
        /// </summary>
        private int charIndex;
        private readonly string fileName;
        /// <summary>
        /// Scopes of tables to skip; a new table whose Id.Scope is in this list is never built.
        /// ParseWithIgnore replaces the list, and later Parse calls on the same instance keep it.
        /// </summary>
        private List<string> ignoredScopes = new List<string>();
        private FileStream stream;
        /// <summary>
        /// Wraps whatever readOrUpdateRow returned for the last '@[' seen, so a later one replaces
        /// an earlier one.
        /// </summary>
        private Header header;
        /// <summary>
        /// Global dictionaries. mergeDicts folds a new dict into an existing one with the same
        /// Scope, so this list keeps at most one dict per Scope value.
        /// </summary>
        private readonly List<Dict> dicts = [];
        private ParsedFile currentlyParsedFile = new ParsedFile();
        /// <summary>
        /// Rows from the top level, tables and groups share this map. An existing row is updated in
        /// place, and an entry is only added when its Id is new.
        /// </summary>
        private readonly Dictionary<Id, Row> rows = [];
        private readonly Dictionary<Id, Table> tables = [];

        /// <summary>
        /// The object being read: Row, Dict, Table or Group. It is null at top level and between
        /// items.
        /// </summary>
        private MorkObject currentlyParsedObject;
        private byte[] fileBuffer = new byte[FILE_BUFFER_LENGTH];
        /// <summary>
        /// Number of valid bytes in fileBuffer; it is 0 once the stream is exhausted, which ends
        /// every `charIndex &lt; bufferTop` loop.
        /// </summary>
        private int bufferTop;
        /// <summary>
        /// Holds the bytes that came just before fileBuffer[0], so previousChar can step back
        /// across a chunk boundary.
        /// </summary>
        private byte[] backBuffer = new byte[BACK_BUFFER_LENGTH];

        /// <summary>
        /// Chosen by GetEditTypeFromChar from the marker before a row or table: '-' gives Delete,
        /// '!' gives AddAfterClear, and anything else, including no marker, gives Add.
        /// </summary>
        private enum ItemEditType
        {
            Add,
            Delete,
            AddAfterClear
        }

        /// <summary>
        /// Only stores the path; Parse opens the file.
        /// </summary>
        public MorkParser(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Reads the whole file in one pass, then hands the header, the global dicts and copies of
        /// the row and table collections to FillData. The stream is closed in finally, even if
        /// parsing throws.
        /// </summary>
        public ParsedFile Parse()
        {
            this.currentlyParsedFile = new ParsedFile();
            try
            {
                this.stream = File.Open(this.fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Pending edit marker for the next row or table. Every other top-level byte or
                // item clears it, so only whitespace and comments may sit between marker and item.
                // For example, "- [5]" deletes row 5, while "-x[5]" adds it.
                char c = '\0';
                while (this.readIntoBuffer())
                {
                    while (this.charIndex < this.bufferTop)
                    {
                        this.skipWhitespace();
                        this.skipComment();
                        // Skipping may have used up the window; refill it, or stop at the end of
                        // the stream.
                        if (this.charIndex >= this.bufferTop && !this.readIntoBuffer())
                        {
                            break;
                        }
                        char c2 = (char)this.fileBuffer[this.charIndex];
                        // '@$$' starts a transaction group. For '@[', the result of
                        // readOrUpdateRow is wrapped in a Header. Any other '@' is stepped over.
                        if (c2 == '@')
                        {
                            if (this.nextChar(1) == '[')
                            {
                                this.header = new Header(this.currentlyParsedFile, this.readOrUpdateRow(ItemEditType.Add));
                            }
                            else if (this.nextChar(1) == '$' && this.nextChar(2) == '$')
                            {
                                this.readGroup();
                            }
                            else
                            {
                                this.charIndex++;
                            }
                            c = '\0';
                        }
                        else if (c2 == '<')
                        {
                            Dict dict = this.readDict();
                            if (dict != null)
                            {
                                // A dict with a scope that is already present is merged into the
                                // existing dict rather than added.
                                this.mergeDicts(this.dicts, dict);
                            }
                            c = '\0';
                        }
                        else if (c2 == '[')
                        {
                            // Delete returns null, and an existing row was updated in place, so
                            // only rows with a new Id are added here.
                            Row row = this.readOrUpdateRow(GetEditTypeFromChar(c));
                            if (row != null && !this.rows.ContainsKey(row.Id))
                            {
                                this.rows.Add(row.Id, row);
                            }
                            c = '\0';
                        }
                        else if (c2 == '{')
                        {
                            // readOrUpdateTable adds the table to this.tables itself when it
                            // reaches the closing brace.
                            this.readOrUpdateTable(GetEditTypeFromChar(c));
                            c = '\0';
                        }
                        else
                        {
                            // Only these three bytes become the pending marker; any other
                            // unrecognised byte clears it and is skipped.
                            switch (c2)
                            {
                                case '+':
                                case '-':
                                case '!':
                                    c = c2;
                                    break;
                                default:
                                    c = '\0';
                                    break;
                            }
                            this.charIndex++;
                        }
                    }
                }
                this.currentlyParsedFile.FillData(this.header, this.dicts, new List<Row>(this.rows.Values), new List<Table>(this.tables.Values));
            }
            finally
            {
                if (this.stream != null)
                {
                    this.stream.Close();
                }
            }
            return this.currentlyParsedFile;
        }

        /// <summary>
        /// Sets the table scopes to skip, then parses; the list stays in effect for later calls on
        /// this instance.
        /// </summary>
        public ParsedFile ParseWithIgnore(params string[] ignoredScopes)
        {
            this.ignoredScopes = new List<string>(ignoredScopes);
            return this.Parse();
        }

        /// <summary>
        /// Before overwriting, copies the last BACK_BUFFER_LENGTH bytes of the array (indexes 3068
        /// to 4091) into backBuffer so previousChar can reach them. It then reads up to 4092 bytes
        /// at index 0. It returns false when the stream yields nothing, leaving bufferTop at 0.
        /// </summary>
        private bool readIntoBuffer()
        {
            Array.Copy(this.fileBuffer, this.fileBuffer.Length - BACK_BUFFER_LENGTH, this.backBuffer, 0, BACK_BUFFER_LENGTH);
            this.charIndex = 0;
            return (this.bufferTop = this.stream.Read(this.fileBuffer, 0, FILE_BUFFER_LENGTH)) > 0;
        }

        /// <summary>
        /// Peeks offset bytes ahead of charIndex. If the peek lies past bufferTop, it moves the
        /// bytes from charIndex onward to the front, tops the window up from the stream and resets
        /// charIndex to 0, so fileBuffer[charIndex] is still the same byte. For example, with
        /// charIndex 4090 and offset 3, two bytes move to the front, up to 4090 more are read after
        /// them, and fileBuffer[3] is returned. It returns '\0' if the stream ends first.
        /// </summary>
        private char nextChar(int offset)
        {
            if (this.charIndex + offset < this.bufferTop)
            {
                return (char)this.fileBuffer[this.charIndex + offset];
            }

            // Keeps backBuffer ending with the byte just before the new front. If charIndex is
            // 1024 or more, the 1024 bytes before it are taken directly. Otherwise, for example at
            // charIndex 100, the last 924 old backBuffer bytes are followed by fileBuffer[0..100).
            if (this.charIndex >= BACK_BUFFER_LENGTH)
            {
                Array.Copy(this.fileBuffer, this.charIndex - BACK_BUFFER_LENGTH, this.backBuffer, 0, BACK_BUFFER_LENGTH);
            }
            else
            {
                Array.Copy((byte[])this.backBuffer.Clone(), this.charIndex, this.backBuffer, 0, BACK_BUFFER_LENGTH - this.charIndex);
                Array.Copy(this.fileBuffer, 0, this.backBuffer, BACK_BUFFER_LENGTH - this.charIndex, this.charIndex);
            }
            var buffer = (byte[])this.fileBuffer.Clone();
            // Counts the unread bytes from charIndex to the end of the array; they are kept, and
            // the rest of the window is read fresh.
            int left = FILE_BUFFER_LENGTH - this.charIndex;
            Array.Copy(buffer, this.charIndex, this.fileBuffer, 0, left);
            this.bufferTop = this.stream.Read(this.fileBuffer, left, FILE_BUFFER_LENGTH - left) + left;

            this.charIndex = 0;
            if (this.charIndex + offset < this.bufferTop)
            {
                return (char)this.fileBuffer[this.charIndex + offset];
            }

            return '\0';
        }

        /// <summary>
        /// Looks offset bytes back. Before the window start it reads from the end of backBuffer;
        /// for example, with charIndex 0 and offset 1, it reads backBuffer[1023]. It returns '\0'
        /// when the target is more than BACK_BUFFER_LENGTH bytes before the window.
        /// </summary>
        private char previousChar(int offset)
        {
            if (this.charIndex - offset >= 0)
            {
                return (char)this.fileBuffer[this.charIndex - offset];
            }
            if (BACK_BUFFER_LENGTH - (offset - this.charIndex) >= 0)
            {
                return (char)this.backBuffer[BACK_BUFFER_LENGTH - (offset - this.charIndex)];
            }
            return '\0';
        }

        /// <summary>
        /// Reads a row starting at the current byte. Its cells are added or updated through
        /// AddOrUpdateCell until the closing ']'. The row is reused if its Id is already known, so
        /// later edits change the same Row object. It returns null, and leaves charIndex on the
        /// current byte, when no row starts there. It also returns null for a Delete or when the
        /// stream ends before ']'.
        /// </summary>
        private Row readOrUpdateRow(ItemEditType editType)
        {
            this.skipWhitespace();
            if (this.charIndex < this.bufferTop && this.fileBuffer[this.charIndex] == 91)
            {
                this.charIndex++;
                this.skipWhitespace();
                // The id is read while currentlyParsedObject is still the enclosing table or
                // group, so an id without a scope gets that parent's scope through getScope.
                Id id = this.readId(this.currentlyParsedObject);
                if (!this.rows.TryGetValue(id, out Row row))
                {
                    row = new Row(this.currentlyParsedFile);
                    row.Id = id;
                }
                if (editType == ItemEditType.AddAfterClear)
                {
                    // With '!', the old cells are dropped before the new ones are read.
                    row.ClearCells();
                }
                else if (editType == ItemEditType.Delete)
                {
                    // Deletes the row, then skips its body up to and past ']' without reading
                    // cells.
                    this.deleteRow(row);
                    this.readUntil(']');
                    this.charIndex++;
                    return null;
                }
                // Records the enclosing table or group. deleteRow uses this link, and so do
                // findById's parent walk and getScope.
                if (this.currentlyParsedObject != null && !row.ParentObjects.Contains(this.currentlyParsedObject))
                {
                    row.ParentObjects.Add(this.currentlyParsedObject);
                }
                // Cells read below record this row as their parent.
                this.currentlyParsedObject = row;
                while (this.charIndex < this.bufferTop)
                {
                    this.skipWhitespace();
                    Cell cell = this.readCell();
                    if (cell != null)
                    {
                        row.AddOrUpdateCell(cell);
                    }
                    else if (this.fileBuffer[this.charIndex] == 91)
                    {
                        this.readUntil(']');
                        this.charIndex++;
                    }
                    else
                    {
                        if (this.fileBuffer[this.charIndex] == 93)
                        {
                            this.charIndex++;
                            // Resets to null rather than to the enclosing object;
                            // readOrUpdateTable sets itself back after each call.
                            this.currentlyParsedObject = null;
                            return row;
                        }
                        this.charIndex++;
                    }
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                }
            }
            this.currentlyParsedObject = null;
            return null;
        }

        /// <summary>
        /// Reads one parenthesised cell, leaving charIndex just past its ')'. If '=' is present,
        /// the text is split at the first '='. Otherwise it is split at the last '^' if that is
        /// past index 0: "(^1^2)" gives column "^1" and value "^2", so the value keeps its '^'
        /// reference marker. Text with neither becomes the column, with an empty value. It returns
        /// null when the current byte does not open a cell.
        /// </summary>
        private Cell readCell()
        {
            if (this.charIndex < this.bufferTop && this.fileBuffer[this.charIndex] == 40)
            {
                this.charIndex++;
                Cell cell = new Cell(this.currentlyParsedFile);
                if (this.currentlyParsedObject != null && !cell.ParentObjects.Contains(this.currentlyParsedObject))
                {
                    cell.ParentObjects.Add(this.currentlyParsedObject);
                }
                string text = "";
                string key = "";
                // Stops on the first ')' not preceded by a backslash; the next line steps past
                // that ')'.
                string text2 = this.readUntilWithEscape(')', '\\');
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
                int num = text2.IndexOf('=');
                if (num >= 0)
                {
                    key = text2.AsSpan(0, num).Trim().ToString();
                    text = text2.AsSpan(num + 1).Trim().ToString();
                }
                else
                {
                    num = text2.LastIndexOf('^');
                    if (num > 0)
                    {
                        key = text2.AsSpan(0, num).Trim().ToString();
                        text = text2.AsSpan(num).Trim().ToString();
                    }
                    else
                    {
                        key = text2;
                        text = "";
                    }
                }
                cell.Column = key;
                // Drops backslash-CR continuations; readUntilWithEscape has already removed
                // backslash-CR-LF ones.
                cell.Value = text.Replace("\\\r", "");
                return cell;
            }
            return null;
        }

        /// <summary>
        /// Reads a dictionary. Each cell becomes a mapping through AddOrUpdateMapping. A run of
        /// nested meta dicts can set the dict's Scope. The dict is returned at its closing byte,
        /// with currentlyParsedObject cleared. It returns null if no dict starts here or the stream
        /// ends first.
        /// </summary>
        private Dict readDict()
        {
            this.skipWhitespace();
            if (this.charIndex < this.bufferTop && this.fileBuffer[this.charIndex] == 60)
            {
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
                Dict dict = new Dict(this.currentlyParsedFile);
                if (this.currentlyParsedObject != null && !dict.ParentObjects.Contains(this.currentlyParsedObject))
                {
                    dict.ParentObjects.Add(this.currentlyParsedObject);
                }
                while (this.charIndex < this.bufferTop)
                {
                    this.skipWhitespace();
                    this.skipComment();
                    // Cells and meta dicts read in this iteration record this dict as their
                    // parent.
                    this.currentlyParsedObject = dict;
                    Cell cell = this.readCell();
                    if (cell != null)
                    {
                        dict.AddOrUpdateMapping(cell);
                    }
                    else if (this.fileBuffer[this.charIndex] == 60)
                    {
                        // Consecutive meta dicts are read until readMetaDict finds no further
                        // opener.
                        while (this.charIndex < this.bufferTop)
                        {
                            MetaDict metaDict = this.readMetaDict();
                            if (metaDict == null)
                            {
                                break;
                            }
                            dict.MetaDicts.Add(metaDict);
                            foreach (Cell current2 in metaDict.Cells)
                            {
                                // When several such cells appear, the last one wins. The Scope
                                // decides which lookups in findById see this dict and whether
                                // mergeDicts merges it into an existing dict.
                                if (current2.ResolvedColumn == "a" || current2.ResolvedColumn == "atomScope")
                                {
                                    dict.Scope = current2.ResolvedValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (this.fileBuffer[this.charIndex] == 62)
                        {
                            this.currentlyParsedObject = null;
                            this.charIndex++;
                            return dict;
                        }
                        this.charIndex++;
                    }
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                }
            }
            this.currentlyParsedObject = null;
            return null;
        }

        /// <summary>
        /// Handles a group of the form "@$${id{@ ... @$$}id}@" in two passes. The first pass only
        /// scans ahead for the matching end marker. If the group is aborted, the end id differs or
        /// another group starts first, it returns and the scanned bytes are skipped. Otherwise the
        /// saved buffers, cursor and stream position are restored, and the content is parsed again
        /// into a Group that becomes the parent of everything inside it.
        /// </summary>
        private void readGroup()
        {
            this.skipWhitespace();
            if (this.fileBuffer[this.charIndex] == 64 && this.nextChar(1) == '$' && this.nextChar(2) == '$' && this.nextChar(3) == '{')
            {
                this.charIndex += 4;
                this.skipWhitespace();
                Id groupId = this.readId(this.currentlyParsedObject);
                this.skipWhitespace();
                // The id must be followed by '{' and '@'; otherwise it returns with the cursor
                // after the id.
                if (this.fileBuffer[this.charIndex] != 123 || this.nextChar(1) != '@')
                {
                    return;
                }
                this.charIndex += 2;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
                // Snapshot used by the second pass. The stream position marks the end of the bytes
                // already held in the buffers, so restoring both resumes reading exactly where the
                // snapshot was taken.
                byte[] oldBackbuffer = (byte[])this.backBuffer.Clone();
                byte[] oldBuffer = (byte[])this.fileBuffer.Clone();
                int oldCharIndex = this.charIndex;
                long oldPosition = this.stream.Position;
                int oldBufferTop = this.bufferTop;

                while (this.charIndex < this.bufferTop)
                {
                    this.skipWhitespace();
                    this.skipComment();
                    char c = (char)this.fileBuffer[this.charIndex];
                    if (c == '@' && this.nextChar(1) == '$' && this.nextChar(2) == '$' && this.nextChar(3) == '{')
                    {
                        return;
                    }
                    if (c == '@' && this.nextChar(1) == '$' && this.nextChar(2) == '$' && this.nextChar(3) == '}')
                    {
                        this.charIndex += 4;
                        this.skipWhitespace();
                        string text = this.readUntil('}');
                        // A "~abort~" end or a different id discards the group; the cursor moves
                        // past the closing '}' and the byte after it.
                        if (text.StartsWith("~abort~") || text.Trim() != groupId.Identifier)
                        {
                            this.charIndex += 2;
                            return;
                        }
                        this.charIndex++;
                        if (this.charIndex >= this.bufferTop)
                        {
                            this.readIntoBuffer();
                        }
                        // The end marker must finish with '@'; otherwise the scan stops there
                        // without building the group.
                        if (this.fileBuffer[this.charIndex] != 64)
                        {
                            return;
                        }
                        this.charIndex++;
                        break;
                    }
                    this.charIndex++;
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                }
                // The scan stayed within the same chunk and covered at most the id length plus 10
                // bytes, so the group is treated as empty and nothing is built. For a 2-character
                // id, the limit is oldCharIndex + 12.
                if (oldPosition == this.stream.Position && (long)this.charIndex <= oldCharIndex + groupId.Identifier.Length + 10)
                {
                    return;
                }
                this.backBuffer = oldBackbuffer;
                this.fileBuffer = oldBuffer;
                this.charIndex = oldCharIndex;
                // The stream is only moved back if the scan read further chunks.
                if (oldPosition != this.stream.Position)
                {
                    this.stream.Position = oldPosition;
                }
                this.bufferTop = oldBufferTop;

                Group group = new Group(this.currentlyParsedFile);
                group.Id = groupId;
                if (this.currentlyParsedObject != null && !group.ParentObjects.Contains(this.currentlyParsedObject))
                {
                    group.ParentObjects.Add(this.currentlyParsedObject);
                }
                char c2 = '\0';
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }

                while (this.charIndex < this.bufferTop)
                {
                    this.skipWhitespace();
                    this.skipComment();
                    // Set again on each pass because every reader clears it on return, so each
                    // item in the group gets the group as parent.
                    this.currentlyParsedObject = group;
                    char c3 = (char)this.fileBuffer[this.charIndex];
                    if (c3 == '<')
                    {
                        Dict dict = this.readDict();
                        if (dict != null)
                        {
                            // Group dicts are kept apart from the global ones. findById searches
                            // them first for objects whose parent chain includes this group.
                            this.mergeDicts(group.Dicts, dict);
                        }
                        c2 = '\0';
                    }
                    else if (c3 == '[')
                    {
                        Row row = this.readOrUpdateRow(GetEditTypeFromChar(c2));
                        if (row != null && !this.rows.ContainsKey(row.Id))
                        {
                            this.rows.Add(row.Id, row);
                        }
                        c2 = '\0';
                    }
                    else if (c3 == '{')
                    {
                        this.readOrUpdateTable(GetEditTypeFromChar(c2));
                        c2 = '\0';
                    }
                    else
                    {
                        // At the end marker, skips "@$$}", the id, and the '}' and '@', then
                        // leaves the group.
                        if (c3 == '@' && this.nextChar(1) == '$' && this.nextChar(2) == '$' && this.nextChar(3) == '}')
                        {
                            this.charIndex += 4;
                            this.skipWhitespace();
                            this.readUntil('}');
                            this.charIndex++;
                            this.charIndex++;
                            if (this.charIndex >= this.bufferTop)
                            {
                                this.readIntoBuffer();
                            }
                            break;
                        }
                        switch (c3)
                        {
                            case '+':
                            case '-':
                            case '!':
                                c2 = c3;
                                break;
                            default:
                                c2 = '\0';
                                break;
                        }
                        this.charIndex++;
                    }
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                }
            }

            this.currentlyParsedObject = null;
        }

        /// <summary>
        /// Reads a table or updates a known one, including its rows, meta tables and bare row-id
        /// references. A new table whose scope is in ignoredScopes is skipped up to the next '}'.
        /// '!' empties the table's Rows before reading. '-' removes it from this.tables and skips
        /// its body.
        /// </summary>
        private void readOrUpdateTable(ItemEditType editType)
        {
            this.skipWhitespace();
            if (this.charIndex < this.bufferTop && this.fileBuffer[this.charIndex] == 123)
            {
                this.charIndex++;
                this.skipWhitespace();
                Id id = this.readId(this.currentlyParsedObject);
                if (!this.tables.TryGetValue(id, out Table table))
                {
                    table = new Table(this.currentlyParsedFile);
                    table.Id = id;
                    if (this.ignoredScopes.Contains(id.Scope))
                    {
                        this.readUntil('}');
                        this.charIndex++;
                        return;
                    }
                }
                if (editType == ItemEditType.AddAfterClear)
                {
                    table.Rows.Clear();
                }
                else if (editType == ItemEditType.Delete)
                {
                    this.deleteTable(table);
                    this.readUntil('}');
                    this.charIndex++;
                    return;
                }
                if (this.currentlyParsedObject != null && !table.ParentObjects.Contains(this.currentlyParsedObject))
                {
                    table.ParentObjects.Add(this.currentlyParsedObject);
                }
                char c = '\0';
                this.skipWhitespace();

                while (this.charIndex < this.bufferTop)
                {
                    this.skipWhitespace();
                    this.skipComment();
                    this.currentlyParsedObject = table;
                    // When no row starts here, readOrUpdateRow returns null with charIndex still
                    // on this byte, so the branches below test the same byte.
                    Row row = this.readOrUpdateRow(GetEditTypeFromChar(c));
                    // Restored because readOrUpdateRow sets currentlyParsedObject to null.
                    this.currentlyParsedObject = table;
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                    if (row != null)
                    {
                        // A row that is listed again or updated is not added to the table twice.
                        if (!table.Rows.Contains(row))
                        {
                            table.Rows.Add(row);
                        }
                        if (!this.rows.ContainsKey(row.Id))
                        {
                            this.rows[row.Id] = row;
                        }
                        c = '\0';
                    }
                    else if (this.fileBuffer[this.charIndex] == 123)
                    {
                        while (this.charIndex < this.bufferTop)
                        {
                            MetaTable metaTable = this.readMetaTable();
                            if (metaTable == null)
                            {
                                break;
                            }
                            if (!table.MetaTables.Contains(metaTable))
                            {
                                table.MetaTables.Add(metaTable);
                                foreach (Cell current in metaTable.Cells)
                                {
                                    if (current.ResolvedColumn == "rowScope")
                                    {
                                        // A meta table cell whose resolved column is "rowScope"
                                        // sets DefaultRowScope; the last such cell wins.
                                        table.DefaultRowScope = current.ResolvedValue;
                                    }
                                }
                            }
                        }
                        c = '\0';
                    }
                    else if (this.fileBuffer[this.charIndex] == 125)
                    {
                        this.currentlyParsedObject = null;
                        this.charIndex++;
                        // A new table is only added to this.tables here, at its closing brace. If
                        // the stream ends inside it, the table is not added.
                        if (!this.tables.ContainsKey(table.Id))
                        {
                            this.tables.Add(table.Id, table);
                        }
                        return;
                    }
                    else if (this.fileBuffer[this.charIndex] == 43 || this.fileBuffer[this.charIndex] == 45 || this.fileBuffer[this.charIndex] == 33)
                    {
                        // The marker applies to the next row in this table and is cleared after
                        // that row or a meta table.
                        c = (char)this.fileBuffer[this.charIndex];
                        this.charIndex++;
                    }
                    else
                    {
                        // A bare id refers to an already known row, which is added to the table.
                        // Unknown ids are ignored, and the byte that ended the id is skipped.
                        Id id2 = this.readId(this.currentlyParsedObject);
                        if (this.rows.TryGetValue(id2, out Row row2) && !table.Rows.Contains(row2))
                        {
                            table.Rows.Add(row2);
                        }
                        this.charIndex++;
                    }
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                }
            }
            this.currentlyParsedObject = null;
        }

        /// <summary>
        /// Reads a braced meta table made only of cells, returning it at its closing byte. It
        /// returns null when the current byte does not open one, which ends the caller's loop.
        /// </summary>
        private MetaTable readMetaTable()
        {
            this.skipWhitespace();
            if (this.fileBuffer[this.charIndex] == 123)
            {
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
                MetaTable metaTable = new MetaTable(this.currentlyParsedFile);
                if (this.currentlyParsedObject != null && !metaTable.ParentObjects.Contains(this.currentlyParsedObject))
                {
                    metaTable.ParentObjects.Add(this.currentlyParsedObject);
                }
                while (this.charIndex < this.bufferTop)
                {
                    this.skipWhitespace();
                    Cell cell = this.readCell();
                    if (cell != null)
                    {
                        metaTable.Cells.Add(cell);
                    }
                    else
                    {
                        if (this.fileBuffer[this.charIndex] == 125)
                        {
                            this.charIndex++;
                            return metaTable;
                        }
                        this.charIndex++;
                    }
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a meta dict of cells, returning it at its closing byte. After each cell, the byte
        /// that follows is checked for the close and otherwise stepped over. It returns null if no
        /// meta dict starts here.
        /// </summary>
        private MetaDict readMetaDict()
        {
            this.skipWhitespace();
            if (this.charIndex < this.bufferTop && this.fileBuffer[this.charIndex] == 60)
            {
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
                MetaDict metaDict = new MetaDict(this.currentlyParsedFile);
                if (this.currentlyParsedObject != null && !metaDict.ParentObjects.Contains(this.currentlyParsedObject))
                {
                    metaDict.ParentObjects.Add(this.currentlyParsedObject);
                }
                while (this.charIndex < this.bufferTop)
                {
                    this.skipWhitespace();
                    Cell cell = this.readCell();
                    if (cell != null)
                    {
                        metaDict.Cells.Add(cell);
                    }
                    if (this.fileBuffer[this.charIndex] == 62)
                    {
                        this.charIndex++;
                        return metaDict;
                    }
                    this.charIndex++;
                    if (this.charIndex >= this.bufferTop)
                    {
                        this.readIntoBuffer();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Moves charIndex to the start of the next line, refilling the window as needed. Two
        /// adjacent line-break bytes, such as CR LF, are consumed together.
        /// </summary>
        private void jumpToLineEnd()
        {
            while (this.charIndex < this.bufferTop || this.readIntoBuffer())
            {
                char c = (char)this.fileBuffer[this.charIndex];
                if (c == '\r' || c == '\n' || this.isEndOfFile(this.charIndex))
                {
                    if (this.nextChar(1) == '\n' || this.nextChar(1) == '\r')
                    {
                        this.charIndex++;
                    }
                    this.charIndex++;
                    if (this.charIndex < this.bufferTop)
                    {
                        break;
                    }
                    this.readIntoBuffer();
                    return;
                }
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
            }
        }

        /// <summary>
        /// Each byte is cast to char and tested with char.IsWhiteSpace. At the end of the stream it
        /// leaves bufferTop at 0.
        /// </summary>
        private void skipWhitespace()
        {
            while (this.charIndex < this.bufferTop || this.readIntoBuffer())
            {
                if (!char.IsWhiteSpace((char)this.fileBuffer[this.charIndex]))
                {
                    break;
                }
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
            }
        }

        /// <summary>
        /// Skips a single '//' comment line. A comment on the following line is handled by the
        /// caller's next loop pass.
        /// </summary>
        private void skipComment()
        {
            if (this.charIndex < this.bufferTop && this.fileBuffer[this.charIndex] == 47 && this.nextChar(1) == '/')
            {
                this.jumpToLineEnd();
            }
        }

        /// <summary>
        /// True only when the stream has been read to its end and the index has reached bufferTop.
        /// </summary>
        private bool isEndOfFile(int charIndex)
        {
            return this.stream.Position == this.stream.Length && charIndex == this.bufferTop;
        }

        /// <summary>
        /// Collects bytes, one char per byte, until stopChar, leaving charIndex on it. It reads to
        /// the end of the stream if stopChar never appears. Backslash-CR-LF continuations are
        /// removed from the result.
        /// </summary>
        private string readUntil(char stopChar)
        {
            if (this.charIndex >= this.bufferTop)
            {
                this.readIntoBuffer();
            }
            var stringBuilder = new StringBuilder();
            while (this.charIndex < this.bufferTop)
            {
                char c = (char)this.fileBuffer[this.charIndex];
                if (c == stopChar)
                {
                    break;
                }
                stringBuilder.Append(c);
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
            }
            return stringBuilder.ToString().Replace("\\\r\n", "");
        }

        /// <summary>
        /// Like readUntil, but a stopChar directly after escapeChar replaces that escape in the
        /// result and reading goes on: "a\)b)" yields "a)b". previousChar lets the escape sit just
        /// before the window start.
        /// </summary>
        private string readUntilWithEscape(char stopChar, char escapeChar)
        {
            if (this.charIndex >= this.bufferTop)
            {
                this.readIntoBuffer();
            }
            var stringBuilder = new StringBuilder();
            while (this.charIndex < this.bufferTop)
            {
                char c = (char)this.fileBuffer[this.charIndex];
                if (c != stopChar)
                {
                    stringBuilder.Append(c);
                }
                else if (this.previousChar(1) == escapeChar && stringBuilder.Length >= 1)
                {
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                    stringBuilder.Append(c);
                }
                else
                {
                    break;
                }
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
            }
            return stringBuilder.ToString().Replace("\\\r\n", "");
        }

        /// <summary>
        /// Decodes '$'-hex escapes, then backslash escapes. '$' followed by two hex digits is one
        /// byte decoded as UTF-8. A second '$XX' right after it is decoded together with the first,
        /// so six characters give one two-byte sequence. If the two characters are not hex, all
        /// three are consumed without output. A '$' with fewer than two characters after it is
        /// kept.
        /// </summary>
        public static string escapeString(string val)
        {
            var stringBuilder = new StringBuilder();
            int i = 0;
            while (i < val.Length)
            {
                if (val[i] == '$')
                {
                    if (i < val.Length - 1 && val[i + 1] == '$')
                    {
                        stringBuilder.Append(val[i]);
                        i++;
                    }
                    else
                        if (i < val.Length - 2)
                    {
                        ReadOnlySpan<char> slice = val.AsSpan(i + 1, 2);
                        i += 3;
                        if (byte.TryParse(slice, NumberStyles.HexNumber, null, out byte b))
                        {
                            var foundSecondByte = false;
                            byte b2;
                            if (i < val.Length - 2 && val[i] == '$' && byte.TryParse(val.AsSpan(i + 1, 2), NumberStyles.HexNumber, null, out b2))
                            {
                                i += 3;
                                foundSecondByte = true;
                                char[] chars = Encoding.UTF8.GetChars(new byte[]
                                {
                                b,
                                b2
                                });
                                char[] array = chars;
                                for (int j = 0; j < array.Length; j++)
                                {
                                    char c = array[j];
                                    stringBuilder.Append(c);
                                }
                            }
                            if (!foundSecondByte)
                            {
                                char[] chars = Encoding.UTF8.GetChars(new byte[]
                                {
                                b
                                });
                                char[] array = chars;
                                for (int j = 0; j < array.Length; j++)
                                {
                                    char c = array[j];
                                    stringBuilder.Append(c);
                                }
                            }
                        }
                    }
                    else
                    {
                        stringBuilder.Append(val[i]);
                        i++;
                    }
                }
                else
                {
                    stringBuilder.Append(val[i]);
                    i++;
                }
            }
            val = stringBuilder.ToString();
            // Backslash escapes are replaced in this order: '$', ')', '\', CR, LF.
            val = val.Replace("\\$", "$").Replace("\\)", ")").Replace("\\\\", "\\").Replace("\\\r", "\r").Replace("\\\n", "\n");
            return val;
        }

        /// <summary>
        /// Reads an id made of letters, digits, '^' and ':', skipping one leading '-'. With a ':'
        /// past index 0, the text before it fills the slot a plain id uses, and the text after it
        /// is resolved with default "c" into the slot getScope fills otherwise. For example,
        /// "5:^80" gives Id("5", resolved "^80"), and "7" inside a table with scope "x" gives
        /// Id("7", "x").
        /// </summary>
        private Id readId(MorkObject scopeObject)
        {
            if (this.charIndex >= this.bufferTop)
            {
                this.readIntoBuffer();
            }
            var stringBuilder = new StringBuilder();
            while (this.charIndex < this.bufferTop)
            {
                char c = (char)this.fileBuffer[this.charIndex];
                if (c != '-' || stringBuilder.Length != 0)
                {
                    if (c != '^' && c != ':' && (!char.IsLetterOrDigit(c) || char.IsWhiteSpace(c)))
                    {
                        break;
                    }
                    stringBuilder.Append(c);
                }
                this.charIndex++;
                if (this.charIndex >= this.bufferTop)
                {
                    this.readIntoBuffer();
                }
            }
            string text = stringBuilder.ToString();
            int num = text.IndexOf(':');
            if (num > 0)
            {
                string scope = text.Substring(0, num);
                return new Id(scope, resolveIdReference(this.dicts, new MorkObjectsList
                {
                    scopeObject
                }, text.Substring(num + 1), "c"));
            }
            return new Id(text, this.getScope(scopeObject));
        }

        /// <summary>
        /// Only text starting with '^' is a reference. "^A:s" looks up A in scope s. "^A" uses
        /// defaultScope, and so does "^A:" with nothing after the colon, where "A:" is looked up.
        /// Text without '^' is returned unchanged, and an unresolved reference becomes "".
        /// </summary>
        public static string resolveIdReference(List<Dict> globalDicts, MorkObjectsList scopeObjects, string val, string defaultScope)
        {
            if (val.StartsWith("^"))
            {
                int num = val.IndexOf(':');
                if (num > 0 && num < val.Length - 1)
                {
                    val = findById(globalDicts, scopeObjects, val[1..num], val.Substring(num + 1));
                }
                else
                {
                    val = findById(globalDicts, scopeObjects, val[1..], defaultScope);
                }
            }
            return val;
        }

        /// <summary>
        /// Searches in this order: dicts of groups in scopeObjects, newest first; then each
        /// object's ParentObjects, recursively; then the global dicts, newest first. A dict with an
        /// empty Scope matches scope "a". It returns "" when nothing is found, so a mapping whose
        /// value is "" does not stop the search.
        /// </summary>
        public static string findById(List<Dict> globalDicts, MorkObjectsList scopeObjects, string hexId, string scope)
        {
            foreach (MorkObject mork in scopeObjects)
            {
                if (mork is Group group)
                {
                    for (int j = group.Dicts.Count - 1; j >= 0; j--)
                    {
                        if (group.Dicts[j].Scope == scope || (string.IsNullOrEmpty(group.Dicts[j].Scope) && scope == "a"))
                        {
                            Cell cellMappingByName = group.Dicts[j].GetCellMappingByName(hexId);
                            if (cellMappingByName != null)
                            {
                                return cellMappingByName.Value;
                            }
                        }
                    }
                }
            }
            foreach (MorkObject current in scopeObjects)
            {
                if (current != null)
                {
                    string text = findById(globalDicts, current.ParentObjects, hexId, scope);
                    if (text != "")
                    {
                        return text;
                    }
                }
            }
            if (globalDicts != null)
            {
                for (int i = globalDicts.Count - 1; i >= 0; i--)
                {
                    if (globalDicts[i].Scope == scope || (string.IsNullOrEmpty(globalDicts[i].Scope) && scope == "a"))
                    {
                        Cell cellMappingByName = globalDicts[i].GetCellMappingByName(hexId);
                        if (cellMappingByName != null)
                        {
                            return cellMappingByName.Value;
                        }
                    }
                }
            }
            return "";
        }

        private void deleteTable(Table table)
        {
            // Removes only the table entry; its rows stay in this.rows.
            this.tables.Remove(table.Id);
        }

        /// <summary>
        /// Detaches the row from each parent table and removes it from this.rows. The map removal
        /// runs inside the loop, so it happens only for a row with at least one parent.
        /// </summary>
        private void deleteRow(Row row)
        {
            foreach (MorkObject parentObject in row.ParentObjects)
            {
                if (parentObject is Table table)
                {
                    table.Rows.Remove(row);
                }
                this.rows.Remove(row.Id);
            }
        }

        /// <summary>
        /// Follows the first-parent chain up to the first object with a non-empty Id.Scope, and
        /// falls back to "c". For example, a row inside a table with scope "x" gets "x".
        /// </summary>
        private string getScope(MorkObject obj)
        {
            if (obj != null && obj.Id != null && !string.IsNullOrEmpty(obj.Id.Scope))
            {
                return obj.Id.Scope;
            }
            if (obj != null && obj.ParentObjects.Count > 0)
            {
                return this.getScope(obj.ParentObjects[0]);
            }
            return "c";
        }

        /// <summary>
        /// '+' and '\0' both give Add.
        /// </summary>
        private ItemEditType GetEditTypeFromChar(char editChar)
        {
            if (editChar == '-')
            {
                return ItemEditType.Delete;
            }
            if (editChar == '!')
            {
                return ItemEditType.AddAfterClear;
            }
            return ItemEditType.Add;
        }

        /// <summary>
        /// Merges newDict's mappings into the first dict with an equal Scope, or appends newDict if
        /// there is none. On a merge, newDict's MetaDicts are not carried over.
        /// </summary>
        private void mergeDicts(List<Dict> dicts, Dict newDict)
        {
            foreach (Dict current in dicts)
            {
                if (current.Scope == newDict.Scope)
                {
                    foreach (var current2 in newDict.Mapping)
                    {
                        current.AddOrUpdateMapping(current2.Value);
                    }
                    return;
                }
            }
            dicts.Add(newDict);
        }
    }
}
