/*
 * Builds debug identifiers for the managed modules that appear in an exception's stack traces by
 * reading each module file's PE headers. FromException walks the exception and its inner
 * exceptions, visits each distinct module once and asks TryCreate for an entry. Modules that
 * cannot be read, or that have no CodeView debug entry, are left out. Any failure yields a partial
 * or empty array instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;

namespace BugMe.Report;

public class DebugImageInformation
{
    /// <summary>
    /// Only moduleName and debugId are checked; passing null for either throws
    /// ArgumentNullException.
    /// </summary>
    public DebugImageInformation(string moduleName, string codeFile, string codeId, string debugId, string debugFile, string debugChecksum)
    {
        this.ModuleName = moduleName ?? throw new ArgumentNullException(nameof(moduleName));
        this.CodeFile = codeFile; // may be null
        this.CodeId = codeId; // may be null
        this.DebugId = debugId ?? throw new ArgumentNullException(nameof(debugId));
        this.DebugFile = debugFile; // may be  null
        this.DebugChecksum = debugChecksum; // may be null
    }

    public string ModuleName { get; }

    public string? CodeFile { get; }

    public string? CodeId { get; }

    public string DebugId { get; }

    public string? DebugFile { get; }

    public string? DebugChecksum { get; }

    public static DebugImageInformation[] FromException(Exception exception)
    {
        var images = new List<DebugImageInformation>();
        // Holds the modules already examined, so a module seen in many frames or in several inner
        // exceptions is read only once.
        var scanned = new HashSet<Module>();

        try
        {
            for (var current = exception; current != null; current = current.InnerException)
            {
                // File info is not requested because only each frame's method module is used.
                foreach (var frame in new System.Diagnostics.StackTrace(current, fNeedFileInfo: false).GetFrames())
                {
                    var module = frame.GetMethod()?.Module;
                    // HashSet.Add returns false for a module seen before, which skips it; frames
                    // without a method are skipped too.
                    if (module is null || !scanned.Add(module))
                        continue;

                    var image = TryCreate(module);
                    if (image is not null)
                        images.Add(image);
                }
            }
        }
        catch
        {
            // Debug image collection is best-effort only.
        }

        return images.ToArray();
    }

    private static DebugImageInformation? TryCreate(Module module)
    {
        try
        {
            var filePath = module.FullyQualifiedName;
            // A module whose name is not a rooted path to an existing file cannot be opened, so it
            // produces no entry.
            if (!Path.IsPathRooted(filePath) || !File.Exists(filePath))
                return null;

            using var stream = File.OpenRead(filePath);
            using var file = new PEReader(stream);

            var headers = file.PEHeaders;
            var optional = headers.PEHeader;
            // The code id is the COFF timestamp as eight uppercase hex digits followed by the
            // image size in unpadded lowercase hex, e.g. stamp 0x5F3A1B2C and size 0x24000 give
            // 5F3A1B2C24000.
            var codeId = optional is null
                ? null
                : $"{headers.CoffHeader.TimeDateStamp:X8}{optional.SizeOfImage:x}";

            string? debugId = null;
            string? debugFile = null;
            string? debugChecksum = null;

            foreach (var entry in file.ReadDebugDirectory())
            {
                switch (entry.Type)
                {
                    case DebugDirectoryEntryType.CodeView:
                    {
                        var codeView = file.ReadCodeViewDebugDirectoryData(entry);
                        debugFile = codeView.Path;
                        // Portable PDBs pair the GUID with the entry stamp in eight hex digits,
                        // other PDBs pair it with the age; a later CodeView entry overwrites an
                        // earlier one.
                        debugId = entry.IsPortableCodeView
                            ? $"{codeView.Guid}-{entry.Stamp:x8}"
                            : $"{codeView.Guid}-{codeView.Age}";
                        break;
                    }

                    case DebugDirectoryEntryType.PdbChecksum:
                    {
                        var checksum = file.ReadPdbChecksumDebugDirectoryData(entry);
                        // The checksum is stored as the algorithm name, a colon, then the checksum
                        // bytes in lowercase hex.
                        debugChecksum = checksum.AlgorithmName + ":" + Convert.ToHexStringLower(checksum.Checksum.AsSpan());
                        break;
                    }
                }

                // Stops reading once both an id and a checksum are known; remaining directory
                // entries are ignored.
                if (debugId is not null && debugChecksum is not null)
                    break;
            }

            // The constructor requires a debug id, so a module with no CodeView entry is dropped.
            if (debugId is null)
                return null;

            return new DebugImageInformation(module.Name, Path.GetFileName(filePath), codeId, debugId, debugFile, debugChecksum);
        }
        catch
        {
            // A file that cannot be opened or parsed gives no entry instead of ending the scan.
            return null;
        }
    }
}
