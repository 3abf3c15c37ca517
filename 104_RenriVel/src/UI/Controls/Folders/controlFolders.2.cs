/*
 * Maps account folders to tree nodes through folderToNode and builds nodes lazily. Looking up a
 * folder fills in its nearest displayed ancestor on demand, and selection or check requests made
 * before the map exists are held in folderToSelect and foldersToCheck. Filter predicates decide
 * which folders appear, and a folder whose parent is filtered out is attached to the nearest
 * displayed ancestor instead. Folder add, remove and property-change notifications are queued onto
 * the tree's thread, then applied to nodes between BeginUpdate and EndUpdate. Deleting a folder
 * asks for confirmation, warns when its subtree mixes item types, and either moves mail to the
 * trash or deletes outright.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Import;
using RenriVel.Protocols.Imap;
using RenriVel.Resources.UI;
using RenriVel.Resources.UI.Controls;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Forms;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;

namespace RenriVel.UI.Controls.Folders;

public partial class controlFolders : ControlFoldersBase
{
    #region Variables


    #endregion

    #region Properties


    /// <summary>
    /// Read only by ShouldHide: when true, archive special folders whose visibility is still
    /// Unknown are hidden, except those of the archive account or of the archive IMAP configuration
    /// type tested there.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(false)]
    public bool ShouldHideNonSpecialFoldersByDefault { get; set; }

    /// <summary>
    /// Whether the folder context menu offers to show the folder in a new main window; a tree in
    /// a dialog turns it off.
    /// </summary>
    [DefaultValue(true)]
    public bool DisplayShowInNewWindowInContextMenu { get; set; } = true;

    [Browsable(false)]
    [DefaultValue(false)]
    public bool ShowCategoryFolders
    {
        get => showCategoryFolders;
        // Acts only on a real change. Before nodes are loaded only the flag is stored; afterwards
        // the category nodes are added or removed at once.
        set
        {
            if (showCategoryFolders != value)
            {
                showCategoryFolders = value;
                if (nodesLoaded)
                {
                    if (showCategoryFolders)
                        LoadCategoryNodes();
                    else
                        UnloadCategoryNodes(false);
                }
            }
        }
    }

    #endregion

    #region Events

    [Category("Custom")]
    public event EventHandler<FolderEventArgs> FolderAdded;

    [Category("Custom")]
    public event EventHandler<FolderEventArgs> FolderRemoved;

    #endregion

    #region Functions

    /// <summary>
    /// Falls back to the default folder when the folder is null or no node can be produced for it,
    /// even after FindFolderNode has populated its nearest displayed ancestor.
    /// </summary>
    public override void SelectFolderOrDefault(Folder folder)
    {
        if (folder is not null && FindFolderNode(folder) is not null)
            SelectedFolder = folder;
        else
            SelectDefaultFolder();
    }

    [Browsable(false)]
    [DefaultValue(null)]
    public override Folder SelectedFolder
    {
        get => base.SelectedFolder;

        // Before the folder map exists the request is only parked in folderToSelect.
        set
        {
            if (folderToNode is null)
            {
                folderToSelect = value;
                return;
            }

            if (value is not null)
            {
                var n = FindFolderNode(value);
                if (n is null)
                {
                    // Keeps the request pending while the folder still has no node.
                    folderToSelect = value;

                    // Walks from the folder up to the root. An ancestor that already has a node
                    // with children is expanded now. Any other ancestor's path goes into
                    // expandPaths, so NewFolderEvent expands that ancestor once its node appears.
                    // Paths already recorded are skipped.
                    var f = value;
                    do
                    {
                        if (f.Path is not null && !expandPaths.Contains(f.Path))
                        {
                            if (folderToNode.TryGetValue(f, out var node) && node.Nodes.Count > 0)
                            {
                                node.Expand();
                            }
                            else
                            {
                                expandPaths.Add(f.Path);
                            }
                        }
                        f = f.ParentFolder;
                    } while (f is not null);

                    // Expanding an ancestor loads its nodes and may already have selected the folder.
                    n = FindFolderNode(value);
                }
                else
                {
                    // The node exists, so any earlier pending selection is dropped.
                    folderToSelect = null;
                }

                // n can still be null here, and then the selection is cleared.
                treeView.SelectedNode = n;
                n?.EnsureVisible();
            }
            else
            {
                treeView.SelectedNode = null;
            }
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override IEnumerable<Folder> CheckedFolders
    {
        // Yields the folders whose nodes are checked, and nothing before the folder map exists.
        get
        {
            if (folderToNode is null)
                yield break;

            foreach (var kv in folderToNode)
                if (kv.Value.Checked)
                    yield return kv.Key;
        }
        set
        {
            // Too early to touch nodes, so a copy of the requested folders is kept for later.
            if (folderToNode is null)
            {
                foldersToCheck = new List<Folder>(value);
                return;
            }

            try
            {
                // checkingInternal stays raised while boxes are changed in bulk, and the finally
                // block lowers it even if a lookup throws.
                checkingInternal = true;
                // Loops over a snapshot list of the nodes rather than the map's live value
                // collection.
                foreach (var node in new List<FolderTreeNode>(folderToNode.Values))
                    node.Checked = false;

                foreach (var folder in value)
                {
                    // FindFolderNode may populate ancestors, so folders whose nodes were not
                    // loaded yet can still be checked.
                    var n = FindFolderNode(folder);
                    if (n is not null)
                    {
                        n.Checked = true;
                        if (n.Parent is MoreLessTreeNode)
                            // in order to see the item
                            n.Parent.Expand();
                    }
                }
            }
            finally
            {
                checkingInternal = false;
            }
        }
    }

    public void ShowAndExpandCategoryFolders()
    {
        // The property setter loads the category nodes if the tree is already loaded;
        // categoryRootNode can still be null, hence the conditional call.
        ShowCategoryFolders = true;
        categoryRootNode?.Expand();
    }

    protected virtual bool ShouldShowAsParent(Folder folder)
    {
        // A folder flagged Hidden or Internal cannot serve as a visible parent.
        return (folder.dataObject.Flags & (FolderFlags.Hidden | FolderFlags.Internal)) == 0;
    }

    protected virtual bool ShouldDisplayFolder(Folder folder)
    {
        // The checks run in order and the first match decides. Fixed paths come first, then flags
        // and the physical and read-only options, then at most one of three exclusive display
        // modes.
        if (folder.Path == "/Local Folders/Trash" && !showTrashInLocalAccounts)
        {
            return false;
        }

        if (folder.QueryTextAndFolders is not null)
            return false;

        if (folder.Path == "/Archive")
            return false;

        // The archive trash appears only while it holds subfolders or mail items.
        if (folder.Path == "/Archive/Trash")
            return folder.Subfolders.Any() || folder.MailItems.Any();

        if ((folder.dataObject.Flags & (FolderFlags.Hidden | FolderFlags.Internal)) != 0)
            return false;

        if (PhysicalFoldersOnly && !folder.IsPhysical)
            return false;

        if (!ShowReadonlyFolders && folder.IsReadOnly)
            return false;

        if (ShowOnlyMailAccountTreeNodes)
        {
            return IsMailAccountTreeRootFolder(folder);
        }

        // Account-only mode shows just root folders, minus accounts rejected by the predicate and
        // data files that failed to open.
        if (ShowOnlyAccountNodes)
        {
            if (folder.Type != FolderType.Root)
                return false;

            // With no predicate the left side is null, the whole expression becomes false, and
            // nothing is filtered. A predicate returning false makes it true and hides the
            // account.
            if (!accountPredicate?.Invoke(folder.Account) ?? false)
                return false;

            if (folder.Account is DataFileAccount f && f.FailedToOpen)
                return false;

            return true;
        }
        
        if (filterFolderType)
        {
            // A root folder is shown for the fallback mail account, for a data file that opened,
            // for a bound mail account while photos are displayed, or when any subfolder would be
            // shown; that last check recurses through the subtree.
            if (folder.Type == FolderType.Root)
            {
                if (folder.Account == Program.AccountManager.FallbackMailAccount)
                    return true;

                // In order to prevent showing empty accounts that have errors
                if (folder.Account is DataFileAccount f)
                    return !f.FailedToOpen;

                // if we were displaying photos...
                if (DefaultFolderType == FolderType.ContactPhoto &&
                    folder.Account.AccountType.HasFlag(AccountType.Mail))
                    if (folder.Account is IBindableAccount ba &&
                        ba.BindingAccount is BindingAccountBase bindingAccount)
                        return true;

                foreach (var sf in folder.Subfolders)
                    if (ShouldDisplayFolder(sf))
                        return true;
                return false;
            }

            // A folder is shown when its type shares any flag with the displayed default type, for
            // example a folder typed Mail while DefaultFolderType includes Mail.
            if ((folder.Type & DefaultFolderType) != 0)
                return true;

            // Tag folders of accounts that support the item type are shown only as containers, so
            // they need at least one displayable subfolder.
            if (folder.Account.SupportsItemType((ItemType)DefaultFolderType))
            {
                if (folder.SpecialType == SpecialFolderType.Tag)
                {
                    foreach (var sf in folder.Subfolders)
                        if (ShouldDisplayFolder(sf))
                            return true;
                    return false;
                }
            }

            return false;
        }

        return true;
    }
    
    protected virtual bool ShouldTraverseSubfolders(Folder folder)
    {
        // Decides whether NewFolderEvent descends into a folder that is not displayed itself. In
        // mail-account-tree mode it never descends, and in account-only mode it descends only from
        // roots.
        if (ShowOnlyMailAccountTreeNodes)
        {
            return false;
        }
        
        if (ShowOnlyAccountNodes)
            return folder.Type == FolderType.Root;

        if (filterFolderType)
            return folder.Account.SupportsItemType((ItemType)DefaultFolderType);

        return true;
    }

    protected virtual bool ShouldHide(Folder folder)
    {
        // The global always-show setting overrides every rule below. After it, tag folders are
        // never hidden and an explicit Hide visibility always hides.
        if (CommonSettings.AlwaysShowAllFolders)
            return false; // Force show this node

        if (folder.SpecialType == SpecialFolderType.Tag)
            return false;

        if (folder.Visibility == FolderVisibility.Hide)
            return true;

        if (ShouldHideNonSpecialFoldersByDefault && folder.Visibility == FolderVisibility.Unknown &&
            folder.SpecialType == SpecialFolderType.Archive)
            if (ReferenceEquals(folder.Account, Program.AccountManager.ArchiveAccount) ||
                folder.Account.Configuration is IceWarpArchiveImapAccountConfiguration)
                return false;
            else
                return true;

        return false;
    }

    /// <summary>
    /// Hook called from FolderPropertyChanged with the changed property's name; the base version
    /// does nothing.
    /// </summary>
    protected virtual void SpecializeFolderNode(FolderTreeNode folderNode, string changedPropertyName = null)
    { }

    /// <summary>
    /// The node of the folder; account group nodes stand for no folder, so they are not found here.
    /// </summary>
    public override FolderTreeNode GetNodeFromFolder(Folder folder)
    {
        // A null folder yields null without a lookup.
        return folder is not null && folderToNode.TryGetValue(folder, out var node) ? node : null;
    }

    private Folder FindNearestParent(Folder folder)
    {
        // Skips every ancestor that ShouldDisplayFolder rejects, and returns null when none is
        // displayed.
        var f = folder.ParentFolder;
        while (f is not null && !ShouldDisplayFolder(f))
            f = f.ParentFolder;

        return f;
    }

    private FolderTreeNode FindNearestParentNode(Folder folder)
    {
        // Same walk as FindNearestParent, but it returns the ancestor's node through
        // FindFolderNode, which recurses further up when that node is not loaded either.
        var f = folder.ParentFolder;
        while (f is not null && !ShouldDisplayFolder(f))
            f = f.ParentFolder;

        return f is not null ? FindFolderNode(f) : null;
    }

    /// <summary>
    /// Attention: This method must remain performant with a folder and all its ancestor folders
    /// </summary>
    protected FolderTreeNode FindFolderNode(Folder folder)
    {
        var n = GetNodeFromFolder(folder);
        if (n is not null)
            return n;

        // Recursion example: for /A/B/C where only A has a node, FindFolderNode(C) asks for B's
        // node, which asks for A's node. A is found, populating A yields B, and populating B
        // yields C, so only the chain of ancestors is loaded.
        n = FindNearestParentNode(folder);
        if (n is not null)
        {
            PopulateNode(n);

            // Direct children are checked first, and then children grouped under a
            // MoreLessTreeNode one level below.
            foreach (var node in n.Nodes)
            {
                if (node is FolderTreeNode treeNode && treeNode.Folder == folder)
                    return treeNode;

                if (node is MoreLessTreeNode moreLessTreeNode)
                    foreach (FolderTreeNode dwnNode in moreLessTreeNode.Nodes)
                        if (dwnNode.Folder == folder)
                            return dwnNode;
            }
        }

        return null;
    }

    public virtual string TelemetryGetPointDescription(Point point)
    {
        // Returns a fixed category name for whatever lies under the point, never the folder's own
        // name.
        var node = treeView.GetNodeAtPoint(point);
        if (node is null)
        {
            return "NoNode";
        }
        else if (node is FolderTreeNode folderTreeNode && folderTreeNode.Folder is not null)
        {
            // A folder with an Oid of zero is reported as UnknownVirtualFolder before the account
            // is compared.
            if (folderTreeNode.Folder.Oid == 0)
            {
                return "UnknownVirtualFolder";
            }
            else if (Program.AccountManager.SearchFolderAccount.Equals(folderTreeNode.Folder.Account))
            {
                return "UserSearchFolder";
            }
            else
            {
                return "UserFolder";
            }
        }
        else
        {
            return "NodeWithoutFolder";
        }
    }

    protected virtual void DeleteFolder(Folder folder)
    {
        var td = new TaskDialog();

        // The target is first resolved to its physical folder and then to the substitute folder
        // for DefaultFolderType; if either step yields null, nothing happens.
        folder = GetPhysicalFolder(folder);
        if (folder is not null)
            folder = AccountUtils.GetSubstituteFolder(folder, DefaultFolderType);

        if (folder is not null)
        {
            // A query-based folder only gets the plain confirmation before Delete and is never
            // moved to the trash.
            if (folder.QueryTextAndFolders is not null)
            {
                td.Content = string.Format(Controls_base.AreYouSureYouWantToDelete, folder.DisplayName);
                td.MainIcon = MessageBoxIcon.Question;

                if (Program.Settings.AskBeforeDeletingFolder)
                {
                    td.WindowTitle = Controls_base.DeleteFolder;
                    td.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
                    td.DefaultButton = (int)DialogResult.Yes;
                    td.VerificationFlagChecked = false;
                    td.VerificationText = Controls_base.DontAskMeAgain;

                    if (td.Show(ParentForm) != (int)DialogResult.Yes)
                        return;
                    // A checked "don't ask again" box turns the setting off; an unchecked box
                    // keeps the prompt on.
                    Program.Settings.AskBeforeDeletingFolder = !td.VerificationFlagChecked;
                }

                try
                {
                    folder.Delete();
                }
                catch (TargetInvocationException ex) when(ex.InnerException is OperationException)
                {
                    RenriVel.Common.UI.MessageBox.Show(
                        ParentForm,
                        string.Format(Controls_base.DeletingTheFolderFailed, ((OperationException)ex.InnerException).Message),
                        Controls_base.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (OperationException ex)
                {
                    RenriVel.Common.UI.MessageBox.Show(
                        ParentForm,
                        string.Format(Controls_base.DeletingTheFolderFailed, ex.Message),
                        Controls_base.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            else
            {
                // Holding Shift while deleting bypasses the trash for mail folders.
                bool skipTrash = (ModifierKeys & Keys.Shift) == Keys.Shift;

                var folderDescendantsTypes = folder.Type | GetAllSubfoldersTypes(folder);
                // The bit count ignores the Account flag, so an account folder holding only mail
                // still counts as one type; two or more item types across the folder and its
                // descendants switch the prompt to the warning that lists them.
                // (Polyfill's BitOperations for net48 has no PopCount: x & (x - 1) is non-zero when x has two or more bits.)
                var typeBits = (uint)folderDescendantsTypes & ~(uint)FolderType.Root;
                // Example: Mail and Contact together leave two bits, x & (x - 1) is non-zero, and
                // the type warning is shown. Mail alone leaves one bit and gives zero, so the
                // plain question is asked. No bits at all also gives zero.
                if ((typeBits & (typeBits - 1)) != 0)
                {
                    var types = new StringBuilder();
                    // The names of the item types present are appended in a fixed order: contacts,
                    // events, tasks, emails, notes.
                    if (folderDescendantsTypes.HasFlag(FolderType.Contact))
                        types.Append(Controls_base.contacts);
                    if (folderDescendantsTypes.HasFlag(FolderType.Event))
                        types.Append(Controls_base.events);
                    if (folderDescendantsTypes.HasFlag(FolderType.Task))
                        types.Append(Controls_base.tasks);
                    if (folderDescendantsTypes.HasFlag(FolderType.Mail))
                        types.Append(Controls_base.emails);
                    if (folderDescendantsTypes.HasFlag(FolderType.Note))
                        types.Append(Controls_base.notes);
                    types.Remove(types.Length - 2, 2);

                    td.Content = string.Format(Controls_base.TheFolderYouAreAboutToDelete, folder.DisplayName, types.ToString());
                    td.MainIcon = MessageBoxIcon.Warning;
                }
                else
                {
                    td.Content = string.Format(Controls_base.AreYouSureYouWantToDelete, folder.DisplayName);
                    td.MainIcon = MessageBoxIcon.Question;
                }

                if (Program.Settings.AskBeforeDeletingFolder)
                {
                    td.WindowTitle = Controls_base.DeleteFolder;
                    td.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
                    td.DefaultButton = (int)DialogResult.Yes;
                    td.VerificationFlagChecked = false;
                    td.VerificationText = Controls_base.DontAskMeAgain;

                    if (td.Show(ParentForm) != (int)DialogResult.Yes)
                        return;
                    Program.Settings.AskBeforeDeletingFolder = !td.VerificationFlagChecked;
                }

                try
                {
                    // Mail folders go to the trash through a cancellable long operation unless
                    // Shift was held. Any other type, or Shift, deletes permanently.
                    if (folder.Type.HasFlag(FolderType.Mail) && !skipTrash) 
                    {
                        FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.MovingItems, cancellationToken => folder.MoveFolderToTrash(cancellationToken));
                    }
                    else 
                    {
                        folder.Delete();
                    }
                }
                catch (TargetInvocationException ex) when (ex.InnerException is OperationException)
                {
                    RenriVel.Common.UI.MessageBox.Show(
                        ParentForm,
                        string.Format(Controls_base.DeletingTheFolderFailed, ((OperationException)ex.InnerException).Message),
                        Controls_base.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (OperationException ex)
                {
                    RenriVel.Common.UI.MessageBox.Show(
                        ParentForm,
                        string.Format(Controls_base.DeletingTheFolderFailed, ex.Message),
                        Controls_base.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }
    }

    /// <summary>
    /// Returns the OR of the types of every descendant, at any depth, excluding the folder itself.
    /// A folder with no subfolders returns the empty default.
    /// </summary>
    protected FolderType GetAllSubfoldersTypes(Folder folder)
    {
        FolderType ret = default;

        foreach (var subfolder in folder.Subfolders)
            ret |= subfolder.Type | GetAllSubfoldersTypes(subfolder);

        return ret;
    }

    protected override bool trySelectNode(TreeNode node, bool folderOnly)
    {
        // Depth-first search for the first displayed special folder other than a tag.
        if (node is FolderTreeNode fn)
        {
            var folder = fn.Folder;
            if (folder.SpecialType != SpecialFolderType.Undefined &&
                folder.SpecialType != SpecialFolderType.Tag &&
                treeView.ShouldDisplayNode(node))
            {
                treeView.SelectedNode = node;
                return true;
            }
            else if (node.IsExpanded && !fn.hasDummyChildren)
            {
                foreach (TreeNode child in node.Nodes)
                    if (trySelectNode(child, folderOnly))
                        return true;
            }
        }
        else
        {
            // Nodes without a folder are always searched through. A DummyFolderTreeNode can be
            // selected itself only when folderOnly is false.
            if (!folderOnly)
                if (node is DummyFolderTreeNode dtn &&
                    treeView.ShouldDisplayNode(dtn))
                {
                    treeView.SelectedNode = node;
                    return true;
                }

            foreach (TreeNode child in node.Nodes)
                if (trySelectNode(child, folderOnly))
                    return true;
        }

        return false;
    }

    public override void ExpandToFolder(Folder folder)
    {
        // Only expands to nodes that already exist; unlike SelectedFolder it does not load missing
        // ancestors.
        if (folderToNode.TryGetValue(folder, out FolderTreeNode node))
            treeView.ExpandToNode(node);
    }

    private void AddCategoryNameToNode(string categoryName, CategorySpecialFolderTreeNode categoryNode)
    {
        // categoryNameToNode maps a name to every category node that currently bears it, since
        // several nodes can share one name.
        if (!categoryNameToNode.TryGetValue(categoryName, out var ns))
            categoryNameToNode[categoryName] = ns = new List<CategorySpecialFolderTreeNode>();
        ns.Add(categoryNode);
    }

    private void RemoveCategoryNameToNode(string categoryName, CategorySpecialFolderTreeNode categoryNode)
    {
        if (categoryNameToNode.TryGetValue(categoryName, out var ns))
        {
            ns.Remove(categoryNode);
            // Empty lists are removed, so a missing key means no node carries that name.
            if (ns.Count == 0)
                categoryNameToNode.Remove(categoryName);
        }
    }

    #endregion

    #region Events handlers

    protected virtual void NewFolderEvent(object sender, FolderEventArgs e)
    {
        Folder nearestParent = null;

        // A hidden folder that is not displayed itself can still bring in visible descendants; see
        // the else branch below.
        if (ShouldDisplayFolder(e.Folder))
        {
            treeView.BeginUpdate();
            try
            {
                FolderTreeNode n = null;
                Folder target = null;
                Folder realNearestParent = null;

                // Each pass walks up from the new folder to the first ancestor that has a node
                // (target, n). realNearestParent is the displayed folder just below it that still
                // lacks a node. Example: new folder C under B under displayed A, with only A
                // loaded. Pass one adds B under A, pass two adds C under B, and pass three finds
                // C's node and stops.
                while (true)
                {
                    n = null;
                    target = e.Folder;
                    realNearestParent = null;
                    while (target is not null && !folderToNode.TryGetValue(target, out n))
                    {
                        realNearestParent = target;
                        // we need to search except if the target is in an queryfolder even if we are far from another queryfolder
                        target = FindNearestParent(target);
                    }

                    // realNearestParent is null once the new folder has its node. target is null
                    // when no ancestor has one, which is handled below as a top-level node.
                    if (realNearestParent is null || target is null)
                        break;

                    // A collapsed, unpopulated node only gets a dummy child marking it expandable.
                    // The next pass sees that dummy and breaks.
                    if (n.Nodes.Count == 0 && !n.IsExpanded)
                    {
                        // We have a target that was not populated yet, no need
                        // to force that, do it only on expansion
                        AddDummyChildNode(n);
                    }
                    else
                    {
                        // This case can happen when DummyChildNode was present
                        // but DummyChildNode was removed because the user expanded the folder
                        if (n.hasDummyChildren)
                            break;

                        // The last argument is true when the node added is an intermediate
                        // ancestor rather than the announced folder.
                        AddNodeSubfolder(n, realNearestParent, realNearestParent != e.Folder);
                    }
                }

                if (realNearestParent is not null && target is null)
                {
                    if (realNearestParent.Type.HasFlag(FolderType.Root) && realNearestParent.Account.IsSet())
                    {
                        // HACK: this is to prevent the case that the user connects a new account, we need to auto expand its home folder
                        // this would be done like any other sub folder but the problem is that at first the home folder is not a mail folder,
                        // it's in another root folder which name cannot be guessed, the only way to get it is to get the HomeFolder from
                        // the account
                        expandPaths.Add(realNearestParent.Path);
                        var homeFolder = realNearestParent.Account.GetHomeSet(DefaultFolderType).FirstOrDefault();
                        if (homeFolder is not null)
                        {
                            // For read only, if ShowReadonlyFolders is false ignore them
                            if (!(realNearestParent.Account.FolderCache.AccountFolder?.IsReadOnly ?? true) || ShowReadonlyFolders)
                                LoadAccountHomeFolder(realNearestParent.Account, homeFolder);
                        }
                    }
                    else
                    {
                        AddNodeSubfolder(null, realNearestParent, realNearestParent != e.Folder);
                    }
                }

                // An ancestor whose path was recorded by the SelectedFolder setter is expanded now
                // that its node exists.
                nearestParent = FindNearestParent(e.Folder);
                if (nearestParent?.Path is not null &&
                    expandPaths.Contains(nearestParent.Path) &&
                    folderToNode.TryGetValue(nearestParent, out var node))
                    node.Expand();

                FolderAdded?.Invoke(this, e);
            }
            finally
            {
                treeView.EndUpdate();
            }
        }
        else if (!e.Folder.dataObject.Flags.HasFlag(FolderFlags.Hidden) && ShouldTraverseSubfolders(e.Folder))
        {
            foreach (var subfolder in e.Folder.Subfolders)
                NewFolderEvent(this, new FolderEventArgs(subfolder));
        }
    }

    protected virtual void RemoveFolderEvent(object sender, FolderEventArgs e)
    {
        // Folders without a node are ignored, and FolderRemoved is raised only when a node was
        // actually removed.
        if (e.Folder is null || !folderToNode.TryGetValue(e.Folder, out var node))
            return;

        UnloadFolderNodes(new[] { node });

        FolderRemoved?.Invoke(this, e);
    }

    private void UnloadFolderNodes(IEnumerable<FolderTreeNode> nodes)
    {
        treeView.BeginUpdate();
        foreach (var node in nodes)
        {
            var n = node;
            // After removing a node it climbs to the parent. A parent folder node that is not
            // displayed and is now empty is removed too, and the climb stops at the first parent
            // that is displayed or still has children.
            while (true)
            {
                var parentNode = n.Parent as FolderTreeNode;

                RemoveNode(n);

                if (parentNode is null ||
                    ShouldDisplayFolder(parentNode.Folder) ||
                    parentNode.Nodes.Count > 0)
                    break;

                n = parentNode;
            }
        }
        treeView.EndUpdate();
    }
    
    protected virtual void folder_NewFolder(object sender, FolderEventArgs e)
    {
        // Null folders are dropped. Otherwise the tree update is queued onto the tree's thread
        // rather than run on the notifying thread.
        if (e.Folder is not null)
            treeView.SafeBeginInvoke(() => NewFolderEvent(sender, e));
    }

    protected virtual void folder_RemoveFolder(object sender, FolderEventArgs e)
    {
        if (e.Folder is not null)
            treeView.SafeBeginInvoke(() => RemoveFolderEvent(sender, e));
    }

    protected virtual void folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Flow is suppressed only while the callback is queued, so it does not carry the notifying
        // thread's execution context. The flow is restored when the method returns.
        using var _ = ExecutionContext.SuppressFlow();
        treeView.SafeBeginInvoke(() => FolderPropertyChanged(sender, e));
    }

    protected virtual void FolderPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // A change of parent is handled as a move: the node is removed, then the folder goes back
        // through NewFolderEvent under its new parent.
        if (e.PropertyName == "parentFolderId")
        {
            var ev = new FolderEventArgs(sender as Folder);
            RemoveFolderEvent(sender, ev);
            NewFolderEvent(sender, ev);
            return;
        }

        if (sender is not Folder folder || !folderToNode.TryGetValue(folder, out var node))
            return;

        treeView.BeginUpdate();

        node.ResetAppearance();

        // On a rename, the category index is rekeyed from the stored original name to the new one,
        // the text is updated, and the node is re-sorted among its siblings.
        if (node.OriginalDisplayName != node.DisplayName)
        {
            if (node is CategorySpecialFolderTreeNode csfNode)
            {
                RemoveCategoryNameToNode(csfNode.originalCategoryName, csfNode);
                AddCategoryNameToNode(csfNode.CategoryName ?? string.Empty, csfNode);
                csfNode.originalCategoryName = csfNode.CategoryName ?? string.Empty;
            }

            node.OriginalDisplayName = node.Text = node.DisplayName;

            ResortNode(node);
        }
        else if (node.Text != node.DisplayName)
        {
            node.Text = node.DisplayName;
        }

        SpecializeFolderNode(node, e.PropertyName);

        // Only a change of Visibility re-applies the visibility rules to the node.
        if (e.PropertyName == nameof(Folder.Visibility))
            RefreshVisibility(node);

        hideCheckboxIfOnlyOneNodePresent();

        treeView.EndUpdate();
    }

    private bool IsWarningClick(bool byMouse, TreeViewCancelEventArgs e)
    {
        // True only for a mouse-driven selection of a root folder node without a special type that
        // shows a warning, where the click lands inside the warning icon's bounds.
        if (e.Node is RootFolderTreeNode node &&
            byMouse &&
            node.Folder.SpecialType == SpecialFolderType.Undefined &&
            node.ShowWarning &&
            node.WarningBounds.Contains(e.Action.MouseArgs.EnsureNotNull().Location)
           )
            return true;

        return false;
    }

    #endregion
}
