/*
 * Maps a file name to one of a fixed set of file kinds by its extension alone. The file's contents
 * are never read, so a misnamed file is classified by its name. Several extensions can share one
 * kind, and anything not listed becomes Unknown.
 */
using System;
using System.IO;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>The kinds of files the program opens, imports or mounts, told by their extension.</summary>
        public enum FileItemType
        {
            Unknown,
            Email,
            OutlookMessage,
            OutlookTemplate,
            Template,
            Emdf,
            Pst,
            Html,
            Ics,
            VCard,
            Note
        }

        /// <summary>The kind of the file by its extension (case ignored); Unknown for any other file.</summary>
        public static FileItemType GetItemType(string fileName)
        {
            // A null name is treated as empty, and an empty extension falls to Unknown.
            // Lowercasing makes the match case-insensitive, so "Letter.EML" becomes ".eml" and is
            // classed as Email.
            switch (Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant())
            {
                case ".eml":
                    return FileItemType.Email;
                case ".msg":
                    return FileItemType.OutlookMessage;
                case ".oft":
                    return FileItemType.OutlookTemplate;
                case ".emlt":
                    return FileItemType.Template;
                case ".emdf":
                    return FileItemType.Emdf;
                // Both .pst and .ost files map to the same Pst kind.
                case ".pst":
                case ".ost":
                    return FileItemType.Pst;
                case ".htm":
                case ".html":
                    return FileItemType.Html;
                case ".ics":
                // Three calendar extensions share the Ics kind.
                case ".ical":
                case ".vcs":
                    return FileItemType.Ics;
                case ".vcf":
                case ".vcard":
                    return FileItemType.VCard;
                case ".note":
                    return FileItemType.Note;
                default:
                    return FileItemType.Unknown;
            }
        }
    }
}
