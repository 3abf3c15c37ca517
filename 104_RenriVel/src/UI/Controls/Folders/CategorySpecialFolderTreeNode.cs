/*
 * Shows a category as a folder node, either as a virtual view made from a CategoryItem or around
 * an existing folder tied to a category name. The first constructor builds a filtered folder over
 * the global folders of one item type, using a category-name query. The second constructor wraps
 * an existing folder, sets categoryForInternalUseOnly, and looks up the category item through the
 * account's categories management account. That flag decides whether the node exposes its
 * category, rebuilds its folder, and handles drags itself. Dropping mail, contacts, notes or a
 * folder on a category view tags those items with CategoryName, grouped by source folder, inside a
 * long operation.
 */
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.UI.Forms;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Sd = System.Drawing;
using RenriVel.UI.DataObjects;
using RenriVel.Storage.Application.Mail;
using static RenriVel.MultiResImageResources;
using RenriVel.Common.UI;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Note;
using System.Collections.Generic;

namespace RenriVel.UI.Controls.Folders;

public class CategorySpecialFolderTreeNode : SpecialFolderTreeNode {
   /// <summary>
   /// Null when the folder-based lookup is skipped or finds nothing; the second constructor and
   /// ResetAppearance(bool) fill it through TryGetCategoryItem.
   /// </summary>
   private CategoryItem? category;
   /// <summary>
   /// Stays empty after the first constructor; the second stores CategoryName here after the
   /// appearance is set up.
   /// </summary>
   public string originalCategoryName;
   
   private readonly ItemType categoryItemType;
   /// <summary>
   /// Set only by the folder-based constructor. When true, Category returns null, ResetFolder does
   /// nothing, DragOver defers to the base and DragDrop returns without tagging.
   /// </summary>
   private readonly bool categoryForInternalUseOnly;

   /// <summary>
   /// For a category named Work this passes the settings key "Tag_Work_" to the base and then sets
   /// VirtualPath "Tag/Work".
   /// </summary>
   public CategorySpecialFolderTreeNode(
      controlFolders control,
      CategoryItem category,
      ItemType categoryItemType
   )
      : base(control,
         CreateFilteredFolder(category, categoryItemType),
         SpecialFolderType.Tag,
         "Tag_" + category.Name + "_"
      ) {
      VirtualPath = "Tag/" + category.Name;
      this.categoryItemType = categoryItemType;
      this.category = category;
      this.originalCategoryName = String.Empty;
      
      ResetAppearance();
   }

   public CategorySpecialFolderTreeNode(
      controlFolders control,
      Folder folder
   )
      : base(control, folder, folder.SpecialType, "Tag_" + folder.AssociatedCategoryName + "_") {
      this.categoryForInternalUseOnly = true;

      // The lookup needs a bindable account with a categories management account that supports the
      // folder's item type; otherwise category keeps its default null and the node is drawn like a
      // plain folder.
      if (folder.Account is IBindableAccount bindableAccount && bindableAccount.BindingAccount?.CategoriesManagementAccount is { } account && account.SupportsTypeOf((ItemType)folder.Type))
         account.TryGetCategoryItem(folder.AssociatedCategoryName, out this.category);
      
      ResetAppearance();
      
      // Because categoryForInternalUseOnly is already true, this is the folder's
      // AssociatedCategoryName, or "" when that is null.
      originalCategoryName = this.CategoryName;
   }

   private static Folder CreateFilteredFolder(CategoryItem category, ItemType categoryItemType) {
      // The folder is marked as a Tag folder and keeps the category name, so CategoryName and
      // ResetAppearance(bool) can find the category again.
      Folder folder = Program.AccountManager.GlobalFolders[categoryItemType].CreateFilteredFolder(buildQuery(category), true);
      folder.SpecialType = SpecialFolderType.Tag;
      folder.AssociatedCategoryName = category.Name;
      
      return folder;
   }

   public static QueryCondition buildQuery(CategoryItem category)
      => new CategoryNameQuery(category.Name);

   public string CategoryName {
      get {
         string? categoryName;
         
         // Internal nodes and nodes without a category item read the name stored on the folder,
         // falling back to an empty string.
         if (this.categoryForInternalUseOnly || category is null)
            categoryName = this.Folder.AssociatedCategoryName ?? "";
         else
            categoryName = category.Name;

         return categoryName;
      }
   }
   
