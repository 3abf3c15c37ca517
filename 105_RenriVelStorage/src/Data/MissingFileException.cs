using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Thrown when some, but not all, of a repository's database files exist: the store is
    /// incomplete. Names the missing files (without their extension).
    /// </summary>
    public class MissingFileException : IOException
    {
        public MissingFileException(string[] missingFiles)
            : base("Missing database files: " + string.Join(", ", missingFiles))
        {
            this.MissingFiles = missingFiles;
        }

        public IReadOnlyList<string> MissingFiles { get; }
    }
}
