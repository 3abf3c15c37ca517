using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// The tag bar of a detail view: the categories of <see cref="CategorizableItem"/> as coloured
    /// clouds. Unless <see cref="ReadOnly"/>, a click on a cloud or on the "+" cloud opens the list
    /// of the categories of <see cref="ItemType"/> with the item's ones checked; choosing one toggles
    /// it on the item, between <see cref="PreSaveAction"/> and <see cref="PostSaveAction"/>.
    /// </summary>
    public class ControlCategoryClouds : ControlCategoryCloudsNonGenericParent
    {
        /// <summary>
        /// One category shown on the bar.
        /// </summary>
        public class CategoryCloud
        {
            public CategoryCloud(CategoryItem category)
            {
                Category = category;
            }

            public CategoryItem Category { get; }
        }

        private ICategorizableItem categorizableItem;
        private bool readOnly;

        /// <summary>
        /// Raised before a category change is saved to the item.
        /// </summary>
        public event EventHandler PreSaveAction;

        /// <summary>
        /// Raised after a category change was saved to the item.
        /// </summary>
        public event EventHandler PostSaveAction;

        /// <summary>
        /// The item whose categories are shown; null shows none.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICategorizableItem CategorizableItem
        {
            get { return categorizableItem; }
            set
            {
                categorizableItem = value;
                Reload();
            }
        }

        /// <summary>
        /// The kind of item whose categories are offered.
        /// </summary>
        [DefaultValue(ItemType.None)]
        public ItemType ItemType { get; set; }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                Reload();
            }
        }

        /// <summary>
        /// True (a preview) makes clicks on the clouds do nothing while the bar still looks editable.
        /// </summary>
        [DefaultValue(false)]
        public bool NoInteraction { get; set; }

        /// <summary>
        /// The window that owns the category list; when not set, the form holding the bar.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control DialogOwner { get; set; }

        /// <summary>
        /// Reads the item's categories again, for example after they changed elsewhere.
        /// </summary>
        public void Reload()
        {
            SetClouds(categorizableItem == null
                ? Enumerable.Empty<CategoryCloud>()
                : categorizableItem.GetCategories().Select(category => new CategoryCloud(category)));
        }

        protected override string GetCloudText(CategoryCloud cloud)
        {
            return cloud.Category.DisplayName;
        }

        protected override Color GetCloudColor(CategoryCloud cloud)
        {
            // Category colours are stored as RGB without alpha.
            return cloud.Category.HasColor ? Color.FromArgb(255, Color.FromArgb(cloud.Category.Color)) : SystemColors.ControlDark;
        }

        protected override string GetTrailingCloudText()
        {
            return categorizableItem != null && !readOnly ? "+" : null;
        }

        protected override void OnCloudClick(CategoryCloud cloud, MouseEventArgs e)
        {
            if (categorizableItem == null || readOnly || NoInteraction)
            {
                return;
            }

            ItemType type = ItemType != ItemType.None ? ItemType : categorizableItem.CategoryParentType;
            var menu = new ContextMenuStripEx();
            foreach (CategoryItem category in Program.CategoryManager[type])
            {
                var item = new ToolStripMenuItemEx(category.DisplayName)
                {
                    Checked = categorizableItem.CategoryNames.Contains(category.Name)
                };
                CategoryItem clicked = category;
                item.Click += (_, _) => toggleCategory(clicked);
                menu.Items.Add(item);
            }
            menu.Closed += (_, _) => BeginInvoke(new Action(menu.Dispose));
            menu.Show(this, e.Location);
        }

        private void toggleCategory(CategoryItem category)
        {
            ICategorizableItem item = categorizableItem;
            if (item == null)
            {
                return;
            }
            PreSaveAction?.Invoke(this, EventArgs.Empty);
            CommonOperations.ToggleCategory(new[] { item }, category);
            PostSaveAction?.Invoke(this, EventArgs.Empty);
            Reload();
        }
    }
}
