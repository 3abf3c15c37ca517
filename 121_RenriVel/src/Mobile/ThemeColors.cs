/*
 * Builds a fixed palette of light and dark color pairs for the mobile UI. Each entry parses two
 * strings with Color.Parse into private static Color fields, then wraps them in a CommunityToolkit
 * AppThemeColor exposed by a get-only static property, which supplies the Light or Dark color to
 * match the app theme. All parsing runs once, in the static initializer, the first time any member
 * of the class is read. C# runs static field initializers in the order they are written, so each
 * pair of fields must stay above the property that reads them. Each property returns the same
 * shared instance on every read.
 */
using Microsoft.Maui.Graphics;

namespace RenriVel.Mobile {
    /// <summary>
    /// The class declares no static constructor, so the runtime runs every initializer below, top
    /// to bottom, on first use of any member. Color is a class, so a property moved above its
    /// fields would read them while they are still null and build an AppThemeColor with null Light
    /// and Dark.
    /// </summary>
    public static class ThemeColors {
        /// <summary>
        /// '#FE9400' has six digits, so Color.Parse makes it fully opaque with red 0xFE = 254,
        /// green 0x94 = 148 and blue 0 = 0. SwitchThumbOn, SwitchTrackOn and the light side of
        /// WelcomePageBackgroundUpper parse the same string again into their own Color objects.
        /// </summary>
        private static Color PrimaryLightValue = Color.Parse("#FE9400");
        private static Color PrimaryDarkValue = Color.Parse("#FE9400");
        /// <summary>
        /// Both sides are equal, so this entry does not change with the theme. The object
        /// initializer reads the two fields above, which already hold parsed colors because they
        /// are declared first.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor Primary { get; } = new() 
                                    { 
                                        Light = PrimaryLightValue, 
                                        Dark = PrimaryDarkValue 
                                    };

        /// <summary>
        /// With eight hex digits the leading pair is alpha: 0x77 = 119, and 119 / 255 gives about
        /// 0.47 opacity. It sits over the same FE9400 channels that Primary uses.
        /// </summary>
        private static Color PrimaryTransparentLightValue = Color.Parse("#77FE9400");
        private static Color PrimaryTransparentDarkValue = Color.Parse("#77FE9400");
        /// <summary>
        /// Keeps the same translucent orange in both themes. Editing Primary's strings does not
        /// change this entry, because it parses its own copy of the digits.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor PrimaryTransparent { get; } = new() 
                                    { 
                                        Light = PrimaryTransparentLightValue, 
                                        Dark = PrimaryTransparentDarkValue 
                                    };

        /// <summary>
        /// Six zero digits give black: red, green and blue are all 0, and alpha is 255 because no
        /// alpha pair is written.
        /// </summary>
        private static Color AccentLightValue = Color.Parse("#000000");
        private static Color AccentDarkValue = Color.Parse("#000000");
        /// <summary>
        /// Stays black in both themes, unlike DefaultText and HeaderText, whose black light side
        /// becomes gray or white in dark.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor Accent { get; } = new() 
                                    { 
                                        Light = AccentLightValue, 
                                        Dark = AccentDarkValue 
                                    };

        /// <summary>
        /// Color names go through the same Color.Parse call as hex strings. If a string cannot be
        /// parsed, the exception is raised inside the static initializer; the class then stays
        /// unusable, and each later access throws TypeInitializationException.
        /// </summary>
        private static Color BackgroundLightValue = Color.Parse("White");
        /// <summary>
        /// #222222 is 34 in each channel, a near-black gray. StatusbarBackground,
        /// StatusbarSelectModeBackground, NavigationBarBackground and BottomBarBackground repeat
        /// this exact dark value.
        /// </summary>
        private static Color BackgroundDarkValue = Color.Parse("#222222");
        /// <summary>
        /// Light is white and Dark is the 34-per-channel gray. The bar backgrounds that repeat this
        /// pair parse it into their own fields, so changing the strings here does not change those
        /// entries.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor Background { get; } = new() 
                                    { 
                                        Light = BackgroundLightValue, 
                                        Dark = BackgroundDarkValue 
                                    };

        private static Color PopupBackgroundLightValue = Color.Parse("White");
        /// <summary>
        /// #444444 is 68 per channel, twice Background's dark 34. In dark theme popups therefore
        /// sit on a lighter gray than the page, while in light theme both are white.
        /// </summary>
        private static Color PopupBackgroundDarkValue = Color.Parse("#444444");
        public static CommunityToolkit.Maui.AppThemeColor PopupBackground { get; } = new() 
                                    { 
                                        Light = PopupBackgroundLightValue, 
                                        Dark = PopupBackgroundDarkValue 
                                    };

        private static Color PrimaryTextLightValue = Color.Parse("White");
        private static Color PrimaryTextDarkValue = Color.Parse("White");
        /// <summary>
        /// White in both themes. It does not follow DefaultText, which turns LightGray in dark, and
        /// it pairs by name with the fixed orange of Primary.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor PrimaryText { get; } = new() 
                                    { 
                                        Light = PrimaryTextLightValue, 
                                        Dark = PrimaryTextDarkValue 
                                    };

        /// <summary>
        /// #0076F7 is red 0, green 118, blue 247. The dark side #2D91FF raises every channel to 45,
        /// 145 and 255 for a lighter blue.
        /// </summary>
        private static Color HyperlinkLightValue = Color.Parse("#0076F7");
        private static Color HyperlinkDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// MessageListMultiselect, SearchBorder, TabViewSelected, ProgressBar,
        /// StatusbarBackButton_iOS, UnreadCount and WelcomePageLink repeat this pair exactly, and
        /// UnreadCountSelected repeats its light side. Each entry parses its own strings, so
        /// changing the blue means editing every one of them.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor Hyperlink { get; } = new() 
                                    { 
                                        Light = HyperlinkLightValue, 
                                        Dark = HyperlinkDarkValue 
                                    };

