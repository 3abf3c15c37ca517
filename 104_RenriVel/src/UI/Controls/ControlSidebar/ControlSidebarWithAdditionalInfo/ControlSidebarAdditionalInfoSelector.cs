/*
 * Keeps a sidebar strip of buttons, one per additional-info object, ordered by ascending Priority.
 * AddAdditionalInfo builds a button, attaches a context menu or a drop-down of sub-items, inserts
 * it at its sorted slot and subscribes to the info's PropertyChanged. Info_PropertyChanged then
 * moves, re-images, renames or repaints the matching button. Buttons are found again through their
 * Tag, which holds the info. RemoveAdditionalInfo and ClearAdditionalInfos undo both the button
 * and the subscription. Theme changes recolour buttons, and with HideIfNoItemVisible the overflow
 * button is hidden when no item is visible.
 */
using System.ComponentModel;
using System.Linq;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using WinFormsControlStyle = System.Windows.Forms.ControlStyles;
using WinFormsLayoutEventArgs = System.Windows.Forms.LayoutEventArgs;
using WinFormsPaintEventArgs = System.Windows.Forms.PaintEventArgs;
using ToolStripItem = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem;

namespace RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo
{
    public class ControlSidebarAdditionalInfoSelector : ControlSidebarSelectorBase
    {
        /// <summary>
        /// Registered infos in insertion order; whenever a position is needed, the sorted order by
        /// Priority is computed again from this list.
        /// </summary>
        private readonly List<SidebarAdditionalInfoWithImage> infos = new List<SidebarAdditionalInfoWithImage>();

        /// <summary>
        /// Owns the context menus made for info buttons and is disposed together with the selector.
        /// </summary>
        private IContainer components = new Container();

        /// <summary>
        /// Set only by CreateMoreButton, so it stays null until the base class asks for an overflow
        /// button.
        /// </summary>
        private ControlToolStripButton moreButton;

        [DefaultValue(true)]
        public bool HideIfNoItemVisible { get; set; } = true;

        public int InfoCount => this.infos.Count;

        /// <summary>
        /// True when any item is visible, or when no overflow button exists yet, or when that
        /// button is visible.
        /// </summary>
        public bool AnythingVisible => this.Items.Where(i => i.Visible).Count() > 0 || this.moreButton is null || this.moreButton.Visible;

        [DefaultValue(false)]
        public bool DrawBottomBorderLine { get; set; }

        public ControlSidebarAdditionalInfoSelector()
        {
            this.SetStyle(WinFormsControlStyle.ResizeRedraw, true);

            // The theme subscription is skipped in design mode; Dispose still removes the handler,
            // and removing one that was never added has no effect.
            if (!UIUtils.DesignMode)
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only managed disposal detaches from the infos, whose PropertyChanged delegates
                // otherwise keep referencing this selector.
                foreach (SidebarAdditionalInfoWithImage info in this.infos)
                    info.PropertyChanged -= Info_PropertyChanged;
            }

            base.Dispose(disposing);

            ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;

            if (components is not null)
                components.Dispose();
        }

        public void AddAdditionalInfo(SidebarAdditionalInfoWithImage info)
        {
            // The info is added before sorting so IndexOf can find its slot; with priorities 1, 5,
            // 9 and a new 5, the stable OrderBy keeps the older 5 first and gives index 2.
            this.infos.Add(info);

            // Detect where to insert this new box due to configured priority
            int index = this.infos.OrderBy(i => i.Priority).ToList().IndexOf(info);

            // Create and initialize the info button
            ControlSidebarAdditionalInfoButton infoButton = new ControlSidebarAdditionalInfoButton();
            infoButton.SidebarAdditionalInfo = info;

            infoButton.Margin = Padding.Empty;
            infoButton.Tag = info;
            infoButton.Text = info.DisplayText;
            infoButton.Image = info.Image;

            if (info.ImageList is not null)
                infoButton.ImageList = info.ImageList;

            // Menus are created with the components container, so they are disposed with the
            // selector.
            if (info.CanHaveContextMenu)
            {
                ContextMenuStripEx contextMenu = new ContextMenuStripEx(this.components);
                info.FillContextMenu(contextMenu.Items);
                infoButton.ContextMenuStrip = contextMenu;
            }

            // Infos with sub-items get a plain drop-down that is rebuilt on every opening;
            // ControlInfo_Click, which runs the info's Callback, is wired only for infos without
            // sub-items.
            if (info.SubItems.Count > 0)
            {
                infoButton.DropDownSplit = false;
                infoButton.DropDownArrowVisible = false;
                infoButton.RefreshToolstripItemsAfterOpening = true;
                infoButton.DropDownOpening += (sender, e) => this.RefreshAdditionalButton(infoButton);
                this.RefreshAdditionalButton(infoButton);
            }
            else infoButton.Click += ControlInfo_Click;

            this.SetButtonProperties(infoButton);
            this.SetColors(infoButton);

            this.Items.Insert(index, infoButton);
            CommonUIUtils.SetDpiByParent(infoButton);

            this.ItemsChanged();
            this.PerformLayout();

            // Subscribing last means any property change arrives after the button is in Items and
            // can be found by its Tag.
            info.PropertyChanged += Info_PropertyChanged;
        }

