namespace RenriVel.Common.UI.Automation
{
    /// <summary>
    /// Standard UI Automation identifiers for properties common to every element, listed mostly by
    /// name rather than by value. They share the 30000 range with the pattern property identifiers,
    /// so a new entry must be checked against both lists to avoid defining the same number twice.
    /// RuntimeId is 30000 and is the lowest value in the range. IsDialog is added at the end rather
    /// than in name order. Every value must match the number the automation framework assigns to
    /// that property, because an element answers property queries by this number. A wrong value
    /// would make the element report data under some other property's identifier, or leave the
    /// intended property unanswered for screen readers and other assistive tools.
    /// </summary>
    public static class UiaElementPropertyIds
    {
        //
        // Summary:
        //     Identifies the AcceleratorKey property.
        public const int UIA_AcceleratorKeyPropertyId = 30006;

        //
        // Summary:
        //     Identifies the AccessKey property.
        public const int UIA_AccessKeyPropertyId = 30007;

        //
        // Summary:
        //     The annotations associated with this element.
        public const int UIA_AnnotationObjectsPropertyId = 30156;



        //
        // Summary:
        //     Identifies the AnnotationTypes property.
        public const int UIA_AnnotationTypesPropertyId = 30155;



        //
        // Summary:
        //     Property ID for the AriaProperties property.
        public const int UIA_AriaPropertiesPropertyId = 30102;


        //
        // Summary:
        //     Property ID for the AriaRole property.
        public const int UIA_AriaRolePropertyId = 30101;


        //
        // Summary:
        //     Identifies the AutomationId property.
        public const int UIA_AutomationIdPropertyId = 30011;


        //
        // Summary:
        //     Identifies the BoundingRectangle property.
        public const int UIA_BoundingRectanglePropertyId = 30001;


        //
        // Summary:
        //     Identifies the CenterPoint property.
        public const int UIA_CenterPointPropertyId = 30165;


        //
        // Summary:
        //     Identifies the ClassName property.
        public const int UIA_ClassNamePropertyId = 30012;


        //
        // Summary:
        //     Identifies the ClickablePoint property.
        public const int UIA_ClickablePointPropertyId = 30014;


        //
        // Summary:
        //     Identifies the ControllerFor property.
        public const int UIA_ControllerForPropertyId = 30104;


        //
        // Summary:
        //     Identifies the ControlType property.
        public const int UIA_ControlTypePropertyId = 30003;


        //
        // Summary:
        //     Identifies the Culture property.
        public const int UIA_CulturePropertyId = 30015;


        //
        // Summary:
        //     Identifies the DescribedBy property.
        public const int UIA_DescribedByPropertyId = 30105;


        //
        // Summary:
        //     Identifies the FillColor property.
        public const int UIA_FillColorPropertyId = 30160;


        //
        // Summary:
        //     Identifies the FillType property.
        public const int UIA_FillTypePropertyId = 30162;


        //
        // Summary:
        //     Identifies the FlowsFrom property.
        public const int UIA_FlowsFromPropertyId = 30148;


        //
        // Summary:
        //     Identifies the FlowsTo property.
        public const int UIA_FlowsToPropertyId = 30106;


        //
        // Summary:
        //     Identifies the FrameworkId property.
        public const int UIA_FrameworkIdPropertyId = 30024;


        //
        // Summary:
        //     Identifies the FullDescription property.
        public const int UIA_FullDescriptionPropertyId = 30159;


        //
        // Summary:
        //     Identifies the HasKeyboardFocus property.
        public const int UIA_HasKeyboardFocusPropertyId = 30008;


        //
        // Summary:
        //     Identifies the HelpText property.
        public const int UIA_HelpTextPropertyId = 30013;


        //
        // Summary:
        //     Identifies the IsContentElement property.
        public const int UIA_IsContentElementPropertyId = 30017;


        //
        // Summary:
        //     Identifies the IsControlElement property.
        public const int UIA_IsControlElementPropertyId = 30016;