        /// <summary>
        /// #FFFF66 is red 255, green 255, blue 102, an opaque pale yellow.
        /// </summary>
        private static Color SearchHighlightLightValue = Color.Parse("#FFFF66");
        /// <summary>
        /// #717116 is 113, 113, 22: red still equals green and both stay well above blue, but every
        /// channel is much lower for the dark page.
        /// </summary>
        private static Color SearchHighlightDarkValue = Color.Parse("#717116");
        public static CommunityToolkit.Maui.AppThemeColor SearchHighlight { get; } = new() 
                                    { 
                                        Light = SearchHighlightLightValue, 
                                        Dark = SearchHighlightDarkValue 
                                    };

        private static Color OutlineButtonTextLightValue = Color.Parse("Black");
        private static Color OutlineButtonTextDarkValue = Color.Parse("White");
        /// <summary>
        /// Switches from black to white. HeaderText, StatusbarForeground, SearchBarForeground_iOS
        /// and BubbleButtonPressedText hold the same Black / White pair in separate fields.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor OutlineButtonText { get; } = new() 
                                    { 
                                        Light = OutlineButtonTextLightValue, 
                                        Dark = OutlineButtonTextDarkValue 
                                    };

        /// <summary>
        /// #D0D0D0 is 208 per channel. The pressed color two entries below reuses these channel
        /// digits under a translucent alpha.
        /// </summary>
        private static Color OutlineButtonBorderLightValue = Color.Parse("#D0D0D0");
        private static Color OutlineButtonBorderDarkValue = Color.Parse("#373737");
        /// <summary>
        /// The dark side is #373737, 55 per channel. WelcomePageOutlineButtonBorder keeps #D0D0D0
        /// in both themes instead of switching.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor OutlineButtonBorder { get; } = new() 
                                    { 
                                        Light = OutlineButtonBorderLightValue, 
                                        Dark = OutlineButtonBorderDarkValue 
                                    };

        /// <summary>
        /// The alpha pair 0x44 = 68 gives about 68 / 255 ≈ 0.27 opacity over D0D0D0, the same
        /// channels as OutlineButtonBorder's light value.
        /// </summary>
        private static Color OutlineButtonPressedLightValue = Color.Parse("#44D0D0D0");
        /// <summary>
        /// The same 0x44 alpha sits over 0x61, 0x51, 0x6A, which is 97, 81, 106. That channel set
        /// appears nowhere else in this class.
        /// </summary>
        private static Color OutlineButtonPressedDarkValue = Color.Parse("#4461516A");
        /// <summary>
        /// Both sides are translucent, so what shows depends on what is drawn beneath. The light
        /// side copies OutlineButtonBorder's digits, not its Color object.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor OutlineButtonPressed { get; } = new() 
                                    { 
                                        Light = OutlineButtonPressedLightValue, 
                                        Dark = OutlineButtonPressedDarkValue 
                                    };

        private static Color ContactBubbleViewTextLightValue = Color.Parse("Gray");
        private static Color ContactBubbleViewTextDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// Among the named grays, LightGray (211 per channel) is the brightest, DarkGray (169) is
        /// in the middle despite its name, and Gray (128) is the darkest. Here the text goes from
        /// Gray in light to the brighter LightGray in dark.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ContactBubbleViewText { get; } = new() 
                                    { 
                                        Light = ContactBubbleViewTextLightValue, 
                                        Dark = ContactBubbleViewTextDarkValue 
                                    };

        /// <summary>
        /// #E5E5E5 is 229 per channel, a solid light gray.
        /// </summary>
        private static Color ContactBubbleViewBackgroundLightValue = Color.Parse("#E5E5E5");
        private static Color ContactBubbleViewBackgroundDarkValue = Color.Parse("Transparent");
        /// <summary>
        /// The dark side is the named Transparent, whose alpha is zero, so in dark theme this
        /// background adds no fill. The light side is the solid 229 gray.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ContactBubbleViewBackground { get; } = new() 
                                    { 
                                        Light = ContactBubbleViewBackgroundLightValue, 
                                        Dark = ContactBubbleViewBackgroundDarkValue 
                                    };

        private static Color ContactBubbleViewFocusedTextLightValue = Color.Parse("White");
        private static Color ContactBubbleViewFocusedTextDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// The light side is white, paired by name with the #0061FF fill below. The dark side stays
        /// LightGray, the same as ContactBubbleViewText's dark value, so focus does not change the
        /// text color in dark theme.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ContactBubbleViewFocusedText { get; } = new() 
                                    { 
                                        Light = ContactBubbleViewFocusedTextLightValue, 
                                        Dark = ContactBubbleViewFocusedTextDarkValue 
                                    };

        /// <summary>
        /// #0061FF is red 0, green 97, blue 255, a different blue from Hyperlink's #0076F7. They
        /// are separate strings and do not move together.
        /// </summary>
        private static Color ContactBubbleViewFocusedBackgroundLightValue = Color.Parse("#0061FF");
        private static Color ContactBubbleViewFocusedBackgroundDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// Dark theme uses the named DarkGray (169 per channel) instead of a blue, so focused
        /// bubbles lose their hue in dark.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ContactBubbleViewFocusedBackground { get; } = new() 
                                    { 
                                        Light = ContactBubbleViewFocusedBackgroundLightValue, 
                                        Dark = ContactBubbleViewFocusedBackgroundDarkValue 
                                    };

        private static Color DefaultTextLightValue = Color.Parse("Black");
        private static Color DefaultTextDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// Black in light and LightGray (211) in dark. Because the dark side is not white,
        /// HeaderText (white) stays brighter than body text in dark theme.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor DefaultText { get; } = new() 
                                    { 
                                        Light = DefaultTextLightValue, 
                                        Dark = DefaultTextDarkValue 
                                    };

