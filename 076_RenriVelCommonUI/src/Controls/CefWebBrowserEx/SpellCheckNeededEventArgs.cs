/*
 * Event data for spell checking a piece of text in a given language; a handler reports each
 * misspelled range through AddMisspelling.
 */
using System;
using System.Collections.Generic;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class SpellCheckNeededEventArgs : EventArgs
    {
        public string Language { get; private set; }
        public string Text { get; private set; }

        internal List<CefRange> misspellings = new List<CefRange>();
        /// <summary>
        /// Each call appends a CefRange of start and length; ranges are neither merged nor
        /// deduplicated.
        /// </summary>
        public void AddMisspelling(int start, int length) => misspellings.Add(new CefRange(start, length));

        public SpellCheckNeededEventArgs(string language, string text)
        {
            Language = language;
            Text = text;
        }
    }
}
