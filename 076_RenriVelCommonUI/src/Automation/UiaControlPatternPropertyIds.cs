namespace RenriVel.Common.UI.Automation
{
    /// <summary>
    /// Standard UI Automation property identifiers that belong to control patterns, all in the
    /// 30000 range, grouped by pattern name rather than sorted by value. These numbers share one
    /// range with the element property identifiers, so a value here must never repeat one defined
    /// there, or the two names would stand for the same property. Each value has to match the
    /// number the automation framework uses for that property; a wrong number leaves the property
    /// unanswered or answers a query for some other property. The Transform2 zoom identifiers do
    /// not follow on from CanZoom. Check the exact number for any property added here.
    /// </summary>
    public static class UiaControlPatternPropertyIds
    {
        //
        // Summary:
        //     Identifies the AnnotationTypeId property.
        public const int UIA_AnnotationAnnotationTypeIdPropertyId = 30113;

        //
        // Summary:
        //     Identifies the AnnotationTypeName property.
        public const int UIA_AnnotationAnnotationTypeNamePropertyId = 30114;

        //
        // Summary:
        //     Identifies the Author property.
        public const int UIA_AnnotationAuthorPropertyId = 30115;

        //
        // Summary:
        //     Identifies the DateTimePropertyId property.
        public const int UIA_AnnotationDateTimePropertyId = 30116;

        //
        // Summary:
        //     Identifies the Target property.
        public const int UIA_AnnotationTargetPropertyId = 30117;


        //
        // Summary:
        //     Identifies the DockPosition property.
        public const int UIA_DockDockPositionPropertyId = 30069;


        //
        // Summary:
        //     Identifies the DropEffect property.
        public const int UIA_DragDropEffectPropertyId = 30139;

        //
        // Summary:
        //     A string containing the available drag operations.
        public const int UIA_DragDropEffectsPropertyId = 30140;

        //
        // Summary:
        //     Identifies the GrabbedItems property.
        public const int UIA_DragGrabbedItemsPropertyId = 30144;

        //
        // Summary:
        //     ID for the IsGrabbed property.
        public const int UIA_DragIsGrabbedPropertyId = 30138;


        //
        // Summary:
        //     The current drop location for the target element.
        public const int UIA_DropTargetDropTargetEffectPropertyId = 30142;

        //
        // Summary:
        //     A string listing the drop-target effects available for the target element.
        public const int UIA_DropTargetDropTargetEffectsPropertyId = 30143;


        //
        // Summary:
        //     Identifies the ExpandCollapseState property.
        public const int UIA_ExpandCollapseExpandCollapseStatePropertyId = 30070;



        //
        // Summary:
        //     Identifies the ColumnCount property.
        public const int UIA_GridColumnCountPropertyId = 30063;
        
        //
        // Summary:
        //     Identifies the Column property.
        public const int UIA_GridItemColumnPropertyId = 30065;
        
        //
        // Summary:
        //     Identifies the ColumnSpan property.
        public const int UIA_GridItemColumnSpanPropertyId = 30067;
        
        //
        // Summary:
        //     Identifies the ContainingGrid property.
        public const int UIA_GridItemContainingGridPropertyId = 30068;
        
        //
        // Summary:
        //     Identifies the Row property.
        public const int UIA_GridItemRowPropertyId = 30064;
        
        //
        // Summary:
        //     Identifies the RowSpan property.
        public const int UIA_GridItemRowSpanPropertyId = 30066;
        
        //
        // Summary:
        //     Identifies the RowCount property.
        public const int UIA_GridRowCountPropertyId = 30062;



        //
        // Summary:
        //     Identifies the ChildIdProperty property.
        public const int UIA_LegacyIAccessibleChildIdPropertyId = 30091;
        
        //
        // Summary:
        //     Identifies the DefaultAction property.
        public const int UIA_LegacyIAccessibleDefaultActionPropertyId = 30100;
        
        //
        // Summary:
        //     Identifies the Description property.
        public const int UIA_LegacyIAccessibleDescriptionPropertyId = 30094;
        
        //
        // Summary:
        //     Identifies the Help property.
        public const int UIA_LegacyIAccessibleHelpPropertyId = 30097;
        
        //
        // Summary:
        //     Identifies the KeyboardShortcut property.
        public const int UIA_LegacyIAccessibleKeyboardShortcutPropertyId = 30098;
        
        //
        // Summary:
        //     Identifies the Name property.
        public const int UIA_LegacyIAccessibleNamePropertyId = 30092;
        
        //
        // Summary:
        //     Identifies the Role property.
        public const int UIA_LegacyIAccessibleRolePropertyId = 30095;
        
        //
        // Summary:
        //     Identifies the Selection property.
        public const int UIA_LegacyIAccessibleSelectionPropertyId = 30099;
        
        //
        // Summary:
        //     Identifies the State property.
        public const int UIA_LegacyIAccessibleStatePropertyId = 30096;
        
        //
        // Summary:
        //     Identifies the Value property.
        public const int UIA_LegacyIAccessibleValuePropertyId = 30093;


        //
        // Summary:
        //     Identifies the CurrentView property.
        public const int UIA_MultipleViewCurrentViewPropertyId = 30071;

        //
        // Summary:
        //     Identifies the SupportedViews property.
        public const int UIA_MultipleViewSupportedViewsPropertyId = 30072;


        //
        // Summary:
        //     Identifies the IsReadOnly property.
        public const int UIA_RangeValueIsReadOnlyPropertyId = 30048;
        
        //
        // Summary:
        //     Identifies the LargeChange property.
        public const int UIA_RangeValueLargeChangePropertyId = 30051;
        
        //
        // Summary:
        //     Identifies the Maximum property.
        public const int UIA_RangeValueMaximumPropertyId = 30050;
        
        //
        // Summary:
        //     Identifies the Minimum property.
        public const int UIA_RangeValueMinimumPropertyId = 30049;
        
        //
        // Summary:
        //     Identifies the SmallChange property.
        public const int UIA_RangeValueSmallChangePropertyId = 30052;
        
        //
        // Summary:
        //     Identifies the Value property.
        public const int UIA_RangeValueValuePropertyId = 30047;


        //
        // Summary:
        //     Identifies the HorizontallyScrollable property.
        public const int UIA_ScrollHorizontallyScrollablePropertyId = 30057;
        
        //
        // Summary:
        //     Identifies the HorizontalScrollPercentProperty property.
        public const int UIA_ScrollHorizontalScrollPercentPropertyId = 30053;
        
        //
        // Summary:
        //     Identifies the HorizontalViewSize property.
        public const int UIA_ScrollHorizontalViewSizePropertyId = 30054;
        
        //
        // Summary:
        //     Identifies the VerticallyScrollable property.
        public const int UIA_ScrollVerticallyScrollablePropertyId = 30058;
        
        //
        // Summary:
        //     Identifies the VerticalScrollPercent property.
        public const int UIA_ScrollVerticalScrollPercentPropertyId = 30055;
        
        //
        // Summary:
        //     Identifies the VerticalViewSizeProperty property.
        public const int UIA_ScrollVerticalViewSizePropertyId = 30056;


        //
        // Summary:
        //     Identifies the CanSelectMultiple property.
        public const int UIA_SelectionCanSelectMultiplePropertyId = 30060;
        
        //
        // Summary:
        //     Identifies the IsSelectionRequiredProperty property.
        public const int UIA_SelectionIsSelectionRequiredPropertyId = 30061;
        
        //
        // Summary:
        //     Identifies the SelectionProperty property.
        public const int UIA_SelectionSelectionPropertyId = 30059;


        //
        // Summary:
        //     Identifies the IsSelected property.
        public const int UIA_SelectionItemIsSelectedPropertyId = 30079;

        //
        // Summary:
        //     Identifies the SelectionContainer property.
        public const int UIA_SelectionItemSelectionContainerPropertyId = 30080;


        //
        // Summary:
        //     A formula for the current spreadsheet cell.
        public const int UIA_SpreadsheetItemFormulaPropertyId = 30129;
        
        //
        // Summary:
        //     A collection of annotation UI automation elements for the current spreadsheet
        //     cell.
        public const int UIA_SpreadsheetItemAnnotationObjectsPropertyId = 30130;
        
        //
        // Summary:
        //     A collection of annotation types for the current spreadsheet cell.
        public const int UIA_SpreadsheetItemAnnotationTypesPropertyId = 30131;



        //
        // Summary:
        //     Identifies the ExtendedProperties property.
        public const int UIA_StylesExtendedPropertiesPropertyId = 30126;
        
        //
        // Summary:
        //     Identifies the FillColor property.
        public const int UIA_StylesFillColorPropertyId = 30122;
        
        //
        // Summary:
        //     Identifies the FillPatternColor property.
        public const int UIA_StylesFillPatternColorPropertyId = 30125;
        
        //
        // Summary:
        //     Identifies the FillPatternStyle property.
        public const int UIA_StylesFillPatternStylePropertyId = 30123;
        
        //
        // Summary:
        //     Identifies the Shape property.
        public const int UIA_StylesShapePropertyId = 30124;
        
        //
        // Summary:
        //     Identifies the StyleId property.
        public const int UIA_StylesStyleIdPropertyId = 30120;
        
        //
        // Summary:
        //     Identifies the StyleName property.
        public const int UIA_StylesStyleNamePropertyId = 30121;


        //
        // Summary:
        //     Identifies the ColumnHeaders property.
        public const int UIA_TableColumnHeadersPropertyId = 30082;



        //
        // Summary:
        //     Identifies the	ColumnHeaderItems property.
        public const int UIA_TableItemColumnHeaderItemsPropertyId = 30085;


        //
        // Summary:
        //     Identifies the RowHeaders property.
        public const int UIA_TableRowHeadersPropertyId = 30081;


        //
        // Summary:
        //     Identifies the RowOrColumnMajor property.
        public const int UIA_TableRowOrColumnMajorPropertyId = 30083;


        //
        // Summary:
        //     Identifies the RowHeaderItems property.
        public const int UIA_TableItemRowHeaderItemsPropertyId = 30084;


        //
        // Summary:
        //     Identifies the ToggleState property.
        public const int UIA_ToggleToggleStatePropertyId = 30086;



        //
        // Summary:
        //     Identifies the CanMove property.
        public const int UIA_TransformCanMovePropertyId = 30087;

        //
        // Summary:
        //     Identifies the CanResize property.
        public const int UIA_TransformCanResizePropertyId = 30088;
        
        //
        // Summary:
        //     Identifies the CanRotate property.
        public const int UIA_TransformCanRotatePropertyId = 30089;


        //
        // Summary:
        //     Identifies the CanZoom property.
        public const int UIA_Transform2CanZoomPropertyId = 30133;
        
        //
        // Summary:
        //     Identifies the ZoomLevel property.
        public const int UIA_Transform2ZoomLevelPropertyId = 30145;

        //
        // Summary:
        //     Identifies the ZoomMaximum property.
        public const int UIA_Transform2ZoomMaximumPropertyId = 30147;

        //
        // Summary:
        //     Identifies the ZoomMinimum property.
        public const int UIA_Transform2ZoomMinimumPropertyId = 30146;


        //
        // Summary:
        //     Identifies the IsReadOnlyProperty property.
        public const int UIA_ValueIsReadOnlyPropertyId = 30046;
        
        //
        // Summary:
        //     Identifies the ValueProperty property.
        public const int UIA_ValueValuePropertyId = 30045;


        //
        // Summary:
        //     Identifies the CanMaximize property.
        public const int UIA_WindowCanMaximizePropertyId = 30073;
        
        //
        // Summary:
        //     Identifies the CanMinimize property.
        public const int UIA_WindowCanMinimizePropertyId = 30074;
        
        //
        // Summary:
        //     Identifies the IsModal property.
        public const int UIA_WindowIsModalPropertyId = 30077;
        
        //
        // Summary:
        //     Identifies the IsTopmost property.
        public const int UIA_WindowIsTopmostPropertyId = 30078;
        
        //
        // Summary:
        //     Identifies the InteractionState property.
        public const int UIA_WindowWindowInteractionStatePropertyId = 30076;
        
        //
        // Summary:
        //     Identifies the VisualState property.
        public const int UIA_WindowWindowVisualStatePropertyId = 30075;

    }
}
