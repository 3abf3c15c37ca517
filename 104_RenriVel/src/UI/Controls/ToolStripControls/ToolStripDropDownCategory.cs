/*
 * A drop-down button that lets the user check categories of one parent type, editing in place a
 * selection collection supplied through SetSource. The menu holds one item per category, tagged
 * with its ICategory, followed by a separator and a "select none" item, and insertions keep new
 * items above those two. refreshState rebuilds the button's color strip and comma-joined text from
 * the selection, and OriginalText then truncates that text to MaxTextLength. Add, remove and
 * refresh events from CategoriesManager.Instance are applied on the UI thread and unsubscribed in
 * Dispose. SelectionChanged is raised after each toggle or clear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Storage;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources.UI.Controls;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Controls.ToolStripControls
{
	public class ToolStripDropDownCategory : ToolStripDropDownButtonEx
	{

		/// <summary>
		/// 20 matches the DefaultValue declared on MaxTextLength, and 0 turns truncation off.
		/// </summary>
		private int maxTextLength = 20;
		// default value in designer

        private CategoryParentTypes parentType;
        /// <summary>
        /// Caller-owned collection that toggles add to and remove from directly; null until
        /// SetSource is called.
        /// </summary>
        private ICollection<ICategory> selectedItems;
        private string originalText;

        public event EventHandler<EventArgs> SelectionChanged;

		public ToolStripDropDownCategory()
		{
			// In the designer the control neither subscribes to the manager nor computes its text.
			if (UIUtils.DesignMode)
				return;
			CategoriesManager.Instance.NewItems += Instance_NewItems;
			CategoriesManager.Instance.RemoveItems += Instance_RemoveItems;
			CategoriesManager.Instance.RefreshItems += Instance_RefreshItems;
			refreshState();
		}

		public void SetSource(ICollection<ICategory> selectedItems, CategoryParentTypes parentType)
		{
			// Lists every category of the parent type, then appends any selected category missing
			// from that list, so the user can still see and uncheck it.
			List<ICategory> categories = new List<ICategory>(CategoriesManager.Instance[parentType]);
			List<ToolStripMenuItem> categoryItems = new List<ToolStripMenuItem>();
			this.selectedItems = selectedItems;
			this.parentType = parentType;
			foreach (ICategory cat in selectedItems)
			{
				if (!categories.Contains(cat))
					categories.Add(cat);
			}
			foreach (ICategory cat in categories)
			{
				ToolStripMenuItem item = createCategoryMenuItem(cat);
				categoryItems.Add(item);
			}

			// Rebuilds the whole menu; the separator and SelectNone must stay the last two
			// entries, because insertions elsewhere use Count - 2.
			DropDownItems.Clear();
			DropDownItems.AddRange(categoryItems.ToArray());
			DropDownItems.Add(new ToolStripSeparator());
			DropDownItems.Add(ToolStripControls_base.SelectNone);
			
			refreshState();
		}

		public ICollection<ICategory> SelectedItems
		{
			get { return selectedItems; }
		}

		public void ToggleCategory(ICategory category)
		{
			ToolStripMenuItem item = null;
			ICategory cat;
			foreach (ToolStripItem entry in DropDownItems)
			{
				cat = entry.Tag as ICategory;
				// Separators and SelectNone have no category tag, so cat is null for them and the
				// comparison skips them.
				if (category.Equals(cat))
				{
					item = (ToolStripMenuItem)entry;
					break;
				}
			}
			if (item == null)
			{
				item = createCategoryMenuItem(category);
				// A category missing from the menu gets a new item placed just above the
				// separator.
				this.DropDownItems.Insert(DropDownItems.Count - 2, item);
			}
			ToggleCategory(category, item);
		}

		private void ToggleCategory(ICategory category, ToolStripMenuItem item)
		{
			if (!getSelectedCollection().Contains(category))
			{
                // AskFirstCategoryUse is called only when a category is being added to the
                // selection, not when it is removed.
                CategoriesManager.Instance.AskFirstCategoryUse(category);
                getSelectedCollection().Add(category);
				item.Checked = true;
			}
			else
			{
                getSelectedCollection().Remove(category);
				item.Checked = false;
			}
			// The button text and image are refreshed before SelectionChanged fires, so handlers
			// see the updated display.
			refreshState();
			updateCategoryMenuItem(item);
			OnSelectionChanged(new EventArgs());
		}

		public void ClearCategories()
		{
            getSelectedCollection().Clear();
			// Unchecks every menu item, SelectNone included.
			foreach (ToolStripItem item in this.DropDownItems)
			{
				ToolStripMenuItem mItem = item as ToolStripMenuItem;
				if (mItem != null)
				{
					mItem.Checked = false;
				}
			}
			refreshState();
			OnSelectionChanged(new EventArgs());
		}

		private void refreshState()
		{
            var collection = getSelectedCollection();
            if (collection.Count > 0)
			{
				List<string> names = new List<string>(collection.Count);
				List<Image> images = new List<Image>(collection.Count);
				foreach (ICategory cat in collection)
				{
					// A single "&" would be read by the tool strip as a mnemonic marker, so it is
					// doubled to show literally.
					names.Add(cat.DisplayName.Replace("&", "&&"));
					images.Add(new ColorPreset(cat.Color).CreatePreview(new Size(10, 16), 1));
				}
				// The strip is one swatch wide per category; if each preview is 10 pixels wide,
				// three categories give a 30-pixel bitmap with swatches drawn at x = 0, 10 and 20.
				Bitmap bitmap = new Bitmap(images[0].Width * images.Count, images[0].Height);
				Graphics g = Graphics.FromImage(bitmap);
				for (int i = 0; i < images.Count; i++)
				{
					g.DrawImageUnscaled(images[i], i * images[0].Width, 0);
				}
				this.Image = bitmap;
				// Goes through OriginalText so the MaxTextLength truncation applies.
				OriginalText = String.Join(", ", names.ToArray());
			}
			else
			{
				this.Image = null;
				OriginalText = ToolStripControls_base.NoCategory;
			}
		}

		private void updateCategoryMenuItem(ToolStripMenuItem menuItem)
		{
			ICategory cat = (ICategory)menuItem.Tag;
			if (cat != null)
			{
				menuItem.Checked = getSelectedCollection().Contains(cat);
				menuItem.Image = RenriVel.Categories.UIUtils.GetCategoryImage(cat, new Size(16, 16), menuItem.Checked);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!UIUtils.DesignMode)
			{
				if (disposing)
				{
					CategoriesManager.Instance.NewItems -= Instance_NewItems;
					CategoriesManager.Instance.RemoveItems -= Instance_RemoveItems;
					CategoriesManager.Instance.RefreshItems -= Instance_RefreshItems;
				}
			}
			base.Dispose(disposing);
		}

		private void Instance_RefreshItems(object sender, ItemPropertyChangedEventArgs<ICategory> e)
		{
			// Manager events can arrive off the UI thread, so the menu is only changed inside the
			// invoke on Parent.
			RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.Parent, (MethodInvoker)delegate
			{
				// A "flags" change can move a category into or out of this parent type;
				// ContainTypes is masked with parentType to decide whether to add or remove its
				// item.
				if (e.PropertyNames.Contains("flags"))
				{
					foreach (ICategory cat in e.Items)
					{
						if ((cat.ParentType.ContainTypes & parentType) != 0)
						{
							addCategoryIfNotPresent(cat);
						}
						else
						{
							removeCategoryIfPresent(cat);
						}
					}
				}
				// Name or color changes update existing items, then the button text and strip are
				// rebuilt.
				if (e.PropertyNames.Contains("name") || e.PropertyNames.Contains("color"))
				{
					foreach (ICategory cat in e.Items)
					{
						if ((cat.ParentType.ContainTypes & parentType) != 0)
							updateCategoryIfPresent(cat);
					}
					refreshState();
				}
			});
		}

		private void Instance_RemoveItems(object sender, ItemEventArgs<ICategory> e)
		{
			RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.Parent, (MethodInvoker)delegate
			{
				foreach (ICategory cat in e.Items)
				{
					if ((cat.ParentType.ContainTypes & parentType) != 0)
						removeCategoryIfPresent(cat);
					// A deleted category is also removed from the caller's selection, and the
					// display is refreshed only if it was actually selected.
					if (selectedItems != null && selectedItems.Remove(cat))
						refreshState();
				}
			});
		}

		private void Instance_NewItems(object sender, ItemEventArgs<ICategory> e)
		{
			RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.Parent, (MethodInvoker)delegate
			{
				foreach (ICategory cat in e.Items)
				{
					if ((cat.ParentType.ContainTypes & parentType) != 0)
						addCategoryIfNotPresent(cat);
				}
			});
		}

		private ToolStripMenuItem getCateogoryMenuItem(ICategory category)
		{
			foreach (ToolStripItem entry in DropDownItems)
			{
				ToolStripMenuItem item = entry as ToolStripMenuItem;
				if (item != null)
				{
					ICategory cat = (ICategory)item.Tag;
					if (cat != null && cat.Equals(category))
						return item;
				}
			}
			return null;
		}

		private void removeCategoryIfPresent(ICategory category)
		{
			ToolStripMenuItem item = getCateogoryMenuItem(category);
			if (item != null)
			{
				this.DropDownItems.Remove(item);
				item.Dispose();
			}
		}

		private void addCategoryIfNotPresent(ICategory category)
		{
			ToolStripMenuItem item = getCateogoryMenuItem(category);
			if (item == null)
			{
				// With at least two entries, the new item goes above the separator and SelectNone;
				// e.g. with 5 entries it is inserted at index 3.
				if (DropDownItems.Count > 1)
					this.DropDownItems.Insert(DropDownItems.Count - 2, createCategoryMenuItem(category));
				else
					this.DropDownItems.Add(createCategoryMenuItem(category));
			}
		}

		private void updateCategoryIfPresent(ICategory category)
		{
			ToolStripMenuItem item = getCateogoryMenuItem(category);
			if (item != null)
			{
				item.Text = category.DisplayName;
				updateCategoryMenuItem(item);
			}
		}

        /// <summary>
        /// Before SetSource this returns a fresh empty list each time, so checks made then are not
        /// kept.
        /// </summary>
        private ICollection<ICategory> getSelectedCollection()
        {
            return selectedItems ?? new CategoryList();
        }

		private ToolStripMenuItem createCategoryMenuItem(ICategory category)
		{
			// The item starts with the category's name and color swatch; updateCategoryMenuItem
			// then sets its checked state and replaces the image.
			ToolStripMenuItem item = new ToolStripMenuItem(category.DisplayName.Replace("&", "&&"), new ColorPreset(category.Color).CreatePreview(new Size(10, 16), 1));
			item.Tag = category;
			updateCategoryMenuItem(item);
			return item;
		}

		[Category("Appearance")]
		[Description("Gets and sets the maximum text length. (0 = unlimited)")]
		[Browsable(true)]
		[DefaultValue(20)]
		public int MaxTextLength
		{
			get { return maxTextLength; }
			set
			{
				maxTextLength = value;
				refreshText();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string OriginalText
		{
			get { return originalText; }
			set
			{
				originalText = value;
				refreshText();
			}
		}

		private void refreshText()
		{
			// Keeps room for the ellipsis: with a limit of 20, a 25-character text becomes its
			// first 17 characters plus "…".
			int textLen = Math.Max(maxTextLength - 3, 0);
			if (maxTextLength > 0 && originalText.Length > maxTextLength)
				Text = String.Format("{0}…", originalText.Substring(0, textLen));
			else
				Text = originalText;
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		protected override void OnDropDownItemClicked(ToolStripItemClickedEventArgs e)
		{
			// A menu item tagged with a category toggles it, while any other menu item
			// (SelectNone) clears the selection; the separator is not a ToolStripMenuItem and is
			// ignored.
			ToolStripMenuItem item = e.ClickedItem as ToolStripMenuItem;
			if (item != null)
			{
				ICategory cat = item.Tag as ICategory;
				if (cat != null)
					ToggleCategory(cat, item);
				else
					ClearCategories();
			}
			base.OnDropDownItemClicked(e);
		}
	}
}