   public CategoryItem? Category {
      get {
         if (this.categoryForInternalUseOnly)
            return null;
         
         return this.category;
      }
   }
      
   
   public override string Text {
      get {
         string text;
         
         // A folder without a physical data object is a pure category view, so the label is the
         // category's DisplayName, or "" when there is no category.
         if (!this.Folder.HasPhysicalDataObject)
            text = this.category?.DisplayName ?? "";
         else
            text = base.Text;

         return text;
      }
   }

   public override string DisplayName {
      get {
         if (!this.Folder.HasPhysicalDataObject)
            return this.Text;

         return this.Folder.DisplayName;
      }
      set {
         base.DisplayName = value;
      }
   }

   public void ResetFolder() {
      // Replaces the path and the folder using the category's current Name; internal nodes and
      // nodes without a category keep their folder.
      if (!this.categoryForInternalUseOnly && this.category is { } category) {
         VirtualPath = "Tag/" + category.Name;
         Folder = CreateFilteredFolder(category, categoryItemType);
      }
   }
   
   public void ResetAppearance(bool reloadCategoryItem) {
      // With reloadCategoryItem set, the category item is fetched again by the folder's stored
      // name, under the same account checks as the folder-based constructor.
      if (reloadCategoryItem && this.Folder.AssociatedCategoryName is not null && this.Folder.Account is IBindableAccount bindableAccount && bindableAccount.BindingAccount?.CategoriesManagementAccount is { } account && account.SupportsTypeOf((ItemType)this.Folder.Type)) {
         account.TryGetCategoryItem(this.Folder.AssociatedCategoryName, out this.category);
      }

      ResetAppearance();
   }
   public override void ResetAppearance() {
      if (this.category is { } category) {
         // The return value is ignored, so color is whatever TryGetDrawingColor leaves in the out
         // parameter.
         category.TryGetDrawingColor(out Color color);

         // In checkbox mode the node shows no image, and the category color goes to the checkbox
         // unless the control ignores checkbox colors.
         if (this.parentControl.ShowCheckboxes) {
            this.ImageIndex = this.SelectedImageIndex = -1;
            
            if(!this.parentControl.IgnoreCheckboxColor)
               this.CheckColor = color;
         } else {
            this.CheckColor = Color.Transparent;

            if (!this.categoryForInternalUseOnly) {
               // The recolored tag icon is cached in the tree's image list once for each color:
               // for Color.Red the key is "colorpresetColor [Red]", and later nodes with that
               // color reuse the entry.
               string key = "colorpreset" + color.ToString();
               
               if (!this.parentControl.TreeView.ImageList.Images.ContainsKey(key))
                  this.parentControl.TreeView.ImageList.Images.Add(key, MultiResImageResources.Tag.GetSuitableImageForSizeRecolored(null, ScaleUtils.Scale(this.parentControl, new Sd.Size(16, 16)), Color.Black, color).EnsureNotNull());
               
               this.ImageKey = this.SelectedImageKey = key;
               this.AllowImageInvert = false;
            } else {
               // Internal nodes keep the base image and only put the category color on the
               // checkbox, unless the category has no color.
               base.ResetAppearance();
                  
               if (!category.WithoutColor)
                  this.CheckColor = color;
            }
         }
      } else {
         // With no category item, the node is drawn as an ordinary folder and colored by
         // UIUtils.GetFolderColor.
         base.ResetAppearance();
         
         if(!this.parentControl.IgnoreCheckboxColor)
            this.CheckColor = UIUtils.GetFolderColor(this.Folder, true);
      }
   }

   public override bool ShowUnreadCounts => true;

