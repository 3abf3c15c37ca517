using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Immutable record of one folder's path, display name and message count, built from a single
    /// Mork row.
    /// </summary>
    public class FolderProperties
    {
        public readonly string Path;
        public readonly string Name;
        public readonly int ItemsCount;

        public FolderProperties(string path, string name, int itemsCount)
        {
            Path = path;
            Name = name;
            ItemsCount = itemsCount;
        }
    }

    /// <summary>
    /// Builds a path-keyed folder dictionary from a Mork file when constructed; GetFolderProperties
    /// afterwards reads only that dictionary.
    /// </summary>
    public class ThunderbirdFolderCache
    {
        private List<Row> processedRows = new List<Row>();
        private Dictionary<string, FolderProperties> folderProperties = new Dictionary<string, FolderProperties>();

        public ThunderbirdFolderCache(string file)
        {
            folderProperties = new Dictionary<string, FolderProperties>();
            var parser = new MorkParser(file);
            var data = parser.Parse();

            foreach (var table in data.Tables)
            {
                // processedRows is shared across tables, so a row that appears in several tables
                // is handled only once.
                loadFromMorkTable(table);
            }
        }

        private void loadFromMorkTable(Table table)
        {
            // heuristically detect deleted folder cache
            foreach (var meta_table in table.MetaTables)
            {
                foreach (var cell in meta_table.Cells)
                {
                    // One matching meta-table cell makes the whole table be skipped, so none of
                    // its rows are recorded or marked processed.
                    if (cell.ResolvedColumn == "k" && cell.ResolvedValue == "ns:addrbk:db:table:kind:deleted")
                    {
                        return;
                    }
                }
            }

            foreach (var row in table.Rows)
            {
                if (!processedRows.Contains(row))
                {
                    processedRows.Add(row);
                    // Only rows in the folders scope with more than one cell become folder
                    // entries; rows without a "key" cell are skipped further down.
                    if (row.Cells.Count != 1 && row.Id.Scope == "ns:msg:db:row:scope:folders:all")
                    {
                        var totalItemsCount = 0;
                        string? folderName = null;
                        var cell = row.GetCellByName("key");
                        if (cell != null)
                        {
                            // Doubled backslashes are collapsed, so stored text Mail\\Inbox.msf
                            // becomes Mail\Inbox.msf.
                            var folderPath = cell.ResolvedValue.Replace("\\\\", "\\");

                            cell = row.GetCellByName("totalMsgs");
                            if (cell != null)
                            {
                                // The count is read as hexadecimal, so "1a" gives 26; if parsing
                                // fails, TryParse leaves 0.
                                int.TryParse(cell.ResolvedValue, System.Globalization.NumberStyles.HexNumber, null, out totalItemsCount);
                            }

                            cell = row.GetCellByName("folderName");
                            if (cell != null)
                            {
                                folderName = cell.ResolvedValue;
                            }
                            else
                            {
                                cell = row.GetCellByName("onlineName");
                                if (cell != null)
                                {
                                    // onlineName is used only when folderName is absent and goes
                                    // through the modified UTF-7 decoding below.
                                    folderName = decodeThunderbirdFolderName(cell.ResolvedValue);
                                }
                                else
                                {
                                    // With no backslash, LastIndexOf returns -1 and the whole path
                                    // becomes the name.
                                    folderName = folderPath.Substring(folderPath.LastIndexOf('\\') + 1);
                                }
                            }

                            var folderProp = new FolderProperties(folderPath, folderName, totalItemsCount);
                            // The first row seen for a path wins; later rows with the same path
                            // are ignored.
                            if (!folderProperties.ContainsKey(folderProp.Path))
                            {
                                folderProperties.Add(folderProp.Path, folderProp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys are the stored .msf paths, so a caller passes the path without that suffix:
        /// Mail\Inbox looks up Mail\Inbox.msf, and null is returned when absent.
        /// </summary>
        public FolderProperties? GetFolderProperties(string path)
        {
            if (folderProperties.ContainsKey(path + ".msf"))
            {
                return folderProperties[path + ".msf"];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Scans once, copying plain text and decoding each run that starts at '&amp;' and ends at
        /// '-'; an empty input returns an empty string.
        /// </summary>
        private static string decodeThunderbirdFolderName(string folderName)
        {
            var sb_folderName = new StringBuilder();
            var is_modified_utf7 = false;
            var utf7_start = false;
            var utf7_start_idx = -1;
            var utf7_end_idx = -1;
            for (var i = 0; i <= folderName.Length - 1; i++)
            {
                var c = folderName[i];
                // A run is closed only after a letter or digit has followed the '&', so "&-" is
                // not decoded and stays as literal text.
                if ((!is_modified_utf7) & utf7_start & c == '-')
                {
                    sb_folderName.Append(folderName.Substring(utf7_end_idx + 1, utf7_start_idx - utf7_end_idx - 1));
                    // The run, including its '&' and '-', has '&' swapped for '+' so the standard
                    // UTF-7 decoder reads it.
                    var utf7 = Encoding.UTF7.GetString(Encoding.ASCII.GetBytes(folderName.Substring(utf7_start_idx, i - utf7_start_idx + 1).Replace('&', '+')));
                    sb_folderName.Append(utf7.Replace('+', '&'));
                    utf7_end_idx = i;
                    utf7_start = false;
                }
                else if (i == folderName.Length - 1)
                {
                    // At the last character the tail after the previous run is copied as is,
                    // including an unterminated run.
                    sb_folderName.Append(folderName.Substring(utf7_end_idx + 1));
                }
                else
                {
                    if (c == '&')
                    {
                        utf7_start = true;
                        is_modified_utf7 = true;
                        utf7_start_idx = i;
                    }

                    if (utf7_start & is_modified_utf7)
                    {
                        if (char.IsLetterOrDigit(c))
                        {
                            is_modified_utf7 = false;
                        }
                    }
                }
            }

            return sb_folderName.ToString();
        }
    }
}