        private static Color DefaultTextSelectedLightValue = Color.Parse("White");
        /// <summary>
        /// The named-color lookup ignores case, so lowercase 'black' gives the same color as
        /// 'Black' in the other entries.
        /// </summary>
        private static Color DefaultTextSelectedDarkValue = Color.Parse("black");
        /// <summary>
        /// The reverse of DefaultText in light theme (white against black). In dark, black replaces
        /// DefaultText's LightGray.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor DefaultTextSelected { get; } = new() 
                                    { 
                                        Light = DefaultTextSelectedLightValue, 
                                        Dark = DefaultTextSelectedDarkValue 
                                    };

        /// <summary>
        /// #A0A0A0 is 160 per channel, lighter than the 0 of DefaultText's light side.
        /// </summary>
        private static Color DefaultTextDisabledLightValue = Color.Parse("#A0A0A0");
        private static Color DefaultTextDisabledDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// SecondaryTextDisabled repeats the #A0A0A0 / DarkGray pair. ImageTintDisabled shares the
        /// light side but uses Gray in dark.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor DefaultTextDisabled { get; } = new() 
                                    { 
                                        Light = DefaultTextDisabledLightValue, 
                                        Dark = DefaultTextDisabledDarkValue 
                                    };

        private static Color HeaderTextLightValue = Color.Parse("Black");
        private static Color HeaderTextDarkValue = Color.Parse("White");
        /// <summary>
        /// Reaches pure white in dark, brighter than DefaultText's LightGray (211) or
        /// MessageListFirstLine's #F0F0F0 (240).
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor HeaderText { get; } = new() 
                                    { 
                                        Light = HeaderTextLightValue, 
                                        Dark = HeaderTextDarkValue 
                                    };

        /// <summary>
        /// #727272 is 114 per channel, a mid gray between DefaultText's black and the disabled 160.
        /// </summary>
        private static Color SecondaryTextLightValue = Color.Parse("#727272");
        private static Color SecondaryTextDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// StatusbarSubitemForeground, MessageListThirdLine and MessageListThirdLineSelected repeat
        /// this #727272 / DarkGray pair, each in its own fields.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SecondaryText { get; } = new() 
                                    { 
                                        Light = SecondaryTextLightValue, 
                                        Dark = SecondaryTextDarkValue 
                                    };

        private static Color SecondaryTextDisabledLightValue = Color.Parse("#A0A0A0");
        private static Color SecondaryTextDisabledDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// In dark theme both the disabled and enabled secondary text resolve to DarkGray, so the
        /// two states differ only in light theme, where 160 replaces 114.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SecondaryTextDisabled { get; } = new() 
                                    { 
                                        Light = SecondaryTextDisabledLightValue, 
                                        Dark = SecondaryTextDisabledDarkValue 
                                    };

        private static Color FolderRootNodeTextLightValue = Color.Parse("#727272");
        private static Color FolderRootNodeTextDarkValue = Color.Parse("#8B8B8B");
        /// <summary>
        /// The light side matches SecondaryText's #727272. The dark side #8B8B8B is 139, dimmer
        /// than the DarkGray (169) that SecondaryText uses.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor FolderRootNodeText { get; } = new() 
                                    { 
                                        Light = FolderRootNodeTextLightValue, 
                                        Dark = FolderRootNodeTextDarkValue 
                                    };

        private static Color ImageTintLightValue = Color.Parse("#444444");
        private static Color ImageTintDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// #444444 (68 per channel) in light and LightGray in dark. ImageTintAlternate and
        /// ImageTintToolbar repeat this pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ImageTint { get; } = new() 
                                    { 
                                        Light = ImageTintLightValue, 
                                        Dark = ImageTintDarkValue 
                                    };

        private static Color ImageTintAlternateLightValue = Color.Parse("#444444");
        private static Color ImageTintAlternateDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// Same colors as ImageTint, but a separate AppThemeColor instance, so this entry can be
        /// changed without touching the others.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ImageTintAlternate { get; } = new() 
                                    { 
                                        Light = ImageTintAlternateLightValue, 
                                        Dark = ImageTintAlternateDarkValue 
                                    };

        private static Color ImageTintToolbarLightValue = Color.Parse("#444444");
        private static Color ImageTintToolbarDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// A third copy of the ImageTint pair. StatusbarImageTint uses its own #282828 / White
        /// instead.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ImageTintToolbar { get; } = new() 
                                    { 
                                        Light = ImageTintToolbarLightValue, 
                                        Dark = ImageTintToolbarDarkValue 
                                    };

        private static Color ImageTintDisabledLightValue = Color.Parse("#A0A0A0");
        private static Color ImageTintDisabledDarkValue = Color.Parse("Gray");
        /// <summary>
        /// #A0A0A0 in light, as with the disabled text colors. In dark it is the named Gray (128),
        /// darker than the DarkGray (169) used by DefaultTextDisabled.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ImageTintDisabled { get; } = new() 
                                    { 
                                        Light = ImageTintDisabledLightValue, 
                                        Dark = ImageTintDisabledDarkValue 
                                    };

        private static Color ImageTintActionSheetLightValue = Color.Parse("Gray");
        private static Color ImageTintActionSheetDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// Gray in light and LightGray in dark, the same pair as ContactBubbleViewText.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ImageTintActionSheet { get; } = new() 
                                    { 
                                        Light = ImageTintActionSheetLightValue, 
                                        Dark = ImageTintActionSheetDarkValue 
                                    };

        private static Color HorizontalLineLightValue = Color.Parse("LightGray");
        private static Color HorizontalLineDarkValue = Color.Parse("#373737");
        /// <summary>
        /// LightGray (211) in light and #373737 (55) in dark. GroupLine and LightLine keep this
        /// dark side but use the paler #F2F2F2 (242) in light.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor HorizontalLine { get; } = new() 
                                    { 
                                        Light = HorizontalLineLightValue, 
                                        Dark = HorizontalLineDarkValue 
                                    };