   public override void DragOver(DragEventArgs e) {
      // Only real category nodes decide here: file drops are refused, while mail, contact or note
      // data, or a dragged node whose folder holds mail or contacts, is offered Copy.
      if (!this.categoryForInternalUseOnly && this.category is not null) {
         if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
            e.Effect = DragDropEffects.None;
            return;
         }

         bool supported = false;

         if (MailDataObject.IsMailDataObject(e.Data)) {
            supported = true;
         } else if (ContactDataObject.IsContactDataObject(e.Data)) {
            supported = true;
         } else if (NoteDataObject.IsNoteDataObject(e.Data, true)) {
            supported = true;
         } else if (e.Data.GetDataPresent(typeof(TreeNodeDataObject))) {
            object idata = e.Data.GetData(typeof(TreeNodeDataObject)).EnsureNotNull();

            if (((TreeNodeDataObject) idata).Node is FolderTreeNode node && (node.Folder.Type & (FolderType.Mail | FolderType.Contact)) != 0)
               supported = true;
         }

         e.Effect = supported ? DragDropEffects.Copy : DragDropEffects.None;
      } else {
         base.DragOver(e);
      }
   }
   public override void DragDrop(DragEventArgs e) {
      base.DragDrop(e);

      // Tagging runs only on virtual category views whose category account implements
      // IAccountManagerAsAccountWithCategoriesManagement, and only after the base drop handling.
      if (this.Folder.IsPhysical || this.categoryForInternalUseOnly || this.category is null || !(this.category.Account is IAccountManagerAsAccountWithCategoriesManagement))
         return;

      IEnumerable<MailItem>? mails = null;
      IEnumerable<ContactItem>? contacts = null;
      IEnumerable<NoteItem>? notes = null;
      Action? action = null;

      if (MailDataObject.IsMailDataObject(e.Data)) {
         mails = MailDataObject.GetMails(e.Data).OfType<MailItem>();
      } else if (ContactDataObject.IsContactDataObject(e.Data)) {
         contacts = ContactDataObject.GetContacts(e.Data).OfType<ContactItem>();
      } else if (NoteDataObject.IsNoteDataObject(e.Data, true)) {
         notes = NoteDataObject.GetNotes(e.Data).OfType<NoteItem>();
      } else {
         // For a dragged folder node, each item type in the folder's Type flags is collected, so
         // one folder can yield mails, contacts and notes together.
         FolderTreeNode? node = null;

         if (e.Data.GetDataPresent(typeof(FolderTreeNode))) {
            node = (FolderTreeNode) e.Data.GetData(typeof(FolderTreeNode)).EnsureNotNull();
         } else if (e.Data.GetDataPresent(typeof(SpecialFolderTreeNode))) {
            node = (SpecialFolderTreeNode) e.Data.GetData(typeof(SpecialFolderTreeNode)).EnsureNotNull();
         }

         if(node?.Folder is { } folder) {
            if (folder.Type.HasFlag(FolderType.Mail))
               mails = folder.MailItems;

            if (folder.Type.HasFlag(FolderType.Contact))
               contacts = folder.ContactItems;

            if (folder.Type.HasFlag(FolderType.Note))
               notes = folder.NoteItems;
         }
      }
      
      if (mails is not null) {
         // Grouping by source folder gives each folder's item collection one AddItemsCategories
         // call with CategoryName. ToDictionary builds the groups at drop time, before the action
         // is handed on.
         IEnumerable<KeyValuePair<MailItemCollection, List<MailItem>>> grouped =
            mails
               .GroupBy(i => i.Folder)
               .ToDictionary(
                  g => g.Key.MailItems,
                  g => g.ToList()
               );

         action = () =>
         {
            grouped.ToList().ForEach(p => { p.Key.AddItemsCategories(p.Value, [CategoryName]); });
         };
      }
      
      // Each block assigns action, so when more than one item type is collected, the later block's
      // action replaces the earlier one.
      if (contacts is not null) {
         IEnumerable<KeyValuePair<ContactItemCollection, List<ContactItem>>> grouped =
            contacts
               .GroupBy(i => i.Folder)
               .ToDictionary(
                  g => g.Key.ContactItems,
                  g => g.ToList()
               );

         action = () =>
         {
            grouped.ToList().ForEach(p => { p.Key.AddItemsCategories(p.Value, [CategoryName]); });
         };
      }
      
      if (notes is not null) {
         IEnumerable<KeyValuePair<NoteItemCollection, List<NoteItem>>> grouped =
            notes
               .GroupBy(i => i.Folder)
               .ToDictionary(
                  g => g.Key.NoteItems,
                  g => g.ToList()
               );

         action = () =>
         {
            grouped.ToList().ForEach(p => { p.Key.AddItemsCategories(p.Value, [CategoryName]); });
         };
      }

      if (action is not null)
         FormLongOperation.InitOperation(Resources.UI.Forms.ModifyingItems, action);
   }
}
