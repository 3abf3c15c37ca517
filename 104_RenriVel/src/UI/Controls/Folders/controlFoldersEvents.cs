/*
 * Keeps the category branch of the folder tree in step with the category manager. Handlers for
 * added, removed and changed categories hand their work to Marshalling.SafeBeginInvoke with the
 * tree view. They then enable or disable one special-folder node per local category, tracked in
 * categoryFolders under categoryRootNode, and each handler ends by refreshing the appearance of
 * all category nodes. In the other direction, updateCategoriesPriority turns a node dragged to a
 * new position into new priorities, written back through the category manager in one batch.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Categories;
using System.Linq;
using ControlTreeView = RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlFolders : ControlFoldersBase
    {
        #region Categories

        /// <summary>
        /// A category with no registered node is ignored, so calling this for an already removed
        /// category does nothing.
        /// </summary>
        private void disableCategoryFolder(CategoryItem category)
        {
            CategorySpecialFolderTreeNode node;
            if (categoryFolders.TryGetValue(category, out node))
                disableCategoryFolder(node);
        }
        private void disableCategoryFolder(CategorySpecialFolderTreeNode node)
        {
            // The dictionary records which nodes are live, so a node without a category or already
            // unregistered is left alone, which makes a second call harmless.
            if (node.Category == null || !categoryFolders.ContainsKey(node.Category))
                return;

            // The node is unregistered, and beforeRemove runs while the node is still a child of
            // categoryRootNode.
            disableSpecialFolder(node);
            categoryFolders.Remove(node.Category);
            beforeRemove(node);
            categoryRootNode.Nodes.Remove(node);
        }

        /// <summary>
        /// The dictionary is cleared in both modes. Only when onlyDetachCallbacks is false does the
        /// root leave both root collections, after which categoryRootNode is null and the handlers
        /// below add or remove no nodes.
        /// </summary>
        protected void UnloadCategoryNodes(bool onlyDetachCallbacks)
        {
            categoryFolders.Clear();
            if (categoryRootNode != null && !onlyDetachCallbacks)
            {
                allDummyRootNodes.Remove(categoryRootNode);
                RootCollection.Remove(categoryRootNode);
                categoryRootNode = null;
            }
        }

        protected virtual void CategoryManager_NewItems(object sender, ItemEventArgs<CategoryItem> e)
        {
            Marshalling.SafeBeginInvoke(treeView, () =>
            {
                if (categoryRootNode != null)
                {
                    // Only categories with IsLocal get nodes, and only those whose ParentTypes
                    // share a bit with SearchFolderItemType.
                    foreach (CategoryItem category in e.Items.Where(ci => ci.IsLocal))
                        if ((category.ParentTypes & SearchFolderItemType) != 0)
                            enableCategoryFolder(category);
                }
                // Runs even while categoryRootNode is null, passing true so each node reloads its
                // category item.
                ResetCategoryNodesAppearance(true);
            });
        }
        protected virtual void CategoryManager_RemoveItems(object sender, ItemEventArgs<CategoryItem> e)
        {
            Marshalling.SafeBeginInvoke(treeView, () =>
            {
                if (categoryRootNode != null)
                {
                    // Categories without a node are skipped inside disableCategoryFolder.
                    foreach (CategoryItem category in e.Items.Where(ci => ci.IsLocal))
                        disableCategoryFolder(category);
                }

                ResetCategoryNodesAppearance(true);
            });
        }
        protected virtual void CategoryManager_RefreshItems(object sender, ItemPropertyChangedEventArgs<CategoryItem> e)
        {
            Marshalling.SafeBeginInvoke(treeView, () =>
            {
                CategorySpecialFolderTreeNode node;
                // One event can carry several property names, each applied in turn to all local
                // items; names not listed here are ignored.
                foreach (string propertyName in e.PropertyNames)
                {
                    switch (propertyName)
                    {
                        case "name":
                            foreach (CategoryItem category in e.Items.Where(ci => ci.IsLocal))
                                if (categoryFolders.TryGetValue(category, out node))
                                {
                                    // A renamed node is specialized again, relabelled with
                                    // DisplayName and resorted. If it is the selected node,
                                    // OnFolderSelectChanged is called with false and a local flag.
                                    SpecializeFolderNode(node, null);
                                    node.Text = category.DisplayName;
                                    node.ResetFolder();
                                    ResortNode(node);
                                    if (TreeView.SelectedNode == node)
                                    {
                                        bool isSelected = false;
                                        OnFolderSelectChanged(false, ref isSelected);
                                    }
                                }
                            break;

                        case "flags":
                            // Flags can move a category in or out of the tree: a bit shared with
                            // CategoryTypes enables its node, and none disables it. While the root
                            // is absent no nodes change, but appearance is still reset.
                            if (categoryRootNode != null)
                            {
                                foreach (CategoryItem category in e.Items.Where(ci => ci.IsLocal))
                                    if ((category.ParentTypes & CategoryTypes) != 0)
                                        enableCategoryFolder(category);
                                    else
                                        disableCategoryFolder(category);
                            }

                            ResetCategoryNodesAppearance(false);
                            break;

                        case "color":
                            // BeginUpdate and EndUpdate bracket both the per-node resets and the
                            // global reset.
                            treeView.BeginUpdate();
                            foreach (CategoryItem category in e.Items.Where(ci => ci.IsLocal))
                                if (categoryFolders.TryGetValue(category, out node))
                                    node.ResetAppearance();
                            ResetCategoryNodesAppearance(false);
                            treeView.EndUpdate();
                            break;

                        case "priority":
                            // Priority decides position among siblings, so resorting is all that
                            // is needed.
                            foreach (CategoryItem category in e.Items.Where(ci => ci.IsLocal))
                                if (categoryFolders.TryGetValue(category, out node))
                                    ResortNode(node);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Covers every CategorySpecialFolderTreeNode in folderToNode, not only those in
        /// categoryFolders, and does nothing while folderToNode is null.
        /// </summary>
        public void ResetCategoryNodesAppearance(bool reloadCategoryItem)
        {
            if (folderToNode != null)
                foreach (var node in folderToNode.Values.OfType<CategorySpecialFolderTreeNode>())
                {
                    node.ResetAppearance(reloadCategoryItem);
                    node.Deactivate();
                    node.Activate();
                }
        }

        /// <summary>
        /// Returns without change for a non-category node, fewer than two category siblings, or a
        /// node not found among them.
        /// </summary>
        private void updateCategoriesPriority(ControlTreeView.TreeNode movedNode)
        {
            CategorySpecialFolderTreeNode movedCategoryNode = movedNode as CategorySpecialFolderTreeNode;
            CategoryItem movedCategory;
            if (movedCategoryNode == null || (movedCategory = movedCategoryNode.Category) == null)
                return;

            // Cast requires every child of categoryRootNode to be a CategorySpecialFolderTreeNode;
            // children without a category are left out.
            List<CategorySpecialFolderTreeNode> siblings = categoryRootNode.Nodes.Cast<CategorySpecialFolderTreeNode>().Where(n => n.Category != null).ToList();
            if (siblings.Count <= 1)
                return;

            int movedNodeIndex = siblings.IndexOf(movedCategoryNode);
            if (movedNodeIndex < 0)
                return;

            var orderedCategories = Program.CategoryManager.GetInstanceList();
            // Taking the moved category out of this list means the shifting loop below never
            // changes it again.
            orderedCategories.Remove(movedCategory);
            int newPriority;

            // Example: siblings at 5, moved, 3 give newPriority 4. A node moved to last place
            // under a sibling at 5 gets 5.
            if (movedNodeIndex < siblings.Count - 1)
                newPriority = siblings[movedNodeIndex + 1].Category.Priority + 1;  // below next
            else
                newPriority = siblings[movedNodeIndex - 1].Category.Priority;      // (moved last) even priority on above one

            // All ModifyCategory calls run inside one batch scope that ends when the using block
            // disposes it.
            using (Program.CategoryManager.StartBatch())
            {
                Program.CategoryManager.ModifyCategory(movedCategory.Name, movedCategory.Name, movedCategory.Color, movedCategory.Shortcut, newPriority, movedCategory.ParentTypes);

                // The sibling above (held in nextCategory) must end with a priority above
                // newPriority. Otherwise it and every entry before it in orderedCategories rise by
                // 1 + diff.
                if (movedNodeIndex > 0)
                {
                    CategoryItem nextCategory = siblings[movedNodeIndex - 1].Category;
                    if (nextCategory.Priority <= newPriority)
                    {
                        int diff = newPriority - nextCategory.Priority;

                        // Example: above sibling at 3, following sibling at 3, newPriority 4, diff
                        // 1, so each entry from the above one's index down to 0 gains 2 and the
                        // above one becomes 5. In the moved-last case at 5, diff is 0 and each
                        // gains 1.
                        for (int i = orderedCategories.IndexOf(nextCategory); i >= 0; i--)
                        {
                            CategoryItem category = orderedCategories[i];
                            Program.CategoryManager.ModifyCategory(category.Name, category.Name, category.Color, category.Shortcut, category.Priority + 1 + diff, category.ParentTypes);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
