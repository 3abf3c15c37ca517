/*
 * Handler that draws a mail list item's ThirdLine on a custom CanvasView. Changes to the view's
 * binding context or Tag call the canvas's OnChanged so it can refresh. Disconnecting removes both
 * subscriptions and marks the canvas as disposing. When the width is finite, measuring uses the
 * full width and derives the height from font metrics, the preview line count and the padding,
 * without laying out any text.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using RenriVel.Mobile;
using RenriVel.Mobile.UI.Pages.MailsPage;
using Microsoft.Maui.Devices;

namespace RenriVel.Mobile.Droid.Handlers;

public class MailsThirdLineHandler : ViewHandler<RenriVel.Mobile.UI.Pages.MailsPage.ThirdLine, CanvasView>
{
    /// <summary>
    /// The mappers passed here are the static fields declared below, which hide the base handler's
    /// mappers.
    /// </summary>
    public MailsThirdLineHandler() : base((IPropertyMapper)PropertyMapper, (CommandMapper)CommandMapper)
    {
    }

    protected override CanvasView CreatePlatformView()
    {
        return new CanvasView(this.Context, this.VirtualView);
    }

    protected override void ConnectHandler(CanvasView platformView)
    {
        base.ConnectHandler(platformView);
        this.VirtualView.BindingContextChanged += this.MailsThirdLineRenderer_Changed;
        this.VirtualView.TagChanged += MailsThirdLineRenderer_Changed;
    }

    protected override void DisconnectHandler(CanvasView platformView)
    {
        base.DisconnectHandler(platformView);
        this.VirtualView.BindingContextChanged -= this.MailsThirdLineRenderer_Changed;
        this.VirtualView.TagChanged -= MailsThirdLineRenderer_Changed;

        // Runs after the event handlers are removed, so no change notification reaches a canvas
        // that is being torn down.
        platformView.SetDisposing(true);
    }

    private void MailsThirdLineRenderer_Changed(object sender, EventArgs e)
    {
        this.PlatformView?.OnChanged();
    }

    public override Size GetDesiredSize(double widthConstraint, double heightConstraint)
    {
        Size size;

        var virtualView = VirtualView;

        // An infinite width cannot be returned as a concrete size, so that case falls back to the
        // base measurement.
        if (virtualView is ThirdLine && !(double.IsInfinity(widthConstraint)))
        {
            float fontSize = virtualView.GetDefaultFontSize();

            Android.Graphics.Paint paint = new TextPaint()
            {
                TextSize = fontSize
            };
            paint.SetTypeface(Typeface.Default);

            Android.Graphics.Paint.FontMetrics fontInfo = paint.GetFontMetrics();
            // FontMetrics.Top is negative, so Bottom minus Top is the full glyph extent. For
            // example, Top -20, Bottom 5 and Leading 0 give 25, and two lines with 10 padding
            // measure 60.
            float lineHeight = fontInfo.Bottom - fontInfo.Top + fontInfo.Leading;

            size = new Size(widthConstraint, lineHeight * virtualView.MessagePreviewLines + virtualView.PaddingTopAndBottom);
        }
        else
        {
            size = base.GetDesiredSize(widthConstraint, heightConstraint);
        }

        return size;
    }

    /// <summary>
    /// Built on ViewMapper without adding any entries of its own, as is the command mapper below.
    /// </summary>
    public new static IPropertyMapper<ThirdLine, MailsThirdLineHandler> PropertyMapper = new PropertyMapper<ThirdLine, MailsThirdLineHandler>(ViewHandler.ViewMapper)
    {
    };

    public new static CommandMapper<ThirdLine, MailsThirdLineHandler> CommandMapper = new(ViewHandler.ViewCommandMapper)
    {
    };
}