        private static Color GroupLineLightValue = Color.Parse("#F2F2F2");
        private static Color GroupLineDarkValue = Color.Parse("#373737");
        /// <summary>
        /// Its strings match LightLine's exactly, but the two are separate instances.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor GroupLine { get; } = new() 
                                    { 
                                        Light = GroupLineLightValue, 
                                        Dark = GroupLineDarkValue 
                                    };

        private static Color LightLineLightValue = Color.Parse("#F2F2F2");
        private static Color LightLineDarkValue = Color.Parse("#373737");
        /// <summary>
        /// #F2F2F2 is 242 per channel, close to white, so this line is faint against Background's
        /// white. In dark it is 55 against Background's 34.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor LightLine { get; } = new() 
                                    { 
                                        Light = LightLineLightValue, 
                                        Dark = LightLineDarkValue 
                                    };

        private static Color ConversationLightValue = Color.Parse("#ECECEC");
        private static Color ConversationDarkValue = Color.Parse("#373737");
        /// <summary>
        /// #ECECEC (236) in light and #373737 (55) in dark. The dark side is the same gray as the
        /// lines and OutlineButtonBorder.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor Conversation { get; } = new() 
                                    { 
                                        Light = ConversationLightValue, 
                                        Dark = ConversationDarkValue 
                                    };

        private static Color ConversationForegroundLightValue = Color.Parse("#424242");
        private static Color ConversationForegroundDarkValue = Color.Parse("#F0F0F0");
        /// <summary>
        /// #424242 (66) in light and #F0F0F0 (240) in dark. MessageListSecondLine's light side and
        /// MessageListFirstLine's dark side use the same strings.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ConversationForeground { get; } = new() 
                                    { 
                                        Light = ConversationForegroundLightValue, 
                                        Dark = ConversationForegroundDarkValue 
                                    };

        private static Color StatusbarForegroundLightValue = Color.Parse("Black");
        private static Color StatusbarForegroundDarkValue = Color.Parse("White");
        /// <summary>
        /// Black / White, the same pair as HeaderText, parsed into its own fields.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor StatusbarForeground { get; } = new() 
                                    { 
                                        Light = StatusbarForegroundLightValue, 
                                        Dark = StatusbarForegroundDarkValue 
                                    };

        private static Color StatusbarImageTintLightValue = Color.Parse("#282828");
        private static Color StatusbarImageTintDarkValue = Color.Parse("White");
        /// <summary>
        /// #282828 is 40 per channel, slightly above black, in light. In dark it is plain white
        /// rather than the ImageTint LightGray.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor StatusbarImageTint { get; } = new() 
                                    { 
                                        Light = StatusbarImageTintLightValue, 
                                        Dark = StatusbarImageTintDarkValue 
                                    };

        private static Color StatusbarSubitemForegroundLightValue = Color.Parse("#727272");
        private static Color StatusbarSubitemForegroundDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// Same #727272 / DarkGray digits as SecondaryText, held in a separate instance.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor StatusbarSubitemForeground { get; } = new() 
                                    { 
                                        Light = StatusbarSubitemForegroundLightValue, 
                                        Dark = StatusbarSubitemForegroundDarkValue 
                                    };

        private static Color StatusbarBackgroundLightValue = Color.Parse("White");
        private static Color StatusbarBackgroundDarkValue = Color.Parse("#222222");
        /// <summary>
        /// Same White / #222222 pair as Background, so the status bar matches the page in both
        /// themes.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor StatusbarBackground { get; } = new() 
                                    { 
                                        Light = StatusbarBackgroundLightValue, 
                                        Dark = StatusbarBackgroundDarkValue 
                                    };

        private static Color StatusbarSelectModeBackgroundLightValue = Color.Parse("White");
        private static Color StatusbarSelectModeBackgroundDarkValue = Color.Parse("#222222");
        /// <summary>
        /// Holds the same White / #222222 pair as StatusbarBackground, in its own fields, so
        /// editing one does not change the other.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor StatusbarSelectModeBackground { get; } = new() 
                                    { 
                                        Light = StatusbarSelectModeBackgroundLightValue, 
                                        Dark = StatusbarSelectModeBackgroundDarkValue 
                                    };

        private static Color SwitchThumbOffLightValue = Color.Parse("LightGray");
        private static Color SwitchThumbOffDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// LightGray (211) in both themes, so the off thumb does not follow the theme.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SwitchThumbOff { get; } = new() 
                                    { 
                                        Light = SwitchThumbOffLightValue, 
                                        Dark = SwitchThumbOffDarkValue 
                                    };

        private static Color SwitchThumbDisabledLightValue = Color.Parse("DarkGray");
        private static Color SwitchThumbDisabledDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// DarkGray (169) in both themes, which is darker than the off thumb's LightGray.
        /// SwitchTrackDisabled holds the same value.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SwitchThumbDisabled { get; } = new() 
                                    { 
                                        Light = SwitchThumbDisabledLightValue, 
                                        Dark = SwitchThumbDisabledDarkValue 
                                    };

        private static Color SwitchThumbOnLightValue = Color.Parse("#FE9400");
        private static Color SwitchThumbOnDarkValue = Color.Parse("#FE9400");
        /// <summary>
        /// The same #FE9400 as Primary in both themes, parsed separately.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SwitchThumbOn { get; } = new() 
                                    { 
                                        Light = SwitchThumbOnLightValue, 
                                        Dark = SwitchThumbOnDarkValue 
                                    };

        private static Color SwitchTrackOnLightValue = Color.Parse("#FE9400");
        private static Color SwitchTrackOnDarkValue = Color.Parse("#FE9400");
        /// <summary>
        /// Matches SwitchThumbOn exactly, so in the on state the thumb and track have the same
        /// opaque orange.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SwitchTrackOn { get; } = new() 
                                    { 
                                        Light = SwitchTrackOnLightValue, 
                                        Dark = SwitchTrackOnDarkValue 
                                    };

