/*
 * String keys under which window and splitter layout values are saved and read back; because
 * writers and readers share these constants, a renamed key changes in both places at once.
 */
using System.Windows;
using System.Windows.Forms;

namespace RenriVel.RestoreState
{
    static class Key
    {
        public const string Top = "Top";
        public const string Left = "Left";
        public const string Right = "Right";
        public const string Bottom = "Bottom";
        public const string Width = "Width";
        public const string Height = "Height";

        /// <summary>
        /// Keys for a maximized window's left and top position and its native window state.
        /// </summary>
        public const string MaximizeLeft = "MaximizeLeft";
        public const string MaximizeTop = "MaximizeTop";
        public const string WindowStateNative = "WindowStateNative";

        public const string BoundsWidth = "BoundsWidth";
        public const string BoundsHeight = "BoundsHeight";

        /// <summary>
        /// Keys for orientation, the raw splitter distance and the restore-to-maximize flag.
        /// </summary>
        public const string Orientation = "Orientation";
        public const string SplitterDistanceRaw = "SplitterDistanceRaw";
        public const string RestoreToMaximize = "RestoreToMaximize";

        /// <summary>
        /// Key for the scale factor stored alongside the size values.
        /// </summary>
        public const string ScaleFactor = "ScaleFactor";
    }
}
