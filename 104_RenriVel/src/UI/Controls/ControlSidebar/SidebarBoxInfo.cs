using System;
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// Describes one sidebar box for the boxes selector: the box's control type, its title and
	/// image, and whether it is shown. Changes are reported through PropertyChanged.
	/// </summary>
	[ToolboxItem(false)]
	public class SidebarBoxInfo : Component, INotifyPropertyChanged
	{
		private Type sidebarBoxType;
		private string name;
		private string text;
		private Image image;
		private RenriVel.Common.UI.ImageList.ImageList imageList;
		private bool isVisible = true;
		private RenriVel.UI.Forms.formMain.DisplayItemType displayItemType;

		public event PropertyChangedEventHandler PropertyChanged;

		public SidebarBoxInfo()
		{
		}

		public SidebarBoxInfo(IContainer container)
		{
			container.Add(this);
		}

		public SidebarBoxInfo(Type sidebarBoxType, string text, Image image, bool isVisible)
		{
			this.sidebarBoxType = sidebarBoxType;
			this.name = sidebarBoxType?.Name;
			this.text = text;
			this.image = image;
			this.isVisible = isVisible;
		}

		/// <summary>Type of the sidebar box control this entry stands for.</summary>
		[DefaultValue(null)]
		public Type SidebarBoxType
		{
			get { return sidebarBoxType; }
			set { sidebarBoxType = value; OnPropertyChanged(nameof(SidebarBoxType)); }
		}

		[DefaultValue(null)]
		public string Name
		{
			get { return name; }
			set { name = value; OnPropertyChanged(nameof(Name)); }
		}

		[Localizable(true), DefaultValue(null)]
		public string Text
		{
			get { return text; }
			set { text = value; OnPropertyChanged(nameof(Text)); }
		}

		[DefaultValue(null)]
		public Image Image
		{
			get { return image; }
			set { image = value; OnPropertyChanged(nameof(Image)); }
		}

		[DefaultValue(null)]
		public RenriVel.Common.UI.ImageList.ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; OnPropertyChanged(nameof(ImageList)); }
		}

		/// <summary>Item type the main window shows when this box is activated.</summary>
		public RenriVel.UI.Forms.formMain.DisplayItemType DisplayItemType
		{
			get { return displayItemType; }
			set { displayItemType = value; OnPropertyChanged(nameof(DisplayItemType)); }
		}

		/// <summary>Whether the box is shown in the sidebar.</summary>
		[DefaultValue(true)]
		public bool IsVisible
		{
			get { return isVisible; }
			set
			{
				if (isVisible == value)
					return;
				isVisible = value;
				OnPropertyChanged(nameof(IsVisible));
			}
		}

		/// <summary>
		/// Whether activating the box expands it in the sidebar. A box that is not expandable only
		/// reports the activation, and the box expanded before stays as it is.
		/// </summary>
		[DefaultValue(true)]
		public bool Expandable { get; set; } = true;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public override string ToString()
		{
			return text ?? name ?? base.ToString();
		}
	}
}