        public void RemoveAdditionalInfo(SidebarAdditionalInfoWithImage info)
        {
            // Buttons are matched by reference on Tag; an info without a button is still
            // unsubscribed and dropped from infos.
            ControlSidebarAdditionalInfoButton selectorButton = this.Items.Where(i => i.Tag == info).FirstOrDefault() as ControlSidebarAdditionalInfoButton;
            if (selectorButton is not null)
            {
                this.Items.Remove(selectorButton);
                selectorButton.Dispose();
            }

            info.PropertyChanged -= Info_PropertyChanged;

            this.infos.Remove(info);

            this.ItemsChanged();
            this.PerformLayout();
        }

        public void ClearAdditionalInfos()
        {
            this.SuspendLayout();

            foreach (SidebarAdditionalInfoWithImage info in this.infos)
                info.PropertyChanged -= Info_PropertyChanged;

            // Disposal runs over a snapshot of Items, so the loop is not affected if disposing
            // changes the collection.
            foreach (ToolStripItem button in new List<ToolStripItem>(this.Items))
                button.Dispose();

            this.Items.Clear();
            this.infos.Clear();

            this.ResumeLayout();

            this.ItemsChanged();
            this.PerformLayout();
        }

        public void SetActiveAdditionalInfo(SidebarAdditionalInfoWithImage info)
        {
            // Only the button whose Tag is this info ends up checked; null or an unknown info
            // unchecks all. Every item must be a ControlToolStripButton for this loop's cast.
            foreach (ControlToolStripButton button in this.Items)
            {
                button.Checked = button.Tag == info;
                this.SetColors(button);
            }
        }

        public void RefreshAdditionalInfo(SidebarAdditionalInfoWithImage info)
        {
            ControlSidebarAdditionalInfoButton selectorButton = this.Items.Where(i => i.Tag == info).FirstOrDefault() as ControlSidebarAdditionalInfoButton;
            if (selectorButton is not null)
                this.RefreshAdditionalButton(selectorButton);
        }

        private void RefreshAdditionalButton(ControlSidebarAdditionalInfoButton infoButton)
        {
            // The drop-down is rebuilt from scratch in ascending sub-item Priority; each entry
            // invokes its sub-info's Callback if one is set.
            infoButton.DropDownItems.Clear();

            foreach (SidebarAdditionalInfo subInfo in ((SidebarAdditionalInfoWithImage)infoButton.Tag.EnsureNotNull()).SubItems.OrderBy(i => i.Priority).ToList())
                infoButton.DropDownItems.Add(subInfo.DisplayText, null, (sender2, e2) => subInfo.Callback?.Invoke());
        }

        private void Info_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (this.Items.Where(b => b.Tag == sender).FirstOrDefault() is ControlSidebarAdditionalInfoButton infoButton)
            {
                SidebarAdditionalInfoWithImage info = sender as SidebarAdditionalInfoWithImage;

                if (e.PropertyName == "Priority")
                {
                    // A Priority change sorts the infos again and moves the existing button to its
                    // new slot, using the same index rule as AddAdditionalInfo.
                    int index = this.infos.OrderBy(i => i.Priority).ToList().IndexOf(info);

                    this.Items.MoveItem(infoButton, index);

                    this.ItemsChanged();
                    this.PerformLayout();
                }
                else if (e.PropertyName == "Image")
                    infoButton.Image = info.Image;
                else if (e.PropertyName == "ImageList")
                    infoButton.ImageList = info.ImageList ?? new RenriVel.Common.UI.ImageList.ImageList();
                else if (e.PropertyName == "DisplayText")
                    infoButton.Text = info.DisplayText;
                else if (e.PropertyName == "Decoration")
                    infoButton.Invalidate();
            }
        }

        private void ThemeManager_ThemeChanged(object? sender, EventArgs e)
        {
            foreach (Control control in this.Controls)
                if (control is ControlToolStripButton stripButton)
                    this.SetColors(stripButton);
        }

        private void ControlInfo_Click(object? sender, EventArgs e)
        {
            if (sender is ControlSidebarAdditionalInfoButton selectorButton)
                selectorButton.SidebarAdditionalInfo?.Callback?.Invoke();
        }

        protected override ControlToolStripButton CreateMoreButton()
        {
            // The created button is kept so OnLayout and AnythingVisible can reach it.
            this.moreButton = new ControlSidebarAdditionalInfoMoreButton();
            return this.moreButton;
        }

        protected override void OnLayout(WinFormsLayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // When HideIfNoItemVisible is set and no item is visible, the overflow button is
            // hidden and the strip repainted, which makes AnythingVisible false once that button
            // exists.
            if (this.HideIfNoItemVisible && this.Items.Where(i => i.Visible).Count() == 0)
            {
                if (this.moreButton is not null)
                    this.moreButton.Visible = false;

                this.Invalidate();
            }
        }

        protected override void OnPaint(WinFormsPaintEventArgs e)
        {
            base.OnPaint(e);

            // The border is drawn only when enabled, when there is bottom padding and when
            // something is visible.
            if (this.DrawBottomBorderLine && this.Padding.Bottom > 0 && this.AnythingVisible)
            {
                // The line sits at the lowest bottom edge among visible child controls, or at y 0
                // if none are visible; e.g. buttons ending at 30 and 32 put it at y 32.
                int bottom = 0;
                foreach (Control btn in this.Controls)
                    if (btn.Visible)
                        bottom = Math.Max(bottom, btn.Bottom);

                using Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine);
                e.Graphics.DrawLine(pen, 0, bottom, this.Width, bottom);
            }
        }
    }
}
