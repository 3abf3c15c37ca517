namespace RenriVel.Common.UI.Automation
{
    /// <summary>
    /// Standard UI Automation event identifiers, all in the 20000 range, kept as plain integers so
    /// they can be passed straight to native automation calls. The values must not be changed,
    /// since the automation framework and assistive tools read them as fixed numbers. The entries
    /// are grouped by name rather than by value, so the numbers do not run in order down the file.
    /// Before adding an entry, search for its number so that no value is defined twice.
    /// </summary>
    public static class UIAControlEventIds
    {
        //
        // Summary:
        //     Registers asynchronous content element loaded events.
        public const int UIA_AsyncContentLoadedEventId = 20006;

        //
        // Summary:
        //     Registers focus change events.
        public const int UIA_AutomationFocusChangedEventId = 20005;

        //
        // Summary:
        //     Registers property-changed events.
        public const int UIA_AutomationPropertyChangedEventId = 20004;


        //
        // Summary:
        //     Registers drag cancel events raised by drag-cancel controls.
        public const int UIA_Drag_DragCancelEventId = 20027;
        
        //
        // Summary:
        //     Registers drag end events raised by drag controls.
        public const int UIA_Drag_DragCompleteEventId = 20028;
        
        //
        // Summary:
        //     Registers drag start events raised by drag controls.
        public const int UIA_Drag_DragStartEventId = 20026;


        //
        // Summary:
        //     Registers DragEnter events raised by drop target controls.
        public const int UIA_DropTarget_DragEnterEventId = 20029;
        
        
        //
        // Summary:
        //     Registers DragLeave events raised by drop target controls.
        public const int UIA_DropTarget_DragLeaveEventId = 20030;
        
        //
        // Summary:
        //     Registers Dropped events raised by drop target controls.
        public const int UIA_DropTarget_DroppedEventId = 20031;


        //
        // Summary:
        //     Registers events that are raised when the root of a hosted fragment is invalidated.
        public const int UIA_HostedFragmentRootsInvalidatedEventId = 20025;


        //
        // Summary:
        //     Registers input-discarded events for global event handling on various events,
        //     including mouse events, keyboard events, and motion events.
        public const int UIA_InputDiscardedEventId = 20022;
        
        
        //
        // Summary:
        //     Registers input-reached-other-element events for global event handling on various
        //     events, including mouse events, keyboard events, and motion events.
        public const int UIA_InputReachedOtherElementEventId = 20021;

        
        //
        // Summary:
        //     Registers input-reached-target events for global event handling on various
        //     events, including mouse events, keyboard events, and motion events.
        public const int UIA_InputReachedTargetEventId = 20020;


        //
        // Summary:
        //     Registers Invoke activated events.
        public const int UIA_Invoke_InvokedEventId = 20009;


        //
        // Summary:
        //     Registers layout changed events for global event handling.
        public const int UIA_LayoutInvalidatedEventId = 20008;


        //
        // Summary:
        //     Registers live-region change events for global event handling.
        public const int UIA_LiveRegionChangedEventId = 20024;


        //
        // Summary:
        //     Registers menu-closed events.
        public const int UIA_MenuClosedEventId = 20007;


        //
        // Summary:
        //     Registers menu-mode-end events for global event handling.
        public const int UIA_MenuModeEndEventId = 20019;

        //
        // Summary:
        //     Registers menu-mode-start events for global event handling.
        public const int UIA_MenuModeStartEventId = 20018;


        //
        // Summary:
        //     Registers menu-opened events for global event handling.
        public const int UIA_MenuOpenedEventId = 20003;


        //
        // Summary:
        //     Registers selection-invalidated events for global event handling.
        public const int UIA_Selection_InvalidatedEventId = 20013;



        //
        // Summary:
        //     Registers item-added-to-selection events.
        public const int UIA_SelectionItem_ElementAddedToSelectionEventId = 20010;
        
        //
        // Summary:
        //     Registers item-removed-from-selection events.
        public const int UIA_SelectionItem_ElementRemovedFromSelectionEventId = 20011;
        
        //
        // Summary:
        //     Registers item-selected events.
        public const int UIA_SelectionItem_ElementSelectedEventId = 20012;



        //
        // Summary:
        //     Registers structure-changed events for global event handling.
        public const int UIA_StructureChangedEventId = 20002;



        //
        // Summary:
        //     Registers system alert events for global event handling.
        public const int UIA_SystemAlertEventId = 20023;



        //
        // Summary:
        //     Registers text-changed events.
        public const int UIA_Text_TextChangedEventId = 20015;

        //
        // Summary:
        //     Registers text-selection-changed events.
        public const int UIA_Text_TextSelectionChangedEventId = 20014;


        //
        // Summary:
        //     Registers conversion target change events.
        public const int UIA_TextEdit_ConversionTargetChangedEventId = 20033;

        //
        // Summary:
        //     Registers text-change events.
        public const int UIA_TextEdit_TextChangedEventId = 20032;


        //
        // Summary:
        //     Registers ToolTip-closed events.
        public const int UIA_ToolTipClosedEventId = 20001;
        
        //
        // Summary:
        //     Registers ToolTip-opened events.
        public const int UIA_ToolTipOpenedEventId = 20000;


        //
        // Summary:
        //     Registers window-closed events.
        public const int UIA_Window_WindowClosedEventId = 20017;
        
        //
        // Summary:
        //     Registers window-opened events.
        public const int UIA_Window_WindowOpenedEventId = 20016;

    }
}
