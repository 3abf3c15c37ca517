/*
 * Lets the user browse an account's public folder tree and mark folders to subscribe or
 * unsubscribe, then applies the marks on OK. Children load lazily: a node whose only child is a
 * "Loading" node with a null Tag has not been fetched yet, and expanding it fetches its folders
 * through the account and swaps them in. Each real node's Tag is a PublicFolderUI that records
 * what to do with the folder itself and, while its children are unloaded, what to do with all of
 * them. On OK a long operation walks the tree, applying recorded statuses to loaded nodes and
 * fetching unloaded subtrees from the server to apply a pending subfolder status.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using UIForms = RenriVel.Resources.UI.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeEventArgs;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;

namespace RenriVel.Protocols.Exchange;

internal partial class FormPublicFolders : BorderlessBaseForm
{
    #region Fields

    private readonly IPublicFolderAccount _publicFolderAccount;
    /// <summary>
    /// Cancelled when the form closes, which stops any pending child-folder fetch; the OK operation
    /// uses the token it is given instead.
    /// </summary>
    private readonly CancellationTokenSource _formCancellationTokenSource = new();
    private readonly System.ComponentModel.ComponentResourceManager _formResources;

    #endregion

    #region Properties

    /// <summary>
    /// The node focused when the context menu opened, kept so ItemClicked acts on that node even if
    /// focus moves.
    /// </summary>
    private TreeNode? ContextMenuNode { get; set; }

    /// <summary>
    /// Unchanged means no server call is made for that folder during the OK operation.
    /// </summary>
    private enum SubscriptionStatus
    {
        Unchanged,
        Subscribe,
        Unsubscribe
    }

    /// <summary>
    /// FolderSubscription is the folder's own pending change; SubfoldersSubscription is a change
    /// waiting for children that are not loaded yet.
    /// </summary>
    private class PublicFolderUI
    {
        public PublicFolder? PublicFolder { get; set; }

        public SubscriptionStatus FolderSubscription { get; set; }

        public SubscriptionStatus SubfoldersSubscription { get; set; }
    }

    #endregion

    #region Constructors

    public FormPublicFolders(IPublicFolderAccount publicFolderAccount)
    {
        // Created before InitializeComponent so Load can read the root node's caption from the
        // same resources.
        _formResources = new(typeof(FormPublicFolders));
        InitializeComponent();
        _publicFolderAccount = publicFolderAccount;
    }

    #endregion

    #region Event handlers

    private void FormPublicFolders_Load(object sender, EventArgs e)
    {
        // The root's PublicFolderUI has no PublicFolder, so the first fetch passes a null parent
        // and the OK walk never subscribes the root itself.
        TreeNode publicFolderRootNode = new TreeNode
            (_formResources.GetString("publicFoldersRootNode")!)
        {
            ShowCheckbox = false,
            Tag = new PublicFolderUI()
        }
        ;
        // This null-Tag child is the marker ControlTreeView_NodeExpanding looks for before
        // fetching the first level.
        publicFolderRootNode.Nodes.Add(new TreeNode(UI_base.Loading) { ShowCheckbox = false });

        controlTreeView1.Nodes.Add(publicFolderRootNode);
        publicFolderRootNode.Expand();
    }

    private void FormPublicFolders_FormClosing(object sender, FormClosingEventArgs e)
    {
        _formCancellationTokenSource.Cancel();
    }

    private void GetPublicFoldersCompleted(TreeNode? parentNode,
            PublicFolder[]? publicFolders)
    {
        // The caller resumes after ConfigureAwait(false), so the tree is changed only inside
        // Marshalling.SafeInvoke with the form.
        Marshalling.SafeInvoke(this, () =>
        {
            if (publicFolders != null)
            {
                controlTreeView1.BeginUpdate();

                var nodes = parentNode?.Nodes ?? controlTreeView1.Nodes;
                // A pending subfolder status on the parent is copied into each new child. Example:
                // parent SubfoldersSubscription = Subscribe gives every child FolderSubscription =
                // Subscribe and, if it has children, the same pending subfolder status.
                var parentConfiguration = (PublicFolderUI?)parentNode?.Tag
                    ?? new PublicFolderUI();

                foreach (var folder in publicFolders)
                {
                    var node = new TreeNode(folder.DisplayName);

                    var nodeConfiguration = new PublicFolderUI()
                    {
                        PublicFolder = folder,
                        FolderSubscription = parentConfiguration.SubfoldersSubscription
                    };

                    // Example: a subscribed folder inheriting Unsubscribe is unchecked; an
                    // unsubscribed folder inheriting Subscribe is checked; with Unchanged the box
                    // mirrors IsSubscribedTo.
                    node.Checked = (folder.IsSubscribedTo &&
                        nodeConfiguration.FolderSubscription != SubscriptionStatus.Unsubscribe)
                        || nodeConfiguration.FolderSubscription == SubscriptionStatus.Subscribe;

                    if (folder.HasChildren)
                    {
                        nodeConfiguration.SubfoldersSubscription = parentConfiguration.SubfoldersSubscription;
                        TreeNode dummyNode = new TreeNode(UI_base.Loading) { ShowCheckbox = false };
                        node.Nodes.Add(dummyNode);
                    }

                    node.Tag = nodeConfiguration;

                    nodes.Add(node);
                }

                // The pending status has now been handed to the children, so it is cleared to
                // avoid it being applied again.
                parentConfiguration.SubfoldersSubscription = SubscriptionStatus.Unchanged;

                // New nodes were appended after the placeholder, so a null Tag at index 0 is the
                // "Loading" node.
                if (nodes.Count > 0 && nodes[0].Tag == null)
                {
                    nodes[0].Remove();
                }

                controlTreeView1.EndUpdate();
            }
        });
    }

    private async void ControlTreeView_NodeExpanding(object sender, TreeViewCancelEventArgs e)
    {
        // Only a node still holding just its placeholder is fetched; already loaded nodes expand
        // without a server call.
        if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
        {
            PublicFolder? parentFolder = ((PublicFolderUI)e.Node.Tag!).PublicFolder;

            try
            {
                PublicFolder[]? publicFolders = await _publicFolderAccount.GetPublicFoldersAsync
                    (parentFolder!, _formCancellationTokenSource.Token)
                    .ConfigureAwait(false);

                GetPublicFoldersCompleted(e.Node, publicFolders);
            }
            catch (TaskCanceledException) { }
            catch (OperationException ex)
            {
                MessageBox.Show(ex.InnerException != null ?
                    ex.InnerException.Message : ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

    /// <summary>
    /// A checkbox click sets only this folder's status and leaves its subfolders as they are.
    /// </summary>
    private void controlTreeView1_NodeCheckedChanged(object sender, TreeNodeEventArgs e)
    {
        if (e.Node.Tag is PublicFolderUI folderUI)
        {
            folderUI.FolderSubscription = e.Node.Checked ?
                SubscriptionStatus.Subscribe : SubscriptionStatus.Unsubscribe;
        }
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
        var title = UIForms.PublicFoldersLongOperationTitle;
        // The tree walk runs under the long operation service, which supplies the cancellation
        // token.
        Program.LongOperationService.InitOperation(title, ExecuteFolderSubscriptionChange);
    }

    private void ExecuteFolderSubscriptionChange(CancellationToken cancellationToken)
    {
        // Nodes[0] is the root, so the walk starts at the first level of real folders; a root that
        // was never loaded only holds the placeholder, which is skipped.
        foreach (TreeNode node in controlTreeView1.Nodes[0].Nodes)
        {
            try
            {
                // Each first-level subtree is awaited to completion before the next; an error is
                // shown and the loop continues unless cancellation was requested.
                ExecuteFolderSubscriptionChangeForNode(cancellationToken, node)
                    .ConfigureAwait(false)
                    .GetAwaiter()
                    .GetResult();
            }
            catch (TaskCanceledException) { }
            catch (OperationException ex)
            {
                MessageBox.Show(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }
        }
    }

    private async Task ExecuteFolderSubscriptionChangeForNode(CancellationToken cancellationToken, TreeNode node)
    {
        try
        {
            // Placeholder nodes have no Tag and carry nothing to apply.
            if (node.Tag == null)
            {
                return;
            }

            var nodeConfiguration = (PublicFolderUI)node.Tag;

            if (nodeConfiguration.PublicFolder == null)
            {
                return;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (nodeConfiguration.FolderSubscription == SubscriptionStatus.Subscribe)
            {
                await _publicFolderAccount
                    .SubscribeAsync(nodeConfiguration.PublicFolder, cancellationToken)
                    .ConfigureAwait(false);
            }
            else if (nodeConfiguration.FolderSubscription == SubscriptionStatus.Unsubscribe)
            {
                await _publicFolderAccount
                    .UnsubscribeAsync(nodeConfiguration.PublicFolder, cancellationToken)
                    .ConfigureAwait(false);
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Loaded children carry their own statuses and are walked recursively; unloaded
            // children are only reached through a pending SubfoldersSubscription fetched from the
            // server.
            if (node.Nodes.Count > 0)
            {
                if (node.Nodes[0].Tag != null)
                {
                    foreach (TreeNode folderNode in node.Nodes)
                    {
                        await ExecuteFolderSubscriptionChangeForNode(cancellationToken, folderNode)
                            .ConfigureAwait(false);

                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }
                else if (nodeConfiguration.SubfoldersSubscription != SubscriptionStatus.Unchanged)
                {
                    await ExecuteFolderSubscription(nodeConfiguration.PublicFolder,
                        nodeConfiguration.SubfoldersSubscription, cancellationToken)
                        .ConfigureAwait(false);
                }
            }
        }
        catch (TaskCanceledException) { }
        catch (OperationException ex)
        {
            MessageBox.Show(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Fetches the subfolders of folder and applies the same status to each, descending into every
    /// subfolder that reports HasChildren, so a whole unloaded subtree gets one status.
    /// </summary>
    private async Task ExecuteFolderSubscription(PublicFolder folder,
        SubscriptionStatus subfoldersSubscription, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        PublicFolder[]? publicFolders;

        try
        {
            publicFolders = await _publicFolderAccount.GetPublicFoldersAsync
                (folder, cancellationToken).ConfigureAwait(false);
        }
        catch (TaskCanceledException) { return; }
        catch (OperationException ex)
        {
            // If the list cannot be fetched, none of this folder's subtree is changed.
            MessageBox.Show(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
            return;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            return;
        }

        if (publicFolders != null)
        {
            foreach (var subFolder in publicFolders)
            {
                // Errors are caught per subfolder, so one failing folder is reported and its
                // siblings are still processed.
                try
                {
                    if (subfoldersSubscription == SubscriptionStatus.Subscribe)
                    {
                        await _publicFolderAccount.SubscribeAsync(subFolder, cancellationToken)
                            .ConfigureAwait(false);
                    }
                    else if (subfoldersSubscription == SubscriptionStatus.Unsubscribe)
                    {
                        await _publicFolderAccount.UnsubscribeAsync(subFolder, cancellationToken)
                            .ConfigureAwait(false);
                    }

                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    if (subFolder.HasChildren)
                    {
                        await ExecuteFolderSubscription(subFolder, subfoldersSubscription,
                            cancellationToken).ConfigureAwait(false);
                    }
                }
                catch (TaskCanceledException) { }
                catch (OperationException ex)
                {
                    MessageBox.Show(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }

    private void nodeTreeAdditionalMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
        ContextMenuNode = controlTreeView1.FocusedNode;

        // Cancelling here keeps the menu off placeholder nodes, whose null Tag the click handler
        // would cast.
        if (!(ContextMenuNode?.Tag is PublicFolderUI))
        {
            e.Cancel = true;
        }
    }

    private void nodeTreeAdditionalMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        if (ContextMenuNode == null)
        {
            return;
        }

        var nodeConfiguration = (PublicFolderUI)ContextMenuNode.Tag!;

        // Any item other than the subscribe item is treated as unsubscribe.
        if (e.ClickedItem == subscribeAllSubfoldersItem)
        {
            nodeConfiguration.FolderSubscription = SubscriptionStatus.Subscribe;
        }
        else
        {
            nodeConfiguration.FolderSubscription = SubscriptionStatus.Unsubscribe;
        }

        ContextMenuNode.Checked = nodeConfiguration.FolderSubscription == SubscriptionStatus.Subscribe;

        // Loaded children get the status directly; otherwise it is stored as pending and used when
        // the node is expanded or by the OK walk.
        if (ContextMenuNode.Nodes.Count > 0 && ContextMenuNode.Nodes[0].Tag != null)
        {
            SetSubscriptionStatusOnExpandedNodes(ContextMenuNode, nodeConfiguration.FolderSubscription);
        }
        else
        {
            nodeConfiguration.SubfoldersSubscription = nodeConfiguration.FolderSubscription;
        }

        ContextMenuNode.Expand();
    }

    /// <summary>
    /// Recursively sets status on every loaded descendant and stores it as pending on descendants
    /// whose children are still unloaded; all nodes under a loaded parent are expected to have a
    /// PublicFolderUI Tag.
    /// </summary>
    private void SetSubscriptionStatusOnExpandedNodes(TreeNode parentNode, SubscriptionStatus status)
    {
        foreach (TreeNode node in parentNode.Nodes)
        {
            var nodeConfiguration = (PublicFolderUI)node.Tag!;
            nodeConfiguration.FolderSubscription = status;
            node.Checked = status == SubscriptionStatus.Subscribe;

            if (node.Nodes.Count > 0)
            {
                if (node.Nodes[0].Tag == null)
                {
                    nodeConfiguration.SubfoldersSubscription = status;
                }
                else
                {
                    SetSubscriptionStatusOnExpandedNodes(node, status);
                }
            }
        }
    }

    #endregion
}
