/*
 * Extends MAUI's CarouselViewHandler for CarouselViewEx on Android. ConnectHandler subscribes to
 * the view's force events and DisconnectHandler removes them; a relayout request clears the custom
 * adapter's cached sizes. The adapter wraps each item in CarouselSizedItemContentView, which
 * measures its content against the base handler's private item width and height, reached through
 * UnsafeAccessor. A nested RecyclerView subclass decides when to intercept touches. It declines
 * during multitouch and for drags across the paging axis, and tells the view when scrolling
 * settles to idle.
 */
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Microsoft.Maui.Controls.Handlers.Items;
using Microsoft.Maui.Platform;
using RenriVel.Mobile.UI.Views;
using CarouselViewEx = RenriVel.Mobile.UI.Views.CarouselViewEx;
using ElementHandler = Microsoft.Maui.Handlers.ElementHandler;
namespace RenriVel.Mobile.Droid.Handlers.CarouselView;

public class CarouselViewExHandler : Microsoft.Maui.Controls.Handlers.Items.CarouselViewHandler
{

    /// <summary>
    /// UnsafeAccessor binds this extern to the base class's private GetItemWidth at runtime. If
    /// that member is renamed or its signature changes, calls throw MissingMethodException.
    /// </summary>
    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "GetItemWidth")]
    private static extern double PrivateGetItemWidth(Microsoft.Maui.Controls.Handlers.Items.CarouselViewHandler handler);

    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "GetItemHeight")]
    private static extern double PrivateGetItemHeight(Microsoft.Maui.Controls.Handlers.Items.CarouselViewHandler handler);

    protected override void ConnectHandler(RecyclerView platformView)
    {
        if (VirtualView is CarouselViewEx cv)
        {
            // Each subscription is mirrored in DisconnectHandler, so the view does not keep
            // referencing a disconnected handler.
            cv.ForceRelayoutNeeded += Cv_ForceRelayoutNeeded;
            cv.ForcePositionChange += Cv_ForcePositionChange;
        }
        base.ConnectHandler(platformView);
    }

    protected override void DisconnectHandler(RecyclerView platformView)
    {
        if (VirtualView is CarouselViewEx cv)
        {
            cv.ForceRelayoutNeeded -= Cv_ForceRelayoutNeeded;
            cv.ForcePositionChange -= Cv_ForcePositionChange;
        }
        base.DisconnectHandler(platformView);
    }

    private void Cv_ForceRelayoutNeeded(object? sender, EventArgs e)
    {
        // Only an adapter of exactly this generic type, the one CreateAdapter returns, is reset;
        // any other adapter is left alone.
        if (PlatformView.GetAdapter() is CustomCarouselViewAdapter<Microsoft.Maui.Controls.CarouselView, IItemsViewSource> adapter)
        {
            adapter.ResetCachedSizes();
        }
    }

    private void Cv_ForcePositionChange(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// Hook for subclasses: returning true makes the recycler decline to intercept that event. The
    /// default false keeps the base behaviour.
    /// </summary>
    protected virtual bool OnBeforeInterceptTouchEvent(MotionEvent ev)
    {
        return false;
    }

    protected override ItemsViewAdapter<Microsoft.Maui.Controls.CarouselView, IItemsViewSource> CreateAdapter()
    {
        return new CustomCarouselViewAdapter<Microsoft.Maui.Controls.CarouselView, IItemsViewSource>(VirtualView, (view, context) =>
        {
            // Width and height are passed as delegates, so each measure pass reads the handler's
            // current values rather than those at creation.
            var result = new CarouselSizedItemContentView(Context, GetItemWidth, GetItemHeight)
            {
                // Make sure CarouselView never measures layout with wrapped content (sizing is done below);
                // this limits traversals when setting child sizes to exact measures in the peekArea layout
                LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            return result;
        });
    }

    private double GetItemWidth() => PrivateGetItemWidth(this);

    private double GetItemHeight() => PrivateGetItemHeight(this);

    private class MauiCarouselRecyclerViewEx : MauiCarouselRecyclerView
    {
        private bool multitouch = false;
        private float initialX;
        private float initialY;
        private int _lastScrollState;

        public MauiCarouselRecyclerViewEx(Context context, Func<Microsoft.Maui.Controls.IItemsLayout> getItemsLayout, Func<ItemsViewAdapter<Microsoft.Maui.Controls.CarouselView, IItemsViewSource>> getAdapter) : base(context, getItemsLayout, getAdapter)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // A second or third finger sets the flag, and only the final Up clears it. Until then
            // every event passes through to the children uninterrupted.
            if (ev.Action == MotionEventActions.Pointer2Down || ev.Action == MotionEventActions.Pointer3Down)
            {
                this.multitouch = true;
            }
            else if (ev.Action == MotionEventActions.Up)
            {
                this.multitouch = false;
            }
            if (multitouch)
            {
                return false;
            }
            // Carousels not driven by this handler get the default interception.
            if (Carousel.Handler is not CarouselViewExHandler handler)
            {
                return base.OnInterceptTouchEvent(ev);
            }
            if (ev.Action == MotionEventActions.Down)
            {
                // The Down position is the origin that every later Move is compared against.
                initialX = ev.GetX();
                initialY = ev.GetY();
            }
            else if (ev.Action == MotionEventActions.Move)
            {
                float x = ev.GetX();
                float y = ev.GetY();
                // Example: Down at (100,100) and Move to (110,140) give diffX 10 and diffY 40.
                // Since 40 > 10 + 20, a horizontal carousel declines. A Move to (130,140) gives 40
                // > 50, which is false, so the event falls through.
                float diffX = x - initialX;
                float diffY = y - initialY;

                // gesture is predominantly vertical – give parent a chance
                const float threshold = 20f;          // optional dead-zone in px
                if (Math.Abs(diffY) > Math.Abs(diffX) + threshold && handler.VirtualView.ItemsLayout?.Orientation == Microsoft.Maui.Controls.ItemsLayoutOrientation.Horizontal)
                {
                    return false;                     // pass the event **up** the tree
                }

                // gesture is predominantly horizontal and the pager orientation is vertical
                if (Math.Abs(diffY) + threshold < Math.Abs(diffX) && handler.VirtualView.ItemsLayout?.Orientation == Microsoft.Maui.Controls.ItemsLayoutOrientation.Vertical)
                {
                    return false;                     // let the parent/scrollable container handle the swipe
                }
            }

            if (handler.OnBeforeInterceptTouchEvent(ev))
            {
                return false;
            }

            return base.OnInterceptTouchEvent(ev);
        }

        public override void OnScrollStateChanged(int state)
        {
            base.OnScrollStateChanged(state);
            // Comparing with the last state fires OnScrollFinished once per transition into idle,
            // not for repeated idle reports.
            if (state == RecyclerView.ScrollStateIdle && _lastScrollState != state)
            {
                if (Carousel is CarouselViewEx view)
                {
                    view.OnScrollFinished(Carousel, EventArgs.Empty);
                }
            }
            _lastScrollState = state;
        }
    }

    internal class CarouselSizedItemContentView : ItemContentView
    {
        private readonly Func<double> _width;
        private readonly Func<double> _height;

        public CarouselSizedItemContentView(Context context, Func<double> width, Func<double> height) : base(context)
        {
            _width = width;
            _height = height;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Without content the item measures as zero in both directions.
            if (Content == null)
            {
                SetMeasuredDimension(0, 0);
                return;
            }

            // The base item sizes are in pixels and are converted to device-independent units.
            // Infinity means unbounded and is kept as is.
            double constrainedWidth = _width();
            double constrainedHeight = _height();

            if (!double.IsInfinity(constrainedWidth))
            {
                constrainedWidth = Context!.FromPixels(constrainedWidth);
            }

            if (!double.IsInfinity(constrainedHeight))
            {
                constrainedHeight = Context!.FromPixels(constrainedHeight);
            }


            if (Content.VirtualView?.Handler is IPlatformViewHandler vh)
            {
                // A finite size is passed as the explicit size, which gives an Exactly spec. An
                // infinite one is passed as NaN with an infinite maximum, which reaches the
                // Unspecified branch of CreateMeasureSpec.
                var widthSpec = CreateMeasureSpec(Context!, constrainedWidth,
                    double.IsInfinity(constrainedWidth) ? double.NaN : constrainedWidth,
                    constrainedWidth);

                var heightSpec = CreateMeasureSpec(Context!, constrainedHeight,
                    double.IsInfinity(constrainedHeight) ? double.NaN : constrainedHeight,
                    constrainedHeight);

                var measure = MeasureVirtualView(vh, widthSpec, heightSpec);
                SetMeasuredDimension((int)measure.Width, (int)measure.Height);
            }
        }

        private static Microsoft.Maui.Graphics.Size MeasureVirtualView(Microsoft.Maui.IPlatformViewHandler viewHandler,
            int widthMeasureSpec, int heightMeasureSpec, Func<double, double, Microsoft.Maui.Graphics.Size>? measureFunc = null)
        {
            var context = viewHandler.MauiContext?.Context;
            var view = viewHandler.VirtualView;
            var nativeView = viewHandler.PlatformView;

            if (context is null || view is null || nativeView is null)
                return Microsoft.Maui.Graphics.Size.Zero;

            // Spec sizes are converted from pixels to device-independent units before the
            // cross-platform measure.
            double deviceIndependentWidth = widthMeasureSpec.ToDouble(context);
            double deviceIndependentHeight = heightMeasureSpec.ToDouble(context);
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);

            // Callers that pass no measure function get the virtual view's own Measure.
            measureFunc ??= view.Measure;

            var measureSize = measureFunc(deviceIndependentWidth, deviceIndependentHeight);
            // For Exactly specs the spec size wins over the content's desired size; otherwise the
            // measured content size is used.
            double deviceIndependentMeasuredWidth = widthMode == MeasureSpecMode.Exactly
                ? deviceIndependentWidth : measureSize.Width;
            double deviceIndependentMeasuredHeight = heightMode == MeasureSpecMode.Exactly
                ? deviceIndependentHeight : measureSize.Height;

            float pixelWidth = context.ToPixels(deviceIndependentMeasuredWidth);
            float pixelHeight = context.ToPixels(deviceIndependentMeasuredHeight);

            // The result never goes below the native view's minimum width and height.
            pixelWidth = Math.Max(nativeView.MinimumWidth, pixelWidth);
            pixelHeight = Math.Max(nativeView.MinimumHeight, pixelHeight);

            return new Microsoft.Maui.Graphics.Size(pixelWidth, pixelHeight);
        }

        /// <summary>
        /// Order of precedence: an explicit size gives Exactly; a maximum smaller than the
        /// constraint gives AtMost at that maximum; an infinite constraint gives Unspecified with
        /// 0. Otherwise the constraint is kept with AtMost. Example: constraint 300, explicit NaN
        /// and maximum 250 give AtMost 250.
        /// </summary>
        private static int CreateMeasureSpec(Context context, double constraint, double explicitSize, double maximumSize)
        {
            var mode = MeasureSpecMode.AtMost;

            if (Microsoft.Maui.Primitives.Dimension.IsExplicitSet(explicitSize))
            {
                mode = MeasureSpecMode.Exactly;
                constraint = explicitSize;
            }
            else if (Microsoft.Maui.Primitives.Dimension.IsMaximumSet(maximumSize) && maximumSize < constraint)
            {
                mode = MeasureSpecMode.AtMost;
                constraint = maximumSize;
            }
            else if (double.IsInfinity(constraint))
            {
                mode = MeasureSpecMode.Unspecified;
                constraint = 0;
            }

            // Converts back to pixels; the cast drops any fraction.
            int pixelConstraint = (int)context.ToPixels(constraint);
            return MeasureSpecExtensions.MakeMeasureSpec(mode, pixelConstraint);
        }
    }
}
