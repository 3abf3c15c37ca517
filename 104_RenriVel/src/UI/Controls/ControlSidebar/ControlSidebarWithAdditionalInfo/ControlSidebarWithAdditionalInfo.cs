/*
 * Sidebar that, when minimized, shows two extra vertical selectors of image items below its box
 * selector. The selectors are filled through paired Add, Remove and Clear methods, each of which
 * recomputes visibility. A selector is shown only while the sidebar is minimized and holds at
 * least one item. OnLayout splits the height left under the header and box selector between the
 * two, snapping to multiples of the sidebar width, and OnPaint draws a separator above the box
 * selector. BeginUpdate and EndUpdate extend the base batching to both selectors.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo
{
    [SuppressMessage("Usage", "BG0006:Usage of the UI designer", Justification = "There's no issue with minimized being changed")]
    public class ControlSidebarWithAdditionalInfo : ControlSidebar
    {
        public ControlSidebarWithAdditionalInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When minimized, the box selector becomes vertical with no padding; when expanded, it is
        /// horizontal with a one-pixel top padding. Visibility is recomputed because it depends on
        /// Minimized.
        /// </summary>
        protected override void OnMinimizedChanged(EventArgs e)
        {
            base.OnMinimizedChanged(e);

            sidebarBoxesSelector.Direction = Minimized ?
                ToolStripDirection.Vertical : ToolStripDirection.Horizontal;
            sidebarBoxesSelector.Alignment = SidebarAlignment;
            sidebarBoxesSelector.Padding = Minimized ? 
                Padding.Empty : new Padding(0, 1, 0, 0);

            this.setAdditionalInfoSelectorVisibility();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // This probably happens on construction
            if(this.controlSidebarAdditionalInfoSelector1 == null)
                return;

            // Sizing runs only when minimized at run time with selector2 visible and taller than
            // zero and the sidebar wider than zero; otherwise the selectors keep their current
            // heights.
            if (Minimized && !UIUtils.DesignMode &&
                this.controlSidebarAdditionalInfoSelector2.Visible && this.controlSidebarAdditionalInfoSelector2.Height > 0 &&
                this.Width > 0)
            {
                // The height of this control should be the height of the box selector + appropriately sized additional info selectors
                int overallHeight = Height - sidebarBoxesSelector.GetPreferredSize(Size.Empty).Height - HeaderHeight;
                // Each item is treated as a square as wide as the sidebar, so the width stands for
                // one item's size including padding.
                int iconSizeAndPadding = Width;

                // Check if everything fits
                if (controlSidebarAdditionalInfoSelector1.Visible)
                {
                    // Check if there's enough space for both additional info control, and a bit more
                    if (overallHeight > (iconSizeAndPadding * 2) + 1)
                    {
                        // There is enough space, now first resize the 1st one to snap to multiple of size+padding, if it has more than 1 rows to show
                        Size preferredSize = controlSidebarAdditionalInfoSelector1.GetPreferredSize(Size.Empty);
                        // Selector1 is shrunk only when its preferred height would fill the space
                        // to within one pixel. Its height is then rounded down to whole items plus
                        // its vertical padding, e.g. overallHeight 370, width 40 and padding 0
                        // give 370 - 10 = 360.
                        if (overallHeight <= preferredSize.Height + 1)
                        {
                            controlSidebarAdditionalInfoSelector1.Height =
                                overallHeight
                                    - (overallHeight % iconSizeAndPadding)
                                    + controlSidebarAdditionalInfoSelector1.Padding.Vertical;
                        }

                        // Then resize the 2nd one to snap to multiple of size+padding, as long as its not 1 element bigger then necessary, or if there's enough space for the panel at least.
                        if (overallHeight - controlSidebarAdditionalInfoSelector1.Height - 1 >= 2 * this.Width)
                        {
                            // Reached when at least two items' worth (2 × width) remain under
                            // selector1 after a one-pixel gap. Example: overallHeight 370,
                            // selector1 at 100 and width 40 leave 269 pixels for selector2, placed
                            // directly below. Had selector1 snapped to 360, only 9 would remain,
                            // and selector2 would be hidden by zero height.
                            controlSidebarAdditionalInfoSelector2.Top = controlSidebarAdditionalInfoSelector1.Bottom;
                            controlSidebarAdditionalInfoSelector2.Height = overallHeight - controlSidebarAdditionalInfoSelector1.Height - 1;
                        }
                        else
                        {
                            controlSidebarAdditionalInfoSelector2.Height = 0;
                        }
                    }
                    else
                    {
                        // Only show the 1st one
                        controlSidebarAdditionalInfoSelector2.Height = 0;
                        // With room for under about two items, selector2 is hidden by zero height
                        // and selector1 takes all of overallHeight.
                        controlSidebarAdditionalInfoSelector1.Height = overallHeight;
                    }
                }
                else // Only the 2nd one is present
                {
                    // With selector1 hidden, selector2 takes the whole remaining height.
                    controlSidebarAdditionalInfoSelector2.Height = overallHeight;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Minimized)
            {
                // Draw a separator line below horizontal header if present (+1 pixel below/in between boxes selector and additional info selector)
                using (Pen separatorPen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
                {
                    // The separator runs across the full width one pixel above the box selector,
                    // and only when that selector is visible.
                    int y = sidebarBoxesSelector.Top - 1;
                    if (sidebarBoxesSelector.Visible)
                        e.Graphics.DrawLine(separatorPen, 0, y, Width, y);
                }
            }
        }

        protected override void OnBoxExpanded(ControlSidebarBox box, EventArgs e)
        {
            base.OnBoxExpanded(box, e);
            // After the base handling, the box selector's active entry is kept in step with the
            // box that was just expanded.
            sidebarBoxesSelector.SetActiveBoxInfo(getBoxInfo(box));
        }

        #region Member variables

        private IContainer components;
        /// <summary>
        /// Lower selector; in the minimized layout it sits directly under selector1 and gets the
        /// remaining space.
        /// </summary>
        protected ControlSidebarAdditionalInfoSelector controlSidebarAdditionalInfoSelector2;
        /// <summary>
        /// Upper selector; sized first in OnLayout.
        /// </summary>
        protected ControlSidebarAdditionalInfoSelector controlSidebarAdditionalInfoSelector1;

        #endregion
        
        #region Additional info methods

        /// <summary>
        /// Adding, removing or clearing changes the item count, so each of these recomputes
        /// visibility; refresh and set-active leave the count alone and skip it.
        /// </summary>
        public void AddAdditionalInfo1(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector1.AddAdditionalInfo(info);
            this.setAdditionalInfoSelectorVisibility();
        }

        public void RemoveAdditionalInfo1(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector1.RemoveAdditionalInfo(info);
            this.setAdditionalInfoSelectorVisibility();
        }

        public void RefreshAdditionalInfo1(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector1.RefreshAdditionalInfo(info);
        }

        public void ClearAdditionalInfo1()
        {
            controlSidebarAdditionalInfoSelector1.ClearAdditionalInfos();
            this.setAdditionalInfoSelectorVisibility();
        }

        public void SetActiveAdditionalInfo1(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector1.SetActiveAdditionalInfo(info);
        }

        /// <summary>
        /// Same operations as the group above, applied to the second selector.
        /// </summary>
        public void AddAdditionalInfo2(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector2.AddAdditionalInfo(info);
            this.setAdditionalInfoSelectorVisibility();
        }

        public void RemoveAdditionalInfo2(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector2.RemoveAdditionalInfo(info);
            this.setAdditionalInfoSelectorVisibility();
        }

        public void RefreshAdditionalInfo2(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector2.RefreshAdditionalInfo(info);
        }

        public void ClearAdditionalInfo2()
        {
            controlSidebarAdditionalInfoSelector2.ClearAdditionalInfos();
            this.setAdditionalInfoSelectorVisibility();
        }

        public void SetActiveAdditionalInfo2(SidebarAdditionalInfoWithImage info)
        {
            controlSidebarAdditionalInfoSelector2.SetActiveAdditionalInfo(info);
        }

        private void setAdditionalInfoSelectorVisibility()
        {
            // Both selectors are hidden whenever the sidebar is expanded, and an empty selector
            // stays hidden even when minimized.
            controlSidebarAdditionalInfoSelector1.Visible = Minimized && controlSidebarAdditionalInfoSelector1.InfoCount > 0;
            controlSidebarAdditionalInfoSelector2.Visible = Minimized && controlSidebarAdditionalInfoSelector2.InfoCount > 0;
            // The divider under selector1 is drawn only when selector2 is shown beneath it.
            controlSidebarAdditionalInfoSelector1.DrawBottomBorderLine = controlSidebarAdditionalInfoSelector1.Visible && controlSidebarAdditionalInfoSelector2.Visible;

            // Whenever the sidebar is minimized, selector2 is moved to the front of the child
            // z-order.
            if(Minimized)
                controlSidebarAdditionalInfoSelector2.BringToFront();
        }

        #endregion

        public override void BeginUpdate()
        {
            base.BeginUpdate();

            // Child layout is suspended after the base starts its update.
            controlSidebarAdditionalInfoSelector1.SuspendLayout();
            controlSidebarAdditionalInfoSelector2.SuspendLayout();
        }

        public override void EndUpdate()
        {
            // Resumed in reverse order, so the selectors resume before the base ends its update.
            controlSidebarAdditionalInfoSelector1.ResumeLayout();
            controlSidebarAdditionalInfoSelector2.ResumeLayout();

            base.EndUpdate();
        }

        #region Component Designer generated code

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarWithAdditionalInfo));
            this.controlSidebarAdditionalInfoSelector2 = new RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo.ControlSidebarAdditionalInfoSelector();
            this.controlSidebarAdditionalInfoSelector1 = new RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo.ControlSidebarAdditionalInfoSelector();
            this.SuspendLayout();
            // 
            // controlSidebarAdditionalInfoSelector2
            // 
            this.controlSidebarAdditionalInfoSelector2.AllowImageInvert = false;
            resources.ApplyResources(this.controlSidebarAdditionalInfoSelector2, "controlSidebarAdditionalInfoSelector2");
            this.controlSidebarAdditionalInfoSelector2.Direction = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripDirection.Vertical;
            this.controlSidebarAdditionalInfoSelector2.ItemsPadding = new System.Windows.Forms.Padding(12);
            this.controlSidebarAdditionalInfoSelector2.MaxVisibleVerticalItems = -1;
            this.controlSidebarAdditionalInfoSelector2.MoreButtonAlignment = RenriVel.Common.UI.Controls.ControlToolStrip.MoreButtonAlignment.Stretch;
            this.controlSidebarAdditionalInfoSelector2.Name = "controlSidebarAdditionalInfoSelector2";
            this.controlSidebarAdditionalInfoSelector2.VerticalItemsAlignment = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripVerticalAlignment.Stretch;
            // 
            // controlSidebarAdditionalInfoSelector1
            // 
            resources.ApplyResources(this.controlSidebarAdditionalInfoSelector1, "controlSidebarAdditionalInfoSelector1");
            this.controlSidebarAdditionalInfoSelector1.Direction = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripDirection.Vertical;
            this.controlSidebarAdditionalInfoSelector1.DrawBottomBorderLine = true;
            this.controlSidebarAdditionalInfoSelector1.ItemsPadding = new System.Windows.Forms.Padding(12);
            this.controlSidebarAdditionalInfoSelector1.MoreButtonAlignment = RenriVel.Common.UI.Controls.ControlToolStrip.MoreButtonAlignment.Stretch;
            this.controlSidebarAdditionalInfoSelector1.Name = "controlSidebarAdditionalInfoSelector1";
            this.controlSidebarAdditionalInfoSelector1.VerticalItemsAlignment = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripVerticalAlignment.Stretch;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.controlSidebarAdditionalInfoSelector2);
            this.Controls.Add(this.controlSidebarAdditionalInfoSelector1);
            this.Name = "ControlSidebarWithAdditionalInfo";
            this.Controls.SetChildIndex(this.controlSidebarAdditionalInfoSelector1, 0);
            this.Controls.SetChildIndex(this.controlSidebarAdditionalInfoSelector2, 0);
            this.Controls.SetChildIndex(this.sidebarBoxesSelector, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
