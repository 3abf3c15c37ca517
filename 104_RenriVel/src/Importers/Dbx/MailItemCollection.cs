using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Importers.Dbx
{
  /// <summary>
  /// Collection of emails in a folder
  /// </summary>
  internal class MailItemCollection
  {
    /// <summary>
    /// Folder the emails are read from
    /// </summary>
    private readonly MailFolder folder;

    /// <summary>
    /// Folder the emails are read from
    /// </summary>
    protected MailFolder Folder
    {
      get { return folder; }
    }

    /// <summary>
    /// Number of unread emails in the folder
    /// </summary>
    public int CountUnseen
    {
      get
      {
        if (folder.folderInfo.CountUnseen == UInt32.MaxValue)
        {
          return 0;
        }
        return (int)folder.folderInfo.CountUnseen;
      }
    }

    /// <summary>
    /// Number of emails in the folder
    /// </summary>
    public int Count
    {
      get
      {
        if (folder.folderInfo.Count == UInt32.MaxValue)
        {
          return 0;
        }
        return (int)folder.folderInfo.Count;
      }
    }

    /// <summary>
    /// Creates a new MailItemCollection
    /// </summary>
    /// <param name="folder">Folder to read emails from</param>
    internal MailItemCollection(MailFolder folder)
    {
      this.folder = folder;
    }

    /// <summary>
    /// Returns an enumerator over the emails that are not deleted
    /// </summary>
    public IEnumerator<MailItem> GetEnumerator()
    {
      return new MailEnumerator(folder);
    }

    #region Nested type: MailEnumerator

    /// <summary>
    /// Enumerates the emails of a folder, skipping deleted ones
    /// </summary>
    public class MailEnumerator : IEnumerator<MailItem>
    {
      /// <summary>
      /// Folder being enumerated
      /// </summary>
      private readonly MailFolder enumeratedFolder;

      /// <summary>
      /// Enumerator over the message pointers of the folder's tree
      /// </summary>
      private readonly IEnumerator<long> treeEnumerator;

      /// <summary>
      /// Creates a new MailEnumerator
      /// </summary>
      /// <param name="enumeratedFolder">Folder to enumerate</param>
      public MailEnumerator(MailFolder enumeratedFolder)
      {
        this.enumeratedFolder = enumeratedFolder;
        if (this.enumeratedFolder.tree != null)
        {
          treeEnumerator = enumeratedFolder.tree.GetEnumerator();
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

      /// <summary>
      /// Email at the current position
      /// </summary>
      public MailItem Current
      {
        get { return new MailItem(enumeratedFolder, treeEnumerator.Current); }
      }

      object IEnumerator.Current
      {
        get { return Current; }
      }

      public void Reset()
      {
        if (enumeratedFolder.tree != null)
        {
          treeEnumerator.Reset();
        }
      }

      public bool MoveNext()
      {
        if (enumeratedFolder.tree == null)
        {
          return false;
        }
        do
        {
          if (!treeEnumerator.MoveNext())
          {
            return false;
          }
        } while (Current.Deleted);
        return true;
      }
    }

    #endregion
  }
}
