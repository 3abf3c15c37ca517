using System;

namespace RenriVel.Import
{
    /// <summary>
    /// An import that cannot go on: its message is shown to the user by the import wizard.
    /// </summary>
    public class ImportException : Exception
    {
        public ImportException(string message)
            : base(message)
        {
        }

        public ImportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
