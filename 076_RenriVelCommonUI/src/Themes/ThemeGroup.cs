/*
 * Enumerates UI areas that theme properties can be tagged with, each giving display text through a
 * DescriptionAttribute; the interfaces here pass it to the Group attribute, as with Calendar and
 * Groups.
 */
using System.ComponentModel;

namespace RenriVel.Common.UI.Themes
{
	public enum ThemeGroup
	{
		/// <summary>
		/// None is the first member, so it has the value 0 and is the default of any unassigned
		/// ThemeGroup; it is also the only member without a Description.
		/// </summary>
		None,
		/// <summary>
		/// Values are implicit and run consecutively from 0, so inserting or reordering members
		/// changes the number of every later member, and anything that stores them as integers
		/// would then read a different group.
		/// </summary>
		[Description("Grid")]
		Grid,
		[Description("Grid in main window")]
		MainFormGrid,
		[Description("Grid in a sidebar box")]
		SidebarGrid,
		[Description("Groups")]
		Groups,
		[Description("Groups in main window")]
		MainFormGroups,
		[Description("Groups in a sidebar box")]
		SidebarGroups,
		[Description("Sidebar")]
		Sidebar,
		[Description("Sidebar box")]
		SidebarBox,
		[Description("Popup windows")]
		PopupForm,
		[Description("Search box")]
		SearchHeader,
		[Description("Message list")]
		MessageList,
		[Description("Message detail/preview")]
		MessageDetail,
		[Description("Mail header")]
		MailHeader,
		[Description("Tree structure")]
		TreeView,
		[Description("Tree structure in main window")]
		MainFormTreeView,
		[Description("Attachments")]
		Attachments,
		[Description("Message detail attachments")]
		MessageDetailAttachments,
		[Description("Categories")]
		Categories,
		[Description("Notification windows")]
		NotificationWindows,
		[Description("Unread counts")]
		UnreadCount,
		[Description("Widgets")]
		Widgets,
		[Description("Calendar")]
		Calendar,
		[Description("Date selector")]
		DateSelector,
		[Description("Date picker calendar")]
		DateTimePickerCalendar,
		[Description("Date selector in sidebar")]
		SidebarDateSelector,
		[Description("Contact business cards")]
		BusinessCards,
		[Description("Contacts")]
		Contacts,
		[Description("Attachment cards")]
		AttachmentCards,
		[Description("Item cards")]
		ItemCards,
		[Description("Form")]
		Form,
		[Description("Radio button")]
		RadioButton,
		[Description("Checkbox")]
		CheckBox,
		[Description("Toggle")]
		Toggle,
		[Description("Textbox")]
		TextBox,
		[Description("Progress bar")]
		ProgressBar,
		[Description("Scrollbar")]
		Scrollbar,
		[Description("Tab control")]
		TabControl,
		[Description("Account wizard")]
		AccountWizard,
		[Description("Slider")]
		Slider,
		[Description("Chat")]
		Chat
	}
}
