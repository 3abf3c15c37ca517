/*
 * Maps a sidebar box type to its localized title, icon and saved visibility flag. Per-box settings
 * are read and written in Program.Settings under keys built from the box type's short name plus a
 * suffix. Types other than the four known boxes get an empty title and no image.
 */
using System;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.RightSpine;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public static class SidebarManager
	{
		public static SidebarBoxInfo GetInfoForSidebarBox(Type boxType)
		{
			string title = "";
			System.Drawing.Image image = null;
			if (boxType == typeof(ControlSidebarBoxContacts))
			{
				title = RenriVel.Resources.UI.Controls.ControlSidebar_base.Contacts;
				image = RenriVel.Properties.Resources.contact_list;
			}
			else if (boxType == typeof(ControlSidebarBoxContactDetails))
			{
				title = RenriVel.Resources.UI.Controls.ControlSidebar_base.ContactDetails;
				image = RenriVel.Properties.Resources.contact_details;
			}
			else if (boxType == typeof(ControlSidebarBoxCommunicationHistory))
			{
				title = RenriVel.Resources.UI.Controls.ControlSidebar_base.CommunicationHistory;
				image = RenriVel.Properties.Resources.communication_history;
			}
			else if (boxType == typeof(ControlSidebarBoxAttachmentHistory))
			{
				title = RenriVel.Resources.UI.Controls.ControlSidebar_base.AttachmentHistory;
				image = RenriVel.Properties.Resources.attachment_history;
			}

			return new SidebarBoxInfo(
				boxType,
				title,
				image,
				Program.Settings.GetValue(boxType.Name + "_visible", false));
		}

		/// <summary>
		/// Writes the key that GetInfoForSidebarBox reads back into the box info, where a missing
		/// value defaults to false.
		/// </summary>
		public static void SaveMinimizedInfo(Type boxType, bool isMinimized)
		{
			Program.Settings.SetValue(boxType.Name + "_visible", isMinimized);
		}

		/// <summary>
		/// Stores both heights; ApplySettingsToBox reads them back under the same keys.
		/// </summary>
		public static void SaveInfoForBox(ControlSidebarBox box)
		{
			string type = box.GetType().Name;
			Program.Settings.SetValue(type + "_fixedHeight", box.FixedHeight);
			Program.Settings.SetValue(type + "_preferredHeight", box.PreferredHeight);
		}

		public static void ApplySettingsToBox(ControlSidebarBox box)
		{
			string type = box.GetType().Name;
			// The box's current heights serve as the defaults, so a box with no saved settings
			// keeps them.
			box.FixedHeight = Program.Settings.GetValue(type + "_fixedHeight", box.FixedHeight);
			box.PreferredHeight = Program.Settings.GetValue(type +"_preferredHeight", box.PreferredHeight);
		}
	}
}
