/*
 * Reads a Mork file byte by byte through a fixed buffer and builds a ParsedFile from the dicts,
 * rows, tables and transaction groups it finds. Parse dispatches on the next significant character
 * to one reader per construct; a '+', '-' or '!' just before a row or table sets how that object
 * is added, deleted or cleared. All readers share one cursor (charIndex over fileBuffer up to
 * bufferTop), refill through readIntoBuffer when it runs out, and keep earlier bytes in backBuffer
 * for previousChar. Each reader sets currentlyParsedObject while it works, so nested objects
 * record it as a parent, and resets it to null on exit. Caret references such as "^80" are
 * resolved by findById through group dicts, then parents, then the global dicts.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using Microsoft.Experimental.IO;
using System.Globalization;

namespace RenriVel.Importers.Thunderbird
{
    class MorkParser
    {
        /// <summary>
        /// Global dicts outside any group; mergeDicts keeps them to one per scope, and findById
        /// searches them last to first.
        /// </summary>
        private List<Dict> dicts = new List<Dict>();

        /// <summary>
        /// Table scopes whose new tables are skipped; empty unless ParseWithIgnore sets it.
        /// </summary>
        private List<string> ignoredScopes = new List<string>();

        private ParsedFile currentlyParsedFile = new ParsedFile();

        /// <summary>
        /// Rows and tables met so far, keyed by Id; the readers look objects up here first, so a
        /// later block with the same id updates the existing object instead of creating a new one.
        /// </summary>
        private Dictionary<Id, Row> rows = new Dictionary<Id, Row>();
        private Dictionary<Id, Table> tables = new Dictionary<Id, Table>();

        /// <summary>
        /// readIntoBuffer copies the last BACK_BUFFER_LENGTH bytes of fileBuffer into backBuffer,
        /// so the back buffer must never be longer than the file buffer.
        /// </summary>
        private const int FILE_BUFFER_LENGTH = 4092;
        private const int BACK_BUFFER_LENGTH = 1024;

        /// <summary>
        /// Cursor into fileBuffer; every reader advances it and refills the buffer once it reaches
        /// bufferTop.
        /// </summary>
        private int charIndex = 0;

        private string fileName;

        private FileStream stream;

        private Header header;
        /// <summary>
        /// Parent link for objects being created and scope source for readId; readers leave it null
        /// when they return.
        /// </summary>
        private MorkObject currentlyParsedObject;

        /// <summary>
        /// Count of valid bytes in fileBuffer; it becomes 0 at end of stream, which ends every read
        /// loop.
        /// </summary>
        private int bufferTop;
        private byte[] fileBuffer = new byte[FILE_BUFFER_LENGTH];
        /// <summary>
        /// Bytes that came before fileBuffer[0], so previousChar can look back across a refill.
        /// </summary>
        private byte[] backBuffer = new byte[BACK_BUFFER_LENGTH];

        public MorkParser(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Returns the filled ParsedFile; the stream is closed in the finally block even when
        /// parsing throws, and FillData runs only if the loop completes.
        /// </summary>
        public ParsedFile Parse()
        {
            // Only the ParsedFile is replaced; dicts, rows, tables and the header keep whatever an
            // earlier call on this instance left in them.
            currentlyParsedFile = new ParsedFile();
            FileMode fileMode = FileMode.Open;
            FileAccess fileAccess = FileAccess.Read;

            try
            {
                stream = LongPathFile.Open(fileName, fileMode, fileAccess, FileShare.Read, FILE_BUFFER_LENGTH, FileOptions.None);

                // Holds a pending '+', '-' or '!' for the next row or table only; every other
                // branch clears it.
                char editChar = '\0';
                // The outer loop refills the buffer and the inner loop consumes it; both end when
                // a read returns no bytes.
                while (readIntoBuffer())
                {
                    while (charIndex < bufferTop)
                    {
                        skipWhitespace();
                        skipComment();

                        // Skipping whitespace or a comment can use up the buffer, so refill here
                        // and stop if the stream is exhausted.
                        if (charIndex >= bufferTop && !readIntoBuffer())
                        {
                            break;
                        }

                        char c = (char) fileBuffer[charIndex];

                        if (c == '@' && nextChar(1) == '[')
                        {
                            this.header = new Header(this.currentlyParsedFile, this.readOrUpdateRow(ItemEditType.Add));

                            editChar = '\0';
                        }
                        else if (c == '@' && nextChar(1) == '$' && nextChar(2) == '$')
                        {
                            this.readGroup();

                            editChar = '\0';
                        }
                        else if (c == '<')
                        {
                            // A top-level dict is merged into the global dicts by scope, not
                            // stored on its own.
                            Dict dict = this.readDict();


                            if (dict != null)
                            {
                                this.mergeDicts(this.dicts, dict);
                            }

                            editChar = '\0';
                        }
                        else if (c == '[')
                        {
                            // A new row is registered in rows; an existing row was already updated
                            // in place. A delete returns null, so nothing is added.
                            Row tmpRow = this.readOrUpdateRow(this.getEditTypeFromChar(editChar));
                            if (tmpRow != null && !this.rows.ContainsKey(tmpRow.Id))
                            {
                                this.rows.Add(tmpRow.Id, tmpRow);
                            }

                            editChar = '\0';
                        }
                        else if (c == '{')
                        {
                            this.readOrUpdateTable(this.getEditTypeFromChar(editChar));

                            editChar = '\0';
                        }
                        else if (c == '+' || c == '-' || c == '!')
                        {
                            // Only the marker is consumed, so the next iteration sees the object
                            // it applies to.
                            editChar = c;
                            charIndex++;
                        }
                        else
                        {
                            // Any other character is skipped one at a time, and a marker not
                            // followed directly by an object is dropped.
                            charIndex++;
                            editChar = '\0';
                        }
                    }
                }

                // Rows and tables are handed over as new lists built from the dictionary values.
                currentlyParsedFile.FillData(header, dicts, new List<Row>(this.rows.Values), new List<Table>(tables.Values));
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return currentlyParsedFile;
        }


        /// <summary>
        /// Parses file and ignores specified scopes
        /// </summary>
        /// <param name="ignoredScopes">Scopes to ignore</param>
        /// <returns>Parsed file struct</returns>
        public ParsedFile ParseWithIgnore(params string[] ignoredScopes)
        {
            // The ignored scopes stay set for later Parse calls on this instance.
            this.ignoredScopes = new List<string>(ignoredScopes);
            return this.Parse();
        }

        /// <summary>
        /// Saves the tail of the old buffer before it is overwritten. With 4092-byte reads, bytes
        /// 3068 to 4091 go to backBuffer, then the cursor restarts at 0. It returns false at end of
        /// stream.
        /// </summary>
        private bool readIntoBuffer()
        {
            Array.Copy(fileBuffer, fileBuffer.Length - backBuffer.Length, backBuffer, 0, backBuffer.Length);

            charIndex = 0;
            return (bufferTop = stream.Read(fileBuffer, 0, fileBuffer.Length)) > 0;
        }

        /// <summary>
        /// Peeks offset bytes ahead without consuming them. If the peek runs past bufferTop, it
        /// slides the unread bytes from charIndex to the front, refills the rest from the stream
        /// and resets charIndex to 0, so the current character stays current. For example, with
        /// charIndex 4091, bufferTop 4092 and offset 1, the byte at 4091 moves to 0, the stream
        /// fills 1 to 4091, and fileBuffer[1] is returned.
        /// </summary>
        private char nextChar(int offset)
        {
            if (charIndex + offset >= bufferTop)
            {
                // With at least BACK_BUFFER_LENGTH bytes before the cursor, those bytes are taken
                // straight from fileBuffer.
                if (charIndex >= backBuffer.Length)
                {
                    Array.Copy(fileBuffer, charIndex - backBuffer.Length, backBuffer, 0, backBuffer.Length);
                }
                else
                {
                    // Otherwise the old back buffer is shifted left by charIndex and the bytes
                    // before the cursor are appended, so backBuffer still ends just before the
                    // current character.
                    Array.Copy((byte[])backBuffer.Clone(), charIndex, backBuffer, 0, backBuffer.Length - charIndex);
                    Array.Copy(fileBuffer, 0, backBuffer, backBuffer.Length - charIndex, charIndex);
                }

                // A clone is taken so the bytes from charIndex onward can be moved to the front of
                // the same array.
                byte[] oldBuffer = (byte[])fileBuffer.Clone();
                int lengthToCopy = fileBuffer.Length - charIndex;
                Array.Copy(oldBuffer, charIndex, fileBuffer, 0, lengthToCopy);

                // The new top is the number of bytes kept plus the number just read.
                bufferTop = stream.Read(fileBuffer, lengthToCopy, fileBuffer.Length - lengthToCopy) + lengthToCopy;
                charIndex = 0;

                // If the data is still too short after the refill, '\0' means there is no such
                // character.
                if (charIndex + offset >= bufferTop)
                {
                    return '\0';
                }
            }

            return (char)fileBuffer[charIndex + offset];
        }

        /// <summary>
        /// Looks back offset bytes; an index before 0 reads from the end of backBuffer. For
        /// example, charIndex 0 and offset 1 give backBuffer[1023]. It returns '\0' when even
        /// backBuffer is too short.
        /// </summary>
        private char previousChar(int offset)
        {
            if (charIndex - offset < 0)
            {
                if (backBuffer.Length - (offset - charIndex) >= 0)
                {
                    return (char) backBuffer[backBuffer.Length - (offset - charIndex)];
                }
                else
                {
                    return '\0';
                }
            }

            return (char)fileBuffer[charIndex - offset];
        }

        /// <summary>
        /// Reads "[id cells...]" starting at '['. The row is fetched from rows or created, but is
        /// not added to rows here; callers do that. It returns null for a delete, for a missing '['
        /// and when the data ends before ']'. currentlyParsedObject is null when it returns, so a
        /// caller that needs it must set it again.
        /// </summary>
        private Row readOrUpdateRow(ItemEditType editType)
        {
            skipWhitespace();

            if (charIndex >= bufferTop || fileBuffer[charIndex] != '[')
            {
                currentlyParsedObject = null;
                return null;
            }

            charIndex++;

            skipWhitespace();

            // The id is read while currentlyParsedObject is still the enclosing object, so an id
            // without a scope takes the scope of that object.
            Id id = readId(this.currentlyParsedObject);

            Row row;
            // Reusing the stored row lets a later block with the same id add or update cells on
            // the same object.
            if (!rows.TryGetValue(id, out row))
            {
                row = new Row(this.currentlyParsedFile);
                row.Id = id;
            }

            // '!' empties the row before its new cells are read; '-' removes it and skips to ']'.
            if (editType == ItemEditType.AddAfterClear)
            {
                row.ClearCells();
            }
            else if (editType == ItemEditType.Delete)
            {
                this.deleteRow(row);
                readUntil(']');
                charIndex++;
                return null;
            }

            // Each distinct parent is recorded once; deleteRow later walks this list.
            if (this.currentlyParsedObject != null && !row.ParentObjects.Contains(this.currentlyParsedObject))
            {
                row.ParentObjects.Add(this.currentlyParsedObject);
            }
            this.currentlyParsedObject = row;

            while (charIndex < bufferTop)
            {
                skipWhitespace();

                Cell cell = this.readCell();

                if (cell != null)
                {
                    row.AddOrUpdateCell(cell);
                }
                else
                {
                    // A nested bracket group inside a row is skipped whole.
                    if (fileBuffer[charIndex] == '[')
                    {
                        readUntil(']');
                        charIndex++;
                    }
                    else if (fileBuffer[charIndex] == ']')
                    {
                        // ']' closes the row and steps past it.
                        charIndex++;
                        currentlyParsedObject = null;
                        return row;
                    }
                    else
                    {
                        charIndex++;
                    }
                }

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            currentlyParsedObject = null;
            return null;
        }

        /// <summary>
        /// Reads one "(...)" cell at the cursor, or returns null without moving if there is none.
        /// Values are stored as found; escapeString is separate and is not applied here.
        /// </summary>
        private Cell readCell()
        {
            if (charIndex >= bufferTop || fileBuffer[charIndex] != '(')
            {
                return null;
            }

            charIndex++;

            Cell cell = new Cell(this.currentlyParsedFile);
            if (this.currentlyParsedObject != null && !cell.ParentObjects.Contains(this.currentlyParsedObject))
            {
                cell.ParentObjects.Add(this.currentlyParsedObject);
            }

            string value = "";
            string column = "";

            // A ')' preceded by '\' does not end the cell; the backslash is removed and the ')'
            // kept.
            string unparsedCell = readUntilWithEscape(')', '\\');//HACK: temp fix for parsing '\$'
            // Steps past the closing ')', which readUntilWithEscape leaves under the cursor.
            charIndex++;
            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            // The first '=' splits the text, so "(80=Smith)" gives column "80" and value "Smith".
            int operatorIndex = unparsedCell.IndexOf('=');
            if (operatorIndex >= 0)
            {
                column = unparsedCell.Substring(0, operatorIndex).Trim();
                value = unparsedCell.Substring(operatorIndex + 1).Trim();
            }
            else
            {
                // Without '=', the last '^' splits it and stays in the value, so "(^81^9A)" gives
                // column "^81" and value "^9A".
                operatorIndex = unparsedCell.LastIndexOf('^');
                if (operatorIndex > 0)
                {
                    column = unparsedCell.Substring(0, operatorIndex).Trim();
                    value = unparsedCell.Substring(operatorIndex).Trim();
                }
                else
                {
                    // If the text has no '^' after its first character, it all becomes the column
                    // and the value is empty.
                    column = unparsedCell;
                    value = "";
                }
            }

            cell.Column = column;
            cell.Value = value;

            return cell;
        }

        /// <summary>
        /// Reads "&lt;...&gt;" at the cursor. Cells become mappings keyed by column, nested '&lt;'
        /// blocks are read as meta-dicts, and '&gt;' ends the dict. It returns null if the stream
        /// ends before '&gt;'.
        /// </summary>
        private Dict readDict()
        {
            skipWhitespace();

            if (charIndex >= bufferTop || fileBuffer[charIndex] != '<')
            {
                currentlyParsedObject = null;
                return null;
            }

            charIndex++;

            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            Dict dict = new Dict(this.currentlyParsedFile);
            if (this.currentlyParsedObject != null && !dict.ParentObjects.Contains(this.currentlyParsedObject))
            {
                dict.ParentObjects.Add(this.currentlyParsedObject);
            }

            while (charIndex < bufferTop)
            {
                skipWhitespace();
                skipComment();

                // Set on each pass so that cells and meta-dicts record this dict as their parent.
                this.currentlyParsedObject = dict;

                Cell cell = this.readCell();
                if (cell != null)
                {
                    dict.AddOrUpdateMapping(cell);
                }
                else if (fileBuffer[charIndex] == '<')
                {
                    // Meta-dicts that follow one another are read until readMetaDict finds no '<';
                    // a cell whose ResolvedColumn is "a" or "atomScope" sets the scope, and the
                    // last such cell wins.
                    while (charIndex < bufferTop)
                    {
                        MetaDict metaDict = readMetaDict();
                        if (metaDict == null)
                        {
                            break;
                        }

                        dict.MetaDicts.Add(metaDict);

                        foreach (Cell metaCell in metaDict.Cells)
                        {
                            if (metaCell.ResolvedColumn == "a" || metaCell.ResolvedColumn == "atomScope")
                            {
                                dict.Scope = metaCell.ResolvedValue;
                            }
                        }
                    }
                }
                else if (fileBuffer[charIndex] == '>')
                {
                    currentlyParsedObject = null;
                    charIndex++;
                    return dict;
                }
                else
                {
                    charIndex++;
                }

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            currentlyParsedObject = null;
            return null;
        }

        /// <summary>
        /// Handles a transaction group "@$${id{@ ... @$$}id}@" in two passes. The first pass scans
        /// ahead for a matching end marker without building anything. It returns early, leaving the
        /// cursor where the scan stopped, on a nested group start, on an end marker that begins
        /// with "~abort~" or names another id, or on a missing final '@'. After that, buffer state
        /// and stream position are restored, and the second pass parses the body with a Group as
        /// parent.
        /// </summary>
        private void readGroup()
        {
            skipWhitespace();

            // The start marker is checked only through peeks, so the cursor stays on '@' until all
            // four characters match.
            if (fileBuffer[charIndex] != '@' || nextChar(1) != '$' || nextChar(2) != '$' || nextChar(3) != '{')
            {
                currentlyParsedObject = null;
                return;
            }

            charIndex += 4;

            skipWhitespace();

            // This id is compared with the identifier in the end marker during the first pass.
            Id groupId = readId(currentlyParsedObject);

            skipWhitespace();

            // Without "{@" after the id, it returns with the cursor on the character that failed
            // the check.
            if (fileBuffer[charIndex] != '{' || nextChar(1) != '@')
            {
                return;
            }

            charIndex += 2;
            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            //Try to roll a group ... it's important not to ignore this part or move it somewhere as it protects us
            //from loading incomplete group or no group at all
            byte[] prevBackBuffer = (byte[])backBuffer.Clone();
            // Clones are needed because refills in the first pass overwrite these arrays in place.
            byte[] prevFileBuffer = (byte[])fileBuffer.Clone();
            int prevCharIndex = charIndex;
            long prevFileStreamPosition = stream.Position;
            int prevBufferTop = bufferTop;
            // First pass: scanned text is not parsed, so rows and dicts inside are not touched
            // until the second pass.
            while (charIndex < bufferTop)
            {
                skipWhitespace();
                skipComment();

                char currChar = (char)fileBuffer[charIndex];

                // A new group start before this group ends returns with the cursor on it, so the
                // caller's loop begins that group next.
                if (currChar == '@' && nextChar(1) == '$' && nextChar(2) == '$' && nextChar(3) == '{')
                {
                    return;
                }
                else if (currChar == '@' && nextChar(1) == '$' && nextChar(2) == '$' && nextChar(3) == '}')
                {
                    charIndex += 4;
                    skipWhitespace();
                    string endIdentifier = readUntil('}');
                    // For an aborted or mismatched end, it steps over "}@" and returns, so this
                    // group's body is left unparsed.
                    if (endIdentifier.StartsWith("~abort~") || endIdentifier.Trim() != groupId.Identifier)
                    {
                        charIndex += 2;
                        return;
                    }
                    else
                    {
                        charIndex++;
                    }

                    if (charIndex >= bufferTop)
                    {
                        readIntoBuffer();
                    }

                    // The end marker must close with '@' after '}'; otherwise it returns without
                    // building a group.
                    if (fileBuffer[charIndex] == '@')
                    {
                        charIndex++;
                        break;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    charIndex++;
                }

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            // The body is not parsed when the stream did not move and the cursor is no more than
            // the identifier length plus 10 bytes past the body start; with id "1A" that limit is
            // prevCharIndex + 12.
            if (prevFileStreamPosition == stream.Position && charIndex <= prevCharIndex + groupId.Identifier.Length + 10)
            {
                return;
            }
            // Restores the snapshot so the second pass starts again at the first byte of the group
            // body.
            backBuffer = prevBackBuffer;
            fileBuffer = prevFileBuffer;
            charIndex = prevCharIndex;
            if (prevFileStreamPosition != stream.Position)
            {
                stream.Position = prevFileStreamPosition;
            }
            bufferTop = prevBufferTop;

            // The Group is kept only as a parent of what it contains; findById uses it to search
            // its dicts first.
            Group group = new Group(this.currentlyParsedFile);
            group.Id = groupId;
            if (currentlyParsedObject != null && !group.ParentObjects.Contains(this.currentlyParsedObject))
            {
                group.ParentObjects.Add(this.currentlyParsedObject);
            }
            // Second pass: it dispatches like Parse, but dicts are merged into group.Dicts, while
            // rows and tables go to the shared dictionaries.
            char editChar = '\0';

            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            while (charIndex < bufferTop)
            {
                skipWhitespace();
                skipComment();

                this.currentlyParsedObject = group;

                char currChar = (char)fileBuffer[charIndex];
                if (currChar == '<')
                {
                    Dict dict = readDict();

                    if (dict != null)
                    {
                        this.mergeDicts(group.Dicts, dict);
                    }

                    editChar = '\0';
                }
                else if (currChar == '[')
                {
                    Row tmpRow = this.readOrUpdateRow(this.getEditTypeFromChar(editChar));
                    if (tmpRow != null && !this.rows.ContainsKey(tmpRow.Id))
                    {
                        this.rows.Add(tmpRow.Id, tmpRow);
                    }

                    editChar = '\0';
                }
                else if (currChar == '{')
                {
                    this.readOrUpdateTable(this.getEditTypeFromChar(editChar));

                    editChar = '\0';
                }
                else if (currChar == '@' && nextChar(1) == '$' && nextChar(2) == '$' && nextChar(3) == '}')
                {
                    //current group ends
                    charIndex += 4;
                    // Skips "@$$}", the identifier and the "}@" pair that closes the group.
                    skipWhitespace();
                    readUntil('}');
                    charIndex++;
                    charIndex++;

                    if (charIndex >= bufferTop)
                    {
                        readIntoBuffer();
                    }

                    break;
                }
                else if (currChar == '+' || currChar == '-' || currChar == '!')
                {
                    editChar = currChar;
                    charIndex++;
                }
                else
                {
                    charIndex++;
                    editChar = '\0';
                }

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            currentlyParsedObject = null;
            return;
        }

        /// <summary>
        /// Reads "{id ...}" starting at '{'. An existing table is reused; a new table whose scope
        /// is in ignoredScopes is skipped up to the next '}' and never registered. Inside, it reads
        /// rows, meta-tables, edit markers and bare row ids. The table goes into tables only when
        /// its closing '}' is reached.
        /// </summary>
        private void readOrUpdateTable(ItemEditType editType)
        {
            skipWhitespace();

            if (charIndex >= bufferTop || fileBuffer[charIndex] != '{')
            {
                currentlyParsedObject = null;
                return;
            }

            charIndex++;

            skipWhitespace();

            Id id = readId(currentlyParsedObject);

            Table table;
            if (!tables.TryGetValue(id, out table))
            {
                table = new Table(this.currentlyParsedFile);
                table.Id = id;
                if (ignoredScopes.Contains(id.Scope))
                {
                    readUntil('}');
                    charIndex++;
                    return;
                }
            }

            // '!' empties the row list before new rows are read; '-' removes the table and skips
            // to '}'.
            if (editType == ItemEditType.AddAfterClear)
            {
                table.Rows.Clear();
            }
            else if (editType == ItemEditType.Delete)
            {
                this.deleteTable(table);
                readUntil('}');
                charIndex++;
                return;
            }

            if (currentlyParsedObject != null && !table.ParentObjects.Contains(this.currentlyParsedObject))
            {
                table.ParentObjects.Add(this.currentlyParsedObject);
            }

            char editChar = '\0';
            skipWhitespace();

            while (charIndex < bufferTop)
            {
                skipWhitespace();
                skipComment();
                currentlyParsedObject = table;

                // A row read inside a table is added to table.Rows but not to the shared rows
                // dictionary.
                Row row = readOrUpdateRow(getEditTypeFromChar(editChar));
                // readOrUpdateRow leaves currentlyParsedObject null, so it is set back to the
                // table for the next item.
                currentlyParsedObject = table;

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }

                if (row != null)
                {
                    if (!table.Rows.Contains(row))
                    {
                        table.Rows.Add(row);
                    }
                    editChar = '\0';
                }
                else if (fileBuffer[charIndex] == '{')
                {
                    //Try to read meta table
                    while (charIndex < bufferTop)
                    {
                        // Meta-tables that follow one another are read until none starts at the
                        // cursor; because MetaTable equality compares cells, a duplicate is
                        // skipped, and a "rowScope" cell sets the table's default row scope.
                        MetaTable metaTable = readMetaTable();
                        if (metaTable == null)
                        {
                            break;
                        }

                        if (!table.MetaTables.Contains(metaTable))
                        {
                            table.MetaTables.Add(metaTable);

                            foreach (Cell metaCell in metaTable.Cells)
                            {
                                if (metaCell.ResolvedColumn == "rowScope")
                                {
                                    table.DefaultRowScope = metaCell.ResolvedValue;
                                }
                            }
                        }
                    }
                    editChar = '\0';
                }
                else if (fileBuffer[charIndex] == '}')
                {
                    currentlyParsedObject = null;
                    charIndex++;
                    // Registration happens here, so a table whose '}' is never reached does not
                    // appear in the result.
                    if (!tables.ContainsKey(table.Id))
                    {
                        tables.Add(table.Id, table);
                    }
                    return;
                }
                else if (fileBuffer[charIndex] == '+' || fileBuffer[charIndex] == '-' || fileBuffer[charIndex] == '!')
                {
                    // The marker applies to the next row read inside this table.
                    editChar = (char) fileBuffer[charIndex];
                    charIndex++;
                }
                else
                {
                    // Any other text is read as a bare row id, and an already known row with that
                    // id is added to the table; the id takes its scope from the table through
                    // getScope.
                    Id tmpId = this.readId(currentlyParsedObject);

                    if (tmpId != null)
                    {
                        Row tmpRow;
                        if (rows.TryGetValue(tmpId, out tmpRow) && !table.Rows.Contains(tmpRow))
                        {
                            table.Rows.Add(tmpRow);
                        }
                    }
                    // Steps past the character that ended the id, or past one character if no id
                    // was read.
                    charIndex++;
                }

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            currentlyParsedObject = null;
        }

        /// <summary>
        /// Collects the cells of a "{...}" meta-table; returns null when the cursor is not on '{'
        /// or when the stream ends before '}'.
        /// </summary>
        private MetaTable readMetaTable()
        {
            skipWhitespace();

            if (fileBuffer[charIndex] != '{')
            {
                return null;
            }

            charIndex++;

            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            MetaTable metaTable = new MetaTable(this.currentlyParsedFile);
            if (this.currentlyParsedObject != null && !metaTable.ParentObjects.Contains(this.currentlyParsedObject))
            {
                metaTable.ParentObjects.Add(this.currentlyParsedObject);
            }

            while (charIndex < bufferTop)
            {
                skipWhitespace();

                Cell cell = this.readCell();
                if (cell != null)
                {
                    metaTable.Cells.Add(cell);
                }
                else if (fileBuffer[charIndex] == '}') 
                {
                    charIndex++;
                    return metaTable;
                }
                else
                {
                    charIndex++;
                }

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            return null;
        }

        /// <summary>
        /// Collects cells of a "&lt;...&gt;" meta-dict; returns null when the cursor is not on
        /// '&lt;' or when the stream ends before '&gt;'.
        /// </summary>
        private MetaDict readMetaDict()
        {
            skipWhitespace();

            if (charIndex >= bufferTop || fileBuffer[charIndex] != '<')
            {
                return null;
            }

            charIndex++;

            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            MetaDict metaDict = new MetaDict(this.currentlyParsedFile);
            if (this.currentlyParsedObject != null && !metaDict.ParentObjects.Contains(this.currentlyParsedObject))
            {
                metaDict.ParentObjects.Add(this.currentlyParsedObject);
            }

            while (charIndex < bufferTop)
            {
                skipWhitespace();

                Cell cell = this.readCell();
                if (cell != null)
                {
                    metaDict.Cells.Add(cell);
                }

                if (fileBuffer[charIndex] == '>')
                {
                    charIndex++;
                    return metaDict;
                }
                else
                {
                    charIndex++;
                }

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the cursor past the next line break, consuming a "\r\n" or "\n\r" pair as one
        /// break.
        /// </summary>
        private void jumpToLineEnd()
        {
            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            while (charIndex < bufferTop)
            {
                char c = (char)fileBuffer[charIndex];

                // Reaching the end of the file counts as a line end.
                if (c == '\r' || c == '\n' || this.isEndOfFile(charIndex))
                {
                    if (nextChar(1) == '\n' || nextChar(1) == '\r')
                    {
                        charIndex++;
                    }

                    charIndex++;

                    if (charIndex >= bufferTop)
                    {
                        readIntoBuffer();
                    }

                    break;
                }

                charIndex++;

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }
        }

        /// <summary>
        /// Advances over characters that char.IsWhiteSpace accepts, refilling as needed; each byte
        /// is tested as a single char.
        /// </summary>
        private void skipWhitespace()
        {
            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            while (charIndex < bufferTop)
            {
                char c = (char)fileBuffer[charIndex];
                if (!char.IsWhiteSpace(c))
                {
                    break;
                }

                charIndex++;

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }
        }

        /// <summary>
        /// Skips only one "//" comment up to the end of its line, so callers skip whitespace first
        /// and loop for more.
        /// </summary>
        private void skipComment()
        {
            if (charIndex < bufferTop && fileBuffer[charIndex] == '/' && nextChar(1) == '/')
            {
                jumpToLineEnd();
            }
        }

        /// <summary>
        /// True only when the whole stream has been read and the given index is at bufferTop.
        /// </summary>
        private bool isEndOfFile(int charIndex)
        {
            return stream.Position == stream.Length && charIndex == bufferTop;
        }

        /// <summary>
        /// Collects characters up to stopChar and leaves the cursor on it, so callers step past it
        /// themselves. If the stream ends first, it returns what it collected. A backslash followed
        /// by CRLF is removed as a line continuation.
        /// </summary>
        private string readUntil(char stopChar)
        {
            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            StringBuilder builder = new StringBuilder();

            while (charIndex < bufferTop)
            {
                char c = (char)fileBuffer[charIndex];

                if (c == stopChar)
                {
                    break;
                }
                else
                {
                    builder.Append(c);
                    charIndex++;

                    if (charIndex >= bufferTop)
                    {
                        readIntoBuffer();
                    }
                }
            }

            return builder.ToString().Replace("\\\r\n", "");
        }

        /// <summary>
        /// Like readUntil, but a stopChar preceded by escapeChar is kept. For example, "a\)b)" with
        /// ')' and '\' returns "a)b". previousChar is used so the escape is still seen when it lies
        /// before a refill.
        /// </summary>
        private string readUntilWithEscape(char stopChar, char escapeChar)
        {
            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            StringBuilder builder = new StringBuilder();

            while (charIndex < bufferTop)
            {
                char c = (char)fileBuffer[charIndex];

                if (c != stopChar)
                {
                    builder.Append(c);
                }
                else
                {
                    // The builder check means only a backslash appended in this call is removed.
                    if (previousChar(1) == escapeChar && builder.Length >= 1)
                    {
                        builder.Remove(builder.Length - 1, 1);
                        builder.Append(c);
                    }
                    else
                    {
                        return builder.ToString().Replace("\\\r\n", "");
                    }
                }

                charIndex++;

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            return builder.ToString().Replace("\\\r\n", "");
        }

        /// <summary>
        /// Decodes "$XX" hex escapes as UTF-8, then undoes backslash escapes. Two escapes in a row
        /// are decoded as one two-byte sequence, so "caf$C3$A9" becomes "café".
        /// </summary>
        public static string escapeString(string val)
        {
            StringBuilder unicodeString = new StringBuilder();

            int i = 0;
            while (i < val.Length)
            {
                if (val[i] == '$')
                {
                    // For "$$", the first '$' is copied and the second is handled on its own in
                    // the next pass.
                    if (i < val.Length - 1 && val[i + 1] == '$') {
                        unicodeString.Append(val[i]);
                        i++;
                        continue;
                    }

                    // A '$' with fewer than two characters after it is copied as it is, so "ab$4"
                    // stays "ab$4".
                    if (i >= val.Length - 2)
                    {
                        unicodeString.Append(val[i]);
                        i++;
                        continue;
                    }

                    // The cursor moves past "$XX" before parsing, so a pair that is not valid hex
                    // is dropped together with its '$'.
                    string hexchar = val.Substring(i + 1, 2);
                    i += 3;
                    byte hexcharRes;
                    if (byte.TryParse(hexchar, NumberStyles.HexNumber, null, out hexcharRes))
                    {
                        bool twoBytes = false;
                        byte hexcharRes2;
                        // Only a second escape that follows immediately is joined with the first,
                        // and at most two bytes are combined.
                        if (i < val.Length - 2 && val[i] == '$' && byte.TryParse(val.Substring(i + 1, 2), NumberStyles.HexNumber, null, out hexcharRes2))
                        {
                            i += 3;
                            twoBytes = true;
                            foreach (char chByte in Encoding.UTF8.GetChars(new byte[] { hexcharRes, hexcharRes2 }))
                            {
                                unicodeString.Append(chByte);
                            }
                        }
                        // A lone byte is decoded by itself; a byte outside ASCII gives the UTF-8
                        // replacement character.
                        if (!twoBytes)
                        {
                            foreach (char chByte in Encoding.UTF8.GetChars(new byte[] { hexcharRes }))
                            {
                                unicodeString.Append(chByte);
                            }
                        }
                    }
                }
                else
                {
                    unicodeString.Append(val[i]);
                    i++;
                }
            }

            val = unicodeString.ToString();

            // Backslash escapes are undone only after hex decoding.
            val = val.Replace("\\$", "$")
                     .Replace("\\)", ")")
                     .Replace("\\\\", "\\")
                     .Replace("\\\r", "\r")
                     .Replace("\\\n", "\n");

            return val;
        }

        /// <summary>
        /// Reads an id made of letters, digits, '^' and ':', skipping one leading '-', and stops
        /// before the first other character. Text with ':' after its first character gives Id(part
        /// before ':', resolved part after it); "1:^80" looks up hex 80 in scope "c". Other text
        /// gives Id(text, scope of scopeObject).
        /// </summary>
        private Id readId(MorkObject scopeObject)
        {
            if (charIndex >= bufferTop)
            {
                readIntoBuffer();
            }

            StringBuilder builder = new StringBuilder();

            while (charIndex < bufferTop)
            {
                char c = (char)fileBuffer[charIndex];

                // A '-' is dropped only while nothing has been collected; any later '-' ends the
                // id.
                if (c != '-' || builder.Length != 0)
                {
                    if (c != '^' && c != ':' && (!char.IsLetterOrDigit(c) || char.IsWhiteSpace(c)))
                    {
                        break;
                    }

                    builder.Append(c);
                }

                charIndex++;

                if (charIndex >= bufferTop)
                {
                    readIntoBuffer();
                }
            }

            string id = builder.ToString();

            int scopeIndex = id.IndexOf(':');
            if (scopeIndex > 0)
            {
                string cutScope = id.Substring(0, scopeIndex);
                return new Id(cutScope, resolveIdReference(dicts, new MorkObjectsList(){scopeObject}, id.Substring(scopeIndex + 1)));
            }
            else
            {
                return new Id(id, this.getScope(scopeObject));
            }
        }

        /// <summary>
        /// Text that does not start with '^' is returned unchanged. "^80:a" looks up hex "80" in
        /// scope "a", and "^80" uses defaultScope. A reference that cannot be found becomes "".
        /// </summary>
        public static string resolveIdReference(List<Dict> globalDicts, MorkObjectsList scopeObjects, string val, string defaultScope = "c")
        {
            if (val.StartsWith("^"))
            {
                int requestScopeIndex = val.IndexOf(':');
                // A ':' in the last position falls through to the else branch, so it stays part of
                // the hex id.
                if (requestScopeIndex > 0 && requestScopeIndex < val.Length - 1)
                {
                    val = findById(globalDicts, scopeObjects, val.Substring(1, requestScopeIndex - 1), val.Substring(requestScopeIndex + 1));
                }
                else
                {
                    val = findById(globalDicts, scopeObjects, val.Substring(1), defaultScope);
                }
            }

            return val;
        }

        /// <summary>
        /// Searches group dicts of the given objects first, newest to oldest, then each object's
        /// parents recursively, then the global dicts newest to oldest. A dict with an empty scope
        /// matches scope "a". Null entries in scopeObjects are skipped. It returns "" when nothing
        /// matches.
        /// </summary>
        public static string findById(List<Dict> globalDicts, MorkObjectsList scopeObjects, string hexId, string scope)
        {
            foreach (MorkObject scopeObject in scopeObjects)
            {
                if (scopeObject is Group)
                {
                    Group tmpGroup = (Group)scopeObject;
                    for (int i = tmpGroup.Dicts.Count - 1; i >= 0; i--)
                    {
                        if (tmpGroup.Dicts[i].Scope == scope || string.IsNullOrEmpty(tmpGroup.Dicts[i].Scope) && scope == "a")
                        {
                            Cell mapping = tmpGroup.Dicts[i].GetCellMappingByName(hexId);

                            if (mapping != null)
                            {
                                return mapping.Value;
                            }
                        }
                    }
                }
            }

            foreach (MorkObject scopeObject in scopeObjects)
            {
                if (scopeObject != null)
                {
                    string res = findById(globalDicts, scopeObject.ParentObjects, hexId, scope);
                    // A match whose value is "" cannot be told apart from a miss, so the search
                    // continues.
                    if (res != "")
                    {
                        return res;
                    }
                }
            }

            if (globalDicts != null)
            {
                for (int i = globalDicts.Count - 1; i >= 0; i--)
                {
                    if (globalDicts[i].Scope == scope || string.IsNullOrEmpty(globalDicts[i].Scope) && scope == "a")
                    {
                        Cell mapping = globalDicts[i].GetCellMappingByName(hexId);

                        if (mapping != null)
                        {
                            return mapping.Value;
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// The table is removed by id once for each parent; a table with no parent objects is not
        /// removed.
        /// </summary>
        private void deleteTable(Table table)
        {
            foreach (MorkObject parentObject in table.ParentObjects)
            {
                this.tables.Remove(table.Id);
            }
        }

        /// <summary>
        /// A Table parent drops the row from its Rows; any other parent removes the row from the
        /// shared rows dictionary; a row with no parents is left where it is.
        /// </summary>
        private void deleteRow(Row row)
        {
            foreach (MorkObject parentObject in row.ParentObjects)
            {
                if (parentObject is Table)
                {
                    ((Table)parentObject).Rows.Remove(row);
                }
                else
                {
                    this.rows.Remove(row.Id);
                }
            }
        }

        /// <summary>
        /// Walks the first-parent chain until it finds an Id with a non-empty scope, and falls back
        /// to "c" when there is none.
        /// </summary>
        private string getScope(MorkObject obj)
        {
            if (obj != null && obj.Id != null && !string.IsNullOrEmpty(obj.Id.Scope))
            {
                return obj.Id.Scope;
            }

            if (obj != null && obj.ParentObjects.Count > 0)
            {
                return getScope(obj.ParentObjects[0]);
            }

            return "c";
        }

        private enum ItemEditType
        {
            Add,
            Delete,
            AddAfterClear
        }

        /// <summary>
        /// '-' means delete and '!' means clear then add; no marker or any other character means
        /// add.
        /// </summary>
        private ItemEditType getEditTypeFromChar(char editChar)
        {
            if (editChar == '-')
            {
                return ItemEditType.Delete;
            }
            else if (editChar == '!')
            {
                return ItemEditType.AddAfterClear;
            }
            else
            {
                return ItemEditType.Add;
            }
        }

        /// <summary>
        /// A dict whose scope is already in the list has its mappings copied into the existing one,
        /// with later cells replacing earlier cells of the same column, and its meta-dicts are not
        /// kept. Otherwise it is appended.
        /// </summary>
        private void mergeDicts(List<Dict> dicts, Dict newDict)
        {
            foreach (Dict dict in dicts)
            {
                if (dict.Scope == newDict.Scope)
                {
                    foreach (KeyValuePair<string, Cell> newMapping in newDict.Mapping)
                    {
                        dict.AddOrUpdateMapping(newMapping.Value);
                    }

                    return;
                }
            }

            dicts.Add(newDict);
        }
    }
}