        private static Color SwitchTrackDisabledLightValue = Color.Parse("DarkGray");
        private static Color SwitchTrackDisabledDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// DarkGray in both themes, the same as SwitchThumbDisabled.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SwitchTrackDisabled { get; } = new() 
                                    { 
                                        Light = SwitchTrackDisabledLightValue, 
                                        Dark = SwitchTrackDisabledDarkValue 
                                    };

        private static Color MessageListMultiselectLightValue = Color.Parse("#0076F7");
        private static Color MessageListMultiselectDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// Repeats Hyperlink's #0076F7 / #2D91FF pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListMultiselect { get; } = new() 
                                    { 
                                        Light = MessageListMultiselectLightValue, 
                                        Dark = MessageListMultiselectDarkValue 
                                    };

        private static Color MessageListMultiselectBorderLightValue = Color.Parse("Gray");
        private static Color MessageListMultiselectBorderDarkValue = Color.Parse("Gray");
        /// <summary>
        /// The named Gray (128) in both themes.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListMultiselectBorder { get; } = new() 
                                    { 
                                        Light = MessageListMultiselectBorderLightValue, 
                                        Dark = MessageListMultiselectBorderDarkValue 
                                    };

        private static Color MessageListFirstLineLightValue = Color.Parse("Black");
        private static Color MessageListFirstLineDarkValue = Color.Parse("#F0F0F0");
        /// <summary>
        /// Black in light and #F0F0F0 (240) in dark, a little below pure white.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListFirstLine { get; } = new() 
                                    { 
                                        Light = MessageListFirstLineLightValue, 
                                        Dark = MessageListFirstLineDarkValue 
                                    };

        private static Color MessageListSecondLineLightValue = Color.Parse("#424242");
        private static Color MessageListSecondLineDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// #424242 (66) in light and DarkGray (169) in dark, between the first line's brightness
        /// and the third's.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListSecondLine { get; } = new() 
                                    { 
                                        Light = MessageListSecondLineLightValue, 
                                        Dark = MessageListSecondLineDarkValue 
                                    };

        private static Color MessageListThirdLineLightValue = Color.Parse("#727272");
        private static Color MessageListThirdLineDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// #727272 / DarkGray, the SecondaryText pair. In dark theme the second and third lines
        /// therefore resolve to the same DarkGray.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListThirdLine { get; } = new() 
                                    { 
                                        Light = MessageListThirdLineLightValue, 
                                        Dark = MessageListThirdLineDarkValue 
                                    };

        /// <summary>
        /// #646464 is 100 per channel.
        /// </summary>
        private static Color MessageListIconTintLightValue = Color.Parse("#646464");
        private static Color MessageListIconTintDarkValue = Color.Parse("#969696");
        /// <summary>
        /// #969696 is 150 per channel. These digits are not shared with any other entry.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListIconTint { get; } = new() 
                                    { 
                                        Light = MessageListIconTintLightValue, 
                                        Dark = MessageListIconTintDarkValue 
                                    };

        private static Color MessageListGroupLightValue = Color.Parse("DarkGray");
        private static Color MessageListGroupDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// DarkGray in both themes, so it does not follow the theme.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListGroup { get; } = new() 
                                    { 
                                        Light = MessageListGroupLightValue, 
                                        Dark = MessageListGroupDarkValue 
                                    };

        private static Color MessageListFirstLineSelectedLightValue = Color.Parse("Black");
        private static Color MessageListFirstLineSelectedDarkValue = Color.Parse("#F0F0F0");
        /// <summary>
        /// Currently identical to MessageListFirstLine. It is a separate entry, so selection
        /// changes nothing until one of the two is edited.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListFirstLineSelected { get; } = new() 
                                    { 
                                        Light = MessageListFirstLineSelectedLightValue, 
                                        Dark = MessageListFirstLineSelectedDarkValue 
                                    };

        private static Color MessageListSecondLineSelectedLightValue = Color.Parse("#424242");
        private static Color MessageListSecondLineSelectedDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// Same #424242 / DarkGray as MessageListSecondLine.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListSecondLineSelected { get; } = new() 
                                    { 
                                        Light = MessageListSecondLineSelectedLightValue, 
                                        Dark = MessageListSecondLineSelectedDarkValue 
                                    };

        private static Color MessageListThirdLineSelectedLightValue = Color.Parse("#727272");
        private static Color MessageListThirdLineSelectedDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// Same #727272 / DarkGray as MessageListThirdLine and SecondaryText.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor MessageListThirdLineSelected { get; } = new() 
                                    { 
                                        Light = MessageListThirdLineSelectedLightValue, 
                                        Dark = MessageListThirdLineSelectedDarkValue 
                                    };

        private static Color SuggestionListFirstLineLightValue = Color.Parse("Black");
        private static Color SuggestionListFirstLineDarkValue = Color.Parse("DarkGray");
        /// <summary>
        /// Black in light, but only DarkGray (169) in dark, dimmer than MessageListFirstLine's
        /// #F0F0F0.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SuggestionListFirstLine { get; } = new() 
                                    { 
                                        Light = SuggestionListFirstLineLightValue, 
                                        Dark = SuggestionListFirstLineDarkValue 
                                    };

        private static Color SuggestionListSecondLineLightValue = Color.Parse("#727272");
        private static Color SuggestionListSecondLineDarkValue = Color.Parse("Gray");
        /// <summary>
        /// #727272 (114) in light and Gray (128) in dark, so the dark side sits below the first
        /// line's DarkGray.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SuggestionListSecondLine { get; } = new() 
                                    { 
                                        Light = SuggestionListSecondLineLightValue, 
                                        Dark = SuggestionListSecondLineDarkValue 
                                    };