        //
        // Summary:
        //     Identifies the IsDataValidForForm property.
        public const int UIA_IsDataValidForFormPropertyId = 30103;


        //
        // Summary:
        //     Identifies the IsEnabled property.
        public const int UIA_IsEnabledPropertyId = 30010;


        //
        // Summary:
        //     Identifies the IsKeyboardFocusable property.
        public const int UIA_IsKeyboardFocusablePropertyId = 30009;


        //
        // Summary:
        //     Identifies the IsOffscreen property.
        public const int UIA_IsOffscreenPropertyId = 30022;
        
        
        //
        // Summary:
        //     Identifies the IsPassword property.
        public const int UIA_IsPasswordPropertyId = 30019;
        
        
        //
        // Summary:
        //     Identifies the IsPeripheral property.
        public const int UIA_IsPeripheralPropertyId = 30150;


        //
        // Summary:
        //     Identifies the IsRequiredForForm property.
        public const int UIA_IsRequiredForFormPropertyId = 30025;


        //
        // Summary:
        //     Identifies the ItemStatus property.
        public const int UIA_ItemStatusPropertyId = 30026;


        //
        // Summary:
        //     Identifies the ItemType property.
        public const int UIA_ItemTypePropertyId = 30021;


        //
        // Summary:
        //     Identifies the LabeledBy property.
        public const int UIA_LabeledByPropertyId = 30018;


        //
        // Summary:
        //     Identifies the LandmarkType property.
        public const int UIA_LandmarkTypePropertyId = 30157;


        //
        // Summary:
        //     Identifies the Level property.
        public const int UIA_LevelPropertyId = 30154;


        //
        // Summary:
        //     Identifies the LiveSetting property.
        public const int UIA_LiveSettingPropertyId = 30135;


        //
        // Summary:
        //     Identifies the LocalizedControlType property.
        public const int UIA_LocalizedControlTypePropertyId = 30004;


        //
        // Summary:
        //     Identifies the LocalizedLandmarkType property.
        public const int UIA_LocalizedLandmarkTypePropertyId = 30158;


        //
        // Summary:
        //     Identifies the Name property.
        public const int UIA_NamePropertyId = 30005;


        //
        // Summary:
        //     Identifies the NativeWindowHandle property.
        public const int UIA_NativeWindowHandlePropertyId = 30020;


        //
        // Summary:
        //     Identifies the OptimizeForVisualContent property.
        public const int UIA_OptimizeForVisualContentPropertyId = 30111;


        //
        // Summary:
        //     Identifies the orientation property.
        public const int UIA_OrientationPropertyId = 30023;


        //
        // Summary:
        //     Identifies the OutlineColor property.
        public const int UIA_OutlineColorPropertyId = 30161;


        //
        // Summary:
        //     Identifies the OutlineThickness property.
        public const int UIA_OutlineThicknessPropertyId = 30164;


        //
        // Summary:
        //     Identifies the PositionInSet property.
        public const int UIA_PositionInSetPropertyId = 30152;


        //
        // Summary:
        //     Identifies the ProcessId property.
        public const int UIA_ProcessIdPropertyId = 30002;


        //
        // Summary:
        //     Identifies the ProviderDescription property.
        public const int UIA_ProviderDescriptionPropertyId = 30107;


        //
        // Summary:
        //     Identifies the Rotation property.
        public const int UIA_RotationPropertyId = 30166;


        //
        // Summary:
        //     Identifies the core Automation element "RuntimeId" property.
        public const int UIA_RuntimeIdPropertyId = 30000;


        //
        // Summary:
        //     Identifies the Size property.
        public const int UIA_SizePropertyId = 30167;


        //
        // Summary:
        //     Identifies the SizeOfSet property.
        public const int UIA_SizeOfSetPropertyId = 30153;

        //
        // Summary:
        //     Identifies the IsDialog property.
        public const int UIA_IsDialogPropertyId = 30174;

    }

}
