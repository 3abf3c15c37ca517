/*
 * Enumerates a folder's messages by walking its message tree and building a MailItem from each
 * offset, skipping records whose Present flag is clear. It implements no IEnumerable, but foreach
 * still works through its public GetEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace RenriVel.Import.Dbx;

internal class MailItemCollection
{
    public class MailEnumerator : IEnumerator<MailItem>, IEnumerator, IDisposable
    {
        private readonly MailFolder enumeratedFolder;
        private readonly IEnumerator<long> treeEnumerator;

        public MailEnumerator(MailFolder enumeratedFolder)
        {
            this.enumeratedFolder = enumeratedFolder;
            if (this.enumeratedFolder.tree != null)
            {
                treeEnumerator = enumeratedFolder.tree?.GetEnumerator();
            }
        }

        ~MailEnumerator()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public MailItem Current
        {
            get
            {
                // Builds a fresh MailItem on every access, re-reading and parsing the message each
                // time.
                return new MailItem(enumeratedFolder, treeEnumerator.Current);
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        /// <summary>
        /// The tree enumerator comes from a yield iterator, so Reset throws NotSupportedException.
        /// </summary>
        public void Reset()
        {
            if (enumeratedFolder.tree != null)
            {
                treeEnumerator?.Reset();
            }
        }

        public bool MoveNext()
        {
            if (enumeratedFolder.tree != null && treeEnumerator != null)
            {
                // Skips deleted records, e.g. offsets A (deleted) and B (present) land on B. The
                // Deleted check parses each message, and the caller's use of Current parses it
                // again.
                do
                {
                    if (!treeEnumerator.MoveNext())
                    {
                        return false;
                    }
                }
                while (Current.Deleted);
                return true;
            }

            return false;
        }
    }

    private readonly MailFolder folder;

    protected MailFolder Folder
    {
        get
        {
            return folder;
        }
    }

    public int CountUnseen
    {
        get
        {
            // uint.MaxValue means the field is absent and counts as 0; values above int.MaxValue
            // wrap to negative in the cast.
            if (this.folder.folderInfo.CountUnseen == uint.MaxValue)
            {
                return 0;
            }

            return (int)this.folder.folderInfo.CountUnseen;
        }
    }

    public int Count
    {
        get
        {
            // Follows the same rule as CountUnseen; this stored count, not the enumerated items,
            // drives the import total.
            if (this.folder.folderInfo.Count == uint.MaxValue)
            {
                return 0;
            }

            return (int)folder.folderInfo.Count;
        }
    }

    internal MailItemCollection(MailFolder folder)
    {
        this.folder = folder;
    }

    public IEnumerator<MailItem> GetEnumerator()
    {
        return new MailEnumerator(folder);
    }
}
