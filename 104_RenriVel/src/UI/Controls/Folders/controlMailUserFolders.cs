/*
 * Extends the mail folder tree with two extra roots: Favorites and Inboxes. Favorites holds global
 * folders for each special type, which gather items across accounts, plus folders and categories
 * the user pins. Inboxes lists the inbox of each included account. LoadRootCollection builds these
 * nodes after the base tree and UnloadRootCollection tears them down. Program.Settings stores
 * which global folders are shown, their priorities and colours, and the serialized favorites list.
 * Context-menu commands decide which accounts feed the filtered global folders, then reload the
 * tree and restore the previous selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;
using RenriVel.Contact;
using RenriVel.Json.Upgrade;
using RenriVel.Licensing.Restrictions;
using RenriVel.Mail;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.MSGraph;
using RenriVel.Reminders;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Folders;
using RenriVel.UI.Forms;
using RenriVel.Utils;
#nullable enable
namespace RenriVel.UI.Controls.Folders;
using CheckState = System.Windows.Forms.CheckState;
using DataFormats = System.Windows.Forms.DataFormats;
using DialogResult = System.Windows.Forms.DialogResult;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;
using ToolStripSeparator = System.Windows.Forms.ToolStripSeparator;
using Resources = RenriVel.Resources.UI.Controls_base;
using ResourcesForms = RenriVel.Resources.UI.Forms;
public class controlMailUserFolders : controlMailFolders {
    /// <summary>
    /// The same string is the settings key given to the Favorites root and the value returned by
    /// DefaultExpandedPathsSerialization.
    /// </summary>
    private const string GLOBAL_FOLDERS_KEY = "global_folders";

    /// <summary>
    /// Dictionary of the global folders, indexed by the SpecialType enum.
    /// </summary>
    private readonly Dictionary<RenriVel.Storage.Application.SpecialFolderType, SpecialFolderTreeNode> globalFolders;
    /// <summary>
    /// A 0/1 flag changed only through Interlocked, so that any number of FilteredGlobalFolders
    /// change events coalesce into one queued reload.
    /// </summary>
    private int filteredGlobalFoldersReloadQueued;
    /// <summary>
    /// Created in AttachOutboxAndRefreshCallbacks and disposed in DetachOutboxCallbacks.
    /// RefreshOutbox walks its Accounts to decide whether the Outbox must be forced visible.
    /// </summary>
    private RenriVel.UI.Mail.OutboxFolderRefreshHelper outboxFolderRefreshHelper;
    /// <summary>
    /// Every global node built by LoadSmartFolderSubNodes, enabled or not, in fixed order: seven
    /// special-type nodes, then five flag-filter nodes. The list order is the fallback priority and
    /// the order of the Display submenu.
    /// </summary>
    private readonly List<GlobalFolderTreeNode> allGlobalFolders;
    /// <summary>
    /// User-pinned favorites (folders, categories, search folders) under the Favorites root. Its
    /// order is the order written by SaveFavoriteFolders.
    /// </summary>
    private readonly List<FolderTreeNode> allFavoriteFolders;
    /// <summary>
    /// The Outbox entry of allGlobalFolders. It is null until sub-nodes are loaded and is cleared
    /// again by UnloadSmartFolderNodes.
    /// </summary>
    private GlobalFolderTreeNode outboxNode;
    /// <summary>
    /// Both root nodes are created only outside design mode, so they are null in the designer.
    /// Several members check smartRootNode for null for this reason.
    /// </summary>
    private readonly SmartFoldersRootTreeNode smartRootNode;
    private readonly InboxesRootTreeNode inboxesRootNode;
    private readonly RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_IncludedAccounts;
    private readonly RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_IncludeInGlobalFolders;
    /// <summary>
    /// When true, the Outbox global folder is shown whatever the user's stored setting says.
    /// RefreshOutbox sets it whenever any tracked outbox holds mail.
    /// </summary>
    private bool forceShowOutbox;
    private bool showSmartFolders;
    private bool showInboxesFolder;
    /// <summary>
    /// Raised while account inclusion settings are changed in bulk, so that
    /// FilteredGlobalFolders_Changed does not queue a reload for each account. The caller reloads
    /// once afterwards.
    /// </summary>
    private bool suppressFilteredGlobalFoldersChanged;
    internal event EventHandler<SmartFolderNodeEventArgs>? SmartFolderAdded;
    internal event EventHandler<SmartFolderNodeEventArgs>? SmartFolderRemoved;
    internal event EventHandler? SmartFoldersReordered;
    internal event EventHandler? ShowSmartFoldersChanged;
    internal event EventHandler? ShowInboxesFolderChanged;
    internal event EventHandler? FilteredGlobalFoldersInclusionChanged;
    internal event EventHandler<SmartFolderNodeEventArgs>? SmartFolderRenamed;

    /// <summary>
    /// True only while ReloadNodesAndRestoreSelection runs, so listeners can tell that reset apart
    /// from other folder resets.
    /// </summary>
    internal bool PreserveSearchFilterOnFoldersReset { get; private set; }

    [DefaultValue(false)]
    public bool ShowInboxesFolder {
        get => showInboxesFolder;
        set {
            // Acts only on a real change. Before nodes are loaded only the field is stored and
            // LoadRootCollection applies it later, but the change event is raised in both cases.
            if (showInboxesFolder != value) {
                showInboxesFolder = value;
                if (nodesLoaded) {
                    if (showInboxesFolder) {
                        LoadInboxesFolderNodes();
                    } else {
                        // Passing false makes the unload actually take the Inboxes root out of the
                        // root collection instead of only detaching callbacks.
                        UnloadInboxesFolderNodes(false);
                    }
                }
                ShowInboxesFolderChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    [DefaultValue(false)]
    public bool ShowSmartFolders {
        get => showSmartFolders;
        set {
            if (showSmartFolders != value) {
                showSmartFolders = value;
                // Same pattern as ShowInboxesFolder: the Favorites nodes are rebuilt or torn down
                // only once the tree has been loaded.
                if (nodesLoaded) {
                    if (showSmartFolders) {
                        LoadSmartFolderNodes();
                    } else {
                        UnloadSmartFolderNodes(false);
                    }
                }
                ShowSmartFoldersChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public override string DefaultExpandedPathsSerialization => GLOBAL_FOLDERS_KEY;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ForceShowOutbox {
        get => forceShowOutbox;
        set {
            // Reads through the property, which returns the same field being set.
            if (ForceShowOutbox != value) {
                forceShowOutbox = value;
                // outboxNode is null before the Favorites sub-nodes exist. refreshGlobalFolder
                // consults GetSpecialFolderEnabled, which honours this flag, and so shows or hides
                // the Outbox node.
                if (outboxNode != null) {
                    refreshGlobalFolder(outboxNode);
                }
            }
        }
    }

    /// <inheritdoc/>
    protected override bool HideCustomRootIfNoSearchFolder => false;

    ///<inheritdoc/>
    protected override SpecialFolderTreeNode[] allActiveSpecialTreeNodes {
        get {
            // Order matters: enabled global nodes come first, then category nodes (only while the
            // category root sits under Favorites), then the base class nodes.
            // SelectUserFolderTypeOrFirst and SelectPath fall back to the first entry of this
            // array.
            List<SpecialFolderTreeNode> list = new();
            foreach (SpecialFolderTreeNode n in globalFolders.Values) {
                list.Add(n);
            }
            if (categoryRootNode != null && smartRootNode.Nodes.Contains(categoryRootNode)) {
                foreach (SpecialFolderTreeNode n in categoryFolders.Values) {
                    list.Add(n);
                }
            }
            SpecialFolderTreeNode[] baseNodes = base.allActiveSpecialTreeNodes;
            foreach (SpecialFolderTreeNode bn in baseNodes) {
                list.Add(bn);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// Yields the base checked folders first, then the checked favorites. The setter forwards only
    /// to the base, so favorites' check boxes are not set through this property.
    /// </summary>
    public override IEnumerable<Folder> CheckedFolders {
        get {
            foreach (var f in base.CheckedFolders) {
                yield return f;
            }
            // smartRootNode is null in design mode, in which case only the base folders are
            // yielded.
            if (smartRootNode != null) {
                var favs = GetFavoriteFolders();
                foreach (var fav in favs) {
                    if (!fav.Checked) {
                        continue;
                    }
                    yield return fav.Folder;
                }
            }
        }
        set => base.CheckedFolders = value;
    }

    [DefaultValue(true)]
    public bool UseCommonSettingsForFoldersVisibility { get; set; } = true;

    public controlMailUserFolders() {
        // Items that act on real folders start hidden. FilterContextMenuItems turns them back on
        // for each node when the menu opens.
        menuItem_Context_Delete.Visible = false;
        menuItem_Context_Rename.Visible = false;
        menuItem_Context_CopyFolder.Visible = false;
        menuItem_Context_MoveFolder.Visible = false;
        menuItem_Context_Event_Separator1.Visible = false;
        menuItem_Context_FolderSelectSeparator.Visible = false;
        menuItem_Context_FolderColor.ShowClearColor = true;
        menuItem_Context_IncludedAccounts = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx {
            Text = Resources.ChooseAccountsForGlobalFolders,
            Visible = false
        };
        menuItem_Context_IncludedAccounts.Click += menuItem_Context_IncludedAccounts_Click;
        menuItem_Context_IncludeInGlobalFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx {
            Text = Resources.IncludeInGlobalFolders,
            Visible = false
        };
        menuItem_Context_IncludeInGlobalFolders.Click += menuItem_Context_IncludeInGlobalFolders_Click;
        // Both items are inserted at the same index, so the second one ends up first. The order
        // becomes IncludeInGlobalFolders, IncludedAccounts, then the favorites separator.
        int itemIndex = menuContext.Items.IndexOf(menuItem_Context_FavoritesSeparator);
        menuContext.Items.Insert(itemIndex, menuItem_Context_IncludedAccounts);
        menuContext.Items.Insert(itemIndex, menuItem_Context_IncludeInGlobalFolders);
        allGlobalFolders = new();
        allFavoriteFolders = new();
        globalFolders = new();
        if (!UIUtils.DesignMode) {
            // The field is assigned before GetNodePriority is called. That method compares against
            // the field, so calling it earlier would give the default 0 instead of -3.
            smartRootNode = new(this, Resources.Favorites, GLOBAL_FOLDERS_KEY);
            smartRootNode.Priority = GetNodePriority(smartRootNode);
            smartRootNode.ImageList = MultiResImageResources.Star;
            inboxesRootNode = new(this, Resources.Inboxes);
            inboxesRootNode.Priority = GetNodePriority(inboxesRootNode);
            inboxesRootNode.ImageList = MultiResImageResources.FolderInbox;
        }
        treeView.LabelEdit = true;
        treeView.AllowDrop = true;
        CategoryTypes = ItemType.Mail;
    }

    #region Smart Folders
    /// <summary>
    /// Yields only enabled global nodes, because disabled ones are never children of the Favorites
    /// root. Yields nothing in design mode.
    /// </summary>
    public IEnumerable<FolderTreeNode> GetGlobalFolders() {
        if (smartRootNode != null) {
            foreach (TreeNode node in smartRootNode.Nodes) {
                if (node is GlobalFolderTreeNode) {
                    yield return (GlobalFolderTreeNode)node;
                }
            }
        }
    }

    /// <summary>
    /// Yields every other child of the Favorites root, i.e. favorites and anything else placed
    /// there, casting each to FolderTreeNode.
    /// </summary>
    public IEnumerable<FolderTreeNode> GetFavoriteFolders() {
        if (smartRootNode != null) {
            foreach (TreeNode node in smartRootNode.Nodes) {
                if (node is not GlobalFolderTreeNode) {
                    yield return (FolderTreeNode)node;
                }
            }
        }
    }

    /// <summary>
    /// Returns null when that special type is not currently enabled, even though AccountManager
    /// still has the global folder.
    /// </summary>
    public Folder? GetSpecialFolder(SpecialFolderType type) {
        if (globalFolders.TryGetValue(type, out SpecialFolderTreeNode? node)) {
            return node.Folder;
        }
        return null;
    }

    private bool GetSpecialFolderEnabled(SpecialFolderType type) {
        if (type == SpecialFolderType.Outbox && ForceShowOutbox) {
            return true;
        }
        return GetSpecialFolderEnabledSetting(type);
    }

    private bool GetSpecialFolderEnabledSetting(SpecialFolderType type) {
        var settings = Program.Settings;
        string property = type.ToString();
        // Inbox, Unread and Flagged are passed as shown by default; every other type is passed as
        // hidden by default.
        bool defaultValue = type is SpecialFolderType.Inbox or SpecialFolderType.Unread or
            SpecialFolderType.Flagged;
        // The enum name is the key. Settings_ValueStored parses that name back out of keys of the
        // form ShowGlobalFolder_<type>.
        return settings.GetShowGlobalFolder(property, defaultValue);
    }

    private void SetSpecialFolderEnabledSetting(SpecialFolderType type, bool enabled) {
        Program.Settings.SetShowGlobalFolder(type.ToString(), enabled);
    }

    private int GetSpecialFolderPrioritySetting(SpecialFolderType type) {
        // A result of -1 means no stored priority. LoadGlobalFolderPriority then falls back to the
        // node's index in allGlobalFolders.
        return Program.Settings.GetPriorityGlobalFolder(type.ToString());
    }

    private void SetSpecialFolderPrioritySetting(SpecialFolderType type, int priority) {
        Program.Settings.SetPriorityGlobalFolder(type.ToString(), priority);
    }

    /// <summary>
    /// The key is the folder path, or the node's virtual path when the folder has no path, matching
    /// what LoadFavoriteFolderPriority and SaveFavoriteFoldersPriority use.
    /// </summary>
    private int GetFavoriteFolderPrioritySetting(string folder) {
        return Program.Settings.GetPriorityFavoriteFolder(folder);
    }

    private void SetFavoriteFolderPrioritySetting(string folder, int priority) {
        Program.Settings.SetPriorityFavoriteFolder(folder, priority);
    }

    public override FolderTreeNode? GetNodeFromVirtualPath(string path) {
        // Searches only the direct children of Favorites first, with virtual paths such as
        // GlobalInbox or GlobalUnread, and then falls back to the base tree.
        if (smartRootNode != null) {
            foreach (TreeNode treeNode in smartRootNode.Nodes) {
                if (treeNode is FolderTreeNode folderTreeNode && folderTreeNode.VirtualPath == path) {
                    return folderTreeNode;
                }
            }
        }
        return base.GetNodeFromVirtualPath(path);
    }

    public override void SelectFolderOrDefault(Folder? folder) {
        SelectFolderOrDefault(folder, false);
    }

    public void SelectFolderOrDefault(Folder? folder, bool preferFavorites) {
        // Without preferFavorites a favorite is used only when the folder has no node in the
        // ordinary tree. With it, a matching favorite wins even when such a node exists. The
        // Favorites root is expanded so the selection is visible.
        if (ShowSmartFolders && folder != null) {
            if (preferFavorites || FindFolderNode(folder) == null) {
                FolderTreeNode? favoriteNode = allFavoriteFolders.FirstOrDefault(n => n.Folder == folder);
                if (favoriteNode != null) {
                    smartRootNode.Expand();
                    treeView.SelectedNode = favoriteNode;
                    return;
                }
            }
        }
        base.SelectFolderOrDefault(folder);
    }
    #endregion /* Smart Folders */

	/// <summary>
	/// Restores the visibility of the extra roots after the base tree is loaded, optionally copying
	/// it from CommonSettings first.
	/// </summary>
	protected override void LoadRootCollection() {
		base.LoadRootCollection();

		treeView.BeginUpdate();
		if (UseCommonSettingsForFoldersVisibility) {
			ShowCategoryFolders = CommonSettings.ShowCategoryFolders;

			// The old values are kept because the property setters load nodes only when the value
			// changes. If a flag was already true and stays true, the setter does nothing and the
			// nodes are loaded explicitly below. Example: ShowSmartFolders true before and after
			// gives equal values, so LoadSmartFolderNodes runs here exactly once.
			var showFavoriteFolders = ShowSmartFolders;
			ShowSmartFolders = CommonSettings.ShowFavoriteFolders;

			var showInboxesFolder = ShowInboxesFolder;
			ShowInboxesFolder = CommonSettings.ShowInboxesFolder;

			if (showFavoriteFolders == ShowSmartFolders && ShowSmartFolders) {
				LoadSmartFolderNodes();
			}
			if (showInboxesFolder == ShowInboxesFolder && ShowInboxesFolder) {
				LoadInboxesFolderNodes();
			}
		} else {
			if (ShowSmartFolders) {
				LoadSmartFolderNodes();
			}
			if (ShowInboxesFolder) {
				LoadInboxesFolderNodes();
			}
		}
		treeView.EndUpdate();

		// Unsubscribed in both Dispose and UnloadRootCollection, so a load after an unload does
		// not leave a second subscription.
		UIUtils.SelectAllInboxesNeeded += UIUtils_SelectAllInboxesNeeded;
	}

	protected override void Dispose(bool disposing) {
		if (disposing) {
			UIUtils.SelectAllInboxesNeeded -= UIUtils_SelectAllInboxesNeeded;
		}

		base.Dispose(disposing);
	}

	protected override void Accounts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccount> e) {
		// Missing NewItems or OldItems become empty lists, so additions, removals and mixed
		// changes all take the same path.
		IReadOnlyList<IAccount> newItems = e.NewItems?.ToList() ?? new List<IAccount>();
		IReadOnlyList<IAccount> oldItems = e.OldItems?.ToList() ?? new List<IAccount>();
		var accounts = newItems.Concat(oldItems);
		if (accounts.Any()) {
			List<Folder> folders;
			// Perform check with lock
			using (searchFoldersLock.EnterScope()) {
				folders = searchFolders.Keys
					.Where(f => f.QueryTextAndFolders != null && f.QueryTextAndFolders.Folders == null)
					.ToList();
			}
			foreach (var f in folders) {
				f.UpdateViewProviderCache();
			}
		}
		base.Accounts_CollectionChanged(sender, e);
	}

	/// <summary>
	/// With onlyDetachCallbacks the nodes stay in the tree and only subscriptions are dropped.
	/// Inbox children are cleared only on a full unload.
	/// </summary>
	protected override void UnloadRootCollection(bool onlyDetachCallbacks) {
		treeView.BeginUpdate();
		base.UnloadRootCollection(onlyDetachCallbacks);
		UnloadSmartFolderNodes(onlyDetachCallbacks);
		UnloadInboxesFolderNodes(onlyDetachCallbacks);
		if (!onlyDetachCallbacks) {
			inboxesRootNode.Nodes.Clear();
		}
		allDummyRootNodes.Clear();
		allGlobalFolders.Clear();
		treeView.EndUpdate();
		// Matches the subscription made at the end of LoadRootCollection.
		UIUtils.SelectAllInboxesNeeded -= UIUtils_SelectAllInboxesNeeded;
	}

	protected override void folder_RemoveFolder(object? sender, FolderEventArgs e) {
		base.folder_RemoveFolder(sender, e);
		// Runs on the tree's UI thread. The list is copied first because removeFavoriteFolder
		// removes entries from allFavoriteFolders while it is being walked.
		treeView.SafeBeginInvoke(() => {
			foreach (FolderTreeNode n in new List<FolderTreeNode>(allFavoriteFolders)) {
				if (n.Folder == e.Folder) {
					removeFavoriteFolder(n);
				}
			}
		});
	}

	#region Inboxes Folder

	/// <summary>
	/// Called on load, when the property is turned on and after each inbox node is added. It
	/// refreshes the font and text and then lets UpdateInboxesFolderVisibility decide whether the
	/// root is shown.
	/// </summary>
	private void LoadInboxesFolderNodes() {
		inboxesRootNode.NodeFont = FontAccount;
		inboxesRootNode.Text = Resources.Inboxes;
		if (showInboxesFolder) {
			UpdateInboxesFolderVisibility();
			// The root is expanded again if its settings key (inboxes) is among the saved expanded
			// paths.
			string? nodeSerializer = GetNodeSettingsKey(inboxesRootNode);
			if (nodeSerializer != null && expandPaths.Contains(nodeSerializer)) {
				inboxesRootNode.Expand();
			}
		}
	}

	/// <summary>
	/// When only callbacks are detached, the root and its children are left in place.
	/// </summary>
	private void UnloadInboxesFolderNodes(bool onlyDetachCallbacks) {
		if (!onlyDetachCallbacks) {
			inboxesRootNode.Deactivate();
			RootCollection.Remove(inboxesRootNode);
		}
	}

	private void UpdateInboxesFolderVisibility() {
		// The root is shown only when it has more than one child. Example: with one included
		// account the root stays hidden, and adding a second inbox raises the count to 2 and shows
		// it.
		bool showNode = ShowInboxesFolder && inboxesRootNode.Nodes.Count > 1;
		if (showNode && !RootCollection.Contains(inboxesRootNode)) {
			RootCollection.Add(inboxesRootNode);
			inboxesRootNode.Activate();
		} else if (!showNode && RootCollection.Contains(inboxesRootNode)) {
			RootCollection.Remove(inboxesRootNode);
			inboxesRootNode.Deactivate();
		}
	}

	#endregion

	#region Smart Folder Nodes

	private void LoadSmartFolderNodes() {
		// Children and the enabled-folder map are cleared first, so calling this again rebuilds
		// the Favorites contents instead of duplicating them.
		smartRootNode.Nodes.Clear();
		globalFolders.Clear();
		smartRootNode.NodeFont = FontAccount;
		smartRootNode.Text = Resources.Favorites;
		if (showSmartFolders) {
			// The root is added, its saved expansion is restored, and only then are its children
			// built.
			RootCollection.Add(smartRootNode);
			string? nodeSerializer = GetNodeSettingsKey(smartRootNode);
			if (nodeSerializer != null && expandPaths.Contains(nodeSerializer)) {
				smartRootNode.Expand();
			}
			LoadSmartFolderSubNodes();
		}
	}

	private void UnloadSmartFolderNodes(bool onlyDetachCallbacks) {
		// Cleared first so ForceShowOutbox does not refresh a node that is being discarded.
		outboxNode = null;
		if (!onlyDetachCallbacks) {
			RootCollection.Remove(smartRootNode);
			foreach (TreeNode node in smartRootNode.Nodes) {
				if (node is FolderTreeNode folderNode) {
					// Each child is reported as a favorite or a global folder according to whether
					// allFavoriteFolders contains it.
					SmartFolderRemoved?.Invoke(
						this,
						new(
							folderNode,
							allFavoriteFolders.Contains(folderNode)
								? SmartFolderNodeKind.FavoriteFolder
								: SmartFolderNodeKind.GlobalFolder
						)
					);
				}
			}
			smartRootNode.Nodes.Clear();
		}
		// Every global node is disabled, enabled or not, before the lists are cleared, even when
		// only callbacks are being detached.
		foreach (var node in allGlobalFolders) {
			disableSpecialFolder(node);
		}
		allFavoriteFolders.Clear();
		globalFolders.Clear();
		allGlobalFolders.Clear();
	}

	/// <summary>
	/// Builds every global node, adds the enabled ones, then restores the saved favorites, all
	/// inside one BeginUpdate/EndUpdate pair.
	/// </summary>
	private void LoadSmartFolderSubNodes() {
		treeView.BeginUpdate();

		foreach (SpecialFolderType type in new[] {
			SpecialFolderType.Inbox,
			SpecialFolderType.Outbox,
			SpecialFolderType.Sent,
			SpecialFolderType.Trash,
			SpecialFolderType.Draft,
			SpecialFolderType.Spam,
			SpecialFolderType.Archive
		}) {
			// The Outbox uses the unfiltered global folder, so it covers every account. The other
			// types use the filtered collection, which respects each account's inclusion setting.
			Folder globalFolder = type == SpecialFolderType.Outbox
				? Program.AccountManager.GlobalFolders[type]
				: Program.AccountManager.FilteredGlobalFolders[type];
			// Virtual paths such as GlobalInbox or GlobalSent let RestoreSelection and
			// GetNodeFromVirtualPath find these nodes, which have no folder path.
			allGlobalFolders.Add(new GlobalFolderTreeNode(this, globalFolder, type) {
				VirtualPath = "Global" + type.ToString()
			});
		}

		foreach (var (queryFlag, specialType) in new[] {
			(MailQueryFlag.Unread, SpecialFolderType.Unread),
			(MailQueryFlag.Flagged, SpecialFolderType.Flagged),
			(MailQueryFlag.HasReplyNotificationSet, SpecialFolderType.ReplyNotification),
			(MailQueryFlag.Snoozed, SpecialFolderType.Snoozed),
			(MailQueryFlag.Pinned, SpecialFolderType.Pinned)
		}) {
			FlagFilterSpecialFolderTreeNode flagNode = FlagFilterSpecialFolderTreeNode.Create(this, queryFlag, specialType);
			// The virtual path comes from the flag name, not the special type, e.g.
			// GlobalHasReplyNotificationSet for the ReplyNotification node.
			flagNode.VirtualPath = $"Global{queryFlag}";
			allGlobalFolders.Add(flagNode);
		}

		// The Outbox was added second in the first loop, so index 1 holds it provided
		// allGlobalFolders was empty on entry.
		outboxNode = allGlobalFolders[1];

		foreach (var node in allGlobalFolders) {
			// Adds the enabled nodes with their saved priority and raises SmartFolderAdded for
			// each of them.
			refreshGlobalFolder(node);
		}

		// Add Smart Folders

		try {
			// Each entry carries a path or virtual path, an optional custom text and an optional
			// ARGB colour.
			var folders = BaseUtils.DeserializePathList(Program.Settings.FavoriteFoldersList);
			List<FolderTreeNode> smartFolderNodes = new();
			foreach (var (pathOrVirtualPath, text, color) in folders) {
				// A value that does not resolve to a real folder is tried as a virtual path. Only
				// a category node found that way is re-added; any other unresolved entry is
				// dropped from the tree.
				if (Program.AccountManager.GetFolder(pathOrVirtualPath)
					is not Folder favoriteFolder) {
					FolderTreeNode? node = GetNodeFromVirtualPath(pathOrVirtualPath);
					if (node is CategorySpecialFolderTreeNode categoryNode && categoryNode.Category != null) {
						// Categories are re-added without the stored text or colour.
						smartFolderNodes.Add(AddFavoriteCategoryInternal(
							categoryNode.Category, raiseChangeCallbacks: false));
					}
					continue;
				}
				smartFolderNodes.Add(AddFavoriteFolderInternal(
					favoriteFolder,
					displayName: text,
					color: color,
					raiseChangeCallbacks: false
				));
			}
			// Callbacks were suppressed during the loop. Events are raised here once per node and
			// counts are recomputed in one batch.
			if (smartFolderNodes.Count > 0) {
				foreach (var fn in smartFolderNodes) {
					SmartFolderAdded?.Invoke(this, new(fn, SmartFolderNodeKind.FavoriteFolder));
				}
				InvalidateCount(smartFolderNodes);
			}
		} catch (Exception ex) {
			// On any failure the raw setting is attached to the report and then wiped. Later loads
			// start with no favorites, while nodes added before the failure stay in the tree.
			ex.Data["FavoriteFoldersList"] = Program.Settings.FavoriteFoldersList;
			Program.ErrorReporterFactory.Create().ReportException(ex, ErrorReporter.ReporterMode.ShowForm);
			Program.Settings.FavoriteFoldersList = string.Empty;
		}

		treeView.EndUpdate();
	}

	private void LoadGlobalFolderPriority(GlobalFolderTreeNode node) {
		// Example: Sent with no stored priority gets its list index, 2. A stored value such as 5
		// is used as is.
		if (GetSpecialFolderPrioritySetting(node.SpecialType) is var priority
			and not -1) {
			node.Priority = priority;
		} else {
			node.Priority = allGlobalFolders.IndexOf(node);
		}
	}

	/// <summary>
	/// Writes the node's priority for enabled types and -1 for hidden ones, so a hidden type that
	/// is enabled again falls back to its list index.
	/// </summary>
	private void SaveGlobalFoldersPriority() {
		foreach (var node in allGlobalFolders) {
			if (globalFolders.ContainsKey(node.SpecialType)) {
				SetSpecialFolderPrioritySetting(node.SpecialType, node.Priority);
			} else {
				SetSpecialFolderPrioritySetting(node.SpecialType, -1);
			}
		}
	}

	private void LoadFavoriteFolderPriority(FolderTreeNode node) {
		// The same path-or-virtual-path key that SaveFavoriteFoldersPriority writes.
		string priorityKey = node.Folder.Path is { } path
			? path
			: node.VirtualPath;
		if (GetFavoriteFolderPrioritySetting(priorityKey) is var priority
			and not -1) {
			node.Priority = priority;
		} else {
			node.Priority = allFavoriteFolders.IndexOf(node);
		}
	}

	private void SaveFavoriteFoldersPriority() {
		foreach (var node in allFavoriteFolders) {
			// Uses the same key choice as LoadFavoriteFolderPriority, so the saved order can be
			// read back.
			string priorityKey = node.Folder.Path is { } path
				? path
				: node.VirtualPath;
			SetFavoriteFolderPrioritySetting(priorityKey, node.Priority);
		}
	}

	/// <summary>
	/// Adds the specified Folder to the favorite folders list.
	/// </summary>
	/// <param name="fav"></param>
	public void AddFavoriteFolder(Folder fav) {
		// Delegates to the internal overload. A priority of -1 means the priority comes from
		// settings or the fallback.
		AddFavoriteFolder(fav, -1);
	}

	internal void AddFavoriteFolder(Folder fav, int priority = -1) {
		// A folder that is already a favorite is ignored, and nothing is saved.
		if (allFavoriteFolders.All(n => n.Folder != fav)) {
			// Names are made unique by appending the account name. Example: favorite Inbox from
			// account A exists, and Inbox from B is added. No text starts with "Inbox - ", an
			// exact "Inbox" is found, A's node becomes "Inbox - A" and the new one "Inbox - B". A
			// third Inbox from C then matches the prefix and is added as "Inbox - C".
			if (allFavoriteFolders.Any(f => f.Text.StartsWith(fav.DisplayName + " - "))) {
				AddFavoriteFolderInternal(
					fav,
					displayName: fav.DisplayName + " - " + AccountUtils.GetLocalizedAccountName(fav.Account.Configuration),
					priority: priority
				);
			} else {
				FolderTreeNode? n = allFavoriteFolders.FirstOrDefault(n => string.Equals(n.Text, fav.DisplayName));
				if (n != null) {
					n.Text = n.DisplayName + " - " + AccountUtils.GetLocalizedAccountName(n.Folder.Account.Configuration);
					AddFavoriteFolderInternal(
						fav,
						displayName: fav.DisplayName + " - " + AccountUtils.GetLocalizedAccountName(fav.Account.Configuration),
						priority: priority
					);
					// Only the renamed existing node is reported as renamed. The new node gets its
					// own SmartFolderAdded from AddFavoriteFolderInternal.
					SmartFolderRenamed?.Invoke(this, new(n, SmartFolderNodeKind.FavoriteFolder));
				} else {
					AddFavoriteFolderInternal(fav, priority: priority);
				}
			}

			SaveFavoriteFolders();
		}
	}

	/// <summary>
	/// Adds the specified CategoryItem to the favorite folders list.
	/// </summary>
	/// <param name="cat">The CategoryItem to add to the smart folders list.</param>
	internal void AddFavoriteCategory(CategoryItem cat, int priority = -1) {
		// Skips only when the same category is already a favorite category node. Nodes of any
		// other kind never block the add.
		if (allFavoriteFolders.All(n => n is not CategorySpecialFolderTreeNode catnode || catnode.Category != cat)) {
			AddFavoriteCategoryInternal(cat, priority);
			SaveFavoriteFolders();
		}
	}

	/// <summary>
	/// Internal method for adding a CategoryItem as a new favorite folder.
	/// Used for loading and reordering favorites.
	/// </summary>
	internal FolderTreeNode AddFavoriteCategoryInternal(
		CategoryItem cat, int priority = -1, bool raiseChangeCallbacks = true
	) {
		// A given priority wins over the stored one. When raiseChangeCallbacks is false the caller
		// must raise SmartFolderAdded and recompute counts itself, as LoadSmartFolderSubNodes
		// does.
		CategorySpecialFolderTreeNode newnode = new(this, cat, CategoryTypes);
		if (priority != -1) {
			newnode.Priority = priority;
		} else {
			LoadFavoriteFolderPriority(newnode);
		}

		allFavoriteFolders.Add(newnode);
		smartRootNode.Nodes.Add(newnode);
		if (raiseChangeCallbacks) {
			SmartFolderAdded?.Invoke(this, new(newnode, SmartFolderNodeKind.FavoriteFolder));
			InvalidateCount(new[] { newnode });
		}
		return newnode;
	}

	/// <summary>
	/// Writes all favorite folders to the settings.
	/// </summary>
	internal void SaveFavoriteFolders() {
		// Serialized in allFavoriteFolders order. Custom text is kept only when it differs from
		// the folder's name, and colour only when it differs from the folder's own colour and is
		// not Transparent. Example: a node renamed "Work" for folder "Inbox" with the folder's own
		// colour saves text "Work" and colour null.
		var fid = BaseUtils.SerializePathList(allFavoriteFolders.Select(fn => (
			pathOrVirtualPath: fn.Folder.Path ?? fn.VirtualPath,
			text: fn.Text != fn.Folder.DisplayName ? fn.Text as string : null,
			color: fn.CheckColor.ToArgb() == fn.Folder.Color || fn.CheckColor == Color.Transparent
				? null
				: (int?)fn.CheckColor.ToArgb())));
		Program.Settings.FavoriteFoldersList = fid;
	}

	/// <summary>
	/// Builds the TreeNode containing the specified folder and adds it to the favorite folders.
	/// </summary>
	/// <param name="fav"></param>
	private FolderTreeNode AddFavoriteFolderInternal(
		Folder fav,
		string? displayName = null,
		int? color = null,
		int priority = -1,
		bool raiseChangeCallbacks = true
	) {
		// Folders of the search-folder account become search nodes. Other folders with an
		// associated category name become category nodes, and the rest become plain folder nodes.
		FolderTreeNode newnode = fav.Account != Program.AccountManager.SearchFolderAccount
			? (fav.AssociatedCategoryName != null
				? new CategorySpecialFolderTreeNode(this, fav)
				: new FolderTreeNode(this, fav))
			: (FolderTreeNode)new SearchSpecialFolderTreeNode(this, fav);
		if (priority != -1) {
			newnode.Priority = priority;
		} else {
			LoadFavoriteFolderPriority(newnode);
		}
		if (color != null) {
			// The stored integer is used as a full ARGB value.
			newnode.CheckColor = Color.FromArgb(color.Value);
		}
		// A null or empty name keeps the text the node constructor set.
		if (!string.IsNullOrEmpty(displayName)) {
			newnode.Text = displayName;
		}
		allFavoriteFolders.Add(newnode);
		smartRootNode.Nodes.Add(newnode);
		if (raiseChangeCallbacks) {
			SmartFolderAdded?.Invoke(this, new(newnode, SmartFolderNodeKind.FavoriteFolder));
			InvalidateCount(new[] { newnode });
		}
		return newnode;
	}

	#endregion Smart Folder Nodes

	protected override void AddLocalFolders() {
		base.AddLocalFolders();
		// Runs after the base so the local inbox exists before it is offered to the Inboxes root.
		AddLocalFoldersInboxInInboxes();
	}

	protected override void RemoveLocalFolders(bool onlyDetachCallbacks) {
		// The Inboxes entries are removed before the base drops the local folders they point at.
		RemoveLocalFoldersInboxFromInboxes(onlyDetachCallbacks);
		base.RemoveLocalFolders(onlyDetachCallbacks);
	}

	/// <inheritdoc/>
	protected override void NewFolderEvent(object? sender, FolderEventArgs e) {
		base.NewFolderEvent(sender, e);

		// Add new folder to inboxes folder, if necessary
		Folder? parentFolder = e.Folder.ParentFolder;
		// A new inbox is listed only if it is displayable, has a parent, is not inside a
		// shared-account tree, and its account passes IsInboxesFolderAccount.
		if (e.Folder.SpecialType == SpecialFolderType.Inbox && ShouldDisplayFolder(e.Folder)
			&& parentFolder != null && !isSharedAccountFolder(parentFolder)
			&& IsInboxesFolderAccount(e.Folder.Account)) {
			AddNodeInInboxes(e.Folder);
		}
	}

	/// <summary>
	/// Walks up the parent chain recursively and is true if any ancestor, or the folder itself, is
	/// a shared-account root.
	/// </summary>
	private bool isSharedAccountFolder(Folder folder) {
		if (folder.SpecialType == SpecialFolderType.SharedAccountRoot) {
			return true;
		}

		if (folder.ParentFolder != null) {
			return isSharedAccountFolder(folder.ParentFolder);
		}

		return false;
	}

	/// <inheritdoc/>
	protected override void LoadAccountHomeFolder(IAccount account, Folder homeFolder) {
		base.LoadAccountHomeFolder(account, homeFolder);

		// Add account to inboxes folder ?
		if (!IsInboxesFolderAccount(homeFolder.Account)) {
			return;
		}
		Folder? inboxFolder = homeFolder.GetSpecialFolderOfType(SpecialFolderType.Inbox, false);
		// Skips an inbox that is itself the account folder, so the account root is never listed as
		// an inbox.
		if (inboxFolder != null && inboxFolder != inboxFolder.AccountFolder && ShouldDisplayFolder(inboxFolder)) {
			AddNodeInInboxes(inboxFolder);
		}
	}

	/// <inheritdoc/>
	protected override void OnRefreshAccountNode(IAccountWithFolder account) {
		base.OnRefreshAccountNode(account);

		foreach (Folder folder in GetAllHomeSets(account)) {
			// For each home set, resets only the first Inboxes node of the same account, then
			// moves to the next folder.
			foreach (TreeNode node in inboxesRootNode.Nodes) {
				if (node is FolderTreeNode n && object.Equals(n.Folder.Account, folder.Account)) {
					n.ResetAppearance();
					break;
				}
			}
		}
	}

	/// <inheritdoc/>
	protected override void OnAccountPriorityChanged(IAccountWithFolder account) {
		base.OnAccountPriorityChanged(account);
		// Re-sorts the Inboxes children so their order follows the new account priority.
		ResortNode(inboxesRootNode);
	}

	public override void ReloadNodes() {
		// The Favorites expansion state is captured before the base reload rebuilds the nodes, and
		// restored afterwards.
		bool wasSmartRootNodeExpanded = smartRootNode.IsExpanded;

		base.ReloadNodes();

		if (wasSmartRootNodeExpanded) {
			smartRootNode.Expand();
		}
	}

	/// <summary>
	/// Fixed ranks for the top-level roots: Inboxes -4, Favorites -3, Search -2, Categories -1,
	/// data files 1, and everything else 0.
	/// </summary>
	protected override int GetNodePriority(TreeNode node) {
		if (node == inboxesRootNode) {
			return -4;
		}
		if (node == smartRootNode) {
			return -3;
		}
		if (node == searchRootNode) {
			return -2;
		}
		if (node == categoryRootNode) {
			return -1;
		}
		if (node == dataFileRootNode) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Expands the node and selects its first child, if it has one.
	/// </summary>
	private void ExpandAndSelectFirst(TreeNode node) {
		node.Expand();
		if (node.Nodes.Count > 0) {
			treeView.SelectedNode = node.Nodes[0];
		}
	}

	protected override void treeView_NodeSelecting(object? sender, TreeViewCancelEventArgs e) {
		base.treeView_NodeSelecting(sender, e);

		// A mouse click on the Favorites or Search root expands it and selects its first child
		// instead. Keyboard selection of the root goes through unchanged.
		if (e.Node == smartRootNode || e.Node == searchRootNode) {
			if (e.Action.Method == TreeViewActionMethod.ByMouse) {
				ExpandAndSelectFirst(e.Node);
				e.Cancel = true;
			}
		}
	}

	protected override void OnFolderSelectChanged(bool selectedByMouse, ref bool focusAfterSelect) {
		// Nothing is reported while disposing or while suppressFolderCheckSelect is non-zero.
		if (!Disposing && !IsDisposed) {
			if (suppressFolderCheckSelect == 0) {
				// A selected node that is not a folder node is reported as a null folder.
				if (treeView.SelectedNode == null || treeView.SelectedNode is not FolderTreeNode selectedNode) {
					OnFolderSelect(new(null, false, selectedByMouse));
					return;
				}
				FolderChangeEventArgs e = new(
					selectedNode.Folder,
					selectedNode.Checked,
					selectedByMouse,
					focusAfterSelect
				);
				OnFolderSelect(e);
				// Handlers may change FocusAfterSelect on the event arguments, and the caller
				// receives that value back through the ref parameter.
				focusAfterSelect = e.FocusAfterSelect;
			}
		}
	}

	protected override void folder_NewFolder(object? sender, FolderEventArgs e) {
		// A new folder with a query is a search folder. Search folders are made visible on the UI
		// thread, and in CommonSettings too when those drive visibility.
		if (e.Folder.QueryTextAndFolders != null) {
			this.SafeBeginInvoke(() => {
				if (UseCommonSettingsForFoldersVisibility) {
					CommonSettings.ShowSearchFolders = true;
				}
				ShowSearchFolders = true;
			});
		}

		base.folder_NewFolder(sender, e);
	}

	protected override void FolderPropertyChanged(object? sender, PropertyChangedEventArgs? e) {
		// On a folder rename, favorites pointing at that folder whose recorded original name
		// matches the tree node's are given the new name, and the favorites list is saved again.
		if (e?.PropertyName == "name") {
			if (sender is not Folder s
				|| !folderToNode.TryGetValue(s, out var originalFolderNode)) {
				return;
			}
			var matching = allFavoriteFolders.Where(n => n.Folder == s);
			foreach (var n in matching) {
				if (n.OriginalDisplayName == originalFolderNode.OriginalDisplayName) {
					// Sync display name to node
					n.OriginalDisplayName = originalFolderNode.DisplayName;
					if (n.Text == n.OriginalDisplayName) {
						n.Text = originalFolderNode.DisplayName;
					}
					SaveFavoriteFolders();
				}
			}
		}
		base.FolderPropertyChanged(sender, e);
		// Handles a rename of an account root folder: the Inboxes node for that account takes the
		// new name and is re-sorted.
		if (inboxesRootNode.Nodes.FirstOrDefault(n => n is FolderTreeNode ftn && ftn.Folder.AccountFolder == sender) is FolderTreeNode node
			&& node.OriginalDisplayName != node.DisplayName) {
			// The account name has changed.
			node.OriginalDisplayName = node.Text = node.DisplayName;
			ResortNode(node);
		}
	}

	protected override void EmptyFolder(Folder folder, string? title, string? question, string? longOperationText, bool askUser = true) {
		// Special handling for global 'Deleted' and 'Junk' folders
		if (folder == Program.AccountManager.GlobalFolders[SpecialFolderType.Trash]) {
			EmptyDeletedFolder();
			return;
		}
		if (folder == Program.AccountManager.FilteredGlobalFolders[SpecialFolderType.Trash]) {
			EmptyDeletedFolder(filteredGlobalFoldersOnly: true);
			return;
		}

		if (folder == Program.AccountManager.GlobalFolders[SpecialFolderType.Spam]) {
			EmptySpamFolder();
			return;
		}
		if (folder == Program.AccountManager.FilteredGlobalFolders[SpecialFolderType.Spam]) {
			EmptySpamFolder(filteredGlobalFoldersOnly: true);
			return;
		}

		base.EmptyFolder(folder, title, question, longOperationText, askUser);
	}

	private void UIUtils_SelectAllInboxesNeeded(object? sender, EventArgs e) {
		// Selects the global Inbox only while Favorites are shown and the Inbox global folder is
		// enabled. Otherwise the request is ignored.
		if (ShowSmartFolders) {
			Folder? allInboxes = GetSpecialFolder(SpecialFolderType.Inbox);
			if (allInboxes != null) {
				SelectedFolder = allInboxes;
			}
		}
	}

	/// <summary>
	/// Besides the base callbacks, subscribes to outbox tracking, to three CommonSettings
	/// visibility events, to filtered global folder changes and to stored settings values.
	/// </summary>
	protected override void AttachCallbacks() {
		base.AttachCallbacks();
		AttachOutboxAndRefreshCallbacks();
		CommonSettings.ShowFavoriteFoldersChanged += CommonSettings_ShowFavoriteFoldersChanged;
		CommonSettings.ShowCategoryFoldersChanged += CommonSettings_ShowCategoryFoldersChanged;
		CommonSettings.ShowInboxesFolderChanged += CommonSettings_ShowInboxesFolderChanged;
		Program.AccountManager.FilteredGlobalFolders.Changed += FilteredGlobalFolders_Changed;
		Program.Settings.ValueStored += Settings_ValueStored;
	}

	protected override void DetachCallbacks() {
		// Unsubscribes the same handlers that AttachCallbacks added, then lets the base detach its
		// own.
		DetachOutboxCallbacks();
		CommonSettings.ShowFavoriteFoldersChanged -= CommonSettings_ShowFavoriteFoldersChanged;
		CommonSettings.ShowCategoryFoldersChanged -= CommonSettings_ShowCategoryFoldersChanged;
		CommonSettings.ShowInboxesFolderChanged -= CommonSettings_ShowInboxesFolderChanged;
		Program.AccountManager.FilteredGlobalFolders.Changed -= FilteredGlobalFolders_Changed;
		Program.Settings.ValueStored -= Settings_ValueStored;
		base.DetachCallbacks();
	}

	private void Settings_ValueStored(object? sender, KeyValueStore.ValueStoredEventArgs e) {
		// Example: the key ShowGlobalFolder_Sent yields Sent and refreshes the Sent node. A suffix
		// that is not a SpecialFolderType name is ignored.
		if (e.Key.StartsWith("ShowGlobalFolder_")) {
			string specialTypeString = e.Key["ShowGlobalFolder_".Length..];
			if (Enum.TryParse(specialTypeString, out SpecialFolderType specialType)) {
				foreach (var node in allGlobalFolders) {
					if (node.SpecialType == specialType) {
						refreshGlobalFolder(node);
					}
				}
			}
		}
	}

	/// <summary>
	/// Applied only when CommonSettings drive visibility, and on the UI thread.
	/// </summary>
	private void CommonSettings_ShowCategoryFoldersChanged(object? sender, EventArgs e) {
		if (UseCommonSettingsForFoldersVisibility) {
			this.SafeBeginInvoke(() => {
				ShowCategoryFolders = CommonSettings.ShowCategoryFolders;
			});
		}
	}

	private void CommonSettings_ShowFavoriteFoldersChanged(object? sender, EventArgs e) {
		if (UseCommonSettingsForFoldersVisibility) {
			this.SafeBeginInvoke(() => {
				// Turning Favorites off ends here. When turning on, the ReplyNotification and
				// Snoozed nodes are recounted and enabled if their FolderCount has a value.
				bool showFavoriteFolders = CommonSettings.ShowFavoriteFolders;
				ShowSmartFolders = showFavoriteFolders;
				if (!showFavoriteFolders) {
					return;
				}
				FlagFilterSpecialFolderTreeNode? reply
					= GetNodeFromSpecialFolderType(SpecialFolderType.ReplyNotification);
				FlagFilterSpecialFolderTreeNode? snoozed
					= GetNodeFromSpecialFolderType(SpecialFolderType.Snoozed);
				List<GlobalFolderTreeNode> nodesToRefresh = new();
				if (reply != null) {
					nodesToRefresh.Add(reply);
				}
				if (snoozed != null) {
					nodesToRefresh.Add(snoozed);
				}
				if (nodesToRefresh.Any()) {
					InvalidateCount(nodesToRefresh, () => {
						// Show any nodes which have a count
						foreach (GlobalFolderTreeNode node in nodesToRefresh) {
							// The count callback reads the FolderCount stored in the node's Tag.
							FolderCount? folderCount = node.Tag as FolderCount;
							if (folderCount is { HasValue: true }) {
								enableGlobalFolder(node);
							}
						}
					});
				}
			});
		}
	}

	private void CommonSettings_ShowInboxesFolderChanged(object? sender, EventArgs e) {
		if (UseCommonSettingsForFoldersVisibility) {
			this.SafeBeginInvoke(() => {
				ShowInboxesFolder = CommonSettings.ShowInboxesFolder;
			});
		}
	}

	private void FilteredGlobalFolders_Changed(object? sender, EventArgs e) {
		if (suppressFilteredGlobalFoldersChanged) {
			return;
		}
		// If this control is invalidated every time the property changes, it might lead to lock-ups.
		// The control instead handles this event asynchronously instead.
		if (Interlocked.CompareExchange(ref filteredGlobalFoldersReloadQueued, 1, 0) != 0) {
			return;
		}
		this.SafeBeginInvokeNoCheck(() => {
			// The flag is reset before reloading, so a change that arrives during the reload
			// queues another one.
			Interlocked.Exchange(ref filteredGlobalFoldersReloadQueued, 0);
			if (nodesLoaded) {
				ReloadNodes();
			}
		});
	}

	private void AddLocalFoldersInboxInInboxes() {
		Folder? localFolder = Program.AccountManager.LocalFolders;
		// There may be no local folders, and then nothing is added.
		if (localFolder == null) {
			return;
		}
		Folder? inboxFolder = localFolder.GetSpecialFolderOfType(SpecialFolderType.Inbox, false);
		// Same rule as for account home folders: skip an inbox that is the account folder itself
		// or is not displayed.
		if (inboxFolder != null && inboxFolder != inboxFolder.AccountFolder && ShouldDisplayFolder(inboxFolder)) {
			AddNodeInInboxes(inboxFolder);
		}
	}

	private void RemoveLocalFoldersInboxFromInboxes(bool onlyDetachCallbacks) {
		// Also returns when inboxesRootNode is null, as in design mode.
		if (onlyDetachCallbacks || inboxesRootNode == null) {
			return;
		}
		bool changed = false;
		// A copy of the children is walked because nodes are removed during the loop. Nodes of
		// FallbackMailAccount are removed.
		foreach (var n in inboxesRootNode.Nodes.ToList().ToList()) {
			if (n is FolderTreeNode ftn && ftn.Folder.Account == Program.AccountManager.FallbackMailAccount) {
				changed |= inboxesRootNode.Nodes.Remove(n);
			}
		}
		// Visibility is re-evaluated only if something was removed, since fewer children may hide
		// the root.
		if (changed) {
			UpdateInboxesFolderVisibility();
		}
	}

	private void AddNodeInInboxes(Folder inboxFolder) {
		// Accounts excluded from the filtered global folders never get an Inboxes entry.
		if (!IsInboxesFolderAccount(inboxFolder.Account)) {
			return;
		}
		// An existing node for the same inbox is only recounted, so repeated load events do not
		// create duplicates.
		if (inboxesRootNode?.Nodes?.FirstOrDefault(n => inboxFolder.Equals((n as InboxesFolderTreeNode)?.Folder)) is FolderTreeNode ftn) {
			// Node already exists, refresh visibility
			InvalidateCount(new[] { ftn });
			return;
		}

		// Add node
		InboxesFolderTreeNode node = new(this, inboxFolder);
		node.Priority++;
		inboxesRootNode.Nodes?.Add(node);
		InvalidateCount(new[] { node });
		// Re-runs the root setup so the new child count can make the Inboxes root visible.
		LoadInboxesFolderNodes();
	}

	private void enableGlobalFolder(GlobalFolderTreeNode node) {
		// The setting is stored before the refresh so that GetSpecialFolderEnabled reads the new
		// value. If storing also raises ValueStored, the guards in refreshGlobalFolder make the
		// second refresh do nothing.
		SetSpecialFolderEnabledSetting(node.SpecialType, true);
		refreshGlobalFolder(node);
	}
	private void disableGlobalFolder(GlobalFolderTreeNode node) {
		SetSpecialFolderEnabledSetting(node.SpecialType, false);
		refreshGlobalFolder(node);
	}

	private FlagFilterSpecialFolderTreeNode? GetNodeFromSpecialFolderType(
		SpecialFolderType specialFolderType) {
		MailQueryFlag queryFlag;
		// Only ReplyNotification, Snoozed and Pinned are mapped. Every other type, including
		// Unread and Flagged, gives null, so ShowSpecialFolder and HideSpecialFolderIfEmpty ignore
		// them.
		switch (specialFolderType) {
			case SpecialFolderType.ReplyNotification:
				queryFlag = MailQueryFlag.HasReplyNotificationSet;
				break;
			case SpecialFolderType.Snoozed:
				queryFlag = MailQueryFlag.Snoozed;
				break;
			case SpecialFolderType.Pinned:
				queryFlag = MailQueryFlag.Pinned;
				break;
			default:
				return null;
		}
		return allGlobalFolders.OfType<FlagFilterSpecialFolderTreeNode>()
			.FirstOrDefault((FlagFilterSpecialFolderTreeNode n) => n.QueryFlag == queryFlag);
	}

	public void ShowSpecialFolder(SpecialFolderType specialFolderType) {
		FlagFilterSpecialFolderTreeNode? node = GetNodeFromSpecialFolderType(specialFolderType);
		// Does nothing if the folder is already shown. Otherwise the enable runs later on the UI
		// thread through a background task, so the caller returns before the node appears.
		if (node != null && !GetSpecialFolderEnabled(node.SpecialType)) {
			Task.Run(() => {
				this.SafeInvoke(() => {
					enableGlobalFolder(node);
				});
			});
		}
	}

	public void HideSpecialFolderIfEmpty(SpecialFolderType specialFolderType) {
		FlagFilterSpecialFolderTreeNode? node = GetNodeFromSpecialFolderType(specialFolderType);
		// Only a shown folder is considered. It is hidden after its count is recomputed and found
		// to have no value.
		if (node != null && GetSpecialFolderEnabled(node.SpecialType)) {
			InvalidateCount(new[] { node }, () => {
				FolderCount? folderCount = node.Tag as FolderCount;
				if (folderCount is { HasValue: false }) {
					// There are no items and the folder is shown. We can hide the folder.
					disableGlobalFolder(node);
				}
			});
		}
	}

	/// <summary>
	/// Adds a GlobalFolderTreeNode to the globalNodes list when the global folder is visible
	/// or removes the GlobalFolderTreeNode from the globalNodes list when it is not visible.
	/// </summary>
	private void refreshGlobalFolder(GlobalFolderTreeNode node) {
		// The method is idempotent. An enabled type already in the map, or a disabled type not in
		// it, returns at once.
		if (GetSpecialFolderEnabled(node.SpecialType)) {
			if (globalFolders.ContainsKey(node.SpecialType)) {
				return;
			}
			// Priority is loaded before the node is inserted, so it sorts into its saved place.
			// SmartFolderAdded is raised only after the node is in the tree.
			enableSpecialFolder(node);
			LoadGlobalFolderPriority(node);
			globalFolders.Add(node.SpecialType, node);
			smartRootNode.Nodes.Add(node);
			SmartFolderAdded?.Invoke(this, new(node, SmartFolderNodeKind.GlobalFolder));
		} else {
			if (!globalFolders.ContainsKey(node.SpecialType)) {
				return;
			}
			disableSpecialFolder(node);
			globalFolders.Remove(node.SpecialType);
			// beforeRemove runs while the node is still a child, then it is detached and reported
			// as removed.
			beforeRemove(node);
			smartRootNode.Nodes.Remove(node);
			SmartFolderRemoved?.Invoke(this, new(node, SmartFolderNodeKind.GlobalFolder));
		}
	}

	protected override void HandleStatusUpdate(StatusUpdate e) {
		base.HandleStatusUpdate(e);
		if (e.StatusType == WorkerStatus.WorkerStatusType.Send) {
			// Only send updates from accounts that can send trigger a new outbox check.
			if (e.Account is ISendAccount<MailItem> send && send.CanSend) {
				RefreshOutbox();
			}
		}
	}

	private void RefreshOutbox() {
		// Stops at the first tracked account whose outbox holds mail and forces the Outbox
		// visible. If none holds mail, the force is cleared.
		foreach (IAccountWithFolder account in outboxFolderRefreshHelper.Accounts) {
			Folder? outboxFolder = account.GetSpecialFolder(SpecialFolderType.Outbox, false);
			if (outboxFolder != null && outboxFolder.MailItems.Count > 0) {
				ForceShowOutbox = true;
				return;
			}
		}
		ForceShowOutbox = false;
	}

	protected void AttachOutboxAndRefreshCallbacks() {
		// The first callback recounts every enabled global folder while nodes are loaded. The
		// second gets an optional expected state: null always rechecks the outbox, and a value
		// rechecks only when it equals ForceShowOutbox. Example: check true while forced
		// re-evaluates, while check true when not forced does nothing.
		outboxFolderRefreshHelper = new(
			Program.AccountManager,
			() => this.SafeBeginInvoke(() => {
				if (!nodesLoaded) {
					return;
				}
				InvalidateCount(globalFolders.Values.ToArray());
			}),
			(check) => this.SafeBeginInvoke(() => {
				if (check != null) {
					if (check == ForceShowOutbox) {
						// Refresh
						RefreshOutbox();
					}
				} else {
					// Always refresh
					RefreshOutbox();
				}
			}),
			WaitForUnprocessedCounts);
		// The initial check runs immediately, so the Outbox starts with the right visibility.
		RefreshOutbox();
	}

	protected void DetachOutboxCallbacks() {
		outboxFolderRefreshHelper?.Dispose();
	}

	protected override string? GetNodeSettingsKey(TreeNode node) {
		// Dummy nodes carry their own key, and the Inboxes root uses the fixed key inboxes, which
		// LoadInboxesFolderNodes looks up in expandPaths.
		if (node is DummyFolderTreeNode dmn) {
			return dmn.SettingsKey;
		}
		if (node is InboxesRootTreeNode) {
			return "inboxes";
		}
		return base.GetNodeSettingsKey(node);
	}

	protected override void RefreshNodeNames() {
		treeView.BeginUpdate();
		base.RefreshNodeNames();
		// Each active special node is specialized again, and the two root captions are reset from
		// resources.
		foreach (var node in allActiveSpecialTreeNodes) {
			SpecializeFolderNode(node);
		}

		smartRootNode.Text = Resources.Favorites;
		inboxesRootNode.Text = Resources.Inboxes;
		treeView.EndUpdate();
	}

	/// <summary>
	/// Collects the nodes whose counts may change because of this mail. TryAdd makes a node found
	/// by several rules appear once.
	/// </summary>
	protected override void TryGetNodesFromMail(
		MailItem mail,
		Dictionary<FolderTreeNode, object?> nodes
	) {
		SpecialFolderTreeNode? folderNode;
		var specialType = mail.Folder.SpecialType;
		// For mail in an Archive or All folder, category names such as \Inbox, \Sent and \Draft
		// (compared case-insensitively) map to the matching global nodes and the account's Inboxes
		// entry. Every favorite and Inboxes node of the same account is added too.
		if (specialType is SpecialFolderType.Archive or SpecialFolderType.All) {
			mail.CategoryNames.ForEach(categoryName => {
				if (categoryName.Equals("\\Inbox", StringComparison.OrdinalIgnoreCase)) {
					if (globalFolders.TryGetValue(SpecialFolderType.Inbox, out folderNode)) {
						nodes.TryAdd(folderNode, null);
					}
					FolderTreeNode? inboxNode = inboxesRootNode.Nodes.Cast<FolderTreeNode>()
						.FirstOrDefault(n => n.Account.Equals(mail.Account)) as FolderTreeNode;
					if (inboxNode != null) {
						nodes.TryAdd(inboxNode, null);
					}
				}
				if (categoryName.Equals("\\Sent", StringComparison.OrdinalIgnoreCase)
					&& globalFolders.TryGetValue(SpecialFolderType.Sent, out folderNode)) {
					nodes.TryAdd(folderNode, null);
				}
				if (categoryName.Equals("\\Draft", StringComparison.OrdinalIgnoreCase)
					&& globalFolders.TryGetValue(SpecialFolderType.Draft, out folderNode)) {
					nodes.TryAdd(folderNode, null);
				}
			});
			foreach (var node in allFavoriteFolders) {
				if (node.Folder.Account == mail.Folder.Account) {
					nodes.TryAdd(node, null);
				}
			}
			foreach (FolderTreeNode node in inboxesRootNode.Nodes.Cast<FolderTreeNode>()) {
				if (node.Folder.Account == mail.Folder.Account) {
					nodes.TryAdd(node, null);
				}
			}
		} else if (globalFolders.TryGetValue(specialType, out folderNode)) {
			nodes.TryAdd(folderNode, null);
		}
		// A favorite matches a category either through its folder's associated category name
		// (case-insensitive, same account only) or as a category node with that name (default
		// comparison, any account).
		mail.CategoryNames.ForEach(categoryName => {
			foreach (var node in allFavoriteFolders) {
				if (categoryName.Equals(node?.Folder?.AssociatedCategoryName, StringComparison.OrdinalIgnoreCase)
					&& node.Folder.Account == mail.Folder.Account) {
					nodes.TryAdd(node, null);
				} else if (node is CategorySpecialFolderTreeNode catnode) {
					if (categoryName.Equals(catnode?.Category?.Name)) {
						nodes.TryAdd(node, null);
					}
				}
			}
		});
		// The Flagged and Unread global nodes are added for every mail, whatever its folder.
		if (globalFolders.TryGetValue(SpecialFolderType.Flagged, out folderNode)) {
			nodes.TryAdd(folderNode, null);
		}
		if (globalFolders.TryGetValue(SpecialFolderType.Unread, out folderNode)) {
			nodes.TryAdd(folderNode, null);
		}
		base.TryGetNodesFromMail(mail, nodes);
	}

	protected override IEnumerable<FolderTreeNode> TryGetNodesFromFolder(Folder folder, bool exact = false) {
		// A non-exact query also returns every enabled global node that shows unread counts, plus
		// the favorites and Inboxes nodes matching nodeFolderIsFolder. An exact query returns only
		// the base nodes.
		if (!exact) {
			foreach (SpecialFolderTreeNode node in globalFolders.Values) {
				if (node.ShowUnreadCounts) {
					yield return node;
				}
			}
			foreach (var node in allFavoriteFolders) {
				if (nodeFolderIsFolder(node.Folder, folder)) {
					yield return node;
				}
			}
			foreach (FolderTreeNode node in inboxesRootNode.Nodes.Cast<FolderTreeNode>()) {
				if (nodeFolderIsFolder(node.Folder, folder)) {
					yield return node;
				}
			}
		}
		foreach (FolderTreeNode node in base.TryGetNodesFromFolder(folder)) {
			yield return node;
		}
	}

	protected override bool RemoveAccountNodes(IAccountWithFolder account) {
		bool changed = base.RemoveAccountNodes(account);

		// A copy is walked because removeFavoriteFolder changes allFavoriteFolders. Each favorite
		// of the removed account counts as a change.
		foreach (var node in new List<FolderTreeNode>(allFavoriteFolders)) {
			if (node.Folder?.Account == account) {
				removeFavoriteFolder(node);
				changed = true;
			}
		}

		foreach (var n in inboxesRootNode.Nodes.ToList().ToList()) {
			if (n is FolderTreeNode ftn && ftn.Folder.Account == account) {
				changed |= inboxesRootNode.Nodes.Remove(n);
			}
		}

		// Runs even when nothing was removed, so the Inboxes root is always re-checked against its
		// child count.
		UpdateInboxesFolderVisibility();

		return changed;
	}

#region | Public methods |
	public bool SelectFirstInboxInInboxes() {
		// Returns false when the Inboxes root is missing or empty.
		if (inboxesRootNode != null && inboxesRootNode.Nodes.Any()) {
			TreeView.SelectedNode = inboxesRootNode.Nodes.First();
			return true;
		}
		return false;
	}

	public bool SelectGlobalInbox() {
		return SelectUserFolderTypeOrFirst(SpecialFolderType.Inbox);
	}

	public bool SelectGlobalUnread() {
		return SelectUserFolderTypeOrFirst(SpecialFolderType.Unread);
	}

	private bool SelectUserFolderTypeOrFirst(SpecialFolderType type) {
		// Prefers the enabled node of the requested type. Otherwise the first active special node
		// is selected, and false is returned only when there is none. Example: with Unread hidden,
		// SelectGlobalUnread selects the first enabled global node.
		foreach (var node in allActiveSpecialTreeNodes) {
			if (node.SpecialType == type) {
				treeView.SelectedNode = node;
				return true;
			}
		}
		foreach (var node in allActiveSpecialTreeNodes) {
			treeView.SelectedNode = node;
			return true;
		}
		return false;
	}

	public void SelectPath(string path) {
		// Same fallback as SelectUserFolderTypeOrFirst: with no path match the first active
		// special node is selected, and with none nothing happens.
		foreach (var node in allActiveSpecialTreeNodes) {
			if (path.Equals(node.Folder.Path)) {
				treeView.SelectedNode = node;
				return;
			}
		}
		foreach (var node in allActiveSpecialTreeNodes) {
			treeView.SelectedNode = node;
			return;
		}
	}

	protected override void DeleteFolder(Folder? folder) {
		// Decides from the selected node, not from the folder argument. A selected favorite is
		// only unpinned and its folder is not deleted.
		var node = treeView.SelectedNode as FolderTreeNode;
		if (allFavoriteFolders.Contains(node)) {
			FolderTreeNode? fnode = (FolderTreeNode)treeView.SelectedNode!;
			removeFavoriteFolder(fnode);
		} else {
			base.DeleteFolder(folder);
		}
	}

	private void removeFavoriteFolder(FolderTreeNode node) {
		allFavoriteFolders.Remove(node);
		// The node must still be attached, since its parent is dereferenced.
		node.Parent!.Nodes.Remove(node);
		SaveFavoriteFolders();
		SmartFolderRemoved?.Invoke(this, new(node, SmartFolderNodeKind.FavoriteFolder));
	}

	public override void EmptyDeletedFolder() {
		EmptyDeletedFolder(filteredGlobalFoldersOnly: false);
	}

	/// <summary>
	/// Collects one trash folder per eligible account. Fallback and search accounts are always
	/// skipped, excluded accounts are skipped in filtered mode, and accounts without mail support
	/// are skipped too.
	/// </summary>
	private void EmptyDeletedFolder(bool filteredGlobalFoldersOnly) {
		List<Folder> folders = new();
		foreach (IAccountWithFolder account in (filteredGlobalFoldersOnly
			? Program.AccountManager.AccountsWithFolders
			: Program.AccountManager.Accounts.OfType<IAccountWithFolder>())) {
			if (account == Program.AccountManager.FallbackMailAccount ||
				account == Program.AccountManager.SearchFolderAccount) {
				continue;
			}
			if (filteredGlobalFoldersOnly && !AccountUtils.IncludeInFilteredGlobalFolders(account)) {
				continue;
			}
			if (!AccountUtils.SupportsItemType(account, ItemType.Mail)) {
				continue;
			}
			if (account.GetSpecialFolder(SpecialFolderType.Trash, false) is Folder folder) {
				folders.Add(folder);
			}
		}

		// Local trash is added separately, only when local folders are shown and, in filtered
		// mode, when they are included.
		if (ShouldIncludeLocalFoldersInEmptyGlobalFolder(filteredGlobalFoldersOnly)) {
			Folder? local = Program.AccountManager.LocalFolders?.GetSpecialFolderOfType(SpecialFolderType.Trash, false);
			if (local != null) {
				folders.Add(local);
			}
		}

		// The user is asked once for the whole set, and then each folder is emptied without its
		// own prompt. An empty set asks nothing.
		if (folders.Any() && AskUserToDeleteFolderViaDialog(
				Resources.EmptyAllTrashFolders,
				Resources.EmptyAllTrashFoldersAreYouSure
			)) {
			foreach (Folder trashfolder in folders) {
				EmptyFolder(trashfolder, null, null, Resources.EmptyingFolder, false);
			}
		}
	}

	public void EmptySpamFolder() {
		EmptySpamFolder(filteredGlobalFoldersOnly: false);
	}

	/// <summary>
	/// Mirrors EmptyDeletedFolder for spam folders, with the same account filters and the same
	/// single confirmation.
	/// </summary>
	private void EmptySpamFolder(bool filteredGlobalFoldersOnly) {
		List<Folder> folders = new();
		foreach (IAccountWithFolder account in filteredGlobalFoldersOnly
			? Program.AccountManager.AccountsWithFolders
			: Program.AccountManager.Accounts.OfType<IAccountWithFolder>()) {
			if (account == Program.AccountManager.FallbackMailAccount ||
				account == Program.AccountManager.SearchFolderAccount) {
				continue;
			}
			if (filteredGlobalFoldersOnly && !AccountUtils.IncludeInFilteredGlobalFolders(account)) {
				continue;
			}
			if (!AccountUtils.SupportsItemType(account, ItemType.Mail)) {
				continue;
			}
			if (account.GetSpecialFolder(SpecialFolderType.Spam, false) is Folder folder) {
				folders.Add(folder);
			}
		}

		if (ShouldIncludeLocalFoldersInEmptyGlobalFolder(filteredGlobalFoldersOnly)) {
			Folder? local = Program.AccountManager.LocalFolders?.GetSpecialFolderOfType(SpecialFolderType.Spam, false);
			if (local != null) {
				folders.Add(local);
			}
		}

		if (folders.Any() && AskUserToDeleteFolderViaDialog(
				Resources.DeleteJunkMessages,
				Resources.EmptyAllJunkFoldersAreYouSure
			)) {
			foreach (Folder trashfolder in folders) {
				EmptyFolder(trashfolder, null, null, Resources.EmptyingFolder, false);
			}
		}
	}

	private static bool ShouldIncludeLocalFoldersInEmptyGlobalFolder(bool filteredGlobalFoldersOnly) {
		// The fallback account is asserted non-null only in filtered mode, where it must be
		// checked for inclusion.
		return CommonSettings.ShowLocalFolders
			&& (!filteredGlobalFoldersOnly || AccountUtils.IncludeInFilteredGlobalFolders(Program.AccountManager.FallbackMailAccount!));
	}

	/// <summary>
	/// Produces an id that SelectFolderId accepts: the folder path, else Category:&lt;name&gt; or
	/// SpecialFolderType:&lt;type&gt; for selected nodes without a path. Example: the Unread global
	/// node gives SpecialFolderType:Unread. The result is an empty string when nothing fits.
	/// </summary>
	public string GetSelectedFolderId() {
		if (SelectedFolder == null) {
			return string.Empty;
		}
		if (SelectedFolder.Path is string pathStr) {
			return pathStr;
		}
		if (treeView.SelectedNode is CategorySpecialFolderTreeNode catnode) {
			// An unique identification if the folder is in the folder tree but not associated with any path.
			return "Category:" + catnode.CategoryName;
		}
		if (treeView.SelectedNode is SpecialFolderTreeNode specnode) {
			// An unique identification if the folder is in the folder tree but not associated with any path.
			return "SpecialFolderType:" + specnode.SpecialType.ToString();
		}
		return string.Empty;
	}

	public void SelectFolderId(string id) {
		const string categoryPrefix = "Category:";
		const string specialTypePrefix = "SpecialFolderType:";
		if (id.StartsWith(categoryPrefix)) {
			// The prefix was matched at the start, so the position found is 0 and the prefix is
			// removed from there.
			int pos = id.IndexOf(categoryPrefix);
			string value = pos < 0 ? id : id.Remove(pos, categoryPrefix.Length);
			// Only categories shown in the category tree can be selected this way. An unknown
			// category leaves the selection unchanged.
			if (Program.CategoryManager.TryGetCategory(value, out CategoryItem? categoryItem)
				&& categoryFolders.TryGetValue(categoryItem, out CategorySpecialFolderTreeNode? node)) {
				SelectedFolder = node.Folder;
			}
		} else if (id.StartsWith(specialTypePrefix)) {
			int pos = id.IndexOf(specialTypePrefix);
			string value = pos < 0 ? id : id.Remove(pos, specialTypePrefix.Length);
			// Enum.Parse throws for a name that is not a SpecialFolderType. A valid type that is
			// not enabled leaves the selection unchanged.
			var type = (SpecialFolderType)Enum.Parse(typeof(SpecialFolderType), value);
			if (globalFolders.TryGetValue(type, out SpecialFolderTreeNode? node)) {
				SelectedFolder = node.Folder;
			}
		} else {
			// Any other id is treated as a path, and SelectPath falls back to the first special
			// node when no path matches.
			SelectPath(id);
		}
	}
#endregion Public methods |


	#region | Drag and Drop |
	protected override bool BeforeNodeDrop(DragEventArgs e) {
		// Drops onto the Favorites root or directly onto one of its children are accepted here
		// without the base checks.
		if (dropNode != null &&
			(dropNode == smartRootNode || (dropNode as TreeNode)?.Parent == smartRootNode)) {
			return true;
		}
		return base.BeforeNodeDrop(e);
	}
	#endregion

	#region | Category management | event handling
	protected override void CategoryManager_RefreshItems(object? sender, ItemPropertyChangedEventArgs<CategoryItem> e) {
		base.CategoryManager_RefreshItems(sender, e);

		this.SafeBeginInvoke(() => {
			// Only colour changes of local categories reset the appearance of the matching
			// favorite category nodes. The list is copied before walking it.
			foreach (string propName in e.PropertyNames) {
				if (propName == "color") {
					foreach (CategoryItem ci in e.Items.Where(ci => ci.IsLocal)) {
						foreach (CategorySpecialFolderTreeNode node
							in allFavoriteFolders.Where(ftn => ftn is CategorySpecialFolderTreeNode).Cast<CategorySpecialFolderTreeNode>().ToList()) {
							if (node.Category == ci) {
								node.ResetAppearance();
							}
						}
					}
				}
			}
		});
	}

	protected override void CategoryManager_RemoveItems(object? sender, ItemEventArgs<CategoryItem> e) {
		base.CategoryManager_RemoveItems(sender, e);

		this.SafeBeginInvoke(() => {
			// Favorites of removed local categories are unpinned. The ToList copy is needed
			// because removeFavoriteFolder changes allFavoriteFolders.
			foreach (CategoryItem ci in e.Items.Where(ci => ci.IsLocal)) {
				foreach (CategorySpecialFolderTreeNode node
					in allFavoriteFolders.Where(ftn => ftn is CategorySpecialFolderTreeNode).Cast<CategorySpecialFolderTreeNode>().ToList()) {
					if (node.Category == ci) {
						removeFavoriteFolder(node);
					}
				}
			}
		});
	}

#endregion

	protected override bool allowTreeNodeLabelEdit(TreeNode? node, out string? displayName) {
		var node2 = node as FolderTreeNode;

		// A favorite can always be relabelled, starting from its current text.
		if (node2 != null && allFavoriteFolders.Contains(node2)) {
			displayName = node2.Text;
			return true;
		}
		if (base.allowTreeNodeLabelEdit(node, out displayName)) {
			return true;
		}
		// A category node is editable only while it still has a category. Its display name is
		// offered when its text is empty.
		if (node is CategorySpecialFolderTreeNode categoryNode) {
			if (categoryNode.Category == null) {
				return false;
			}
			if (string.IsNullOrEmpty(categoryNode.Text)) {
				displayName = categoryNode.DisplayName;
			}
			return true;
		}
		return false;
	}

	protected override bool AllowNodeReorder(TreeNode node, TreeNode targetNode) {
		// Reordering into Favorites is allowed for non-folder nodes or mail folders. The node must
		// already share the target's parent, or be a physical folder or a category node brought in
		// from elsewhere, and must not be a top-level root.
		if (targetNode.Parent == smartRootNode &&
			(node is not FolderTreeNode folderNode || folderNode.Folder.Type.HasFlag(FolderType.Mail))
			&& (node.Parent == targetNode.Parent || ((node as FolderTreeNode)?.Folder.HasPhysicalDataObject ?? false) || (node as CategorySpecialFolderTreeNode)?.Category != null)
			&& !RootCollection.Contains(node)) {
			return true;
		}
		return base.AllowNodeReorder(node, targetNode);
	}

	protected override void treeView_LabelEdited(object? sender, TreeViewLabelEditEventArgs e) {
		var fnode = e!.Node as FolderTreeNode;
		// A favorite's new label is only stored in the favorites list, and the folder itself is
		// not renamed.
		if (fnode != null && allFavoriteFolders.Contains(fnode)) {
			((FolderTreeNode)e.Node!).Text = e.Text;
			SaveFavoriteFolders();
			SmartFolderRenamed?.Invoke(this, new(fnode, SmartFolderNodeKind.FavoriteFolder));
		} else {
			base.treeView_LabelEdited(sender, e);
		}
	}

	protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) {
		System.Windows.Forms.KeyEventArgs ev = new System.Windows.Forms.KeyEventArgs(keyData);

		if (!ComboBoxMode) {
			// Outside combo-box mode the Delete key goes to DeleteFolder, which unpins a selected
			// favorite instead of deleting it.
			switch (ev.KeyCode.Compat()) {
				case System.Windows.Forms.Keys.Delete:
					DeleteFolder(SelectedFolder);
					return true;
			}
		}

		return base.ProcessCmdKey(ref msg, keyData);
	}

	protected override void treeView_ChildNodesReordered(object? sender, TreeNodesReorderedEventArgs e) {
		if (e.NewParent == smartRootNode) {
			// This fixes bug where nodes aren't shown in correct order after reordering in UI.
			// Store the current order of the nodes in their "Priority" attribute
			for (int i = 0; i < smartRootNode.Nodes.Count; i++) {
				if (smartRootNode.Nodes[i] is FolderTreeNode ftn) {
					ftn.Priority = i;
				}
			}
			if (e.Parent != e.NewParent) {
				// Smart folder is being reordered between root node and another node
				// Need to re-add the folder
				// .Node has already been moved under the new parent
				if (e.OriginalNode is FolderTreeNode ftn) {
					// A node dragged in from another parent is only a moved copy. It is removed
					// and pinned properly through AddFavoriteCategory or AddFavoriteFolder with
					// the priority it was given. Those methods ignore items that are already
					// favorites.
					e.NewParent.Nodes.Remove(e.Node);
					if (ftn is CategorySpecialFolderTreeNode catftn && catftn.Category != null) {
						AddFavoriteCategory(catftn.Category, ((FolderTreeNode)e.Node).Priority);
					} else {
						AddFavoriteFolder(ftn.Folder, ((FolderTreeNode)e.Node).Priority);
					}
				}
			}
			// Both global and favorite priorities are saved after every reorder within Favorites.
			SaveGlobalFoldersPriority();
			SaveFavoriteFoldersPriority();
			SmartFoldersReordered?.Invoke(this, e);
		} else {
			base.treeView_ChildNodesReordered(sender, e);
		}
	}

	/// <summary>
	/// True for the Favorites root itself or any node below it, found by walking up the parents.
	/// False for null.
	/// </summary>
	private bool isInUserFolders(TreeNode? node) {
		if (node == null) {
			return false;
		}
		bool flag = false;
		do {
			if (node == smartRootNode) {
				flag = true;
			} else {
				node = node.Parent;
			}
		} while (node != null && !flag);
		return flag;
	}

	protected override bool FilterContextMenuItems(TreeNode? node, Folder? folder) {
		// The two inclusion items are hidden and unchecked first, so no branch below inherits
		// state from the last node.
		menuItem_Context_IncludedAccounts.Visible = false;
		menuItem_Context_IncludeInGlobalFolders.Visible = false;
		SetGlobalFolderInclusionMenuItemCheckState(CheckState.Unchecked);

		bool flag = isInUserFolders(node);

		bool hasPhysicalDataObject = folder != null && folder.HasPhysicalDataObject;

		bool isCategory = node is CategorySpecialFolderTreeNode;

		// First branch: nodes under Favorites with no physical folder that are not categories,
		// such as global folders. Only Display and favorite-related items are shown.
		if (flag && !hasPhysicalDataObject && !isCategory) {
			base.FilterContextMenuItems(node, folder);
			bool smartRootSubNode = node != null && node.Parent == smartRootNode;
			bool flag3 = node == null;
			bool flag4 = node != null && node == smartRootNode;
			menuItem_Context_NewFolder.Visible = false;
			menuItem_Context_Display.Enabled = true;
			menuItem_Context_Display.Visible = flag3 | smartRootSubNode | flag4;
			if (node is FolderTreeNode fn) {
				if (allFavoriteFolders.Contains(fn)) {
					menuItem_Context_FavoritesSeparator.Visible = true;
					menuItem_Context_RemoveFromFavorites.Visible = true;
					bool categoryRenameVisibility = node is not CategorySpecialFolderTreeNode categoryNode || categoryNode.Category == null;
					menuItem_Context_Rename.Visible = menuItem_Context_Rename.Enabled = categoryRenameVisibility;
					menuItem_Context_Delete.Visible = false;
					menuItem_Context_ManageCategories.Enabled = true;
					menuItem_Context_ManageCategories.Visible = isCategory && !hasPhysicalDataObject;
				}
			}

			// The Outbox is excluded because it always covers every account, so account inclusion
			// has no effect on it.
			menuItem_Context_IncludedAccounts.Visible = node is GlobalFolderTreeNode n && n.SpecialType != SpecialFolderType.Outbox;
			// Bulk empty items are offered only on the filtered global Trash and Spam folders.
			menuItem_Context_Mail_EmptyDeleted.Visible = folder != null && folder == Program.AccountManager.FilteredGlobalFolders[SpecialFolderType.Trash];
			menuItem_Context_Mail_DeleteJunkMessages.Visible = folder != null && folder == Program.AccountManager.FilteredGlobalFolders[SpecialFolderType.Spam];

			return true;
		}

		// Category nodes with a category, and the category root, get category management and
		// add/remove favorite items. Rename is hidden once they are pinned.
		if (node is CategorySpecialFolderTreeNode { Category: not null } || node == categoryRootNode) {
			base.FilterContextMenuItems(node, folder);

			bool isCategoryRoot = node != null && node == categoryRootNode;
			bool isMessageFolder = folder != null && folder.Type.HasFlag(FolderType.Mail);
			menuItem_Context_NewFolder.Visible = hasPhysicalDataObject && folder?.IsReadOnly != true;
			menuItem_Context_ManageCategories.Enabled = true;
			menuItem_Context_ManageCategories.Visible = (isCategory || isCategoryRoot) && !hasPhysicalDataObject;
			menuItem_Context_FavoritesSeparator.Visible = isMessageFolder;
			menuItem_Context_AddToFavorites.Visible = isMessageFolder && !flag;
			menuItem_Context_RemoveFromFavorites.Visible = isMessageFolder && flag;
			if (flag) {
				menuItem_Context_Rename.Visible = menuItem_Context_Rename.Enabled = false;
			}
			menuItem_Context_Display.Enabled = true;
			menuItem_Context_Display.Visible = true;

			return true;
		}

		if (node == searchRootNode) {
			base.FilterContextMenuItems(node, folder);
			menuItem_Context_Display.Enabled = true;
			menuItem_Context_Display.Visible = true;
			return true;
		}
		if (node == inboxesRootNode) {
			base.FilterContextMenuItems(node, folder);
			menuItem_Context_NewFolder.Visible = false;
			menuItem_Context_Display.Enabled = true;
			menuItem_Context_Display.Visible = true;
			return true;
		}

		// Show full context menu

		base.FilterContextMenuItems(node, folder);

		bool hasPhysicalDataObject2 = folder != null && folder.HasPhysicalDataObject;
		bool isFolder = folder != null && folder.Type.HasFlag(FolderType.Mail);

		if (folder?.IsReadOnly == true) {
			// Hide menu items not suitable for read-only account root folder
			menuItem_Context_NewFolder.Visible =
				menuItem_Context_Delete.Visible =
				menuItem_Context_MoveFolder.Visible =
				menuItem_Context_Mail_MarkAllMessagesAsRead.Visible =
				menuItem_Context_Mail_DeleteJunkMessages.Visible =
				menuItem_Context_Rename.Visible =
				menuItem_Context_Mail_EmptyDeleted.Visible = false;
		}

		// A pinned physical folder can always be renamed, because renaming a favorite only changes
		// its label.
		if (!menuItem_Context_Rename.Visible && flag) {
			menuItem_Context_Rename.Visible = menuItem_Context_Rename.Enabled = true;
		}

		// Recomputed after the read-only block, and it also hides New Folder for account group
		// nodes and more/less nodes.
		menuItem_Context_NewFolder.Visible = folder?.IsReadOnly != true &&
			node is not AccountGroupTreeNode &&
			node is not MoreLessTreeNode;


		menuItem_Context_FavoritesSeparator.Visible = hasPhysicalDataObject2 && isFolder;
		menuItem_Context_AddToFavorites.Visible = hasPhysicalDataObject2 && isFolder && !flag;
		menuItem_Context_RemoveFromFavorites.Visible = hasPhysicalDataObject2 && isFolder && flag;

		// Account roots and account groups get the inclusion toggle, checked from the current
		// configuration. Groups may show Indeterminate.
		switch (node) {
			case RootFolderTreeNode root: {
				IAccount account = root.Account;
				if (IsFilteredGlobalFoldersAccount(account)
					&& AccountUtils.GetFilteredGlobalFoldersConfiguration(account) is { } config) {
					SetGlobalFolderInclusionMenuItemCheckState(
						config.IncludeInFilteredGlobalFolders
							? CheckState.Checked
							: CheckState.Unchecked
					);
					menuItem_Context_IncludeInGlobalFolders.Visible = true;
				}
				break;
			}
			case AccountGroupTreeNode accountGroup: {
				IReadOnlyList<IAccount> accounts = GetVisibleFilteredGlobalFoldersAccounts(accountGroup);
				if (accounts.Count > 0) {
					SetGlobalFolderInclusionMenuItemCheckState(GetInclusionCheckState(accounts));
					menuItem_Context_IncludeInGlobalFolders.Visible = true;
				}
				break;
			}
		}

		return true;
	}

	private void menuItem_Context_IncludedAccounts_Click(object? sender, EventArgs e) {
		// Save and restore selection after reloading nodes
		Folder? selectedFolder = SelectedFolder;
		// Selection and focus are captured before the dialog, because the reload at the end
		// rebuilds every node.
		string? selectedVirtualPath = SelectedFolderVirtualPath;
		bool shouldRestoreFocus = treeView.Focused || treeView.ContainsFocus || contextMenuNode != null;
		// Expand and collapse arrows are shown only when some folder-sharing account is bound to
		// one of the listed protocol account types.
		bool showExpandCollapseArrows = Program.AccountManager.AllAccounts
			.Where(a => a.AccountType.HasFlag(AccountType.SharesFolders))
			.OfType<IBindableAccount>()
			// An MSGraph account binds no accounts here (not an IBindingAccount), so it is checked as an IAccount.
			.Any(a => (IAccount)a.BindingAccount is MSGraphAccount
				   or CalDavAccount
				   or ExchangeAccount
				   or IMAPAccount);
		formSelectFolder.FormSelectFolderOptions options = new() {
			FolderType = FolderType.Mail,
			Checkboxes = true,
			DefaultTypeOnly = true,
			ShowArchive = false,
			ShowReadOnlyAccounts = true,
			AllowRootAccountSelection = true,
			ShowOnlyMailAccountTreeNodes = true,
			ShowExpandCollapseArrows = showExpandCollapseArrows,
			AccountPredicate = IsVisibleFilteredGlobalFoldersAccount,
			AllowEmptySelection = true,
			DialogTitle = Resources.ChooseAccountsForGlobalFolders,
			SelectionCaption = Resources.IncludeInGlobalFolders
		};
		using formSelectFolder form = new(options);
		// Only root folders of accounts eligible and visible for filtered global folders are
		// offered, and the included ones are preselected.
		var accountFolders = form.Folders.Where((Folder folder) => IsVisibleFilteredGlobalFoldersAccountRoot(folder)).ToList();
		form.SelectedFolders = [.. accountFolders.Where((folder) => AccountUtils.IncludeInFilteredGlobalFolders(folder.Account))];
		if (form.ShowDialog(this) != DialogResult.OK) {
			return;
		}
		// Every offered account is then set included or excluded according to whether its root was
		// selected, with an empty selection excluding all.
		var enabledAccounts = form.SelectedFolders.Select((folder) => folder.Account).ToHashSet();
		// Stops FilteredGlobalFolders_Changed from queuing a reload per account. The finally block
		// clears it even if a setter throws, and one reload follows.
		suppressFilteredGlobalFoldersChanged = true;
		try {
			foreach (Folder rootFolder in accountFolders) {
				if (AccountUtils.GetFilteredGlobalFoldersConfiguration(rootFolder.Account) is { } config) {
					config.IncludeInFilteredGlobalFolders = enabledAccounts.Contains(rootFolder.Account);
				}
			}
		} finally {
			suppressFilteredGlobalFoldersChanged = false;
		}
		ReloadNodesAndRestoreSelection(selectedFolder, selectedVirtualPath, shouldRestoreFocus);
	}

	private void ReloadNodesAndRestoreSelection(Folder? selectedFolder,
		string? selectedVirtualPath, bool shouldRestoreFocus) {
		// The flag stays raised for the whole reload and restore, and the finally block lowers it
		// even on failure.
		PreserveSearchFilterOnFoldersReset = true;
		try {
			ReloadNodes();
			RestoreSelection(selectedFolder, selectedVirtualPath);
			if (shouldRestoreFocus && treeView.CanFocus) {
				treeView.Focus();
			}
			// Raised after the tree is rebuilt and the selection restored, so listeners see the
			// final state.
			FilteredGlobalFoldersInclusionChanged?.Invoke(this, EventArgs.Empty);
		} finally {
			PreserveSearchFilterOnFoldersReset = false;
		}
	}

	private void RestoreSelection(Folder? selectedFolder, string? selectedVirtualPath) {
		// A virtual path is tried first because global and favorite nodes have no folder path.
		// Then the ordinary folder node is tried, and last a favorite for that folder.
		if (selectedVirtualPath is not null &&
			GetNodeFromVirtualPath(selectedVirtualPath) is { } node) {
			treeView.SelectedNode = node;
			return;
		}

		if (selectedFolder is null) {
			return;
		}

		if (FindFolderNode(selectedFolder) is { } folderNode) {
			treeView.SelectedNode = folderNode;
		} else {
			SelectFolderOrDefault(selectedFolder, preferFavorites: true);
		}
	}

	private void menuItem_Context_IncludeInGlobalFolders_Click(object? sender, EventArgs e) {
		if (contextMenuNode is AccountGroupTreeNode accountGroup) {
			IReadOnlyList<IAccount> accounts = GetVisibleFilteredGlobalFoldersAccounts(accountGroup);
			if (accounts.Count == 0) {
				return;
			}
			// Toggles a group as a whole. Unless every account is already included, all become
			// included; when all are included, all are excluded. Example: 2 of 3 included gives
			// Indeterminate, so all three become included.
			SetAccountsInclusion(accounts, GetInclusionCheckState(accounts) != CheckState.Checked);
		} else if (contextMenuNode is RootFolderTreeNode rootFolder) {
			IAccount account = rootFolder.Account;
			if (IsFilteredGlobalFoldersAccount(account)
				&& AccountUtils.GetFilteredGlobalFoldersConfiguration(account) is { } config) {
				// A single account root simply flips its own setting.
				SetAccountsInclusion(new[] { account }, !config.IncludeInFilteredGlobalFolders);
			}
		}
	}

	private void SetAccountsInclusion(IReadOnlyCollection<IAccount> accounts, bool include) {
		// Save and restore selection after reloading nodes
		Folder? selectedFolder = SelectedFolder;
		string? selectedVirtualPath = SelectedFolderVirtualPath;
		bool shouldRestoreFocus = treeView.Focused || treeView.ContainsFocus || contextMenuNode != null;
		suppressFilteredGlobalFoldersChanged = true;
		try {
			foreach (IAccount account in accounts) {
				if (AccountUtils.GetFilteredGlobalFoldersConfiguration(account) is { } config) {
					config.IncludeInFilteredGlobalFolders = include;
				}
			}
		} finally {
			suppressFilteredGlobalFoldersChanged = false;
		}
		ReloadNodesAndRestoreSelection(selectedFolder, selectedVirtualPath, shouldRestoreFocus);
	}

	private static bool IsVisibleFilteredGlobalFoldersAccountRoot(Folder folder) {
		return folder.Type == FolderType.Root && IsVisibleFilteredGlobalFoldersAccount(folder.Account);
	}

	private static IReadOnlyList<IAccount> GetVisibleFilteredGlobalFoldersAccounts(AccountGroupTreeNode accountGroupNode) {
		List<IAccount> result = new();
		// Each account is mapped to its POP3 separate-tree root when it has one, then filtered by
		// ordinal group name equal to the node text and by visibility. Distinct drops roots
		// reached from several accounts.
		result.AddRange(Program.AccountManager.AccountsWithFolders
			.Select(GetFilteredGlobalFoldersAccount)
			.Where(account => StringComparer.Ordinal.Equals(AccountUtils.GetRootAccount(account).Configuration.AccountGroup, accountGroupNode.Text))
			.Where(IsVisibleFilteredGlobalFoldersAccount).Distinct());
		return result;
	}

	private static IAccount GetFilteredGlobalFoldersAccount(IAccount account) {
		IAccount? separatePop3Root = AccountUtils.GetPop3SeparateFolderTreeRoot(account);
		return separatePop3Root ?? account;
	}

	private static CheckState GetInclusionCheckState(IReadOnlyCollection<IAccount> accounts) {
		// None included gives Unchecked, all included gives Checked, and anything between gives
		// Indeterminate. An empty collection gives Unchecked.
		int includedCount = accounts.Count(account => AccountUtils.IncludeInFilteredGlobalFolders(account));
		return includedCount == 0
			? CheckState.Unchecked
			: includedCount == accounts.Count
				? CheckState.Checked
				: CheckState.Indeterminate;
	}

	private void SetGlobalFolderInclusionMenuItemCheckState(CheckState checkState) {
		menuItem_Context_IncludeInGlobalFolders.CheckState = checkState;
	}

	private static bool IsFilteredGlobalFoldersAccount(IAccount account) {
		// Eligible are the fallback account, synchronizable mail accounts, data-file accounts and
		// POP3 separate-tree roots. Each also needs a filtered global folders configuration and
		// must not use the one excluded archive IMAP configuration type.
		bool canShow = account == Program.AccountManager.FallbackMailAccount ||
			account is ISynchronizableMailAccount or DataFileAccount;
		if (!canShow) {
			canShow = AccountUtils.IsPop3SeparateFolderTreeRoot(account);
		}
		return canShow &&
			AccountUtils.GetFilteredGlobalFoldersConfiguration(account) is not null &&
			account.Configuration is not IceWarpArchiveImapAccountConfiguration;
	}

	private static bool IsVisibleFilteredGlobalFoldersAccount(IAccount account) {
		// The fallback account counts as visible only while local folders are shown.
		return IsFilteredGlobalFoldersAccount(account) &&
			(account != Program.AccountManager.FallbackMailAccount || CommonSettings.ShowLocalFolders);
	}

	private static bool IsInboxesFolderAccount(IAccount account) {
		// An account gets an Inboxes entry only when it is visible and currently included in the
		// filtered global folders.
		return IsVisibleFilteredGlobalFoldersAccount(account) && AccountUtils.IncludeInFilteredGlobalFolders(account);
	}

	#region | Context menu event handling
	protected override void menuItem_Context_Hide_Click(object? sender, EventArgs e) {
		base.menuItem_Context_Hide_Click(sender, e);
		// Extra hiding applies only to nodes in the Favorites subtree.
		if (!isInUserFolders(contextMenuNode)) {
			return;
		}
		// The Favorites root itself is never hidden here, and nothing is hidden when it has a
		// single child left.
		if (contextMenuNode != smartRootNode && smartRootNode.Nodes.Count > 1) {
			if (contextMenuNode is GlobalFolderTreeNode node) {
				disableGlobalFolder(node);
			} else if (contextMenuNode == searchRootNode) {
				if (UseCommonSettingsForFoldersVisibility) {
					CommonSettings.ShowSearchFolders = false;
				}
				ShowSearchFolders = false;
			}
		}
	}

	protected override void menuItem_Context_Display_DropDownOpening(
		object? sender, EventArgs e
	) {
		// The submenu is rebuilt every time it opens, so it always reflects the current settings.
		base.menuItem_Context_Display_DropDownOpening(sender, e);

		bool isSmartRootSubNode = isInUserFolders(contextMenuNode);

		if (sender is ToolStripMenuItem item) {
			bool allFoldersVisible = false;
			item.DropDownItems.Clear();

			if (isSmartRootSubNode) {
				foreach (GlobalFolderTreeNode node in allGlobalFolders) {
					ToolStripMenuItem fitem = new(node.Text);
					fitem.Tag = node;
					// Checked follows the stored setting, so a forced Outbox still appears
					// unchecked.
					fitem.Checked = GetSpecialFolderEnabledSetting(node.SpecialType);
					// allFoldersVisible becomes true as soon as any global folder is hidden. It
					// enables the show-all item further down.
					if (!fitem.Checked) {
						allFoldersVisible = true;
					}
					// The last visible child cannot be hidden. Example: with only Inbox under
					// Favorites, its item is checked and disabled.
					fitem.Enabled = smartRootNode.Nodes.Count > 1 || !fitem.Checked;
					fitem.Click += menuItem_Context_GlobalFoldersDisplay_Click;
					item.DropDownItems.Add(fitem);
				}
				item.DropDownItems.Add(new ToolStripSeparator());
			}

			ToolStripMenuItem fitem2 = new ToolStripMenuItem(inboxesRootNode.Text);
			fitem2.Tag = "Inboxes";
			fitem2.Checked = ShowInboxesFolder;
			fitem2.Click += menuItem_Context_RootFoldersDisplay_Click;
			item.DropDownItems.Add(fitem2);

			fitem2 = new(smartRootNode.Text);
			fitem2.Tag = "Global";
			fitem2.Checked = ShowSmartFolders;
			fitem2.Click += menuItem_Context_RootFoldersDisplay_Click;
			item.DropDownItems.Add(fitem2);

			fitem2 = new(getSearchRootNodeDisplayName());
			fitem2.Tag = "Search";
			fitem2.Checked = ShowSearchFolders;
			fitem2.Click += menuItem_Context_RootFoldersDisplay_Click;
			item.DropDownItems.Add(fitem2);

			fitem2 = new(CategoryRootNodeDisplayName());
			fitem2.Tag = "Category";
			fitem2.Checked = ShowCategoryFolders;
			fitem2.Click += menuItem_Context_RootFoldersDisplay_Click;
			item.DropDownItems.Add(fitem2);

			if (isSmartRootSubNode) {
				item.DropDownItems.Add(new ToolStripSeparator());
				fitem2 = new(Resources.ShowAllFavoriteFolders);
				// The Tag is a bool, which menuItem_Context_GlobalFoldersDisplay_Click takes as
				// the show-all command.
				fitem2.Tag = !allFoldersVisible;
				fitem2.Enabled = allFoldersVisible;
				fitem2.Click += menuItem_Context_GlobalFoldersDisplay_Click;
				item.DropDownItems.Add(fitem2);
			}
		}
	}

	protected void menuItem_Context_RootFoldersDisplay_Click(object? sender, EventArgs e) {
		ToolStripMenuItem? item = (ToolStripMenuItem?)sender;
		if (item != null) {
			// Each item's Checked shows the current state, so the new state is its negation. It is
			// copied to CommonSettings when those drive visibility.
			if (item.Tag is string tag) {
				if (tag.Equals("Inboxes")) {
					ShowInboxesFolder = !item.Checked;
					if (UseCommonSettingsForFoldersVisibility) {
						CommonSettings.ShowInboxesFolder = ShowInboxesFolder;
					}
				} else if (tag.Equals("Global")) {
					// When GoOnStartup is 1, hiding Favorites first asks for confirmation. Any
					// answer but Yes keeps the item checked and changes nothing.
					if (item.Checked && Program.Settings.GoOnStartup == 1 &&
						RenriVel.Common.UI.MessageBox.Show(this,
								string.Format(
									ResourcesForms.CannotHideFolderText,
									RenriVel.Resources.UI.Controls_base.AllInboxes
								), ResourcesForms.CannotHideFolder,
								MessageBoxButtons.YesNo, MessageBoxIcon.Question
							) != DialogResult.Yes
						) {
						item.Checked = true;
						return;
					}
					ShowSmartFolders = !item.Checked;
					if (UseCommonSettingsForFoldersVisibility) {
						CommonSettings.ShowFavoriteFolders = ShowSmartFolders;
					}
				} else if (tag.Equals("Search")) {
					ShowSearchFolders = !item.Checked;
					if (UseCommonSettingsForFoldersVisibility) {
						CommonSettings.ShowSearchFolders = ShowSearchFolders;
					}
				} else if (tag.Equals("Category")) {
					ShowCategoryFolders = !item.Checked;
					if (UseCommonSettingsForFoldersVisibility) {
						CommonSettings.ShowCategoryFolders = ShowCategoryFolders;
					}
				}
			}
		}
	}

	protected void menuItem_Context_GlobalFoldersDisplay_Click(object? sender, EventArgs e) {
		ToolStripMenuItem? item = (ToolStripMenuItem?)sender;
		if (item != null) {
			// A bool tag enables every global folder. A node tag toggles that folder but never
			// hides the last child under Favorites.
			if (item.Tag is bool) {
				foreach (GlobalFolderTreeNode node in allGlobalFolders) {
					enableGlobalFolder(node);
				}
			} else if (item.Tag is GlobalFolderTreeNode node) {
				if (item.Checked) {
					if (smartRootNode.Nodes.Count > 1) {
						disableGlobalFolder(node);
					}
				} else {
					enableGlobalFolder(node);
				}
			}
		}
	}

	protected override void menuNewFolder_Click(object? sender, EventArgs e) {
		// Under a search node, New Folder opens the search folder dialog and selects the new
		// search folder on OK.
		if (contextMenuNode is SearchSpecialFolderTreeNode) {
			using FormSearchFolder fcf = new(SearchFolderItemType) {
				IncludeArchive = CommonSettings.IncludeArchiveInSearch
			};
			if (fcf.ShowDialog() == DialogResult.OK) {
				SelectedFolder = fcf.SearchFolder;
			}
		} else {
			base.menuNewFolder_Click(sender, e);
		}
	}

	protected override void menuItem_Context_AddToFavorites_Click(object? sender, EventArgs e) {
		// Categories are pinned by category and other folder nodes by folder. A node with neither
		// does nothing.
		if (contextMenuNode is CategorySpecialFolderTreeNode catSpecialNode
			&& catSpecialNode.Category != null) {
			AddFavoriteCategory(catSpecialNode.Category);
		} else if ((contextMenuNode as FolderTreeNode)?.Folder is { } folder) {
			AddFavoriteFolder(folder);
		}
	}

	protected override void menuItem_Context_RemoveFromFavorites_Click(object? sender, EventArgs e) {
		// Only nodes that are actually favorites are unpinned.
		if (contextMenuNode is FolderTreeNode node
			&& allFavoriteFolders.Contains(node)) {
			removeFavoriteFolder(node);
		}
	}

	protected override void menuRename_Click(object? sender, EventArgs e) {
		FolderTreeNode? fnode = contextMenuNode as FolderTreeNode;
		// Favorites are renamed inline through label editing, and other nodes use the base rename.
		if (fnode != null && allFavoriteFolders.Contains(fnode)
			&& treeView.LabelEdit) {
			treeView.EditNodeLabel(fnode);
		} else {
			base.menuRename_Click(sender, e);
		}
	}

	protected override void menuItem_Context_FolderColor_ColorChanged(object? sender, EventArgs e) {
		// In the Favorites subtree the colour goes onto the node. Global folder colours are stored
		// per type, with Transparent stored as -1, and favorite colours through the serialized
		// list.
		if (contextMenuNode != null && isInUserFolders(contextMenuNode)) {
			contextMenuNode!.CheckColor = menuItem_Context_FolderColor.Color;
			if (contextMenuNode is GlobalFolderTreeNode gn) {
				Program.Settings.SetColorGlobalFolder(gn.SpecialType.ToString(),
					menuItem_Context_FolderColor.Color == Color.Transparent
						? -1
						: menuItem_Context_FolderColor.Color.ToArgb());
			} else {
				SaveFavoriteFolders();
			}
		} else {
			base.menuItem_Context_FolderColor_ColorChanged(sender, e);
		}
	}
