using System;
using System.Collections.Generic;
using Xilium.CefGlue;

namespace HtmlEditorControl
{
    /// <summary>
    /// How the editor is to paste, as the PasteNeeded handlers decide: System pastes the clipboard
    /// as the browser would (HTML when there is some), SystemNoFormat as plain text, Text as text
    /// only, InternalPlainHtml pastes the handler's <see cref="PasteEventArgs.PasteHtml"/>;
    /// CreateDocument, Absorb and BrowserHasBeenHandled tell the owner that the handler dealt with
    /// the clipboard itself, Cancel pastes nothing.
    /// </summary>
    public enum PasteMode
    {
        System,
        SystemNoFormat,
        Text,
        InternalPlainHtml,
        CreateDocument,
        Absorb,
        BrowserHasBeenHandled,
        Cancel
    }

    /// <summary>
    /// The HTML about to be pasted; BeforePaste handlers may change it.
    /// </summary>
    public class PasteEventArgs : EventArgs
    {
        public string PasteHtml { get; set; } = string.Empty;
    }

    /// <summary>
    /// Asked before a paste: handlers set <see cref="Mode"/> (and, for InternalPlainHtml, the
    /// HTML to paste).
    /// </summary>
    public class PasteNeededEventArgs : PasteEventArgs
    {
        public PasteMode Mode { get; set; }

        /// <summary>
        /// The format the user asked the paste in; None for a plain paste.
        /// </summary>
        public PasteFormat PreferredPasteFormat { get; set; }
    }

    /// <summary>
    /// The address of a link about to be shown or opened; handlers may replace it.
    /// </summary>
    public class LinkUrlNeededEventArgs : EventArgs
    {
        public LinkUrlNeededEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; set; }
    }

    /// <summary>
    /// The preset sizes an inserted image can take (Custom for any other size, Default for the
    /// image's own).
    /// </summary>
    public enum ImageSize
    {
        Default,
        Small,
        Medium,
        Large,
        Custom
    }

    /// <summary>
    /// Counts nested suspensions of the page's modify events per frame: Inc reports the first
    /// suspension of a frame, Dec the resume that ends the last one (a resume without a suspension
    /// is absorbed), Clear forgets all counts (a new document).
    /// </summary>
    public class SuspendModifyCounter
    {
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        /// <param name="frame">A frame whose count starts at one suspension; null for none.</param>
        public SuspendModifyCounter(CefFrame frame)
        {
            if (frame != null)
                counts[Key(frame)] = 1;
        }

        public bool Inc(CefFrame frame)
        {
            string key = Key(frame);
            counts.TryGetValue(key, out int count);
            counts[key] = count + 1;
            return count == 0;
        }

        public bool Dec(CefFrame frame)
        {
            string key = Key(frame);
            if (!counts.TryGetValue(key, out int count) || count == 0)
                return false;

            if (count == 1)
            {
                counts.Remove(key);
                return true;
            }

            counts[key] = count - 1;
            return false;
        }

        public void Clear()
        {
            counts.Clear();
        }

        private static string Key(CefFrame frame) => frame == null ? string.Empty : frame.Name + "\u0001" + frame.Url;
    }
}
