/*
 * Display data for one palette row: texts, an image list, selection and visibility flags, an
 * optional check state and an optional background color.
 */
using RenriVel.Common.UI.ImageList;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.CommandPalette
{
    internal interface ICommandPaletteSuggestionItem
    {
        string Title { get; }
        string Description { get; }
        string Keywords { get; }
        string ShortcutText { get; }
        RenriVel.Common.UI.ImageList.ImageList ImageList { get; }
        bool CanUseImageAsTemplate { get; }
        bool IsSelectable { get; }
        bool AlwaysVisible { get; }
        CheckState? CheckState { get; }
        Color? BackgroundColor { get; }
        /// <summary>
        /// Matches gives a yes or no for the search text, while GetScore gives a double for the
        /// same text.
        /// </summary>
        bool Matches(string text);
        double GetScore(string text);
    }
}