        private static Color SearchBarBackgroundLightValue = Color.Parse("White");
        private static Color SearchBarBackgroundDarkValue = Color.Parse("Gray");
        /// <summary>
        /// White in light and the named Gray (128) in dark, a lighter field than the page's
        /// #222222.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SearchBarBackground { get; } = new() 
                                    { 
                                        Light = SearchBarBackgroundLightValue, 
                                        Dark = SearchBarBackgroundDarkValue 
                                    };

        private static Color SearchBarForegroundLightValue = Color.Parse("Black");
        private static Color SearchBarForegroundDarkValue = Color.Parse("Black");
        /// <summary>
        /// Black in both themes, drawn by name over SearchBarBackground's Gray in dark.
        /// SearchBarForeground_iOS switches to white instead.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SearchBarForeground { get; } = new() 
                                    { 
                                        Light = SearchBarForegroundLightValue, 
                                        Dark = SearchBarForegroundDarkValue 
                                    };

        private static Color SearchBorderLightValue = Color.Parse("#0076F7");
        private static Color SearchBorderDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// Repeats Hyperlink's blue pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SearchBorder { get; } = new() 
                                    { 
                                        Light = SearchBorderLightValue, 
                                        Dark = SearchBorderDarkValue 
                                    };

        private static Color SearchBorder_iOSLightValue = Color.Parse("Transparent");
        private static Color SearchBorder_iOSDarkValue = Color.Parse("Transparent");
        /// <summary>
        /// Transparent, with zero alpha, in both themes, so this border adds no visible color in
        /// either.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SearchBorder_iOS { get; } = new() 
                                    { 
                                        Light = SearchBorder_iOSLightValue, 
                                        Dark = SearchBorder_iOSDarkValue 
                                    };

        private static Color SearchBarBackground_iOSLightValue = Color.Parse("#F0F0F0");
        private static Color SearchBarBackground_iOSDarkValue = Color.Parse("#3C3C3C");
        /// <summary>
        /// #F0F0F0 (240) in light and #3C3C3C (60) in dark. Unlike SearchBarBackground, this one
        /// darkens in dark theme.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SearchBarBackground_iOS { get; } = new() 
                                    { 
                                        Light = SearchBarBackground_iOSLightValue, 
                                        Dark = SearchBarBackground_iOSDarkValue 
                                    };

        private static Color SearchBarForeground_iOSLightValue = Color.Parse("Black");
        private static Color SearchBarForeground_iOSDarkValue = Color.Parse("White");
        /// <summary>
        /// Black / White, the reverse of SearchBarForeground's constant black in dark theme.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SearchBarForeground_iOS { get; } = new() 
                                    { 
                                        Light = SearchBarForeground_iOSLightValue, 
                                        Dark = SearchBarForeground_iOSDarkValue 
                                    };

        /// <summary>
        /// The name lookup ignores case, so lowercase 'white' matches the 'White' in Background.
        /// </summary>
        private static Color NavigationBarBackgroundLightValue = Color.Parse("white");
        private static Color NavigationBarBackgroundDarkValue = Color.Parse("#222222");
        /// <summary>
        /// The same White / #222222 pair as Background and StatusbarBackground.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor NavigationBarBackground { get; } = new() 
                                    { 
                                        Light = NavigationBarBackgroundLightValue, 
                                        Dark = NavigationBarBackgroundDarkValue 
                                    };

        private static Color BottomBarBackgroundLightValue = Color.Parse("white");
        private static Color BottomBarBackgroundDarkValue = Color.Parse("#222222");
        /// <summary>
        /// Lowercase 'white' again, and the same resulting pair as NavigationBarBackground.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor BottomBarBackground { get; } = new() 
                                    { 
                                        Light = BottomBarBackgroundLightValue, 
                                        Dark = BottomBarBackgroundDarkValue 
                                    };

        private static Color TabViewSelectedLightValue = Color.Parse("#0076F7");
        private static Color TabViewSelectedDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// Repeats Hyperlink's blue pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor TabViewSelected { get; } = new() 
                                    { 
                                        Light = TabViewSelectedLightValue, 
                                        Dark = TabViewSelectedDarkValue 
                                    };

        private static Color ProgressBarLightValue = Color.Parse("#0076F7");
        private static Color ProgressBarDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// Repeats Hyperlink's blue pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ProgressBar { get; } = new() 
                                    { 
                                        Light = ProgressBarLightValue, 
                                        Dark = ProgressBarDarkValue 
                                    };

        private static Color StatusbarBackButton_iOSLightValue = Color.Parse("#0076F7");
        private static Color StatusbarBackButton_iOSDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// Repeats Hyperlink's blue pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor StatusbarBackButton_iOS { get; } = new() 
                                    { 
                                        Light = StatusbarBackButton_iOSLightValue, 
                                        Dark = StatusbarBackButton_iOSDarkValue 
                                    };

        /// <summary>
        /// #D3E5FF is red 211, green 229, blue 255, a pale blue.
        /// </summary>
        private static Color ItemListSelectedLightValue = Color.Parse("#D3E5FF");
        /// <summary>
        /// #114C8C is 17, 76, 140, a deep blue for the dark theme.
        /// </summary>
        private static Color ItemListSelectedDarkValue = Color.Parse("#114C8C");
        public static CommunityToolkit.Maui.AppThemeColor ItemListSelected { get; } = new() 
                                    { 
                                        Light = ItemListSelectedLightValue, 
                                        Dark = ItemListSelectedDarkValue 
                                    };

