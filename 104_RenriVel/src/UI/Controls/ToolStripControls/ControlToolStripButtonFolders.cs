/*
 * Shows a chosen folder on a tool-strip button as its name, a path tooltip and the account avatar,
 * and opens a folder tree popup to change it. Subclasses supply the accepted FolderType and the
 * tree control. CreateDropDown builds and configures that tree and sets the field
 * OnDropDownOpening uses, so it must run before any opening. A pick from the tree or an assignment
 * to SelectedFolder refreshes text and image, then calls SelectedFolderChanged. That method raises
 * FolderChanged and moves a PropertyChanged subscription to the new folder's account, so avatar
 * edits redraw the button.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.ImageList;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public abstract class ControlToolStripButtonFolders : ControlToolStripButton
    {
        /// <summary>
        /// Passed to PopupWindowHelper and disposed in Dispose.
        /// </summary>
        private IContainer components;

        private PopupWindowHelper popupHelper;
        private controlFolders controlFolders;

        /// <summary>
        /// Folder whose account currently carries the Configuration_PropertyChanged handler;
        /// SelectedFolderChanged compares it with selectedFolder, then overwrites it.
        /// </summary>
        private Folder oldFolder;
        private Folder selectedFolder;
        private string noAccountText;
        private Image noAccountImage;
        /// <summary>
        /// True while OnDropDownOpening copies the selection into the tree, so any FolderSelect
        /// raised then is not taken as a user pick.
        /// </summary>
        private bool settingFolder;

        protected abstract FolderType FolderType
        {
            get;
        }

        protected abstract controlFolders getControlFolders();

        /// <summary>
        /// Matches the 20x20 size set in the constructor.
        /// </summary>
        [DefaultValue(typeof(Size), "20, 20")]
        public new Size ImageSize
        {
            get { return base.ImageSize; }
            set { base.ImageSize = value; }
        }

        public Folder SelectedFolder
        {
            get { return selectedFolder; }
            set
            {
                // Only a different reference counts; assigning the current folder raises nothing.
                if (selectedFolder != value)
                {
                    selectedFolder = value;
                    refreshText();
                    SelectedFolderChanged();
                }
            }
        }

        [Localizable(true)]
        public string NoFolderText
        {
            get { return noAccountText; }
            set
            {
                noAccountText = value;
                refreshText();
            }
        }

        public Image NoFolderImage
        {
            get { return noAccountImage; }
            set
            {
                noAccountImage = value;
                refreshText();
            }
        }

        /// <summary>
        /// Hidden from the designer because refreshText derives it from the selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public override bool DropDownCreatingPostponed
        {
            get { return true; }
        }

        public event EventHandler FolderChanged;

        public ControlToolStripButtonFolders()
        {
            components = new Container();

            this.AllowImageInvert = false;
            this.Image = null;

            this.ImageSize = new Size(20, 20);

            // DropDownSplit is turned off only outside design mode.
            if (!UIUtils.DesignMode)
                this.DropDownSplit = false;
        }

        /// <summary>
        /// Configures the subclass tree as a single-choice picker, 300x400, without checkboxes or
        /// drag-drop, with account nodes selectable. It wraps the tree in a bordered DropDownPanel
        /// and returns the popup helper as the dropdown.
        /// </summary>
        protected override ToolStripDropDown CreateDropDown()
        {
            controlFolders = getControlFolders();

            controlFolders.BackColor = SystemColors.Window;
            controlFolders.Location = new Point(0, 0);
            controlFolders.Size = new Size(300, 400);
            controlFolders.Margin = new Padding(0, 0, 0, 0);
            controlFolders.ShowCheckboxes = false;
            controlFolders.ComboBoxMode = true;
            controlFolders.AllowDragDrop = false;
            controlFolders.SelectableAccountFolders = true;
            controlFolders.FolderSelect += controlFolders_FolderSelect;
            controlFolders.KeyDown += controlFolders_KeyDown;

            DropDownPanel d = new DropDownPanel(controlFolders);
            d.BorderStyle = BorderStyle.FixedSingle;

            popupHelper = new PopupWindowHelper(components);
            popupHelper.AssignControl(d);

            return popupHelper;
        }

        protected override void OnDropDownOpening(CancelEventArgs e)
        {
            base.OnDropDownOpening(e);
            settingFolder = true;
            // Syncs the tree to the current selection; controlFolders must already exist from
            // CreateDropDown.
            controlFolders.SelectedFolder = SelectedFolder;
            settingFolder = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the current selection's account needs unhooking, because after each
                // SelectedFolderChanged call oldFolder equals selectedFolder.
                var account = selectedFolder != null ? GetAccountForFolder(selectedFolder) : null;

                if (account != null)
                    account.Configuration.PropertyChanged -= Configuration_PropertyChanged;

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Accounts are compared after GetAccountForFolder resolution. For example, moving between
        /// two folders of the same account leaves the single handler in place instead of adding a
        /// second one.
        /// </summary>
        protected virtual void SelectedFolderChanged()
        {
            FolderChanged?.Invoke(this, EventArgs.Empty);

            var oldAccount = oldFolder != null ? GetAccountForFolder(oldFolder) : null;
            var newAccount = selectedFolder != null ? GetAccountForFolder(selectedFolder) : null;

            if (oldAccount != newAccount)
            {
                if (oldAccount != null)
                    oldAccount.Configuration.PropertyChanged -= Configuration_PropertyChanged;

                if (newAccount != null)
                    newAccount.Configuration.PropertyChanged += Configuration_PropertyChanged;
            }

            oldFolder = selectedFolder;
        }

        protected string getDisplayText()
        {
            // Falls back to NoFolderText when nothing is selected or DisplayName is null.
            return SelectedFolder?.DisplayName ?? NoFolderText;
        }

        protected string getToolTipText()
        {
            return SelectedFolder?.DisplayPath ?? string.Empty;
        }

        /// <summary>
        /// Uses the folder's own account avatar, rendered at the scaled size. Otherwise it returns
        /// NoFolderImage unchanged if it is a Bitmap, a Bitmap copy if it is another Image, or
        /// null.
        /// </summary>
        private Image getDisplayImage(Size size)
        {
            IAccountWithFolder account = SelectedFolder?.Account;

            if (account != null)
                return AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, size));

            Bitmap bitmapImage = NoFolderImage as Bitmap;

            if (bitmapImage != null)
                return bitmapImage;

            if (NoFolderImage != null)
                return new Bitmap(NoFolderImage);

            return null;
        }

        private void refreshText()
        {
            if (selectedFolder != null)
            {
                ToolTipText = getToolTipText();
                Text = getDisplayText();
                // A fresh list holds the avatar at ImageSize and at double size. With the default
                // 20x20, those are 20x20 and 40x40.
                ImageList = new RenriVel.Common.UI.ImageList.ImageList();

                Image image = getDisplayImage(ImageSize);

                if (image != null)
                    ImageList.AddImageCustomSize(image, ImageSize);

                image = getDisplayImage(CommonUIUtils.Mul(ImageSize, 2));

                if (image != null)
                    ImageList.AddImageCustomSize(image, CommonUIUtils.Mul(ImageSize, 2));
            }
            else
            {
                // Without a selection the image list is left untouched and the plain Image shows
                // NoFolderImage.
                ToolTipText = string.Empty;
                Text = noAccountText;
                Image = noAccountImage;
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // Re-renders the avatar because ScaleUtils.Scale gives a different pixel size after
            // scaling.
            refreshText();
        }

        protected override Size GetImageSizeForPreferredHeight()
        {
            // Preferred height is based on a scaled 16x16, independent of ImageSize.
            return ScaleUtils.Scale(this, new Size(16, 16));
        }

        #region controlFolders Events

        private void controlFolders_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter closes the popup and raises FolderChanged again for the unchanged
                // selection.
                popupHelper.Close();
                SelectedFolderChanged();
            }
        }

        private void controlFolders_FolderSelect(object sender, FolderChangeEventArgs e)
        {
            controlFolders folders = sender as controlFolders;

            // A pick is accepted only outside the sync guard, when non-null, when its Type flags
            // share a bit with FolderType, and when it differs from the current folder.
            if (!settingFolder && folders.SelectedFolder != null && (folders.SelectedFolder.Type & FolderType) != 0
                && folders.SelectedFolder != selectedFolder)
            {
                // Stores what GetSubstituteFolder returns for the pick and FolderType, which need
                // not be the clicked folder. The field is written directly, so refreshText and
                // SelectedFolderChanged are called here instead of by the setter.
                selectedFolder = RenriVel.Accounts.AccountUtils.GetSubstituteFolder(folders.SelectedFolder, FolderType);
                refreshText();
                SelectedFolderChanged();

                if (!settingFolder)
                    popupHelper.Close();
            }
        }

        private IAccount GetAccountForFolder(Folder folder)
        {
            IAccount account = folder.Account;

            // Climbs BindingAccount links until an account is not bindable, has no binding
            // account, or is bound to Program.AccountManager. For A bound to B bound to the
            // manager, the result is B.
            while (account is IBindableAccount bindableAccount
                && bindableAccount.BindingAccount != null
                && bindableAccount.BindingAccount != Program.AccountManager)
            {
                account = bindableAccount.BindingAccount;
            }

            return account;
        }

        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only avatar changes matter; the refresh is posted through SafeBeginInvoke and runs
            // only if the configuration's account is an IAccountWithFolder.
            if (e.PropertyName == nameof(AccountConfiguration.Avatar) || e.PropertyName == nameof(AccountConfiguration.AvatarType))
            {
                this.SafeBeginInvoke(new MethodInvoker(() =>
                {
                    if (Program.AccountManager.GetAccountById((sender as IAccountConfiguration).ConfigurationUID) is IAccountWithFolder)
                        refreshText();
                }));
            }
        }

        #endregion
    }
}
