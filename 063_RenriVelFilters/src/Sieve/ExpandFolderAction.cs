using RenriVel.Mail;
using RenriVel.Storage.Application;
using System;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// GUI-specific sieve action, used to pass information to the RenriVel
    /// </summary>
    internal class ExpandFolderAction : ISieveAction
    {
        /// <inheritdoc />
        public void Perform(Func<string, Folder> getFolderByPath)
        {
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "expand-folder";
        }
    }
}