#endregion

	/// <summary>
	/// Global folder nodes report GlobalFolder_&lt;type&gt;, e.g. GlobalFolder_Inbox, and
	/// everything else is left to the base.
	/// </summary>
	public override string? TelemetryGetPointDescription(System.Drawing.Point point) {
		var node = treeView.GetNodeAtPoint(point);

		if (node is GlobalFolderTreeNode globalFolderNode) {
			return "GlobalFolder_" + globalFolderNode.SpecialType.ToString();
		}

		return base.TelemetryGetPointDescription(point);
	}

	/// <summary>
	/// A favorite matches its own folder, or the All folder of the same account when the favorite
	/// is a category-associated folder.
	/// </summary>
	internal static bool nodeFolderIsFolder(Folder nodeFolder, Folder folder) {
		if (nodeFolder == folder) {
			return true;
		}
		return nodeFolder.AssociatedCategoryName != null
			&& nodeFolder.Account == folder.Account
			&& folder.SpecialType == SpecialFolderType.All;
	}

#region "Inner Classes"
	protected enum AllFoldersType {
		Enabled,
		Disabled,
	}

	protected enum MailQueryFlag {
		None,
		Unread,
		Flagged,
		HasReplyNotificationSet,
		Snoozed,
		Pinned,
	}

	/// <summary>
	/// Global folder node whose settings prefix is Global_&lt;type&gt;_. Its text always follows
	/// the folder's display name, so label edits are ignored.
	/// </summary>
	protected class GlobalFolderTreeNode : SpecialFolderTreeNode {
		public GlobalFolderTreeNode(
			controlMailFolders control,
			Folder folder,
			SpecialFolderType type
		) : base(control, folder, type, $"Global_{type}_") {
			// Draft, Outbox, Sent and ReplyNotification folders get the outgoing column
			// configuration flag set on their data object.
			if (type is SpecialFolderType.Draft or SpecialFolderType.Outbox or SpecialFolderType.Sent or SpecialFolderType.ReplyNotification) {
				// To make sure it is applied
				(folder.dataObject.Properties as IDictionary<string, object?>)!["outgoingColumnConfig"] = true;
			}
		}

		public override void ResetAppearance() {
			base.ResetAppearance();
			int color = Program.Settings.GetColorGlobalFolder(SpecialType.ToString());
			if (color != -1) {
				// The alpha byte is forced to opaque. Example: a stored 0x00336699 becomes
				// 0xFF336699. A stored -1 keeps the base colour.
				CheckColor = Color.FromArgb(color | unchecked((int)0xFF000000));
			}
		}

		public override string Text {
			get => Folder.DisplayName;
			set {
			} //no changes
		}

		public override bool ShowUnreadCounts => true;

		/// <summary>
		/// Draft and Outbox count every item, not only unread ones.
		/// </summary>
		public override bool CountAll => SpecialType == SpecialFolderType.Draft || SpecialType == SpecialFolderType.Outbox;

		public override void DragOver(DragEventArgs e) {
			base.DragOver(e);
			// If the base refuses the drag, a physical mail folder that is not a root is accepted
			// as a Move, which pins it as a favorite.
			if (e.Effect == DragDropEffects.None) {
				// Folder can be added from other folder
				if (e.Data!.GetDataPresent(typeof(TreeNodeDataObject))
					&& (((TreeNodeDataObject)e.Data.GetData(typeof(TreeNodeDataObject))!).Node as FolderTreeNode)
						is { } draggedNode
					&& draggedNode.Folder is { } draggedFolder) {
					if (draggedFolder.HasPhysicalDataObject // Only real physical objects can be added to favorites
						&& draggedFolder.Type != FolderType.Root
						&& draggedFolder.Type.HasFlag(FolderType.Mail)
					) {
						e.Effect = DragDropEffects.Move;
					}
				}
			}
		}

		public override void DragDrop(DragEventArgs e) {
			// Does not call the base implementation
			if (e.Data!.GetDataPresent(typeof(TreeNodeDataObject))) {
				FolderTreeNode? draggedNode;
				draggedNode = ((TreeNodeDataObject)e.Data.GetData(typeof(TreeNodeDataObject))!).Node as FolderTreeNode;
				// The dropped node is pinned through the owning control: a category node by its
				// category, or else a physical folder.
				if (draggedNode!.Folder.Type != FolderType.Root && draggedNode.Folder.Type.HasFlag(FolderType.Mail)) {
					if (draggedNode is CategorySpecialFolderTreeNode catNode
						&& catNode.Category != null) {
						((controlMailUserFolders)parentControl).AddFavoriteCategory(catNode.Category);
					} else if (draggedNode.Folder.HasPhysicalDataObject) {
						((controlMailUserFolders)parentControl).AddFavoriteFolder(draggedNode.Folder);
					}
				}
			}
		}
	}

	/// <summary>
	/// Global node backed by a filtered global folder for one mail query flag. Create looks up the
	/// folder, and the constructor maps the flag back to the special type. MailQueryFlag.None
	/// throws NotImplementedException.
	/// </summary>
	protected class FlagFilterSpecialFolderTreeNode : GlobalFolderTreeNode {
		private readonly MailQueryFlag queryFlag;

		protected FlagFilterSpecialFolderTreeNode(
			controlMailFolders control,
			Folder filteredFolder,
			MailQueryFlag queryFlag
		) : base(control, filteredFolder, buildSpecialFolderType(queryFlag)) {
			this.queryFlag = queryFlag;
		}

		public static FlagFilterSpecialFolderTreeNode Create(
			controlMailFolders control,
			MailQueryFlag queryFlag,
			SpecialFolderType specialType
		) {
			return new FlagFilterSpecialFolderTreeNode(
				control,
				Program.AccountManager.FilteredGlobalFolders[specialType],
				queryFlag
			);
		}

		public override string Text {
			get => Folder.DisplayName;
			set {
			} //no changes
		}

		private static SpecialFolderType buildSpecialFolderType(MailQueryFlag queryFlag)
			=> queryFlag switch
			 {
				 MailQueryFlag.Flagged => SpecialFolderType.Flagged,
				 MailQueryFlag.Unread => SpecialFolderType.Unread,
				 MailQueryFlag.HasReplyNotificationSet => SpecialFolderType.ReplyNotification,
				 MailQueryFlag.Snoozed => SpecialFolderType.Snoozed,
				 MailQueryFlag.Pinned => SpecialFolderType.Pinned,
				 _ => throw new NotImplementedException($"Unknown {nameof(MailQueryFlag)} '{queryFlag.ToString()}'.")
			 };

		public MailQueryFlag QueryFlag => queryFlag;

		/// <summary>
		/// Flag-filter folders count every item, not only unread ones.
		/// </summary>
		public override bool CountAll => true;

		public override void DragOver(DragEventArgs e) {
			base.DragOver(e);
			// Checked only when the base refused. File drops are always refused.
			if (e.Effect == DragDropEffects.None) {
				// Files can not be dropped here
				if (e.Data!.GetDataPresent(DataFormats.FileDrop)) {
					e.Effect = DragDropEffects.None;
				} else if (SpecialType == SpecialFolderType.Snoozed && MailDataObject.IsMailDataObject(e.Data)) {
					bool valid = MailDataObject.GetMails(e.Data).OfType<MailItem>().Any(
						(MailItem m) => {
							return !m.Flags.HasFlag(MailFlags.HasBeenRead)
								&& m.Folder.SpecialType != SpecialFolderType.Spam
								&& !m.IsSnoozed
								&& !m.NotifyWhenReplied.HasValue;
						}
					);
					e.Effect = valid ? DragDropEffects.Link : DragDropEffects.None;
				} else if (SpecialType == SpecialFolderType.Pinned) {
					if (MailDataObject.IsMailDataObject(e.Data)) {
						bool valid = MailDataObject.GetMails(e.Data).OfType<MailItem>().Any(
							(MailItem m) => {
								return !m.Flags.HasFlag(MailFlags.HasBeenRead)
									&& m.Folder.SpecialType != SpecialFolderType.Spam
									&& !m.IsPinned;
							}
						);
						e.Effect = valid ? DragDropEffects.Link : DragDropEffects.None;
					}
				} else if (SpecialType == SpecialFolderType.ReplyNotification) {
					if (MailDataObject.IsMailDataObject(e.Data)) {
						bool valid = MailDataObject.GetMails(e.Data).OfType<MailItem>().Any(
							(MailItem m) => {
								return !m.Flags.HasFlag(MailFlags.HasBeenRead)
									&& m.Folder.SpecialType != SpecialFolderType.Spam
									&& m.NotifyWhenReplied.HasValue;
							}
						);
						e.Effect = valid ? DragDropEffects.Link : DragDropEffects.None;
					}
				} else {
					// Other flag folders (Unread, Flagged) accept any mail drag, or a dragged mail
					// folder node.
					bool canDrop = false;
					if (MailDataObject.IsMailDataObject(e.Data)) {
						// A mail can be added from a folder
						canDrop = true;
					} else if (e.Data.GetDataPresent(typeof(FolderTreeNode))
						&& ((FolderTreeNode)e.Data.GetData(typeof(FolderTreeNode))!).Folder.Type.HasFlag(
							FolderType.Mail
						)
					) {
						// Or another folder dragged, as long as it is a mail folder
						canDrop = true;
					}
					e.Effect = canDrop ? DragDropEffects.Link : DragDropEffects.None;
				}
			}
		}

		public override void DragDrop(DragEventArgs e) {
			base.DragDrop(e);
			// The change runs as a long operation. Items come from dropped mails or from all mails
			// of a dragged mail folder node, and nothing happens unless this node's own folder is
			// a mail folder.
			RenriVel.UI.Forms.FormLongOperation.InitOperation(
				ResourcesForms.ModifyingItems,
				(cancellationToken) => {
					IEnumerable<MailItem>? items = null;
					if (MailDataObject.IsMailDataObject(e.Data)) {
						items = MailDataObject.GetMails(e.Data).OfType<MailItem>();
					} else {
						FolderTreeNode? node = null;
						if (e.Data!.GetDataPresent(typeof(FolderTreeNode))) {
							node = (FolderTreeNode?)e.Data.GetData(typeof(FolderTreeNode));
						} else if (e.Data!.GetDataPresent(typeof(SpecialFolderTreeNode))) {
							node = (SpecialFolderTreeNode?)e.Data.GetData(typeof(SpecialFolderTreeNode));
						}
						if (node != null && node.Folder is { } folder
							&& ((folder.Type & FolderType.Mail) > 0)) {
							items = folder.MailItems;
						}
					}
					if (null != items && (Folder.Type & FolderType.Mail) > 0) {
						switch (SpecialType) {
							case SpecialFolderType.Snoozed: {
								// Snooze time comes from the five-minute option, falling back to
								// fifteen minutes when that gives null. One mail per conversation
								// (the last of its group) is snoozed, skipping mails already
								// snoozed or watched.
								DateTime? snoozeDate = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.FiveMinutes);
								if (snoozeDate == null) {
									snoozeDate = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.FifteenMinutes);
								}

								RenriVel.UI.Mail.CommonOperations.Snooze(
									[.. items.Where(m => !m.IsSnoozed && !m.NotifyWhenReplied.HasValue).GroupBy(g => g.DataObject.ConversationId).Select(g => g.LastOrDefault()).OfType<MailItem>()],
									snoozeDate,
									parentControl
								);
								break;
							}

							case SpecialFolderType.Pinned:
								// The last mail of each conversation not already pinned is pinned,
								// in batches per source folder.
								items.Where(m => !m.IsPinned).GroupBy(g => g.DataObject.ConversationId).Select(g => g.LastOrDefault()).OfType<MailItem>()
									.ForEachFolder((f, itemsForFolder) => f.MailItems.Pin(itemsForFolder));
								break;

							case SpecialFolderType.Unread: //this will mark all mails from node as unread
								// All dropped items are processed per source folder, not one per
								// conversation.
								items.ForEachFolder((f, itemsForFolder) => f.MailItems.MarkAsUnread(itemsForFolder));
								break;

							case SpecialFolderType.Flagged: //this will mark all mails from node as flagged
								items.ForEachFolder((f, itemsForFolder) => f.MailItems.Flag(itemsForFolder));
								break;

							case SpecialFolderType.ReplyNotification:
								// The first check passes false and shows nothing on this worker
								// thread. When restricted, the check runs again on the UI thread
								// with true so the restriction dialog appears, and nothing is
								// changed.
								if (Program.LicensingManager.IsFeatureRestricted(parentControl, FeatureRestriction.RestrictedFeature.WatchForReply, false)) {
									// Show the restriction dialog
									parentControl.SafeBeginInvoke(() => {
										Program.LicensingManager.IsFeatureRestricted(parentControl, FeatureRestriction.RestrictedFeature.WatchForReply, true);
									});
									break;
								}
								// For the last mail of each conversation that already carries a
								// reply-watch value, the value is set to DateTime.MinValue.
								foreach (MailItem mailToUpdate in
										items.Where(m => m.NotifyWhenReplied.HasValue).GroupBy(g => g.DataObject.ConversationId).Select(g => g.LastOrDefault())) {
									mailToUpdate.NotifyWhenReplied = DateTime.MinValue;
								}
								break;
						}
					}
				}
			);
		}
	}
	#endregion
}