        /// <summary>
        /// The same ItemListSelected light channels (211, 229, 255) under alpha 0x77 = 119, about
        /// 0.47 opacity.
        /// </summary>
        private static Color ItemListSelectedTransparentLightValue = Color.Parse("#77D3E5FF");
        /// <summary>
        /// Alpha 119 over 0x56, 0x7A, 0xAD = 86, 122, 173. These are not ItemListSelected's dark
        /// channels (17, 76, 140), so this dark value does not track that color.
        /// </summary>
        private static Color ItemListSelectedTransparentDarkValue = Color.Parse("#77567AAD");
        public static CommunityToolkit.Maui.AppThemeColor ItemListSelectedTransparent { get; } = new() 
                                    { 
                                        Light = ItemListSelectedTransparentLightValue, 
                                        Dark = ItemListSelectedTransparentDarkValue 
                                    };

        private static Color UnreadCountLightValue = Color.Parse("#0076F7");
        private static Color UnreadCountDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// Repeats Hyperlink's blue pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor UnreadCount { get; } = new() 
                                    { 
                                        Light = UnreadCountLightValue, 
                                        Dark = UnreadCountDarkValue 
                                    };

        private static Color UnreadCountSelectedLightValue = Color.Parse("#0076F7");
        private static Color UnreadCountSelectedDarkValue = Color.Parse("White");
        /// <summary>
        /// The light side equals UnreadCount's light blue. The dark side is white, so only in dark
        /// theme does selection change the count's color.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor UnreadCountSelected { get; } = new() 
                                    { 
                                        Light = UnreadCountSelectedLightValue, 
                                        Dark = UnreadCountSelectedDarkValue 
                                    };

        /// <summary>
        /// The light side is the same #FE9400 as Primary. The dark side #392D42 is 57, 45, 66.
        /// </summary>
        private static Color WelcomePageBackgroundUpperLightValue = Color.Parse("#FE9400");
        private static Color WelcomePageBackgroundUpperDarkValue = Color.Parse("#392D42");
        public static CommunityToolkit.Maui.AppThemeColor WelcomePageBackgroundUpper { get; } = new() 
                                    { 
                                        Light = WelcomePageBackgroundUpperLightValue, 
                                        Dark = WelcomePageBackgroundUpperDarkValue 
                                    };

        /// <summary>
        /// White in light. In dark, #5E476C (94, 71, 108) is lighter than
        /// WelcomePageBackgroundUpper's dark 57, 45, 66.
        /// </summary>
        private static Color WelcomePageBackgroundLightValue = Color.Parse("White");
        private static Color WelcomePageBackgroundDarkValue = Color.Parse("#5E476C");
        public static CommunityToolkit.Maui.AppThemeColor WelcomePageBackground { get; } = new() 
                                    { 
                                        Light = WelcomePageBackgroundLightValue, 
                                        Dark = WelcomePageBackgroundDarkValue 
                                    };

        private static Color WelcomePageLinkLightValue = Color.Parse("#0076F7");
        private static Color WelcomePageLinkDarkValue = Color.Parse("#2D91FF");
        /// <summary>
        /// Repeats Hyperlink's blue pair.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor WelcomePageLink { get; } = new() 
                                    { 
                                        Light = WelcomePageLinkLightValue, 
                                        Dark = WelcomePageLinkDarkValue 
                                    };

        private static Color WelcomePageOutlineButtonBorderLightValue = Color.Parse("#D0D0D0");
        private static Color WelcomePageOutlineButtonBorderDarkValue = Color.Parse("#D0D0D0");
        /// <summary>
        /// #D0D0D0 in both themes, where OutlineButtonBorder switches to #373737 in dark.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor WelcomePageOutlineButtonBorder { get; } = new() 
                                    { 
                                        Light = WelcomePageOutlineButtonBorderLightValue, 
                                        Dark = WelcomePageOutlineButtonBorderDarkValue 
                                    };

        private static Color CheckedToolbarButtonBackgroundLightValue = Color.Parse("LightGray");
        private static Color CheckedToolbarButtonBackgroundDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// LightGray (211) in both themes.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor CheckedToolbarButtonBackground { get; } = new() 
                                    { 
                                        Light = CheckedToolbarButtonBackgroundLightValue, 
                                        Dark = CheckedToolbarButtonBackgroundDarkValue 
                                    };

        private static Color SwipeBackgroundLightValue = Color.Parse("#E0E0E0");
        private static Color SwipeBackgroundDarkValue = Color.Parse("#777777");
        /// <summary>
        /// #E0E0E0 (224) in light and #777777 (119) in dark.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SwipeBackground { get; } = new() 
                                    { 
                                        Light = SwipeBackgroundLightValue, 
                                        Dark = SwipeBackgroundDarkValue 
                                    };

        private static Color SwipeImageTintLightValue = Color.Parse("Transparent");
        private static Color SwipeImageTintDarkValue = Color.Parse("LightGray");
        /// <summary>
        /// Transparent, with zero alpha, in light and LightGray in dark, so the two themes differ
        /// in opacity as well as color.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor SwipeImageTint { get; } = new() 
                                    { 
                                        Light = SwipeImageTintLightValue, 
                                        Dark = SwipeImageTintDarkValue 
                                    };

        private static Color OutboxCountLightValue = Color.Parse("Red");
        private static Color OutboxCountDarkValue = Color.Parse("Red");
        /// <summary>
        /// The named Red (255, 0, 0) in both themes, the same as Error, parsed separately.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor OutboxCount { get; } = new() 
                                    { 
                                        Light = OutboxCountLightValue, 
                                        Dark = OutboxCountDarkValue 
                                    };

        private static Color NumberedListBulletLightValue = Color.Parse("#606060");
        private static Color NumberedListBulletDarkValue = Color.Parse("#606060");
        /// <summary>
        /// #606060 is 96 per channel in both themes.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor NumberedListBullet { get; } = new() 
                                    { 
                                        Light = NumberedListBulletLightValue, 
                                        Dark = NumberedListBulletDarkValue 
                                    };

        private static Color OKLightValue = Color.Parse("#5BBC58");
        private static Color OKDarkValue = Color.Parse("#5BBC58");
        /// <summary>
        /// #5BBC58 is 91, 188, 88, an opaque green that is the same in both themes.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor OK { get; } = new() 
                                    { 
                                        Light = OKLightValue, 
                                        Dark = OKDarkValue 
                                    };

