/*
 * Holds the integer identifiers of the UI Automation control types as compile-time constants,
 * grouped by name rather than by value. The 41 values run from 50000 to 50040 with each number
 * used exactly once. C# inlines const values into calling assemblies, so changing one here only
 * reaches callers once they are rebuilt.
 */
namespace RenriVel.Common.UI.Automation
{
    public static class UiaControlTypeIds
    {

        /// <summary>
        /// AppBar carries the highest value, 50040, even though it is listed first; the
        /// alphabetical order says nothing about the numbers.
        /// </summary>
        public const int UIA_AppBarControlTypeId = 50040;
        public const int UIA_ButtonControlTypeId = 50000;
        public const int UIA_CalendarControlTypeId = 50001;
        public const int UIA_CheckBoxControlTypeId = 50002;
        public const int UIA_ComboBoxControlTypeId = 50003;
        /// <summary>
        /// Custom (50025) is the type to report when none of the specific identifiers fits an
        /// element.
        /// </summary>
        public const int UIA_CustomControlTypeId = 50025;
        
        public const int UIA_DataGridControlTypeId = 50028;
        public const int UIA_DataItemControlTypeId = 50029;
        public const int UIA_DocumentControlTypeId = 50030;

        public const int UIA_EditControlTypeId = 50004;
        public const int UIA_GroupControlTypeId = 50026;
        public const int UIA_HeaderControlTypeId = 50034;
        public const int UIA_HeaderItemControlTypeId = 50035;
        public const int UIA_HyperlinkControlTypeId = 50005;
        public const int UIA_ImageControlTypeId = 50006;
        /// <summary>
        /// List (50008) is numbered after ListItem (50007), while MenuBar (50010) comes after Menu
        /// (50009), so paired names do not follow a consistent numeric order.
        /// </summary>
        public const int UIA_ListControlTypeId = 50008;
        public const int UIA_ListItemControlTypeId = 50007;
        public const int UIA_MenuBarControlTypeId = 50010;
        public const int UIA_MenuControlTypeId = 50009;
        public const int UIA_MenuItemControlTypeId = 50011;
        
        public const int UIA_PaneControlTypeId = 50033;
        public const int UIA_ProgressBarControlTypeId = 50012;
        public const int UIA_RadioButtonControlTypeId = 50013;
        public const int UIA_ScrollBarControlTypeId = 50014;
        public const int UIA_SemanticZoomControlTypeId = 50039;
        public const int UIA_SeparatorControlTypeId = 50038;
        public const int UIA_SliderControlTypeId = 50015;
        public const int UIA_SpinnerControlTypeId = 50016;
        public const int UIA_SplitButtonControlTypeId = 50031;
        public const int UIA_StatusBarControlTypeId = 50017;
        public const int UIA_TabControlTypeId = 50018;
        public const int UIA_TabItemControlTypeId = 50019;
        public const int UIA_TableControlTypeId = 50036;
        public const int UIA_TextControlTypeId = 50020;
        public const int UIA_ThumbControlTypeId = 50027;
        public const int UIA_TitleBarControlTypeId = 50037;
        public const int UIA_ToolBarControlTypeId = 50021;
        public const int UIA_ToolTipControlTypeId = 50022;
        public const int UIA_TreeControlTypeId = 50023;
        public const int UIA_TreeItemControlTypeId = 50024;
        /// <summary>
        /// Window (50032) sits within the range, so adding a type means taking the next unused
        /// number, 50041, to keep every value unique.
        /// </summary>
        public const int UIA_WindowControlTypeId = 50032;

    }
    
}
