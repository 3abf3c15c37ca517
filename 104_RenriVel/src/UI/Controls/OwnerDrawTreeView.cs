/*
 * A tree view that paints every node itself instead of letting the native control draw. The native
 * custom-draw notification is answered with skip-default, and OnPaint walks the root nodes
 * recursively. For each visible row, GetNodeStates builds the states from selection and drag
 * drop-highlight, and OnDrawNode then paints the rounded gradient highlight, dotted lines, arrow
 * images, icons, text and check box. The horizontal scroll offset cached from WM_HSCROLL is
 * subtracted from x positions both when painting and in IsPointOnArrow, so the two must keep the
 * same geometry. focusedByMouseDown and preventSetFocus are flags set by mouse, focus and
 * selection events; they pick active or inactive colours and suppress focus messages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Relies on ControlStyles.UserPaint so the whole client area comes from OnPaint; most state
    /// changes that alter appearance end in Invalidate because nothing is repainted natively.
    /// </summary>
    public class OwnerDrawTreeView : TreeViewEx
    {
        // Message constants
        private const int SB_HORZ = 0x0;
        private const int WM_ERASEBKGND = 0x0014;
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x20A;
        private const int WM_NOTIFY = 0x204E;
        private const int TV_FIRST = 0x1100;
        private const int TVM_SELECTITEM = TV_FIRST + 11;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_KILLFOCUS = 0x0008;
        private const int WM_CAPTURECHANGED = 0x0215;

        // Holds the horizontal scroll position
        private int hScrollPosition = 0;
        // Holds the node that had the mouse down
        private TreeNode mouseDownNode = null;
        // True if the treeview has focus by mouse click
        private bool focusedByMouseDown = false;
        /// <summary>
        /// Set only for the duration of base.OnAfterSelect; while true, WndProc drops WM_SETFOCUS
        /// and WM_KILLFOCUS without passing them on.
        /// </summary>
        private bool preventSetFocus = false;


        // Image for expanded nodes
        private Bitmap arrowExpanded;
        // Image for collapsed nodes
        private Bitmap arrowCollapsed;

        #region Color properties
        /// <summary>
        /// The top colour of the vertical gradient behind the selected node when the tree is
        /// active; the 2 field below is the bottom colour.
        /// </summary>
        internal Color selectedNodeBackColor1;
        [DefaultValue(typeof(Color), "0xf8fbff")]
        public Color SelectedNodeBackColor1
        {
            get { return selectedNodeBackColor1; }
            set
            {
                if(selectedNodeBackColor1 != value)
                {
                    selectedNodeBackColor1 = value;
                    Invalidate();
                }
            }
        }

        internal Color selectedNodeBackColor2;
        [DefaultValue(typeof(Color), "0xe3f0ff")]
        public Color SelectedNodeBackColor2
        {
            get { return selectedNodeBackColor2; }
            set
            {
                if(selectedNodeBackColor2 != value)
                {
                    selectedNodeBackColor2 = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Sets both gradient ends to one value, which gives a flat fill; the getter reports only
        /// the top colour.
        /// </summary>
        public Color SelectedNodeBackColor
        {
            get { return selectedNodeBackColor1; }
            set
            {
                selectedNodeBackColor1 =
                    selectedNodeBackColor2 = value;
            }
        }

        internal Color selectedNodeBorderColor;
        [DefaultValue(typeof(Color), "0x84acdd")]
        public Color SelectedNodeBorderColor
        {
            get { return selectedNodeBorderColor; }
            set
            {
                if(selectedNodeBorderColor != value)
                {
                    selectedNodeBorderColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The inactive pair is used when the tree lacks focus or got focus from a left mouse press
        /// (focusedByMouseDown).
        /// </summary>
        internal Color selectedInactiveNodeBackColor1;
        [DefaultValue(typeof(Color), "0xf9f9f9")]
        public Color SelectedInactiveNodeBackColor1
        {
            get { return selectedInactiveNodeBackColor1; }
            set
            {
                if(selectedInactiveNodeBackColor1 != value)
                {
                    selectedInactiveNodeBackColor1 = value;
                    Invalidate();
                }
            }
        }

        internal Color selectedInactiveNodeBackColor2;
        [DefaultValue(typeof(Color), "0xe6e6e6")]
        public Color SelectedInactiveNodeBackColor2
        {
            get { return selectedInactiveNodeBackColor2; }
            set
            {
                if(selectedInactiveNodeBackColor2 != value)
                {
                    selectedInactiveNodeBackColor2 = value;
                    Invalidate();
                }
            }
        }

        public Color SelectedInactiveNodeBackColor
        {
            get { return selectedInactiveNodeBackColor1; }
            set
            {
                selectedInactiveNodeBackColor1 =
                    selectedInactiveNodeBackColor2 = value;
            }
        }

        internal Color selectedInactiveNodeBorderColor;
        [DefaultValue(typeof(Color), "0xd2d2d2")]
        public Color SelectedInactiveNodeBorderColor
        {
            get { return selectedInactiveNodeBorderColor; }
            set
            {
                if(selectedInactiveNodeBorderColor != value)
                {
                    selectedInactiveNodeBorderColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Applied only to nodes with no Parent, overriding their own ForeColor; deeper nodes keep
        /// TreeNode.ForeColor.
        /// </summary>
        internal Color firstLevelNodeForeColor;
        [DefaultValue(typeof(Color), "ControlText")]
        public Color FirstLevelNodeForeColor
        {
            get { return firstLevelNodeForeColor; }
            set
            {
                if(firstLevelNodeForeColor != value)
                {
                    firstLevelNodeForeColor = value;
                    Invalidate();
                }
            }
        }
        #endregion

        public OwnerDrawTreeView()
            : base()
        {
            // UserPaint makes WinForms call OnPaint for this control, which is where all node
            // drawing starts; double buffering lets the full repaints caused by Invalidate happen
            // without flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Set default properties
            selectedNodeBackColor1 = Color.FromArgb(248, 251, 255);
            selectedNodeBackColor2 = Color.FromArgb(227, 240, 255);
            selectedInactiveNodeBackColor1 = Color.FromArgb(249, 249, 249);
            selectedInactiveNodeBackColor2 = Color.FromArgb(230, 230, 230);
            selectedNodeBorderColor = Color.FromArgb(132, 172, 221);
            selectedInactiveNodeBorderColor = Color.FromArgb(210, 210, 210);
            firstLevelNodeForeColor = Color.Black;

            // Load images
            arrowCollapsed = RenriVel.Properties.Resources.treeview_arrow_collapsed;
            arrowExpanded = RenriVel.Properties.Resources.treeview_arrow_expanded;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style |= 0x00008000; // TVS_NOHSCROLL
                return cp;
            }
        }

        /// <summary>
        /// Hides the base Indent so older systems get a minimum indent. On Win32NT with major
        /// version 6 or higher the value passes through. Otherwise it is raised to at least
        /// DisplaySettingsManager.Instance.Scale(15); if that returns 15, setting 10 gives 15 and
        /// setting 20 stays 20.
        /// </summary>
        public new int Indent
        {
            get { return base.Indent; }
            set
            {
                if(Environment.OSVersion.Platform == PlatformID.Win32NT &&
                    Environment.OSVersion.Version.Major > 5)
                {
                    base.Indent = value;
                }
                else
                {
                    base.Indent = Math.Max(
                        DisplaySettingsManager.Instance.Scale(15), value);
                }
            }
        }

        /// <summary>
        /// Mostly adds repaints before the normal handling, because scrolling and selection change
        /// what the owner-drawn rows must show.
        /// </summary>
        protected override void WndProc(ref Message messg)
        {
            switch(messg.Msg)
            {
                case WM_SETFOCUS:
                    // Returning here skips base.WndProc, so the message is swallowed while an
                    // AfterSelect handler runs.
                    if(preventSetFocus) return;
                    goto default;

                case WM_KILLFOCUS:
                    if(preventSetFocus) return;
                    goto default;

                case WM_VSCROLL:
                // Vertical scrolling moves every row, so the whole control is redrawn rather than
                // relying on the native scroll blit.
                case WM_MOUSEWHEEL:
                    Invalidate();
                    goto default;

                // The position is read before base processing, so it is the position when the
                // message arrives; without a horizontal scroll bar it is reset to 0.
                case WM_HSCROLL:
                    // Update the hScrollPosition
                    hScrollPosition = HScroll ?
                        NativeMethods.GetScrollPos(Handle, SB_HORZ) : 0;
                    Invalidate();

                    goto default;

                case TVM_SELECTITEM:
                    Invalidate();
                    goto default;

                // Answering custom draw with skip-default stops the native control from drawing
                // items over the owner-drawn output.
                case WM_NOTIFY:
                    NativeMethods.NMHDR nmhdr = (NativeMethods.NMHDR)messg.GetLParam(
                        typeof(NativeMethods.NMHDR));
                    switch(nmhdr.code)
                    {
                        case NativeMethods.NM_CUSTOMDRAW:
                            messg.Result = (IntPtr)4; // CDRF_SKIPDEFAULT
                            return;
                    }
                    goto default;

                // Losing capture ends any mouse-started focus, so the selection switches back to
                // the active colours if the tree is focused.
                case WM_CAPTURECHANGED:
                    focusedByMouseDown = false;
                    Invalidate();
                    goto default;

                default:
                    break;
            }

            base.WndProc(ref messg);
        }

        /// <summary>
        /// Only root nodes are passed in; DrawNode recurses into expanded children in tree order.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            foreach(TreeNode node in Nodes)
            {
                DrawNode(node, e.Graphics);
            }
        }

        /// <summary>
        /// Draw the node and any visible subnodes of the node.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="gr"></param>
        private void DrawNode(TreeNode node, Graphics gr)
        {
            // Nodes Bottom is less than the scroll position.
            if(node.Bounds.Top >= Height)
            {
                // Stops this node and its children once the row starts at or below the bottom
                // edge; the caller still visits later siblings, and each of those stops the same
                // way.
                return;
            }

            // Nodes Bottom is greater then the scroll position.
            if(node.Bounds.Bottom > 0)
            {
                // Rows above the top edge (Bottom <= 0) are not drawn, but their expanded children
                // are still visited. The row rectangle spans the full control width from x = 0 so
                // the highlight covers the whole line.
                DrawTreeNodeEventArgs de = new DrawTreeNodeEventArgs(gr, node,
                    new Rectangle(0, node.Bounds.Top, Width, node.Bounds.Height),
                    GetNodeStates(node));

                OnDrawNode(de);
            }
            // Parent is expanded
            if(node.IsExpanded)
            {
                // Children of collapsed nodes are never visited, so they cost nothing to paint.
                foreach(TreeNode subNode in node.Nodes)
                {
                    DrawNode(subNode, gr);
                }
            }
        }

        /// <summary>
        /// Determine node is scrolling over control,
        /// and should be shown as selected
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool IsDropHighlighted(TreeNode node)
        {
            // Asks the native control for the item's drop-highlight state bit, which TreeNode does
            // not expose; the mask requests the handle and state fields.
            NativeMethods.TVITEM tvItem = new NativeMethods.TVITEM();
            tvItem.hItem = node.Handle;
            tvItem.mask = 0x0018; // TVIF_HANDLE | TVIF_STATE
            tvItem.stateMask = NativeMethods.TVIS_DROPHILITED;

            // Create tv_item struct
            IntPtr ptr = Marshal.AllocHGlobal(
                Marshal.SizeOf(tvItem));
            Marshal.StructureToPtr(tvItem, ptr, false);

            // Send TVM_GETITEMW
            NativeMethods.SendMessage(this.Handle, 0x113E, IntPtr.Zero, ptr);
            tvItem = (NativeMethods.TVITEM)Marshal.PtrToStructure(ptr, typeof(NativeMethods.TVITEM));

            Marshal.FreeHGlobal(ptr);

            return (tvItem.state & NativeMethods.TVIS_DROPHILITED) != 0;
        }

        /// <summary>
        /// Declared flag values for device-context requests; nothing in this class reads them.
        /// </summary>
        [Flags]
        private enum DeviceContextValues : uint
        {
            /// <summary>
            /// DCX_WINDOW: Returns a DC that corresponds to the window rectangle rather
            /// than the client rectangle.
            /// </summary>
            Window = 0x00000001,
            /// <summary>
            /// DCX_CACHE: Returns a DC from the cache, rather than the OWNDC or CLASSDC
            /// window. Essentially overrides CS_OWNDC and CS_CLASSDC.
            /// </summary>
            Cache = 0x00000002,
            /// <summary>
            /// DCX_NORESETATTRS: Does not reset the attributes of this DC to the
            /// default attributes when this DC is released.
            /// </summary>
            NoResetAttrs = 0x00000004,
            /// <summary>
            /// DCX_CLIPCHILDREN: Excludes the visible regions of all child windows
            /// below the window identified by hWnd.
            /// </summary>
            ClipChildren = 0x00000008,
            /// <summary>
            /// DCX_CLIPSIBLINGS: Excludes the visible regions of all sibling windows
            /// above the window identified by hWnd.
            /// </summary>
            ClipSiblings = 0x00000010,
            /// <summary>
            /// DCX_PARENTCLIP: Uses the visible region of the parent window.
            /// </summary>
            ParentClip = 0x00000020,
            /// <summary>
            /// DCX_EXCLUDERGN: The clipping region identified by hrgnClip is excluded
            /// from the visible region of the returned DC.
            /// </summary>
            ExcludeRgn = 0x00000040,
            /// <summary>
            /// DCX_INTERSECTRGN: The clipping region identified by hrgnClip is intersected
            /// with the visible region of the returned DC.
            /// </summary>
            IntersectRgn = 0x00000080,
            /// <summary>
            /// DCX_EXCLUDEUPDATE: Unknown...Undocumented
            /// </summary>
            ExcludeUpdate = 0x00000100,
            /// <summary>
            /// DCX_INTERSECTUPDATE: Unknown...Undocumented
            /// </summary>
            IntersectUpdate = 0x00000200,
            /// <summary>
            /// DCX_LOCKWINDOWUPDATE: Allows drawing even if there is a LockWindowUpdate
            /// call in effect that would otherwise exclude this window. Used for
            /// drawing during tracking.
            /// </summary>
            LockWindowUpdate = 0x00000400,
            /// <summary>
            /// DCX_VALIDATE When specified with DCX_INTERSECTUPDATE, causes the DC to
            /// be completely validated. Using this function with both DCX_INTERSECTUPDATE
            /// and DCX_VALIDATE is identical to using the BeginPaint function.
            /// </summary>
            Validate = 0x00200000,
        }

        /// <summary>
        /// Paints one row from the states in e. Selected together with Focused gives a selection
        /// gradient, or none when HideSelection is set. Focused alone, produced for drop targets,
        /// gives the active gradient. Selected alone gives no highlight.
        /// </summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Check if bounds are nil
            if(e.Bounds.Width <= 0 || e.Bounds.Height <= 0) return;

            // Create background
            Brush backgroundBrush = SystemBrushes.Highlight;
            bool drawHighlighted = false;
            if(!((e.State & TreeNodeStates.Selected) == 0) ||
                !((e.State & TreeNodeStates.Focused) == 0))
            {
                drawHighlighted = false;

                if(!((e.State & TreeNodeStates.Selected) == 0))
                {
                    if(!((e.State & TreeNodeStates.Focused) == 0) && !HideSelection)
                    {
                        drawHighlighted = true;
                        // Active colours need real focus that was not gained by a left mouse
                        // press; a press-started focus uses the inactive pair until capture
                        // changes.
                        if(Focused && !focusedByMouseDown)
                        {
                            backgroundBrush = new LinearGradientBrush(
                                e.Bounds, selectedNodeBackColor1, selectedNodeBackColor2,
                                LinearGradientMode.Vertical);
                        }
                        else
                        {
                            backgroundBrush = new LinearGradientBrush(e.Bounds,
                                selectedInactiveNodeBackColor1,
                                selectedInactiveNodeBackColor2,
                                LinearGradientMode.Vertical);
                        }
                    }
                }
                else
                {
                    // Reached only for Focused without Selected, which GetNodeStates produces for
                    // a drop-highlighted node under the mouse during a left-button drag.
                    drawHighlighted = true;
                    backgroundBrush = new LinearGradientBrush(e.Bounds,
                        selectedNodeBackColor1,
                        selectedNodeBackColor2,
                        LinearGradientMode.Vertical);
                }

                if(drawHighlighted)
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    // The border follows the same active or inactive choice as the fill.
                    Color borderColor = Focused && !focusedByMouseDown ?
                        selectedNodeBorderColor :
                        selectedInactiveNodeBorderColor;

                    const int arcSize = 6;

                    using(Pen borderPen = new Pen(borderColor))
                    {
                        borderPen.EndCap = borderPen.StartCap = LineCap.Round;

                        int top = e.Bounds.Top;
                        // Height is reduced by one so the bottom border stays inside the row. A
                        // row at y 0 moves down one pixel so its top border is not clipped.
                        // Example: Top 0, Height 20 gives top 1, height 18, and the lower arcs
                        // start at 1 + 18 - 6 = 13.
                        int height = e.Bounds.Height - 1;
                        if(top == 0)
                        {
                            top++;
                            height--;
                        }

                        using(GraphicsPath path = new GraphicsPath())
                        {
                            // Four 6-pixel quarter arcs, clockwise from the top-left corner, make
                            // a rounded rectangle whose right edge sits one pixel inside the
                            // client width; CloseAllFigures joins them with straight edges.
                            path.AddArc(e.Bounds.Left,
                                                top, arcSize, arcSize, 180, 90);

                            path.AddArc(e.Bounds.Left + ClientSize.Width - 1 - arcSize,
                                                top, arcSize, arcSize, 270, 90);
                            
                            path.AddArc(e.Bounds.Left + ClientSize.Width - 1 - arcSize,
                                                top + height - arcSize, arcSize, arcSize, 0, 90);
                            
                            path.AddArc(e.Bounds.Left,
                                                top + height - arcSize, arcSize, arcSize, 90, 90);

                            path.CloseAllFigures();

                            e.Graphics.FillPath(backgroundBrush, path);
                            e.Graphics.DrawPath(borderPen, path);
                        }
                    }
                    // The brush is disposed only here, and on every path that sets drawHighlighted
                    // it is a newly created gradient, never the shared system brush.
                    e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

                    backgroundBrush.Dispose();
                }
            }

            const int offset = 6;
            // Left edge of the arrow for this node, shifted by the horizontal scroll. Example:
            // Level 2, Indent 19, no scroll gives 2 * 19 + 6 = 44. IsPointOnArrow repeats this
            // formula.
            int x = e.Node.Level * Indent + offset - hScrollPosition;

            // Draw lines
            // For first level nodes we draw an additional line for root (hidden)
            if(ShowLines)
            {
                Rectangle bounds = e.Node.Bounds;
                int middle = (bounds.Top + bounds.Bottom) / 2;
                Pen dashedLinePen = new Pen(Color.FromArgb(128, 128, 128));
                dashedLinePen.DashStyle = DashStyle.Dot;

                // Vertical guide lines sit at 12 pixels plus one Indent per level; only this
                // first-root case subtracts the scroll offset.
                int _x = offset * 2 - hScrollPosition;
                // First level
                if(e.Node.Level == 0 && e.Node.PrevNode == null)
                {
                    // The first root node has nothing above it, so its line runs only from the row
                    // middle down.
                    e.Graphics.DrawLine(dashedLinePen,
                        _x, middle, _x, bounds.Bottom);
                }
                else
                {
                    TreeNode parentNode = e.Node;
                    // Walks from the node up through its ancestors. Each one that has a next
                    // sibling draws a full-height line at its own level, so lines continue past
                    // this row toward later siblings. Example with Indent 19: a level-1 node whose
                    // parent has a next sibling draws at 19 + 12 = 31 and at 12.
                    for(int i = e.Node.Level; i >= 0; i--)
                    {
                        if(parentNode.NextNode != null)
                        {
                            _x = i * Indent + offset * 2;
                            e.Graphics.DrawLine(dashedLinePen,
                                _x, bounds.Top, _x, bounds.Bottom);
                        }
                        parentNode = parentNode.Parent;
                    }

                    // Joins the node to the line above at its own level, from the top of the row
                    // to the middle.
                    _x = e.Node.Level * Indent + offset * 2;
                    e.Graphics.DrawLine(dashedLinePen,
                        _x, bounds.Top, _x, middle);
                }
                // Horizontal stub from the guide line toward the node, 10 pixels long, starting 6
                // pixels right of the arrow position.
                e.Graphics.DrawLine(dashedLinePen,x + offset, middle, x + offset + 10, middle);
            }

            Size arrowSize = arrowCollapsed.Size;

            // Draw arrows
            if(ShowPlusMinus && e.Node.Nodes.Count > 0)
            {
                e.Graphics.DrawImage(
                    e.Node.IsExpanded ? arrowExpanded : arrowCollapsed,
                        new Point(x, e.Bounds.Top +
                            (e.Bounds.Height - arrowSize.Height) / 2));
            }
            // x is advanced by the arrow width even when no arrow is drawn, so the check-box gap
            // starts after the arrow slot on every row.
            x += arrowSize.Width;

            Rectangle textRect = e.Node.Bounds;
            // The text rectangle starts at the node's native label position and extends to the
            // right edge of the client area, so long text is cut at the control border.
            textRect.Width = ClientSize.Width - e.Node.Bounds.X;
            // bottomArea tracks the left edge of whatever follows the arrow: the image when one is
            // drawn, otherwise the text.
            int bottomArea = textRect.X;
            // Image
            if(ImageList != null)
            {
                // An index outside the list falls through to the ImageKey check, and after that to
                // moving the text left.
                if(e.Node.ImageIndex >= 0 && ImageList.Images.Count > e.Node.ImageIndex)
                {
                    bottomArea = e.Node.Bounds.X - ImageList.ImageSize.Width;
                    ImageList.Draw(e.Graphics,
                        new Point(bottomArea, e.Node.Bounds.Y +
                        (e.Node.Bounds.Height - ImageList.ImageSize.Height) / 2),
                        e.Node.ImageIndex);

                    
                }
                else
                {
                    if(!string.IsNullOrEmpty(e.Node.ImageKey) &&
                        ImageList.Images.ContainsKey(e.Node.ImageKey))
                    {
                        bottomArea = e.Node.Bounds.X - ImageList.ImageSize.Width;
                        e.Graphics.DrawImage(ImageList.Images[e.Node.ImageKey],
                        new Point(bottomArea, e.Node.Bounds.Y +
                            (e.Node.Bounds.Height - ImageList.ImageSize.Height) / 2));
                    }
                    else
                    {
                        // With an ImageList but no usable image, the text moves left into the
                        // empty image slot.
                        textRect.X -= ImageList.ImageSize.Width;
                        bottomArea = textRect.X;
                    }
                }
            }

            // Text
            if(!e.Node.IsEditing)
            {
                // The ellipsis is added only on highlighted rows. Text is not drawn while the
                // node's label is being edited.
                Color foreColor = e.Node.Parent == null ?
                    firstLevelNodeForeColor : e.Node.ForeColor;

                if(drawHighlighted)
                {
                    RenriVel.Common.UI.TextRendererEx.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? Font,
                        textRect, foreColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    RenriVel.Common.UI.TextRendererEx.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? Font,
                        textRect, foreColor, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
                }
            }

            // Checkbox
            if(bottomArea - x >= 16)
            {
                Size glyphSize = CheckBoxRenderer.GetGlyphSize(
                    e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);

                CheckBoxRenderer.DrawCheckBox(
                    e.Graphics,
                    new Point(
                        x + (bottomArea - x - glyphSize.Width) / 2,
                        e.Bounds.Y + (e.Bounds.Height - glyphSize.Height) / 2),
                        e.Node.Checked ?
                            System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal :
                            System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            }
        }

        /// <summary>
        /// Check if pt belongs to arrow collapse/expand icon
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool IsPointOnArrow(Point pt)
        {
            // Uses the same x formula and vertical centring as OnDrawNode, with the collapsed
            // arrow's size for both arrow states; a change to arrow placement there must be made
            // here too.
            if(!ShowPlusMinus) return false;

            // First make sure we have a node and this node has children
            TreeNode node = GetNodeAt(pt);
            if(node == null || node.Nodes.Count == 0) return false;

            // Calculate arrow bounds
            const int offset = 6;
            int x = node.Level * Indent + offset - hScrollPosition;

            Rectangle arrowRect = new Rectangle(new Point(
                x, node.Bounds.Top + (node.Bounds.Height - arrowCollapsed.Height) / 2),
                    arrowCollapsed.Size);

            return arrowRect.Contains(pt);
        }

        /// <summary>
        /// Returns one of the NodeState values.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private TreeNodeStates GetNodeStates(TreeNode node)
        {
            // Returns 0, Focused, or Selected | Focused. OnDrawNode's highlight cases depend on
            // these being the only combinations.
            TreeNodeStates states = 0;

            // A left-button drag over a drop-highlighted node other than the pressed one is
            // treated as a drop target.
            if(node != mouseDownNode && IsDropHighlighted(node) &&
                Control.MouseButtons == MouseButtons.Left)
            {
                if(ClientRectangle.Contains(PointToClient(Control.MousePosition)))
                {
                    // Inside the client area the drop target gets Focused only, which is drawn
                    // with the active gradient.
                    states = TreeNodeStates.Focused;
                }
                else
                {
                    // With the mouse outside the control during such a drag, only the selected
                    // node is highlighted.
                    if(node.IsSelected)
                    {
                        states = TreeNodeStates.Selected | TreeNodeStates.Focused;
                    }
                }
            }
            else
            {
                // Outside a drag, the selected node always reports both flags, so OnDrawNode
                // chooses the colours from focus.
                if(node.IsSelected)
                {
                    states = TreeNodeStates.Selected | TreeNodeStates.Focused;
                }
            }

            return states;
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            // Update to show all changes
            Invalidate();
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            // Update to show all changes
            Invalidate();
        }

        protected override void OnEnter(EventArgs e)
        {
            // Set focusedByMouseDown state
            focusedByMouseDown = (Control.MouseButtons & MouseButtons.Left) != 0;
            base.OnEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Get the node mouse is over
            TreeViewHitTestInfo info = HitTest(e.Location);

            // Save the node. Dont worry if it is null...we check elsewhere
            mouseDownNode = info.Node;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Reset mouse down information
            mouseDownNode = null;

            // Redraws because drop-highlight states read during painting may have changed when the
            // button was released.
            Invalidate();
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            // Set focus on the double click
            Focus();
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            // Clears any drop highlight left from a drag that moved off the control.
            Invalidate();
        }

        protected override void OnAfterSelect(System.Windows.Forms.TreeViewEventArgs e)
        {
            // Focus messages are swallowed while AfterSelect handlers run; the flag is reset right
            // after, so it stays set only during that call.
            preventSetFocus = true;
            base.OnAfterSelect(e);
            preventSetFocus = false;
        }

        /// <summary>Whether the tree shows its horizontal scroll bar (WS_HSCROLL in the window style).</summary>
        private bool HScroll => IsHandleCreated && (NativeMethods.GetWindowLong(Handle, NativeMethods.GWL_STYLE) & NativeMethods.WS_HSCROLL) != 0;

        /// <summary>The Win32 calls and structures the tree's message handling uses.</summary>
        private static class NativeMethods
        {
            /// <summary>
            /// Value of the custom-draw notification code compared in WndProc.
            /// </summary>
            public const int NM_CUSTOMDRAW = -12;
            public const int TVIS_DROPHILITED = 0x0008;
            public const int GWL_STYLE = -16;
            public const int WS_HSCROLL = 0x00100000;

            [StructLayout(LayoutKind.Sequential)]
            public struct NMHDR
            {
                public IntPtr hwndFrom;
                public IntPtr idFrom;
                public int code;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct TVITEM
            {
                public int mask;
                public IntPtr hItem;
                public int state;
                public int stateMask;
                public IntPtr pszText;
                public int cchTextMax;
                public int iImage;
                public int iSelectedImage;
                public int cChildren;
                public IntPtr lParam;
            }

            [DllImport("user32.dll")]
            public static extern int GetScrollPos(IntPtr hWnd, int nBar);

            [DllImport("user32.dll")]
            public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        }
    }
}
