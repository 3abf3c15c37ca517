using System.Collections.Generic;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Query.TextConversion
{
    /// <summary>
    /// Represents text and a list of folders. Usually the output from a QueryConverter.
    /// </summary>
    public class StringAndFolders
    {
        string text;
        List<Folder> folders;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringAndFolders"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="folders">The folders.</param>
        public StringAndFolders(string text, List<Folder> folders)
        {
            this.text = text;
            this.folders = folders;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <value>The folders.</value>
        public IList<Folder> Folders
        {
            get
            {
                if (folders == null)
                {
                    return null;
                }

                // A read-only wrapper over the stored list: callers cannot change it, but later
                // changes made through the list passed to the constructor are visible.
                return folders.AsReadOnly();
            }
        }
    }
}
