/*
 * Carries the HTML and plain text of a copy, plus an optional image source, to a copy handler that
 * may fill in Image.
 */
using System;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class CopyNeededEventArgs : EventArgs
    {
        private string html;
        
        public string Html
        {
            get { return html; }
            set { html = value; }
        }
        private string text;
        
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        
        /// <summary>
        /// Init-only: fixed once set by the constructor or an object initializer; null when no
        /// image source was given.
        /// </summary>
        public string ImageSrc { get; init; }
        
        /// <summary>
        /// Not set by the constructor, so it stays null unless a handler assigns it.
        /// </summary>
        public System.Drawing.Image Image { get; set; }

        public CopyNeededEventArgs(string html, string text, string imageSrc = null)
        {
            this.html = html;
            this.text = text;
            this.ImageSrc = imageSrc;
        }
    }
}
