/*
 * Holds two case-insensitive extension lookups for ItemIndexer. Plain-text extensions send a file
 * to the NSAttributedString reader even when its type is not supported there. Unsupported
 * extensions keep a file away from SearchKit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.AttachmentIndexer;

internal static class StringExtensions
{
    /// <summary>
    /// Entries have no leading dot, matching the normalized extension that ExtractText passes, so
    /// ".txt" would not match. The repeated "tsv" collapses into one entry in the set.
    /// </summary>
    private static string[] plainTextExtensionsArray = new string[]
    {
        "txt", "text", "log", "csv", "tsv", "tab",
        "md", "markdown", "rst", "restructuredtext",
        "c", "h", "hpp", "hh", "hxx", "cpp", "cxx", "cc", "c++", "m", "mm",
        "cs", "fs", "vb", "java", "kt", "scala", "groovy",
        "html", "htm", "xhtml", "css", "scss", "sass", "less",
        "js", "mjs", "cjs", "ts", "tsx", "jsx",
        "py", "pyw", "rb", "pl", "pm",
        "sh", "bash", "zsh", "fish",
        "ps1", "bat", "cmd",
        "go", "rs", "swift", "dart", "nim", "lua", "r", "jl",
        "json", "yaml", "yml", "toml", "ini", "cfg", "conf", "config", "env", "properties", "props",
        "xml", "xsd", "xsl", "xslt", "svg", "plist", "dtd",
        "tsv", "dat",
        "sql", "gql", "graphql",
        "adoc", "asciidoc",
        "tex", "latex", "bib", "bibtex",
        "out", "err", "trace", "crash", "report",
        "applescript", "scpt", "sdef",
        "storyboard", "xcstrings", "entitlements"
    };

    /// <summary>
    /// "dat" is on both lists, so a .dat file is offered to the NSAttributedString reader but never
    /// to SearchKit.
    /// </summary>
    private static string[] unsupportedExtensionsArray = new string[]
    {
        "zip", "rar", "7z", "tar", "gz", "bz2", "xz", "p7s", "p7m",
        "exe", "dll", "sys", "bin", "dat", "drv", "vxd", "386",
        "msi", "msp", "com", "scr", "hta", "cpl", "msc",
        "mp3", "wav", "ogg", "flac", "aac", "wma", "m4a", "opus",
        "avi", "mp4", "mkv", "mov", "wmv", "flv", "mpeg", "mpg", "3gp"
    };

    private static HashSet<string> plainTextExtensions;
    private static HashSet<string> unsupportedExtensions;

    public static bool IsPlainTextExtension(this string extension)
    {
        // The set is built from the array on the first call and reused after that;
        // OrdinalIgnoreCase makes "TXT" equal to "txt".
        if (plainTextExtensions == null)
        {
            plainTextExtensions = new HashSet<string>(plainTextExtensionsArray, StringComparer.OrdinalIgnoreCase);
        }

        return plainTextExtensions.Contains(extension);
    }

    public static bool IsUnsupportedExtension(this string extension)
    {
        if (unsupportedExtensions == null)
        {
            // Built lazily like the plain-text set, with the same case-insensitive comparison.
            unsupportedExtensions = new HashSet<string>(unsupportedExtensionsArray, StringComparer.OrdinalIgnoreCase);
        }

        return unsupportedExtensions.Contains(extension);
    }
}
