/*
 * Sieve action printed as "expand-folder"; its Perform changes no folder or mail.
 */
using RenriVel.Storage.Application;

namespace RenriVel.Filters.Sieve
{
    internal class ExpandFolderAction : ISieveAction
    {
        /// <inheritdoc />
        public void Perform(System.Func<string, Folder> getFolderByPath)
        {
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "expand-folder";
        }
    }
}
