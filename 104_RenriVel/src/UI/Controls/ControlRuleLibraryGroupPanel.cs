/*
 * Wraps one group of rule templates in an expandable panel with a title header and a cards grid
 * that is visible only while expanded. The panel sizes itself to header plus margins plus the
 * grid's preferred height, and re-fits when its width changes. Events from the grid are re-raised
 * with the panel as sender. Edge navigation from the grid is served by finding the sibling group
 * panels in order, opening the neighbour, running the supplied focus callback on its grid, and
 * clearing this group's selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.UI.Controls.WizardControls;

namespace RenriVel.UI.Controls
{
    public class ControlRuleLibraryGroupPanel : ControlExpandablePanel
    {
        /// <summary>
        /// Gap around the cards grid on every side, in unscaled pixels.
        /// </summary>
        internal const int ContentMargin = 12;

        private readonly ControlRuleLibraryCards cards;
        /// <summary>
        /// Set while OnSizeChanged assigns Height, so the size change that assignment causes does
        /// not re-enter the fitting code.
        /// </summary>
        private bool updatingHeight;

        public ControlRuleLibraryGroupPanel(string title, IList<RuleLibraryTemplateItem> items)
        {
            Text = title;

            cards = new ControlRuleLibraryCards
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Margin = Padding.Empty,
                Visible = false
            };

            cards.SetTemplates(items);
            // Re-raised with this panel as sender, so listeners can tell which group's selection
            // changed.
            cards.SelectedTemplateChanged += (_, _) => SelectedTemplateChanged?.Invoke(this, EventArgs.Empty);
            cards.ItemDoubleClicked += (_, _) => TemplateDoubleClicked?.Invoke(this, EventArgs.Empty);
            cards.NavigateToNextGroup += Cards_NavigateToNextGroup;
            cards.NavigateToPreviousGroup += Cards_NavigateToPreviousGroup;
            Controls.Add(cards);
        }

        public RuleLibraryTemplateItem SelectedTemplate => cards.SelectedTemplate;

        public event EventHandler SelectedTemplateChanged;

        public event EventHandler TemplateDoubleClicked;

        protected override Padding DefaultMargin => Padding.Empty;

        protected override bool ShowExpandArrow => false;

        public void ClearSelection()
        {
            cards.ClearCurrentSelection();
        }

        /// <summary>
        /// Header, top margin, grid, bottom margin. With a scale factor of 1 and width 944 the grid
        /// gets 920, which for the 7-item example gives 358, so the panel needs CollapsedHeight +
        /// 382.
        /// </summary>
        public int GetPreferredExpandedHeight(int width)
        {
            int contentMargin = ScaleUtils.Scale(this, ContentMargin);
            int contentWidth = Math.Max(0, width - 2 * contentMargin);
            int cardsHeight = cards.GetPreferredHeight(contentWidth);
            return CollapsedHeight + contentMargin + cardsHeight + contentMargin;
        }

        public int GetTotalCollapsedHeight()
        {
            return CollapsedHeight;
        }

        protected override void OnExpandedChanged(EventArgs e)
        {
            // Grid visibility follows Expanded; the height is recomputed after the base handler
            // has processed the change.
            cards.Visible = Expanded;
            base.OnExpandedChanged(e);
            UpdateHeight();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Expanded is read before the base handler runs, so the decision uses the state at the
            // moment of the click; only left clicks within the header collapse.
            bool collapseWhenExpanded = Expanded && e.Button == MouseButtons.Left && e.Location.Y <= headerHeight;

            base.OnMouseClick(e);

            if (collapseWhenExpanded)
            {
                Expanded = false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateHeight();
        }

        private void UpdateHeight()
        {
            Height = Expanded ? GetPreferredExpandedHeight(Width) : GetTotalCollapsedHeight();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // When the width changes while expanded, the height is refitted to the new number of
            // card rows.
            if (Expanded && !updatingHeight)
            {
                int preferredHeight = GetPreferredExpandedHeight(Width);

                if (Height != preferredHeight)
                {
                    updatingHeight = true;
                    Height = preferredHeight;
                    updatingHeight = false;
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            int contentMargin = ScaleUtils.Scale(this, ContentMargin);
            int top = headerHeight + contentMargin;
            int height = Height;

            // The grid fills the area below the header inside the margins; sizes are clamped at
            // zero for very small panels.
            cards.Bounds = new Rectangle(contentMargin, top, Math.Max(0, Width - 2 * contentMargin), Math.Max(0, height - top - contentMargin));
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // Header strip colour shows whether the group is open.
            e.Graphics.FillRectangle(Expanded ? expandedBrush : collapsedBrush, 0, 0, Width, headerHeight);
        }

        private void Cards_NavigateToNextGroup(object sender, Action<ControlRuleLibraryCards> focusTarget)
        {
            NavigateToSiblingGroup(offset: 1, focusTarget);
        }

        private void Cards_NavigateToPreviousGroup(object sender, Action<ControlRuleLibraryCards> focusTarget)
        {
            NavigateToSiblingGroup(offset: -1, focusTarget);
        }

        /// <summary>
        /// At the first or last group, or when this panel is not in the list, nothing happens and
        /// the key stays consumed. Expanded is set before the callback runs, so focus lands in an
        /// open group, and this group's selection is then cleared so only one group shows a
        /// selection.
        /// </summary>
        private void NavigateToSiblingGroup(int offset, Action<ControlRuleLibraryCards> focusTarget)
        {
            var groups = GetSiblingPanelsInOrder();
            int currentIndex = groups.IndexOf(this);
            int targetIndex = currentIndex + offset;

            if (currentIndex < 0 || targetIndex < 0 || targetIndex >= groups.Count)
            {
                return;
            }

            var target = groups[targetIndex];
            target.Expanded = true;
            focusTarget(target.cards);
            ClearSelection();
        }

        /// <summary>
        /// Order comes from the container's ExpandablePanels when the parent is one, otherwise from
        /// the parent's controls sorted by Top; with no parent the list is empty and navigation
        /// does nothing.
        /// </summary>
        private List<ControlRuleLibraryGroupPanel> GetSiblingPanelsInOrder()
        {
            if (Parent is ControlExpandablePanelContainer container)
            {
                var groups = new List<ControlRuleLibraryGroupPanel>();

                foreach (ControlExpandablePanel panel in container.ExpandablePanels)
                {
                    if (panel is ControlRuleLibraryGroupPanel group)
                    {
                        groups.Add(group);
                    }
                }

                return groups;
            }

            if (Parent != null)
            {
                return Parent.Controls
                    .OfType<ControlRuleLibraryGroupPanel>()
                    .OrderBy(p => p.Top)
                    .ToList();
            }

            return new List<ControlRuleLibraryGroupPanel>();
        }
    }
}
