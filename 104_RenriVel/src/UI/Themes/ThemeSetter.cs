/*
 * Applies an IColorTheme's colors to individual WinForms controls, choosing which properties to
 * set from the control's runtime type. The public static methods are entry points. The
 * single-argument overload looks up the control's active theme in ThemeManager. The main-form and
 * sidebar variants handle a few types with location-specific colors and pass everything else on:
 * sidebar falls back to main form, and main form falls back to the general path. That general path
 * lives in the private ThemeSetterInst, which applies CommonThemeSetter's base theming and then
 * type-specific properties; one shared instance is kept in a static field and exposed through
 * IThemeSetter.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls.Chat;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.Controls.Freebusy;
using RenriVel.UI.Controls.IndexedAttachment;
using RenriVel.UI.Controls.Note;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Controls.WizardControls;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Wizard;
using RenriVel.Settings;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Common.UI;

namespace RenriVel.UI.Themes
{
	public static class ThemeSetter
	{
		/// <summary>
		/// Callers that only know the IThemeSetter interface reach the same shared instance that
		/// the static overloads use.
		/// </summary>
		public static IThemeSetter ThemeSetterInstance => themeSetter;

		public static void SetThemeForControl( Control control )
		{
			// The theme is resolved per control, because ThemeManager takes the control as its
			// argument. The explicit-theme overload then does the work.
			SetThemeForControl( control, ThemeManager.Instance.GetActiveTheme( control ) );
		}

		public static void SetThemeForControl( Control control, IColorTheme theme )
		{
			// The static overloads only forward here, so every general theming call runs through
			// the one shared instance.
			themeSetter.SetThemeForControl( control, theme );
		}

		/// <summary>
		/// sets the theme on a control that is in the main form inside a ControlHeader;
		/// sets the theme on a control and theme-dependent for all its children inside the ControlHeader
		/// this function must not really exist but we don't want to rename all existing functions 
		/// (SetThemeForControl(control, theme) does the same functionality but should eventually be removed and always call this function)
		///  
		/// sets the theme on a control and theme-dependent for all its children
		/// this function must not really exist but we don't want to rename all existing functions 
		/// (SetThemeForControl(control, theme) does the same functionality but should eventually be removed and always call this function)
		/// </summary>
		public static void SetThemeForControlOnMainForm( Control control, IColorTheme theme )
		{
			// Main-form data grids get the main-form row and header palettes in place of the
			// general path, which is not called for them.
			if ( control is ControlDataGrid dataGrid )
			{
				CommonThemeSetter.SetThemeForDataGrid( dataGrid, theme.MainFormDataGridColors, theme.MainFormDataGridHeaderColors );
				dataGrid.NoItemsImageTint = theme.NoItemsImageTintColor;
				dataGrid.HighLightColor = theme.HighlightColor;
				dataGrid.CheckBoxColors = theme.CheckBoxColors;
			}
			else if ( control is ControlTreeView controlTreeView )
			{
				CommonThemeSetter.SetThemeForTreeView( controlTreeView, theme.MainFormTreeViewColors );
				controlTreeView.EditingTextBoxForeColor = theme.TextBoxForeground;
				controlTreeView.EditingTextBoxBackColor = theme.TextBoxBackground;
				controlTreeView.CheckBoxColors = theme.CheckBoxColors;
			}
			else if ( control is ControlIndexedAttachmentCards indexedAttachmentCards )
			{
				// Attachment cards get base theming first, then the attachment card palette
				// instead of the generic CardsColors the general path would apply.
				CommonThemeSetter.SetThemeForControlWithoutOverride( control, theme );
				SetThemeForItemCards( indexedAttachmentCards, theme.AttachmentCardsColors );
			}
			else if ( control is ControlContactBusinessCards businessCards )
			{
				CommonThemeSetter.SetThemeForControlWithoutOverride( control, theme );
				SetThemeForItemCards( businessCards, theme.BusinessCardsColors );
			}
			else if ( control is ControlFilterAndFolderHeader filterAndFolderHeader )
			{
				CommonThemeSetter.SetThemeForControlWithoutOverride( control, theme );
				// After base theming, the header control refreshes its own theme-dependent parts.
				filterAndFolderHeader.UpdateTheme();
			}
			else
			{
				// Any other type takes the general path: base theming plus whatever type-specific
				// branch matches.
				SetThemeForControl( control, theme );
			}
		}

		/// <summary>
		/// sets the theme on a control that is in the sidebar and theme-dependent for all its children;
		/// controls without sidebar-specific colors are themed as on the main form
		/// </summary>
		public static void SetThemeForControlOnSidebar( Control control, IColorTheme theme )
		{
			// Sidebar grids use the sidebar row palette but keep the main-form header palette.
			// NoItemsImageTint is not set in this branch, unlike on the main form.
			if ( control is ControlDataGrid dataGrid )
			{
				CommonThemeSetter.SetThemeForDataGrid( dataGrid, theme.SidebarDataGridColors, theme.MainFormDataGridHeaderColors );
				dataGrid.HighLightColor = theme.HighlightColor;
				dataGrid.CheckBoxColors = theme.CheckBoxColors;
			}
			else if ( control is controlCalendar calendar )
			{
				// Sidebar calendars receive only the sidebar calendar palette; no base theming is
				// applied in this branch.
				calendar.CalendarColors = theme.SidebarCalendarColors;
			}
			else
			{
				// Other controls are first themed as on the main form, so the tab-switcher
				// assignments below override whatever that pass set.
				SetThemeForControlOnMainForm( control, theme );
				if ( control is RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher tabSwitcher )
				{
					CommonThemeSetter.SetThemeForTabSwitcher( tabSwitcher, theme.SidebarTabColors );
					// Tab page colors are taken from the sidebar grid palette, so tab pages match
					// the sidebar grids.
					tabSwitcher.TabPageBackColor = theme.SidebarDataGridColors.Background;
					tabSwitcher.TabPageForeColor = theme.SidebarDataGridColors.FontColor;
				}
			}
		}

		/// <summary>
		/// Copies a card palette onto a card control. The image tint comes from the control's own
		/// active theme rather than the palette, so it can differ from the theme the caller passed
		/// in.
		/// </summary>
		public static void SetThemeForItemCards( ControlItemCardsNonGeneric control, IItemCardsColors colors )
		{
			control.BackColor = colors.Background;
			control.ForeColor = colors.CardsForeground;
			control.NoItemsImageTint = ThemeManager.Instance.GetActiveTheme( control ).NoItemsImageTintColor;
			control.CardBackground = colors.CardsBackground;
			control.CardSelectedBackground = colors.CardsSelectedBackground;
			control.CardSelectedInactiveBackground = colors.CardsSelectedInactiveBackground;
			control.CardBorder = colors.CardsBorder;
			control.CardSelectedBorder = colors.CardsSelectedBorder;
			control.HorizontalLine = colors.CardsHorizontalLine;
		}

		/// <summary>
		/// Created once during static initialisation and shared by ThemeSetterInstance and the
		/// static overloads.
		/// </summary>
		private static IThemeSetter themeSetter = new ThemeSetterInst();

		private class ThemeSetterInst : IThemeSetter
		{
			public void SetThemeForControl( Control control )
			{
				// Resolves the control's active theme, then uses the explicit-theme overload just
				// like the static entry point.
				SetThemeForControl( control, ThemeManager.Instance.GetActiveTheme( control ) );
			}

			public void SetThemeForControl( Control control, IColorTheme theme )
			{
				// Text boxes sitting directly in a controlHeader skip base theming. Every other
				// control gets it before the type branches below, which may overwrite the values
				// it set.
				if ( !( control is ControlTextBox && control.Parent is controlHeader ) )
					CommonThemeSetter.SetThemeForControlWithoutOverride( control, theme );

				// Only the first matching branch of this chain runs, so order matters for
				// subtypes: ControlRuleLibraryCards is tested before ControlItemCardsNonGeneric
				// and gets its own palette. Menu strips get the theme's renderer, except for popup
				// windows and the three listed themes.
				if ( control is ToolStrip && !( control is PopupWindowHelper ) &&  //we don't want to change the renderer on contextmenus, only menu strips
					theme is not DefaultColorTheme && theme is not RenriVel.Common.UI.Themes.ZaltaVexColorTheme && theme is not SystemColorTheme )
				{
					( (ToolStrip)control ).Renderer = theme.ToolStripRenderer;
				}
				else if ( control is RenriVel.UI.Controls.controlNavigation )
				{
					( (RenriVel.UI.Controls.controlNavigation)control ).BackColor = theme.CalendarColors.MainNavigationBackground;
					( (RenriVel.UI.Controls.controlNavigation)control ).ForeColor = theme.CalendarColors.MainNavigationForeground;
				}
				else if ( control is controlCalendar )
				{
					( (controlCalendar)control ).CalendarColors = theme.CalendarColors;
				}
				else if ( control is ControlDateSelector )
				{
					( (ControlDateSelector)control ).ApplyTheme( theme );
				}
				else if ( control is RenriVel.UI.Wizard.Header )
				{
					// Wizard headers take the dedicated wizard header colors.
					control.BackColor = theme.WizardHeaderBackground;
					control.ForeColor = theme.WizardHeaderForeground;
				}
				else if ( control is ControlDisplayContact )
				{
					control.ForeColor = theme.TextBoxForeground;
				}
				else if ( control is ControlExpandablePanel )
				{
					var expandablePanel = (ControlExpandablePanel)control;

					// Rule library group panels get transparent header colors and keep their
					// BackColor, while the border and icon colors below apply to every expandable
					// panel.
					if ( control is ControlRuleLibraryGroupPanel )
					{
						expandablePanel.ExpandedColor = Color.Transparent;
						expandablePanel.CollapsedColor = Color.Transparent;
					}
					else
					{
						expandablePanel.ExpandedColor = theme.AccountWizardBoxHeaderExpanded;
						expandablePanel.CollapsedColor = theme.AccountWizardBoxHeaderCollapsed;
						// BackColor is taken from CommonPaintUtils.ReplaceWhenTransparent, given
						// the expanded header color and the box background.
						expandablePanel.BackColor = CommonPaintUtils.ReplaceWhenTransparent( theme.AccountWizardBoxHeaderExpanded, theme.AccountWizardBoxBackground );
					}

					expandablePanel.ExpandedBorderColor = theme.AccountWizardBoxBorderExpanded;
					expandablePanel.CollapsedBorderColor = theme.AccountWizardBoxBorderCollapsed;
					expandablePanel.IconColor = theme.AccountWizardBoxHeaderIconColor;
				}
				else if ( control is ControlExpandablePanelContainer )
				{
					( (ControlExpandablePanelContainer)control ).PanelSpacing = theme.AccountWizardBoxSpacing;
				}
				else if ( control is ControlLetterSelector )
				{
					( (ControlLetterSelector)control ).HoverColor = theme.ContactsSelectorItemBackground;
					( (ControlLetterSelector)control ).HoverForeColor = theme.ContactsSelectorItemForeground;
					( (ControlLetterSelector)control ).BorderColor = theme.LightLine;
					// The selector's text and background use the contacts selector colors, while
					// hover and border colors were set just above.
					control.ForeColor = theme.ContactsSelectorForeground;
					control.BackColor = theme.ContactsSelectorBackground;
				}
				else if ( control is controlHeader )
				{
					// Header text uses the mail subject color.
					control.ForeColor = theme.MailSubject;
				}
				else if ( control is ControlMessageDetail )
				{
					control.ForeColor = theme.MailSubject;
					control.BackColor = theme.MessagePanelBackground;
				}
				else if ( control is ControlNoteDetail )
				{
					control.BackColor = theme.SendMailFormBackground;
				}
				else if ( control is ControlAnimatedPopUp )
				{
					( (ControlAnimatedPopUp)control ).BackColor = theme.PopupBackground;
					( (ControlAnimatedPopUp)control ).ForeColor = theme.PopupText;
				}
				else if ( control is ControlNoteEditor )
				{
					control.BackColor = theme.SendMailFormBackground;
				}
				else if ( control is ControlRuleLibraryCards ruleCards )
				{
					SetThemeForItemCards( ruleCards, theme.AttachmentCardsColors );
					// Rule cards take their parent's background, or the form background when they
					// have no parent. This overrides the BackColor set by SetThemeForItemCards,
					// and the borders are likewise replaced with option selector button colors.
					ruleCards.BackColor = control.Parent?.BackColor ?? theme.FormBackground;
					ruleCards.CardBorder = theme.OptionSelectorButtonColors.ButtonBorderColor;
					ruleCards.CardSelectedBorder = theme.OptionSelectorButtonColors.ButtonBorderCheckedColor;
				}
				else if ( control is ControlItemCardsNonGeneric )
				{
					// All other card controls use the generic card palette.
					SetThemeForItemCards( (ControlItemCardsNonGeneric)control, theme.CardsColors );
				}
				else if ( control is ControlWaiting )
				{
					// A waiting control can opt out of themed foreground through IgnoreTheme.
					if ( !( (ControlWaiting)control ).IgnoreTheme )
						control.ForeColor = theme.SpinningWheelForeground;
				}
				else if ( control is ControlProgressBar )
				{
					// Progress bars get a themed background only when they opt in.
					if ( ( (ControlProgressBar)control ).UseThemedBackColor )
						control.BackColor = theme.ProgressBarBackground;
				}
				else if ( control is CefWebBrowserEx controlCefWebBrowser )
				{
					// Narrow scrollbars are used when the setting is narrow, or when it follows the theme and
					// the theme does not ask for system scrollbars. With no settings loaded, both
					// tests are false.
					controlCefWebBrowser.UseNarrowScrollbars = Program.TrySettings?.ScrollbarsStyleOptions == ScrollbarsStyleOptions.UseNarrowScrollbars || 
						(Program.TrySettings?.ScrollbarsStyleOptions == ScrollbarsStyleOptions.UseThemeColors && !theme.UseSystemScrollbar);
				}
				else if ( control is ControlScrollBar controlScrollBar )
				{
					// Compact style is used when the setting is narrow, or when it follows theme
					// colors and the theme does not want system scrollbars. For example,
					// UseThemeColors with UseSystemScrollbar true gives false, and with no
					// settings loaded the result is false.
					bool useCompact = Program.TrySettings?.ScrollbarsStyleOptions == ScrollbarsStyleOptions.UseNarrowScrollbars ||
						(Program.TrySettings?.ScrollbarsStyleOptions == ScrollbarsStyleOptions.UseThemeColors && !theme.UseSystemScrollbar);
					controlScrollBar.UseSlimStyle = useCompact;
					// Scrollbars inside a ScrollPanel keep their own AutoHide value; only their
					// style changes.
					if ( controlScrollBar.Parent is not ScrollPanel )
						controlScrollBar.AutoHide = useCompact;
				}

				// This second chain is checked independently of the first, so a control can match
				// one branch in each. For combo boxes, each direct child of the embedded grid is
				// themed recursively with the same theme.
				if ( control is ComboBoxWithDataGrid comboBox )
				{
					foreach ( Control c in comboBox.DataGrid.Controls )
					{
						SetThemeForControl( c, theme );
					}
				}
				else if ( control is ControlFreebusyDataGrid controlFreebusy )
				{
					// Freebusy column headers use the all-attendees freebusy background from the
					// calendar palette.
					controlFreebusy.ColumnHeaderBackColor = theme.CalendarColors.AllAttendeesFreebusyBackground;
				}
				else if ( control is ControlToolStripButtonSendMessage controlToolStripButtonSend )
				{
					controlToolStripButtonSend.RoundedCornerRadius = theme.ChatMessageSendButtonCornerRadius;
				}
				else if ( control is ControlButtonTransparent controlButtonTransparent )
				{
					// Transparent buttons apply the summarize button palette themselves.
					controlButtonTransparent.ApplyColors( theme.SummarizeButtonColors );
				}
				else if ( control is RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker controlDatePicker )
				{
					// The date picker background is made opaque, because on Windows a transparent
					// text-box colour would not draw properly. The built picker draws no separator.
					controlDatePicker.BackColor = CommonPaintUtils.EnsureOpaqueOnWindows( theme.TextBoxBackground );
				}
			}
		}
	}
}