        private static Color ErrorLightValue = Color.Parse("Red");
        private static Color ErrorDarkValue = Color.Parse("Red");
        /// <summary>
        /// Red in both themes, held in its own fields apart from OutboxCount.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor Error { get; } = new() 
                                    { 
                                        Light = ErrorLightValue, 
                                        Dark = ErrorDarkValue 
                                    };

        private static Color WarningLightValue = Color.Parse("#E7A400");
        private static Color WarningDarkValue = Color.Parse("#E7A400");
        /// <summary>
        /// #E7A400 is 231, 164, 0. It is near Primary's 254, 148, 0 but is a separate value.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor Warning { get; } = new() 
                                    { 
                                        Light = WarningLightValue, 
                                        Dark = WarningDarkValue 
                                    };

        private static Color BubbleButtonPressedTextLightValue = Color.Parse("Black");
        private static Color BubbleButtonPressedTextDarkValue = Color.Parse("White");
        /// <summary>
        /// Black / White, the same pair as HeaderText and OutlineButtonText.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor BubbleButtonPressedText { get; } = new() 
                                    { 
                                        Light = BubbleButtonPressedTextLightValue, 
                                        Dark = BubbleButtonPressedTextDarkValue 
                                    };

        /// <summary>
        /// #FFEAEA is 255, 234, 234, a pale pink.
        /// </summary>
        private static Color ClassificationTabRecentBadgeBackgroundLightValue = Color.Parse("#FFEAEA");
        private static Color ClassificationTabRecentBadgeBackgroundDarkValue = Color.Parse("#393939");
        /// <summary>
        /// The dark side #393939 is 57 per channel. ClassificationTabUnreadBadgeBackground uses the
        /// same dark value.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ClassificationTabRecentBadgeBackground { get; } = new() 
                                    { 
                                        Light = ClassificationTabRecentBadgeBackgroundLightValue, 
                                        Dark = ClassificationTabRecentBadgeBackgroundDarkValue 
                                    };

        private static Color ClassificationTabRecentBadgeOutlineLightValue = Color.Parse("Transparent");
        private static Color ClassificationTabRecentBadgeOutlineDarkValue = Color.Parse("Transparent");
        /// <summary>
        /// Transparent in both themes, so the recent badge is never outlined and shows only through
        /// its fill and text.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ClassificationTabRecentBadgeOutline { get; } = new() 
                                    { 
                                        Light = ClassificationTabRecentBadgeOutlineLightValue, 
                                        Dark = ClassificationTabRecentBadgeOutlineDarkValue 
                                    };

        private static Color ClassificationTabRecentBadgeTextLightValue = Color.Parse("#DC143C");
        private static Color ClassificationTabRecentBadgeTextDarkValue = Color.Parse("#DC143C");
        /// <summary>
        /// #DC143C is 220, 20, 60 in both themes, so the text does not change even though the fill
        /// behind it does.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ClassificationTabRecentBadgeText { get; } = new() 
                                    { 
                                        Light = ClassificationTabRecentBadgeTextLightValue, 
                                        Dark = ClassificationTabRecentBadgeTextDarkValue 
                                    };

        private static Color ClassificationTabUnreadBadgeBackgroundLightValue = Color.Parse("Transparent");
        private static Color ClassificationTabUnreadBadgeBackgroundDarkValue = Color.Parse("#393939");
        /// <summary>
        /// Transparent in light and #393939 in dark. This badge therefore has no fill in light
        /// theme, unlike the recent badge's pink.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ClassificationTabUnreadBadgeBackground { get; } = new() 
                                    { 
                                        Light = ClassificationTabUnreadBadgeBackgroundLightValue, 
                                        Dark = ClassificationTabUnreadBadgeBackgroundDarkValue 
                                    };

        private static Color ClassificationTabUnreadBadgeOutlineLightValue = Color.Parse("#BBBBBB");
        private static Color ClassificationTabUnreadBadgeOutlineDarkValue = Color.Parse("Transparent");
        /// <summary>
        /// #BBBBBB (187) in light and Transparent in dark. The unread badge has an outline and no
        /// fill in light theme, and a fill and no outline in dark.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ClassificationTabUnreadBadgeOutline { get; } = new() 
                                    { 
                                        Light = ClassificationTabUnreadBadgeOutlineLightValue, 
                                        Dark = ClassificationTabUnreadBadgeOutlineDarkValue 
                                    };

        private static Color ClassificationTabUnreadBadgeTextLightValue = Color.Parse("Blue");
        private static Color ClassificationTabUnreadBadgeTextDarkValue = Color.Parse("White");
        /// <summary>
        /// The named Blue (0, 0, 255) in light and White in dark, shown over the #393939 fill
        /// there.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor ClassificationTabUnreadBadgeText { get; } = new() 
                                    { 
                                        Light = ClassificationTabUnreadBadgeTextLightValue, 
                                        Dark = ClassificationTabUnreadBadgeTextDarkValue 
                                    };

        /// <summary>
        /// Lowercase 'red' resolves through the case-ignoring name lookup to the same color as the
        /// 'Red' on the next line.
        /// </summary>
        private static Color BubbleButtonRecommendedForegroundLightValue = Color.Parse("red");
        private static Color BubbleButtonRecommendedForegroundDarkValue = Color.Parse("Red");
        /// <summary>
        /// Both sides therefore hold the same red, so this entry does not change with the theme.
        /// </summary>
        public static CommunityToolkit.Maui.AppThemeColor BubbleButtonRecommendedForeground { get; } = new() 
                                    { 
                                        Light = BubbleButtonRecommendedForegroundLightValue, 
                                        Dark = BubbleButtonRecommendedForegroundDarkValue 
                                    };
    }
}
