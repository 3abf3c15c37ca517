/*
 * Base node for special folders that keeps each folder's column settings in the application
 * settings under a key prefix. Activate copies the stored "<prefix>columns_*" values into the
 * folder's properties with the prefix removed, then subscribes to PropertyChanged. After that,
 * each "properties" change writes every "columns_" property back under the prefix, until
 * Deactivate unsubscribes. The Activated flag makes repeated calls do nothing, and a null prefix
 * turns the whole mechanism off. Inbox and QuickAccess count all items; only Inbox highlights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Controls.Folders
{
	public abstract class SpecialFolderTreeNode : FolderTreeNode
	{
		private SpecialFolderType specialType;
		protected string columnsPropertyPrefix;

		protected bool Activated { get; private set; }

		public SpecialFolderTreeNode(ControlFoldersBase control, Folder folder, SpecialFolderType specialType,
			string columnsPropertyPrefix)
			: base(control, folder)
		{
			// This constructor also stores the prefix in the folder's properties as
			// "ColumnSettingsPrefix"; the display-name constructor does not.
			this.specialType = specialType;
			this.columnsPropertyPrefix = columnsPropertyPrefix;

			((IDictionary<string, object>)folder.dataObject.Properties)["ColumnSettingsPrefix"] = columnsPropertyPrefix;
		}

		public SpecialFolderTreeNode(ControlFoldersBase control, Folder folder, SpecialFolderType specialType,
			string columnsPropertyPrefix, string displayName)
			: base(control, folder, displayName)
		{
			this.specialType = specialType;
			this.columnsPropertyPrefix = columnsPropertyPrefix;
		}

		public virtual void Activate()
		{
			if (columnsPropertyPrefix != null)
			{
				if (!Activated)
				{
					var properties = Program.Settings.GetValuesWithPrefix(columnsPropertyPrefix + "columns_");

					foreach (var prop in properties)
					{
						// With prefix "P_", the setting "P_columns_width" becomes the folder
						// property "columns_width", which is the key form the handler writes back.
						Folder.dataObject.Properties[prop.Key.Substring(columnsPropertyPrefix.Length)] = prop.Value;
					}

					Folder.PropertyChanged += Folder_PropertyChanged;

					Activated = true;
				}
			}
		}

		public virtual void Deactivate()
		{
			if (columnsPropertyPrefix != null)
			{
				if (Activated)
				{
					Folder.PropertyChanged -= Folder_PropertyChanged;

					Activated = false;
				}
			}
		}

		private void Folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "properties" &&
				columnsPropertyPrefix != null)
			{
				var properties = (from p in Folder.dataObject.Properties where p.Key.StartsWith("columns_") select p);

				foreach (var prop in properties)
				{
					Program.Settings.SetDynamicKeyValueUnsafe(columnsPropertyPrefix + prop.Key, prop.Value);
				}
			}
		}

		public virtual SpecialFolderType SpecialType
		{
			get { return specialType; }
		}

		public override void ResetAppearance()
		{
			if (!parentControl.ShowCheckboxes || !ShowCheckbox) ImageList = parentControl.GetFolderImage(this);
		}

		public override bool CountAll
		{
			get { return specialType == SpecialFolderType.Inbox || specialType == SpecialFolderType.QuickAccess; }
		}

		public override bool CountHighlight
		{
			get { return specialType == SpecialFolderType.Inbox; }
		}

		public virtual bool ShowUnreadCounts => true;
	}
}
