using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.InAppNotifications;

namespace RenriVel.UI.Controls.DetailControls;

/// <summary>
/// Renders an in-app notification.
/// </summary>
public sealed class ControlBalloonInAppNotification : ControlBalloonDetail
{
    /// <summary>
    /// The layout constants below are logical pixels, and every use scales them to the control's
    /// DPI.
    /// </summary>
    private const int MinimumContentWidth = 260;
    private const int MaximumContentWidth = 400;
    private const int HorizontalPadding = 14;
    private const int LinkTextLeftOffset = 3;
    private const int VerticalPaddingTop = 10;
    private const int VerticalPaddingBottom = 10;
    private const int TitleBottomSpacing = 8;
    private const int MessageBottomSpacing = 12;
    private const int BottomRowSpacing = 10;
    private const int ButtonSpacing = 6;
    private const int MinimumButtonWidth = 84;
    private const int MinimumButtonHeight = 24;
    private readonly ControlButton buttonSecondary;
    private readonly ControlButton buttonPrimary;
    private readonly LinkLabelEx linkLearnMore;
    private InAppNotificationRequest notification;
    private Rectangle titleRectangle;
    private Rectangle messageRectangle;

    /// <summary>
    /// Initializes the notification content view.
    /// </summary>
    public ControlBalloonInAppNotification()
    {

        // Both buttons always exist. The secondary one is hidden when the request has only one
        // button.
        buttonSecondary = CreateButton();
        buttonPrimary = CreateButton();
        buttonPrimary.IsHighlighted = true;

        linkLearnMore = new LinkLabelEx
        {
            AutoSize = true,
            BackColor = Color.Transparent,
            Margin = Padding.Empty,
            UseMnemonic = false,
            TabStop = true,
            Text = Resources.UI.Forms.LearnMore,
            Visible = false
        };

        // The link URL is held in Tag and read back on click.
        linkLearnMore.LinkClicked += LinkLearnMore_LinkClicked;

        Controls.Add(linkLearnMore);
        Controls.Add(buttonSecondary);
        Controls.Add(buttonPrimary);

        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Margin = Padding.Empty;
    }

    /// <summary>
    /// Determines whether the specified value can be rendered by this detail control.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <returns><see langword="true"/> when the value is an in-app notification request; otherwise <see langword="false"/>.</returns>
    public override bool IsValueSupported(object value)
    {
        return value is InAppNotificationRequest;
    }

    /// <summary>
    /// Updates the rendered notification.
    /// </summary>
    /// <param name="value">The notification request to render.</param>
    public override void SetValue(object value)
    {
        // Values that are not a notification request are ignored, and the current content stays as
        // it was.
        if (value is not InAppNotificationRequest request)
        {
            return;
        }

        notification = request;
        // Buttons and link must be updated before layout, because CalculateLayout reads their
        // visibility and preferred sizes.
        UpdateButtons(request);
        UpdateLearnMoreLink(request);
        base.SetValue(value);
        // Layout runs first so the text rectangles and button bounds are current before the size
        // is reset and the control repainted.
        PerformLayout();
        ResetPreferredSize();
        Invalidate();
    }

    /// <summary>
    /// Calculates the preferred size required to draw the current notification content.
    /// </summary>
    /// <param name="proposedSize">The proposed notification size.</param>
    /// <returns>The required notification size.</returns>
    protected override Size GetPreferredSizeInternal(Size proposedSize)
    {
        // Measures only. No bounds are applied while the size is being computed.
        return CalculateLayout(false);
    }

