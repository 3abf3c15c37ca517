/*
 * Hosts a chat-folder tree in a left-spine sidebar box, loading its expanded-node state from
 * settings when built and saving it back on dispose. Account lookups are specialised for chat. An
 * IM account resolves to its first chat home folder. A tree node that is an IIMAccountNode maps
 * straight to its IM account. Other accounts and nodes fall through to the base class.
 */
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.LeftSpine
{
  public class ControlSidebarBoxChat : LeftSpineSidebarBox
  {
    public ControlSidebarBoxChat()
      : base(new controlChatFolders())
    {
      // Returning here in design mode means the designer never reads or applies stored settings.
      if (UIUtils.DesignMode)
        return;
      controlChatFolders folders = ControlChatFolders;
      // The default serialization is the settings fallback, and a null result becomes an empty
      // string, so the property never receives null.
      folders.ExpandedPathsSerialization = Program.Settings.GetLeftSpineChatFolders(folders.DefaultExpandedPathsSerialization) ?? string.Empty;
      folders.Padding = new Padding(0, 6, 0, 0);
      folders.TreeView.Padding = new Padding(10, 0, 4, 0);
    }

    public override ControlFoldersBase ControlFolders => ControlChatFolders;

    /// <summary>
    /// Because of the `as` cast, this yields null if the contained control is some other type, and
    /// ControlFolders then returns null too.
    /// </summary>
    private controlChatFolders ControlChatFolders => ContainedControl as controlChatFolders;

    protected override void Dispose(bool disposing)
    {
      // State is saved only on explicit disposal and while Settings exists; the constructor reads
      // back the paths written here.
      if (disposing && Controls != null && Program.Settings != null)
      {
        controlChatFolders folders = (controlChatFolders)ContainedControl;
        Program.Settings.SetLeftSpineChatFolders(folders.ExpandedPathsSerialization);
      }
      base.Dispose(disposing);
    }

    protected override Folder GetAccountFolder(IAccount account)
    {
      // This requires the IM account to also implement IAccountWithFolder and to have at least one
      // chat home folder; otherwise the cast or First() throws.
      if (account is IIMAccount imAccount)
        return ((IAccountWithFolder)imAccount).GetHomeSet(FolderType.Chat).First();

      return base.GetAccountFolder(account);
    }

    protected override AccountInfoWithImage CreateAccountInfo(IAccount account) => new ChatAccountInfoWithImage(account);

    protected override IEnumerable<IAccount> GetAccountFromTreeNode(TreeNode node)
    {
      // As an iterator this runs lazily: an IM account node yields exactly one account, and any
      // other node streams the base results unchanged.
      if (node is IIMAccountNode imAccountNode)
      {
        yield return imAccountNode.IMAccount;
      }
      else
      {
        foreach (IAccount item in base.GetAccountFromTreeNode(node))
        {
          yield return item;
        }
      }
    }

    public override void OpenSettings() => UISettingsManager.ShowSettings("IM");

    private class ChatAccountInfoWithImage : AccountInfoWithImage
    {
      public ChatAccountInfoWithImage(IAccount account)
        : base(account)
      { }
    }
  }
}
