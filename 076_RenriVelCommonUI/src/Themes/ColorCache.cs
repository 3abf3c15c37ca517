/*
 * Holds one set of theme colors as strings made by ToHtml, so callers can read them without
 * converting each time. The cache starts stale, and Invalidate marks it stale again. Update reads
 * every color from an IColorTheme only while the cache is stale or when forced, then recomputes
 * the dark flags and raises CacheUpdated. ScheduleUpdate puts that refresh off until the next
 * Paint of a given control.
 */
using RenriVel.Utils;
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Themes
{
    public class ColorCache
    {
        public static ColorCache Shared = new ColorCache();

        /// <summary>
        /// Raised at the end of Update, after every string and both flags hold the new theme's
        /// values, so handlers see a consistent set.
        /// </summary>
        public event EventHandler? CacheUpdated;

        /// <summary>
        /// True when IsDarkColor judges the message panel background dark, whatever the theme
        /// itself reports.
        /// </summary>
        public bool Inverted { get; private set; }
        public bool IsDarkTheme { get; private set; }
        /// <summary>
        /// Starts true so the first Update always reads the theme. Update clears it and Invalidate
        /// sets it again.
        /// </summary>
        public bool NeedsUpdate { get; private set; } = true;

        /// <summary>
        /// Each of these strings stays empty until the first Update.
        /// </summary>
        public string MailHeaderLink { get; private set; } = string.Empty;
        public string LightLine { get; private set; } = string.Empty;
        public string DarkLine { get; private set; } = string.Empty;
        public string MessagePanelBackground { get; private set; } = string.Empty;
        public string MailHeaderBackground { get; private set; } = string.Empty;
        public string MailHeaderConversationLine { get; private set; } = string.Empty;
        public string MailHeaderConversationCountForeground { get; private set; } = string.Empty;
        public string MailHeaderConversationCountBackground { get; private set; } = string.Empty;
        public string MailHeaderConversationCountForegroundHover { get; private set; } = string.Empty;
        public string MailHeaderConversationCountBackgroundHover { get; private set; } = string.Empty;
        public string MailHeaderForeground { get; private set; } = string.Empty;
        public string MessageDetailAttachmentBorder { get; private set; } = string.Empty;
        public string MessageDetailAttachmentSelectedBackground { get; private set; } = string.Empty;
        public string MessageDetailAttachmentSelectedBorder { get; private set; } = string.Empty;
        public string MessageDetailAttachmentText { get; private set; } = string.Empty;
        public string MessageDetailAttachmentSelectedText { get; private set; } = string.Empty;
        public string MessageDetailAttachmentBackground { get; private set; } = string.Empty;
        public string MailLink { get; private set; } = string.Empty;
        public string MailLinkVisited { get; private set; } = string.Empty;
        public string MailBackground { get; private set; } = string.Empty;
        public string MailForeground { get; private set; } = string.Empty;
        public string PopupBackground { get; private set; } = string.Empty;
        public string PopupForeground { get; private set; } = string.Empty;

        public void Invalidate()
        {
            NeedsUpdate = true;
        }

        /// <summary>
        /// Returns this so a property read can follow directly, as in Update(theme).MailLink. With
        /// force set, the theme is read again even when the cache is current.
        /// </summary>
        public ColorCache Update(IColorTheme theme, bool force = false)
        {
            if (!NeedsUpdate && !force)
            {
                return this;
            }

            // Cleared before the conversions, so if one of them throws, later calls without force
            // return early with the values set so far until Invalidate runs.
            NeedsUpdate = false;

            MailHeaderLink = theme.MailHeaderLink.ToHtml();
            LightLine = theme.LightLine.ToHtml();
            DarkLine = theme.DarkLine.ToHtml();
            MessagePanelBackground = theme.MessagePanelBackground.ToHtml();
            MailHeaderBackground = theme.MailHeaderBackground.ToHtml();
            MailHeaderConversationLine = theme.MailHeaderConversationLine.ToHtml();
            MailHeaderConversationCountForeground = theme.MailHeaderConversationCountForeground.ToHtml();
            MailHeaderConversationCountBackground = theme.MailHeaderConversationCountBackground.ToHtml();
            MailHeaderConversationCountForegroundHover = theme.MailHeaderConversationCountForegroundHover.ToHtml();
            MailHeaderConversationCountBackgroundHover = theme.MailHeaderConversationCountBackgroundHover.ToHtml();
            MailHeaderForeground = theme.MailHeaderForeground.ToHtml();
            MessageDetailAttachmentBorder = theme.MessageDetailAttachmentBorder.ToHtml();
            MessageDetailAttachmentSelectedBackground = theme.MessageDetailAttachmentSelectedBackground.ToHtml();
            MessageDetailAttachmentSelectedBorder = theme.MessageDetailAttachmentSelectedBorder.ToHtml();
            MessageDetailAttachmentText = theme.MessageDetailAttachmentText.ToHtml();
            MessageDetailAttachmentSelectedText = theme.MessageDetailAttachmentSelectedText.ToHtml();
            MessageDetailAttachmentBackground = theme.MessageDetailAttachmentBackground.ToHtml();
            MailLink = theme.MailLink.ToHtml();
            MailLinkVisited= theme.MailLinkVisited.ToHtml();
            MailBackground = theme.MailBackground.ToHtml();
            MailForeground = theme.MailForeground.ToHtml();
            PopupBackground = theme.PopupBackground.ToHtml();
            // The popup foreground comes from the theme's PopupText color.
            PopupForeground = theme.PopupText.ToHtml();


            Inverted = theme.MessagePanelBackground.IsDarkColor();
            // A theme that reports light but has a dark message panel still counts as dark:
            // IsDarkTheme false and Inverted true give true.
            IsDarkTheme = theme.IsDarkTheme || Inverted;
            CacheUpdated?.Invoke(this, EventArgs.Empty);

            return this;
        }

        public void ScheduleUpdate(Control ctrl, IColorTheme theme)
        {
            // When the cache is already current, no handler is attached.
            if (NeedsUpdate)
            {
                // One-shot handler that updates on the first Paint after scheduling, and skips the
                // work if another caller has refreshed the cache since.
                void ctrl_Paint(object? sender, PaintEventArgs e)
                {
                    if (NeedsUpdate)
                    {
                        Update(theme);
                    }
                    // Detaches itself whether or not it updated. Several calls before one paint
                    // each attach a handler, and only the first to run updates, because Update
                    // clears NeedsUpdate.
                    ctrl.Paint -= ctrl_Paint;
                }

                ctrl.Paint += ctrl_Paint;
            }
        }
    }
}