    /// <summary>
    /// Positions child controls and cached text rectangles using the current content size.
    /// </summary>
    /// <param name="levent">The layout event arguments.</param>
    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);
        // The same routine sizes and positions, so the measured size and the applied layout cannot
        // drift apart.
        CalculateLayout(true);
    }

    /// <summary>
    /// Paints the title and message text.
    /// </summary>
    /// <param name="e">Paint event arguments.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (notification == null)
        {
            return;
        }

        // The title and message are drawn with the same flags used to measure them, so the wrapped
        // height matches what is drawn.
        TextRendererEx.DrawText(
            e.Graphics,
            notification.Title,
            CaptionFont,
            titleRectangle,
            ForeColor,
            GetWrappedTextFlags());

        TextRendererEx.DrawText(
            e.Graphics,
            notification.Message,
            Font,
            messageRectangle,
            ForeColor,
            GetWrappedTextFlags());
    }

    /// <summary>
    /// Resets preferred size and repositions nested controls when the font changes.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        ResetPreferredSize();
        PerformLayout();
    }

    /// <summary>
    /// Calculates the preferred height and optionally positions the title, message, buttons and link label.
    /// </summary>
    /// <param name="applyLayout">Whether calculated rectangles and button bounds should be applied.</param>
    /// <returns>The required notification size.</returns>
    private Size CalculateLayout(bool applyLayout)
    {
        // With no notification the control takes no space.
        if (notification == null)
        {
            return Size.Empty;
        }

        int horizontalPadding = ScaleUtils.Scale(this, HorizontalPadding);
        int contentWidth = GetContentWidth();

        int titleHeight = MeasureWrappedTextHeight(notification.Title, CaptionFont, contentWidth);
        int messageHeight = MeasureWrappedTextHeight(notification.Message, Font, contentWidth);

        Size secondaryButtonSize = buttonSecondary.Visible ? GetButtonSize(buttonSecondary) : Size.Empty;
        Size primaryButtonSize = GetButtonSize(buttonPrimary);
        Size linkLabelSize = linkLearnMore.Visible ? linkLearnMore.GetPreferredSize(Size.Empty) : Size.Empty;

        // With two buttons, both take the larger width and height. Example: buttons of 90 and 120
        // wide both become 120 wide.
        if (buttonSecondary.Visible)
        {
            int unifiedButtonWidth = Math.Max(secondaryButtonSize.Width, primaryButtonSize.Width);
            int unifiedButtonHeight = Math.Max(secondaryButtonSize.Height, primaryButtonSize.Height);
            secondaryButtonSize = new Size(unifiedButtonWidth, unifiedButtonHeight);
            primaryButtonSize = new Size(unifiedButtonWidth, unifiedButtonHeight);
        }

        int buttonRowWidth = GetButtonRowWidth(secondaryButtonSize, primaryButtonSize);
        // The link and the buttons share one bottom row, which is as tall as its tallest element.
        int bottomRowHeight = Math.Max(linkLabelSize.Height, Math.Max(secondaryButtonSize.Height, primaryButtonSize.Height));
        int width = contentWidth + (horizontalPadding * 2);

        // Height is top padding + title + spacing + message + spacing + bottom row + bottom
        // padding, each spacing scaled.
        int height =
            ScaleUtils.Scale(this, VerticalPaddingTop + VerticalPaddingBottom) +
            titleHeight +
            ScaleUtils.Scale(this, TitleBottomSpacing + MessageBottomSpacing) +
            messageHeight +
            bottomRowHeight;

        if (!applyLayout)
        {
            return new Size(width, height);
        }

        titleRectangle = new Rectangle(
            horizontalPadding,
            ScaleUtils.Scale(this, VerticalPaddingTop),
            contentWidth,
            titleHeight);

        messageRectangle = new Rectangle(
            horizontalPadding,
            titleRectangle.Bottom + ScaleUtils.Scale(this, TitleBottomSpacing),
            contentWidth,
            messageHeight);

        int bottomY = messageRectangle.Bottom + ScaleUtils.Scale(this,MessageBottomSpacing);
        // The buttons are right-aligned to the content edge. The link sits on the left of the same
        // row.
        int buttonX = horizontalPadding + contentWidth - buttonRowWidth;
        // Each element is centred vertically within the bottom row.
        int buttonY = bottomY + ((bottomRowHeight - primaryButtonSize.Height) / 2);

        if (buttonSecondary.Visible)
        {
            buttonSecondary.Bounds = new Rectangle(
                buttonX,
                bottomY + ((bottomRowHeight - secondaryButtonSize.Height) / 2),
                secondaryButtonSize.Width,
                secondaryButtonSize.Height);

            buttonPrimary.Bounds = new Rectangle(
                buttonSecondary.Right + ScaleUtils.Scale(this, ButtonSpacing),
                buttonY,
                primaryButtonSize.Width,
                primaryButtonSize.Height);
        }
        else
        {
            // Hidden controls get empty bounds or location, so stale positions are not kept.
            buttonSecondary.Bounds = Rectangle.Empty;

            buttonPrimary.Bounds = new Rectangle(
                buttonX,
                buttonY,
                primaryButtonSize.Width,
                primaryButtonSize.Height);
        }

        if (linkLearnMore.Visible)
        {
             // Shifted left by a small offset so the link text lines up with the title and message
             // text above it.
             linkLearnMore.Location = new Point(
                horizontalPadding - ScaleUtils.Scale(this,LinkTextLeftOffset),
                bottomY + ((bottomRowHeight - linkLabelSize.Height) / 2));

        }
        else
        {
            linkLearnMore.Location = Point.Empty;
        }

        return new Size(width, height);
    }

    /// <summary>
    /// Calculates a stable width for the current notification state.
    /// </summary>
    /// <returns>The content width in device pixels.</returns>
    private int GetContentWidth()
    {
        // Without a notification, the scaled minimum width is used.
        if (notification == null)
        {
            return ScaleUtils.Scale(this, MinimumContentWidth);
        }

        int titleWidth = MeasureSingleLineTextWidth(notification.Title, CaptionFont);
        int messageWidth = MeasureLongestLineWidth(notification.Message, Font);
        Size secondaryButtonSize = buttonSecondary.Visible ? GetButtonSize(buttonSecondary) : Size.Empty;
        Size primaryButtonSize = GetButtonSize(buttonPrimary);
        int linkLabelWidth = linkLearnMore.Visible ? linkLearnMore.GetPreferredSize(Size.Empty).Width : 0;
        int buttonRowWidth = GetButtonRowWidth(secondaryButtonSize, primaryButtonSize);

        // A visible link needs room on the same row as the buttons, plus spacing.
        if (linkLearnMore.Visible)
        {
            buttonRowWidth += ScaleUtils.Scale(this, BottomRowSpacing) + linkLabelWidth;
        }

        int measuredContentWidth = Math.Max(titleWidth, messageWidth);
        int minimumContentWidth = ScaleUtils.Scale(this, MinimumContentWidth);
        int maximumContentWidth = ScaleUtils.Scale(this, MaximumContentWidth);
        // Text width is clamped to the minimum and maximum, but the bottom row can push it wider.
        // Example at 100% scale: text 500 becomes 400, but a 420-wide row gives 420.
        return Math.Max(Math.Min(Math.Max(minimumContentWidth, measuredContentWidth), maximumContentWidth), buttonRowWidth);
    }

    /// <summary>
    /// Creates a notification button.
    /// </summary>
    /// <returns>The configured button.</returns>
    private ControlButton CreateButton()
    {
        var button = new ControlButton
        {
            AutoSize = true,
            Margin = Padding.Empty
        };

        button.Click += Button_Click;
        return button;
    }

    /// <summary>
    /// Gets a stable notification button size for the specified button.
    /// </summary>
    /// <param name="button">The button to measure.</param>
    /// <returns>The scaled button size.</returns>
    private Size GetButtonSize(ControlButton button)
    {
        // Buttons are never smaller than the scaled minimum size, so short labels still give a
        // usable target.
        var size = button.GetPreferredSize(Size.Empty);

        return new Size(
            Math.Max(ScaleUtils.Scale(this, MinimumButtonWidth), size.Width),
            Math.Max(ScaleUtils.Scale(this, MinimumButtonHeight), size.Height));
    }

    /// <summary>
    /// Gets the width of the right-aligned button row.
    /// </summary>
    /// <param name="secondaryButtonSize">The secondary button size.</param>
    /// <param name="primaryButtonSize">The primary button size.</param>
    /// <returns>The button row width.</returns>
    private int GetButtonRowWidth(Size secondaryButtonSize, Size primaryButtonSize)
    {
        int width = primaryButtonSize.Width;

        if (buttonSecondary.Visible)
        {
            width += ScaleUtils.Scale(this, ButtonSpacing) + secondaryButtonSize.Width;
        }

        return width;
    }

    /// <summary>
    /// Measures wrapped text height for the specified width.
    /// </summary>
    /// <param name="text">The text to measure.</param>
    /// <param name="font">The text font.</param>
    /// <param name="width">The maximum text width.</param>
    /// <returns>The wrapped text height.</returns>
    private static int MeasureWrappedTextHeight(string text, Font font, int width)
    {
        return TextRenderer.MeasureText(
            text,
            font,
            new Size(width, int.MaxValue),
            GetWrappedTextFlags()).Height;
    }

    /// <summary>
    /// Measures single-line text width without cutting text.
    /// </summary>
    /// <param name="text">The text to measure.</param>
    /// <param name="font">The text font.</param>
    /// <returns>The text width.</returns>
    private static int MeasureSingleLineTextWidth(string text, Font font)
    {
        return TextRenderer.MeasureText(
            text,
            font,
            new Size(int.MaxValue, int.MaxValue),
            GetSingleLineTextFlags()).Width;
    }

    /// <summary>
    /// Measures explicit new lines so user-entered line breaks are preserved.
    /// </summary>
    /// <param name="text">The text to measure.</param>
    /// <param name="font">The text font.</param>
    /// <returns>The widest explicit line width.</returns>
    private static int MeasureLongestLineWidth(string text, Font font)
    {
        // Each explicit line is measured on its own. "\r" is removed first so CRLF and LF endings
        // split alike. An empty message yields one empty line, not an empty sequence, so Max does
        // not throw.
        return text
            .Replace("\r", string.Empty)
            .Split('\n')
            .Max(line => MeasureSingleLineTextWidth(line, font));
    }

    /// <summary>
    /// Gets text flags for wrapped notification text.
    /// </summary>
    /// <returns>The wrapped text flags.</returns>
    private static TextFormatFlags GetWrappedTextFlags()
    {
        // NoPrefix shows "&" literally rather than as a mnemonic marker.
        return TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;
    }

    /// <summary>
    /// Gets text flags for explicit new lines without wrapping inside a line.
    /// </summary>
    /// <returns>The single-line text flags.</returns>
    private static TextFormatFlags GetSingleLineTextFlags()
    {
        return TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
    }

    /// <summary>
    /// Updates both notification buttons from the notification request.
    /// </summary>
    /// <param name="request">The notification request.</param>
    private void UpdateButtons(InAppNotificationRequest request)
    {
        // The last button marked primary wins. If none is marked, the last button is used. Last()
        // throws when the request has no buttons, so at least one is required.
        InAppNotificationButton primaryButton = request.Buttons.LastOrDefault(button => button.IsPrimary)
                                                ?? request.Buttons.Last();

        // The first other button becomes the secondary one. Any further buttons are not shown.
        InAppNotificationButton secondaryButton = request.Buttons.FirstOrDefault(button => button != primaryButton);

        UpdateButton(buttonPrimary, primaryButton, true);

        if (secondaryButton == null)
        {
            buttonSecondary.Visible = false;
            buttonSecondary.Tag = null;
            return;
        }

        UpdateButton(buttonSecondary, secondaryButton, false);
        buttonSecondary.Visible = true;
    }

    /// <summary>
    /// Updates the optional learn-more link from the notification request.
    /// </summary>
    /// <param name="request">The notification request.</param>
    private void UpdateLearnMoreLink(InAppNotificationRequest request)
    {
        // The link is shown only when a URL is present. An empty string still shows it.
        linkLearnMore.Tag = request.LearnMoreUrl;
        linkLearnMore.Visible = request.LearnMoreUrl != null;
    }

    /// <summary>
    /// Updates one notification button.
    /// </summary>
    /// <param name="button">The button control.</param>
    /// <param name="notificationButton">The notification action.</param>
    /// <param name="isPrimary">Whether the button is visually primary.</param>
    private void UpdateButton(ControlButton button, InAppNotificationButton notificationButton, bool isPrimary)
    {
        button.Text = notificationButton.Text;
        button.Tag = notificationButton;
        button.Visible = true;
    }

    /// <summary>
    /// Raises the background color changed event.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);
    }

    /// <summary>
    /// Executes the selected notification action.
    /// </summary>
    /// <param name="sender">The button that raised the event.</param>
    /// <param name="e">The event arguments.</param>
    private void Button_Click(object sender, EventArgs e)
    {
        // Each of these checks silently ignores the click when its data is missing.
        if (notification == null)
        {
            return;
        }

        if (sender is not ControlButton button)
        {
            return;
        }

        if (button.Tag is not InAppNotificationButton notificationButton)
        {
            return;
        }

        // The notification id is sent along with the action, so the notifier knows which notice
        // the click belongs to.
        Program.InAppNotifier.ExecuteAction(notification.Id, notificationButton);
    }

    /// <summary>
    /// Opens the configured learn-more link.
    /// </summary>
    /// <param name="sender">The link label that raised the event.</param>
    /// <param name="e">The link click event arguments.</param>
    private void LinkLearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        if (linkLearnMore.Tag is string url)
            UIUtils.OpenUrl(url);
    }
}
