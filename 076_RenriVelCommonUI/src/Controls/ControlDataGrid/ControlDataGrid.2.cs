/*
 * Bridges the data grid's WinForms parts and AppKit views on macOS. ScrollView and PartContainer
 * place grid parts inside native hosts, send mouse and keyboard messages back to the grid in grid
 * coordinates, and keep native background colors matched to the grid's BackColor.
 * RENRILIOScrollView and PartView steer hit testing so clicks reach the grid view and wheel events
 * reach the body scroll view. MouseLeaveDetector filters enter and leave messages so the grid sees
 * a single enter and leave while the pointer crosses its subviews. ScrollWheel starts trackpad
 * swipe tracking on a row, and SwipeTrackingHandlerInternal turns gesture progress into
 * swipedRowOffset with a formula for each phase.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Mac;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Windows.Forms.Mac;

using AppKit;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
	public partial class ControlDataGrid : AutomationViewUserControl, IRoundedCornersControl
	{
		/// <summary>
		/// Holds the column layout twice: once for main rows, and once for expanded sub-item rows
		/// in the subItems* fields. The valid field marks whether the stored lists and left/right
		/// bounds can be used.
		/// </summary>
		protected class ColumnCache
		{
			public List<DataGridColumn> columns = new List<DataGridColumn>();

			public int left;

			public int right;

			public bool someNotFixedColumn;

			public List<DataGridColumn> subItemsColumns = new List<DataGridColumn>();

			public int subItemsLeft;

			public int subItemsRight;

			public bool subItemsSomeNotFixedColumn;

			public bool valid;

			public DataGridColumn dummyColumn;
		}

		/// <summary>
		/// A row position. Index and Top place it, Group is its group, and a negative InnerIndex
		/// marks the group's header row rather than an item inside it.
		/// </summary>
		protected struct Item
		{
			public int Index;

			public int InnerIndex;

			public int Top;

			public DataGridGroup Group;

			public bool IsGroupHeader => InnerIndex < 0;
		}

		/// <summary>
		/// Painting surface for one region of the grid. It holds no drawing logic of its own and
		/// hands each paint to the grid's delegate after the base paint.
		/// </summary>
		protected class Part : UserControl
		{
			public delegate void DrawDelegate(Part part, PaintEventArgs args);

			/// <summary>
			/// RENRILIOScrollView.GridControl reads this field to find the owning grid from a
			/// document view's handle.
			/// </summary>
			internal ControlDataGrid grid;

			private DrawDelegate drawDelegate;

			public Part(ControlDataGrid grid, DrawDelegate drawDelegate)
			{
				this.grid = grid;
				this.drawDelegate = drawDelegate;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				drawDelegate?.Invoke(this, e);
			}

			protected override void Dispose(bool disposing)
			{
				// Clearing the delegate makes any paint that arrives during or after disposal do
				// nothing instead of calling into the grid.
				drawDelegate = null;
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Hosts a document control inside a native RENRILIOScrollView. scrollView is null until
		/// IMacNativeControl.CreateView runs, which is why the scroller setters check it before
		/// pushing values.
		/// </summary>
		public class ScrollView : Control, IMacNativeControl
		{
			internal ControlDataGrid grid;

			internal RENRILIOScrollView scrollView;

			internal Control document;

			private bool hasHorizontalScroller;

			private bool hasVerticalScroller;

			/// <summary>
			/// Assigning a different control goes through SetDocument, which installs its native
			/// view as the scroll view's document view. Assigning the same instance does nothing.
			/// </summary>
			public virtual Control Document
			{
				get
				{
					return document;
				}
				set
				{
					if (document != value)
					{
						SetDocument(value);
					}
				}
			}

			/// <summary>
			/// The flag is stored locally so CreateView can apply it later. Once the native view
			/// exists, changes are pushed straight to it.
			/// </summary>
			public virtual bool HasHorizontalScroller
			{
				get
				{
					return hasHorizontalScroller;
				}
				set
				{
					if (hasHorizontalScroller != value)
					{
						hasHorizontalScroller = value;
						if (scrollView != null)
						{
							scrollView.HasHorizontalScroller = value;
						}
					}
				}
			}

			public virtual bool HasVerticalScroller
			{
				get
				{
					return hasVerticalScroller;
				}
				set
				{
					if (hasVerticalScroller != value)
					{
						hasVerticalScroller = value;
						if (scrollView != null)
						{
							scrollView.HasVerticalScroller = value;
						}
					}
				}
			}

			/// <summary>
			/// Subscribes to grid.BackColorChanged. Dispose removes the handler, so the grid's
			/// event stops referring to this control.
			/// </summary>
			public ScrollView(ControlDataGrid grid, Control document)
			{
				this.grid = grid;
				this.document = document;
				SetStyle(ControlStyles.StandardClick, value: false);
				grid.BackColorChanged += Grid_BackColorChanged;
			}

			/// <summary>
			/// Matches the document's color to the grid and makes its native view the document
			/// view. NotSizable stops AppKit from resizing it, so the document control itself
			/// decides the scrollable extent.
			/// </summary>
			protected virtual void SetDocument(Control document)
			{
				this.document = document;
				document.BackColor = grid.BackColor;
				NSView nSView = document.GetNSView(true);
				if (nSView != null)
				{
					nSView.AutoresizingMask = NSViewResizingMask.NotSizable;
					scrollView.DocumentView = nSView;
				}
			}

			/// <summary>
			/// Builds the native scroll view at the control's current bounds. It applies the stored
			/// scroller flags, the grid color and the grid scroll bars' control size, attaches any
			/// document given earlier, and routes scroll phase changes to the grid.
			/// </summary>
			public NSView CreateView()
			{
				scrollView = new RENRILIOScrollView(base.Bounds.ToCGRect());
				scrollView.AutohidesScrollers = true;
				scrollView.HasHorizontalScroller = HasHorizontalScroller;
				scrollView.HasVerticalScroller = HasVerticalScroller;
				scrollView.BackgroundColor = grid.BackColor.ToNSColor();
				NSScroller verticalScroller = scrollView.VerticalScroller;
				if (verticalScroller != null)
				{
					verticalScroller.ControlSize = grid.vScrollBar.GetControlSize();
				}
				NSScroller horizontalScroller = scrollView.HorizontalScroller;
				if (horizontalScroller != null)
				{
					horizontalScroller.ControlSize = grid.hScrollBar.GetControlSize();
				}
				if (document != null)
				{
					SetDocument(document);
				}
				scrollView.ScrollPhaseChanged += grid.ScrollView_ScrollPhaseChanged;
				return scrollView;
			}

			/// <summary>
			/// Removes both event handlers and clears DocumentView before disposing the document,
			/// so the native scroll view no longer points at the disposed control's view. The
			/// IsDisposed check keeps a second call from repeating this.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (!base.IsDisposed && disposing)
				{
					grid.BackColorChanged -= Grid_BackColorChanged;
					if (scrollView != null)
					{
						scrollView.ScrollPhaseChanged -= grid.ScrollView_ScrollPhaseChanged;
						scrollView.DocumentView = null;
					}
					document?.Dispose();
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Pushes the grid's new BackColor to the native background and to the document, each
			/// only when its handle is non-zero.
			/// </summary>
			protected void Grid_BackColorChanged(object sender, EventArgs e)
			{
				if (scrollView != null && scrollView.Handle != IntPtr.Zero)
				{
					scrollView.BackgroundColor = grid.BackColor.ToNSColor();
				}
				if (document != null && document.Handle != IntPtr.Zero)
				{
					document.BackColor = grid.BackColor;
				}
			}

			/// <summary>
			/// For message 512, the location is shifted by bodyContainer's location and the message
			/// is re-sent to the grid. For example, (10,5) with bodyContainer at (0,24) becomes
			/// (10,29). For 522 and 526, the message is swallowed with result 1 unless bit value 8
			/// of WParam is set, in which case normal processing runs.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				switch (m.Msg)
				{
				case 512:
				{
					Point location = CommonUIUtils.GetLocation(m);
					location.Offset(grid.bodyContainer.Location);
					CommonUIUtils.SetLocation(ref m, location);
					WinApi.Win32.SendMessage(grid.Handle, m.Msg, m.WParam, m.LParam);
					break;
				}
				case 522:
				case 526:
					if (((int)m.WParam & 8) == 0)
					{
						m.Result = (IntPtr)1;
						break;
					}
					base.WndProc(ref m);
					break;
				default:
					base.WndProc(ref m);
					break;
				}
			}
		}

		/// <summary>
		/// Carries the gesture phase and momentum phase reported by RENRILIOScrollView.ScrollWheel.
		/// </summary>
		internal class ScrollPhaseEventArgs : EventArgs
		{
			public NSEventPhase Phase { get; set; }

			public NSEventPhase MomentumPhase { get; set; }
		}

		/// <summary>
		/// NSScrollView subclass that steers hit testing toward the grid view. It raises events
		/// when the scroll gesture phase changes and after the clip view is reflected.
		/// </summary>
		internal class RENRILIOScrollView : NSScrollView
		{
			private NSEventPhase phase;

			private NSEventPhase momentumPhase;

			private NSView gridView;

			private ControlDataGrid gridControl;

			/// <summary>
			/// Resolved lazily from the grid's handle and cached. While GridControl cannot be found
			/// it stays null and is retried on the next access.
			/// </summary>
			private NSView GridView
			{
				get
				{
					if (gridView == null)
					{
						gridView = GridControl?.Handle.ToNSObject() as NSView;
					}
					return gridView;
				}
			}

			/// <summary>
			/// Found by mapping DocumentView's handle back to a WinForms control. This works only
			/// when that control is a Part, whose grid field names the owner; the result is cached
			/// once found.
			/// </summary>
			private ControlDataGrid GridControl
			{
				get
				{
					if (gridControl == null && DocumentView != null && Control.FromHandle(DocumentView.Handle) is Part part)
					{
						gridControl = part.grid;
					}
					return gridControl;
				}
			}

			public event ScrollPhaseEventHandler ScrollPhaseChanged;

			public event EventHandler DidReflectScrolledClipView;

			/// <summary>
			/// Constructor taking an existing native handle, used when the runtime wraps an
			/// Objective-C instance.
			/// </summary>
			public RENRILIOScrollView(NativeHandle handle)
				: base(handle)
			{
			}

			public RENRILIOScrollView(CGRect frameRect)
				: base(frameRect)
			{
			}

			/// <summary>
			/// A point outside every subview goes to the grid view. During a scroll-wheel event, a
			/// hit on the document view or a scroller becomes ContentView so the scroll view
			/// handles the wheel. Otherwise, a hit on the view whose Identifier is BodyIdentifier
			/// is redirected to the grid view.
			/// </summary>
			public override NSView HitTest(CGPoint aPoint)
			{
				NSView nSView = base.HitTest(aPoint);
				if (nSView == null)
				{
					return GridView;
				}
				NSEvent currentEvent = NSApplication.SharedApplication.CurrentEvent;
				if (currentEvent != null && currentEvent.Type == NSEventType.ScrollWheel)
				{
					NativeHandle? handle = nSView?.Handle;
					NativeHandle? handle2 = DocumentView?.Handle;
					if (handle == handle2 || nSView is NSScroller)
					{
						return ContentView;
					}
					return nSView;
				}
				if (nSView.Identifier == BodyIdentifier && GridView != null)
				{
					return GridView;
				}
				return nSView;
			}

			/// <summary>
			/// Scrolls normally first. It then raises ScrollPhaseChanged only when the phase or
			/// momentum phase differs from the last values seen, or when IsCoarseScroll() is true,
			/// so a continuous gesture gives one event per phase transition.
			/// </summary>
			public override void ScrollWheel(NSEvent theEvent)
			{
				base.ScrollWheel(theEvent);
				if (theEvent.Phase != phase || theEvent.MomentumPhase != momentumPhase || theEvent.IsCoarseScroll())
				{
					phase = theEvent.Phase;
					momentumPhase = theEvent.MomentumPhase;
					this.ScrollPhaseChanged?.Invoke(this, new ScrollPhaseEventArgs
					{
						Phase = phase,
						MomentumPhase = momentumPhase
					});
				}
			}

			/// <summary>
			/// Raised after the base call, so handlers run once the base has reflected the clip
			/// view.
			/// </summary>
			public override void ReflectScrolledClipView(NSClipView cView)
			{
				base.ReflectScrolledClipView(cView);
				this.DidReflectScrolledClipView?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Hosts a grid part in a native PartView that clips to its bounds and stretches the part
		/// to fill it. It forwards input messages to the grid.
		/// </summary>
		public class PartContainer : UserControl, IMacNativeControl
		{
			private ControlDataGrid grid;

			private PartView view;

			private Control control;

			/// <summary>
			/// The control passed to the constructor is attached only here, because SetDocument
			/// adds nothing while view is null.
			/// </summary>
			public NSView CreateView()
			{
				view = new PartView(grid, control);
				if (control != null)
				{
					SetDocument(control);
				}
				return view;
			}

			public PartContainer(ControlDataGrid grid, Control control)
			{
				this.grid = grid;
				this.control = control;
				SetStyle(ControlStyles.StandardClick, value: false);
				grid.BackColorChanged += Grid_BackColorChanged;
			}

			/// <summary>
			/// Keeps the hosted control's BackColor equal to the grid's.
			/// </summary>
			private void Grid_BackColorChanged(object sender, EventArgs e)
			{
				control.BackColor = grid.BackColor;
			}

			/// <summary>
			/// Unlike ScrollView.SetDocument, the native view is made width- and height-sizable so
			/// it follows PartView's size.
			/// </summary>
			protected virtual void SetDocument(Control document)
			{
				control = document;
				document.BackColor = grid.BackColor;
				NSView nSView = document.GetNSView(true);
				if (nSView != null && view != null)
				{
					nSView.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
					view?.AddSubview(nSView);
				}
			}

			/// <summary>
			/// Messages 512–525 and 672–673 have their location converted by grid.PartToLocal and
			/// are re-sent to the grid. Messages 256–271, 554–563 and 641–657 are re-sent
			/// unchanged. Only the remaining messages reach base.WndProc.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				int msg = m.Msg;
				if ((msg >= 512 && msg <= 525) || (msg >= 672 && msg < 674))
				{
					ConvertMouseParamsToGrid(ref m);
					WinApi.Win32.SendMessage(grid.Handle, m.Msg, m.WParam, m.LParam);
				}
				else if ((msg >= 256 && msg <= 271) || (msg >= 554 && msg <= 563) || (msg >= 641 && msg <= 657))
				{
					WinApi.Win32.SendMessage(grid.Handle, m.Msg, m.WParam, m.LParam);
				}
				else
				{
					base.WndProc(ref m);
				}
			}

			/// <summary>
			/// Rewrites the location inside the message in place, so the forwarded copy carries
			/// grid coordinates.
			/// </summary>
			private void ConvertMouseParamsToGrid(ref Message m)
			{
				Point location = CommonUIUtils.GetLocation(m);
				location = grid.PartToLocal(this, location);
				CommonUIUtils.SetLocation(ref m, location);
			}

			/// <summary>
			/// Removes the handler, then detaches the hosted control's native view from its
			/// superview before disposing it. The control is disposed only if its handle was
			/// created.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				grid.BackColorChanged -= Grid_BackColorChanged;
				if (control != null && control.IsHandleCreated)
				{
					(Runtime.GetNSObject(control.Handle) as NSView)?.RemoveFromSuperviewWithoutNeedingDisplay();
					control.Dispose();
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Native view behind PartContainer. It paints the background, reports hits on the hosted
		/// control as itself, and hands wheel events to the body scroll view.
		/// </summary>
		private class PartView : NSView
		{
			private ControlDataGrid grid;

			private Control control;

			private NSView gridView;

			/// <summary>
			/// Looked up from the grid's handle once that handle exists, then cached.
			/// </summary>
			protected NSView GridView
			{
				get
				{
					if (gridView == null && grid.IsHandleCreated)
					{
						gridView = Runtime.GetNSObject<NSView>(grid.Handle);
					}
					return gridView;
				}
			}

			public PartView(ControlDataGrid grid, Control control)
			{
				this.grid = grid;
				this.control = control;
				// Clipping keeps the hosted view's drawing inside this view's bounds.
				System.Windows.Forms.Mac.Extensions.SetClipsToBounds(this, true);
			}

			/// <summary>
			/// Constructor used when the runtime wraps an existing native instance. It creates a
			/// new grid and control so neither field is null.
			/// </summary>
			public PartView(NativeHandle handle)
				: base(handle)
			{
				grid = new ControlDataGrid();
				control = new Control();
			}

			/// <summary>
			/// Fills the dirty rectangle with headerBackColor1 when this view's handle equals the
			/// header's handle. Otherwise it uses brushBackColor's color, or Color.Empty when that
			/// brush is null.
			/// </summary>
			public override void DrawRect(CGRect dirtyRect)
			{
				Color value = ((base.Handle == grid.header.Handle) ? grid.headerBackColor1 : (grid.brushBackColor?.Color ?? Color.Empty));
				CGContext cGContext = NSGraphicsContext.CurrentContext.CGContext;
				cGContext.SetFillColor(value.ToCGColor());
				cGContext.FillRect(dirtyRect);
			}

			/// <summary>
			/// A hit landing exactly on the hosted control's own view is reported as this view.
			/// Hits on any other view are returned unchanged.
			/// </summary>
			public override NSView HitTest(CGPoint aPoint)
			{
				NSView nSView = base.HitTest(aPoint);
				IntPtr handle = ((nSView == null) ? IntPtr.Zero : (IntPtr)nSView.Handle);
				if (control != null && handle == control.Handle)
				{
					return this;
				}
				return nSView;
			}

			/// <summary>
			/// Wheel events over a part are passed to the body's native scroll view instead of
			/// being handled here.
			/// </summary>
			public override void ScrollWheel(NSEvent theEvent)
			{
				grid.bodyContainer.scrollView.ScrollWheel(theEvent);
			}
		}

		private partial class MouseLeaveDetector : IMessageFilter
		{
			private const int WM_MOUSE_ENTER = 1025;

			private ControlDataGrid grid;

			/// <summary>
			/// True between the enter forwarded to the grid and the matching leave. It is used to
			/// drop repeated enters and leaves coming from the grid's subviews.
			/// </summary>
			private bool isInside;

			public MouseLeaveDetector(ControlDataGrid grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// Returning true drops the message before dispatch. Only WM_MOUSE_ENTER and 675 (the
			/// message OnMouseLeave handles) are inspected; every other message passes.
			/// </summary>
			public bool PreFilterMessage(ref Message m)
			{
				int msg = m.Msg;
				if (msg != 675)
				{
					if (msg == WM_MOUSE_ENTER)
					{
						return OnMouseEnter(ref m);
					}
				}
				else
				{
					return OnMouseLeave(ref m);
				}
				return false;
			}

			/// <summary>
			/// When IsItMeOrMySubview accepts m.HWnd, the first enter is retargeted to the grid
			/// handle and passed on, and later ones while inside are dropped. An enter on any other
			/// window while inside means the pointer left the grid, so a leave is synthesized for
			/// it.
			/// </summary>
			private bool OnMouseEnter(ref Message m)
			{
				if (IsItMeOrMySubview(m.HWnd))
				{
					if (isInside)
					{
						return true;
					}
					isInside = true;
					m.HWnd = grid.Handle;
				}
				else if (isInside)
				{
					isInside = false;
					SendLeaveToGrid(m.WParam);
				}
				return false;
			}

			/// <summary>
			/// A leave from an unrelated window passes through. A leave while not inside, or while
			/// the pointer is still within the grid's screen rectangle, is dropped. Only a real
			/// exit clears isInside and is retargeted to the grid.
			/// </summary>
			private bool OnMouseLeave(ref Message m)
			{
				if (!IsItMeOrMySubview(m.HWnd))
				{
					return false;
				}
				if (!isInside)
				{
					return true;
				}
				if (IsMouseOverGrid())
				{
					return true;
				}
				isInside = false;
				m.HWnd = grid.Handle;
				return false;
			}

			private bool IsMouseOverGrid()
			{
				// With a parent, the parent converts Bounds, since Bounds is in parent
				// coordinates. Without one, the grid converts its own client rectangle.
				Rectangle rectangle = ((grid.Parent != null) ? grid.Parent.RectangleToScreen(grid.Bounds) : grid.RectangleToScreen(grid.ClientRectangle));
				return rectangle.Contains(Control.MousePosition);
			}

			/// <summary>
			/// Delivers message 675 synchronously through grid.WndProc, with the triggering WParam
			/// and a zero LParam.
			/// </summary>
			private void SendLeaveToGrid(IntPtr wParam)
			{
				Message m = Message.Create(grid.Handle, 675, wParam, IntPtr.Zero);
				grid.WndProc(ref m);
			}
		}

		/// <summary>
		/// Snapshot taken before a collection change: the focused and selected objects in expanded
		/// sub-item rows. They are stored by object so their rows can be found again after indices
		/// shift.
		/// </summary>
		protected struct DataGridItemsCollectionChanged<TItem>
		{
			public object expandedFocused;

			public List<object> expandedSelected;

			public NotifyCollectionChangedEventArgs e;
		}

		protected struct ColumnTextMeasure
		{
			public Font font;
		}

		protected struct HeaderTextMeasure
		{
			public Font font;
		}

		private static readonly Brush transparentBrush = new SolidBrush(Color.Transparent);

		private static readonly DataGridColumn dummyColumn = new DataGridColumn("dummy", "", 0);

		private static readonly NSString NSScrollViewWillStartLiveScrollNotification = new NSString("NSScrollViewWillStartLiveScrollNotification");

		private static readonly NSString NSScrollViewDidEndLiveScrollNotification = new NSString("NSScrollViewDidEndLiveScrollNotification");

		/// <summary>
		/// Only a Began phase starts swipe tracking; every path returns true. It hides the tooltip
		/// and ends a swipe still open on another row. The tracking range follows the initial X
		/// delta: ScrollingDeltaX -3 gives [-1,0], +3 gives [0,1], and 0 gives [0,0].
		/// </summary>
		public bool ScrollWheel(NSEvent e)
		{
			if (e.Phase != NSEventPhase.Began)
			{
				return true;
			}
			toolTipHelper.Hide();
			int row = GetRow(PointToClient(Control.MousePosition));
			if (swipedRow >= 0 && swipedRow != row)
			{
				endSwipe();
			}
			NSEventSwipeTrackingOptions nSEventSwipeTrackingOptions = NSEventSwipeTrackingOptions.LockDirection;
			NFloat minDeltaX = ((e.ScrollingDeltaX < (NFloat)0.0) ? ((NFloat)(-1)) : ((NFloat)0));
			NFloat maxDeltaX = ((e.ScrollingDeltaX > (NFloat)0.0) ? ((NFloat)1) : ((NFloat)0));
			// The offset of a row already partly swiped is kept, so the new gesture continues from
			// it.
			initialSwipedRowOffset = swipedRowOffset;
			swipeStartingPoint = (CGPoint)Control.MousePosition;
			swipedRowEventArgs.Cancel = false;
			// Each gesture flips oddSwipe and picks the matching handler. A handler from an
			// earlier gesture that is still called then sees the mismatch and sets stop, so only
			// the latest tracking moves the row.
			oddSwipe = !oddSwipe;
			isDirectionInvertedFromDevice = e.IsDirectionInvertedFromDevice;
			try
			{
				e.TrackSwipeEvent(nSEventSwipeTrackingOptions, minDeltaX, maxDeltaX, oddSwipe ? OddSwipeHandler : ((NSEventTrackHandler)EvenSwipeHandler));
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Tracking gesture failed: {ex}");
			}
			return true;
		}

		protected void OddSwipeHandler(NFloat gestureAmount, NSEventPhase eventPhase, bool isComplete, ref bool stop)
		{
			if (oddSwipe)
			{
				SwipeTrackingHandler(gestureAmount, eventPhase, isComplete, ref stop);
			}
			else
			{
				stop = true;
			}
		}

		protected void EvenSwipeHandler(NFloat gestureAmount, NSEventPhase eventPhase, bool isComplete, ref bool stop)
		{
			if (!oddSwipe)
			{
				SwipeTrackingHandler(gestureAmount, eventPhase, isComplete, ref stop);
			}
			else
			{
				stop = true;
			}
		}

		/// <summary>
		/// Exceptions are logged instead of leaving the tracking callback.
		/// </summary>
		protected void SwipeTrackingHandler(NFloat gestureAmount, NSEventPhase eventPhase, bool isComplete, ref bool stop)
		{
			try
			{
				SwipeTrackingHandlerInternal(gestureAmount, eventPhase, isComplete, ref stop);
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Failed tracking gesture: {ex}");
			}
		}

		/// <summary>
		/// gestureAmount is negated unless the device direction is inverted. num is the starting
		/// offset as a fraction of the width; for example, an offset of 60 on width 300 gives 0.2.
		/// </summary>
		protected void SwipeTrackingHandlerInternal(NFloat gestureAmount, NSEventPhase eventPhase, bool isComplete, ref bool stop)
		{
			if (!isDirectionInvertedFromDevice)
			{
				gestureAmount = -gestureAmount;
			}
			NFloat num = ((base.Width == 0) ? 0 : ((NFloat)initialSwipedRowOffset / (NFloat)base.Width));
			if (eventPhase == NSEventPhase.Began)
			{
				swipePhase = ContextualSwipePhase.Dragging;
				swipedRow = GetRow(PointToClient(Control.MousePosition));
				// Direction compares the amount with -num. Starting from 0.2, an amount of -0.1
				// still counts as Right, because -0.1 >= -0.2.
				swipedRowDirection = ((gestureAmount >= -num) ? RowSwipeDirection.Right : RowSwipeDirection.Left);
				// The threshold is the swipe button width as a signed fraction of the width. For
				// example, a 75-pixel button on width 300 gives 0.25 for Right and -0.25 for Left.
				threshold = (NFloat)getSwipeButtonWidth() / (NFloat)base.Width * (NFloat)((swipedRowDirection == RowSwipeDirection.Right) ? 1 : (-1));
				mouseOverSwipeRect = false;
				swipedObject = getBoundObject(swipedRow) ?? GetGroupForRowIndex(swipedRow);
				swipedRowEventArgs = new DataGridRowSwipeEventArgs(swipedObject, swipedRowDirection);
				this.RowSwipeStart?.Invoke(this, swipedRowEventArgs);
				// A handler that cancels RowSwipeStart abandons the gesture and clears the swipe
				// state.
				if (swipedRowEventArgs.Cancel)
				{
					swipedRow = -1;
					swipedObject = null;
					swipePhase = ContextualSwipePhase.None;
					stop = true;
					return;
				}
				setCurrentOperation(DataGridOperation.RowSwiping);
			}
			else if (eventPhase == NSEventPhase.Ended)
			{
				releasePoint = gestureAmount;
				// On release, a gesture moving against an already open offset becomes
				// ReverseUnswiping, otherwise LongUnswiping. Passing ±0.66 in the swipe direction
				// with the matching Full*RowSwipeToPerformAction set becomes LongFinishing
				// instead.
				swipePhase = (((initialSwipedRowOffset > 0 && gestureAmount < (NFloat)0.0) || (initialSwipedRowOffset < 0 && gestureAmount > (NFloat)0.0)) ? ContextualSwipePhase.ReverseUnswiping : ContextualSwipePhase.LongUnswiping);
				if ((swipedRowDirection == RowSwipeDirection.Left && FullLeftRowSwipeToPerformAction && (double)gestureAmount <= -0.66) || (swipedRowDirection == RowSwipeDirection.Right && FullRightRowSwipeToPerformAction && (double)gestureAmount >= 0.66))
				{
					swipePhase = ContextualSwipePhase.LongFinishing;
				}
			}
			else if (eventPhase == NSEventPhase.Cancelled)
			{
				// A release opposite to the starting fraction reverses. Otherwise the row unswipes
				// only when it was open and |num + amount| is under half the threshold, and
				// finishes in every other case.
				releasePoint = gestureAmount;
				if ((num > (NFloat)0.0 && releasePoint < (NFloat)0.0) || (num < (NFloat)0.0 && releasePoint > (NFloat)0.0))
				{
					swipePhase = ContextualSwipePhase.ReverseCancelling;
				}
				else
				{
					swipePhase = ((initialSwipedRowOffset != 0 && Math.Abs((double)(num + gestureAmount)) < Math.Abs((double)(threshold / 2))) ? ContextualSwipePhase.Unswiping : ContextualSwipePhase.Finishing);
				}
			}
			// While dragging, or in any phase when nothing was open at the start, the direction is
			// recomputed. A change raises RowSwipeStart again with new args for the other side.
			if (initialSwipedRowOffset == 0 || eventPhase == NSEventPhase.Changed)
			{
				RowSwipeDirection rowSwipeDirection = ((gestureAmount >= -num) ? RowSwipeDirection.Right : RowSwipeDirection.Left);
				if (swipedRowDirection != rowSwipeDirection)
				{
					swipedRowDirection = rowSwipeDirection;
					swipedRowEventArgs = new DataGridRowSwipeEventArgs(swipedObject, swipedRowDirection);
					this.RowSwipeStart?.Invoke(this, swipedRowEventArgs);
				}
			}
			// The new offset is the starting offset plus the width times the phase mapping. For
			// example, width 300, start 0, dragging at 0.2 gives 60. A redraw is posted only when
			// the pixel offset changes.
			int num2 = initialSwipedRowOffset + SwipeOffsetFromPhase(swipePhase, releasePoint, threshold, gestureAmount);
			if (swipedRowOffset != num2)
			{
				swipedRowOffset = num2;
				BeginInvoke((Action)delegate
				{
					InvalidateWithCheck(swipedRow);
				});
			}
			// Completion is forced when a long finish passes 1.02, or when an unswipe has brought
			// the row within 2 pixels of closed.
			isComplete |= swipePhase == ContextualSwipePhase.LongFinishing && Math.Abs((double)gestureAmount) >= 1.02;
			isComplete |= (swipePhase == ContextualSwipePhase.Unswiping || swipePhase == ContextualSwipePhase.LongUnswiping) && Math.Abs(swipedRowOffset) <= 2;
			// A long finish raises RowSwipeActionPerformed and snaps the row closed. The row then
			// stays in ActionHover if it remains open at least half a button width, otherwise it
			// returns to None, and tracking stops.
			if ((isComplete && swipePhase != ContextualSwipePhase.None) || (swipedRow < 0 || swipedRowEventArgs.Cancel))
			{
				if (swipePhase == ContextualSwipePhase.LongFinishing)
				{
					this.RowSwipeActionPerformed?.Invoke(this, new DataGridRowSwipeActionEventArgs(swipedRowEventArgs.BoundObject, swipedRowEventArgs.ActionTag, swipedRowEventArgs.SwipeDirection));
					swipedRowOffset = 0;
				}
				DataGridOperation newOperation = ((!swipedRowEventArgs.Cancel && Math.Abs(swipedRowOffset) >= getSwipeButtonWidth() / 2) ? DataGridOperation.ActionHover : DataGridOperation.None);
				setCurrentOperation(newOperation);
				swipePhase = ContextualSwipePhase.None;
				swipedObject = null;
				stop = true;
			}
		}

		/// <summary>
		/// Converts the fraction to pixels, truncating toward zero.
		/// </summary>
		private int SwipeOffsetFromPhase(ContextualSwipePhase phase, NFloat releasePoint, NFloat threshold, NFloat gestureAmount)
		{
			return (int)((NFloat)base.Width * PageSwipeToContextualSwipe(phase, releasePoint, threshold, gestureAmount));
		}

		/// <summary>
		/// Maps the gesture amount, which keeps changing after release, to an offset fraction
		/// relative to the start. Dragging, LongFinishing and the other unlisted phases use the
		/// amount as is. Zero-divisor guards return a plain value instead.
		/// </summary>
		private NFloat PageSwipeToContextualSwipe(ContextualSwipePhase phase, NFloat releasePoint, NFloat threshold, NFloat gestureAmount)
		{
			NFloat num = ((base.Width == 0) ? 0 : ((NFloat)initialSwipedRowOffset / (NFloat)base.Width));
			switch (phase)
			{
			// Runs from releasePoint at release to threshold - num at ±1, so the row rests at one
			// button width. For example, width 300 with threshold 0.25 ends at 75 pixels.
			case ContextualSwipePhase.Finishing:
			{
				NFloat num2 = (NFloat)((gestureAmount >= (NFloat)0.0) ? 1 : (-1)) - releasePoint;
				if (num2 == (NFloat)0.0)
				{
					return gestureAmount;
				}
				NFloat num3 = (gestureAmount - releasePoint) / num2;
				return releasePoint - num3 * (num + releasePoint - threshold);
			}
			// Ends at -num when the amount reaches 0, which cancels the starting offset and closes
			// the row.
			case ContextualSwipePhase.Unswiping:
			{
				if (releasePoint == (NFloat)0.0)
				{
					return -num;
				}
				NFloat num4 = (NFloat)Math.Abs((double)((num + releasePoint) / releasePoint));
				return -gestureAmount * num4 - num;
			}
			// Interpolates from releasePoint at release to -num at ±1, closing the row.
			case ContextualSwipePhase.LongUnswiping:
			{
				int num5 = ((gestureAmount >= (NFloat)0.0) ? 1 : (-1));
				NFloat num6 = releasePoint + (NFloat)(num5 * -1);
				if (num6 == (NFloat)0.0)
				{
					return gestureAmount;
				}
				NFloat num7 = -(num + releasePoint) / num6;
				return (releasePoint - gestureAmount) * num7 + releasePoint;
			}
			// Reaches -num at an amount of 0, closing the row.
			case ContextualSwipePhase.ReverseCancelling:
			{
				double num8 = Math.Abs((double)(num - releasePoint));
				if (num8 == 0.0)
				{
					return -num;
				}
				double num9 = (Math.Abs((double)releasePoint) - Math.Abs((double)threshold)) / num8;
				return gestureAmount * (NFloat)(float)num9 - num;
			}
			default:
				return gestureAmount;
			}
		}

		/// <summary>
		/// Records, by object, the focused row and selected rows inside the expanded block. Row r
		/// there maps to subItemsDataSource[r - subItemsExpandedItemRow - 1]; for example, an
		/// expanded item at row 4 makes row 5 sub-item 0.
		/// </summary>
		private void GetExpandedSubItems<TItem>(ref DataGridItemsCollectionChanged<TItem> args)
		{
			args.expandedFocused = (IsExpandedSubItemRow(focusedRow) ? getBoundObject(focusedRow) : null);
			args.expandedSelected = new List<object>(args.e.OldItems.Count);
			foreach (int selectedRow in SelectedRows)
			{
				if (IsExpandedSubItemRow(selectedRow))
				{
					args.expandedSelected.Add(subItemsDataSource[selectedRow - subItemsExpandedItemRow - 1]);
				}
			}
		}

		/// <summary>
		/// Each saved object still in subItemsDataSource gets row subItemsExpandedItemRow + index +
		/// 1 back, and objects no longer present are skipped. The focused one also becomes
		/// selectionMark. SelectedRows is added to, never cleared, here.
		/// </summary>
		private void RestoreExpandedSubItems<TItem>(ref DataGridItemsCollectionChanged<TItem> args)
		{
			if (subItemsDataSource == null)
			{
				return;
			}
			if (args.expandedFocused != null)
			{
				int num = subItemsDataSource.IndexOf(args.expandedFocused);
				if (num >= 0)
				{
					focusedRow = subItemsExpandedItemRow + num + 1;
					selectionMark = focusedRow;
				}
			}
			if (args.expandedSelected == null)
			{
				return;
			}
			foreach (object expandedSelected in args.expandedSelected)
			{
				int num2 = subItemsDataSource.IndexOf(expandedSelected);
				if (num2 >= 0)
				{
					SelectedRows.Add(subItemsExpandedItemRow + num2 + 1);
				}
			}
		}

		/// <summary>
		/// Width in pixels of the text on one unbounded line, using a measurement Graphics created
		/// and disposed on each call. The default flags add no padding and measure '&amp;'
		/// literally.
		/// </summary>
		private int MeasureText(string text, [Optional][DefaultParameterValue(TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix)] TextFormatFlags flags, ref ColumnTextMeasure measure)
		{
			using Graphics graphics = CommonPaintUtils.CreateGraphicsForMeasurement(this);
			Size size = TextRenderer.MeasureText(graphics, text, measure.font, new Size(int.MaxValue, int.MaxValue), flags);
			return size.Width;
		}

		/// <summary>
		/// Same measurement for header text with fixed flags. The separate measure structs pick the
		/// overload and supply the font.
		/// </summary>
		private int MeasureText(string text, ref HeaderTextMeasure measure)
		{
			using Graphics graphics = CommonPaintUtils.CreateGraphicsForMeasurement(this);
			Size size = TextRenderer.MeasureText(graphics, text, measure.font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
			return size.Width;
		}
	}
}
