/*
 * Data items for the sidebar's additional-info selectors. Each has display text, a priority, an
 * optional callback and sub-items, and the image variant adds an image, an image list, a
 * decoration and context-menu hooks. Setters raise PropertyChanged with the property's name so
 * listeners can react to the change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo
{
    public class SidebarAdditionalInfo
    {
        private string displayText = string.Empty;
        private int priority = 0;

        public string DisplayText
        {
            get { return displayText; }
            set
            {
                displayText = value;
                OnChanged("DisplayText");
            }
        }

        public int Priority
        {
            get { return priority; }
            set
            {
                priority = value;
                OnChanged("Priority");
            }
        }
        
        public MethodInvoker Callback { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null; replacing it, like setting Callback, raises no
        /// PropertyChanged.
        /// </summary>
        public IList<SidebarAdditionalInfo> SubItems { get; set; } = new List<SidebarAdditionalInfo>();

        /// <summary>
        /// Nothing is raised when no handler is attached; the name passed is the plain property
        /// name, such as "Priority".
        /// </summary>
        protected void OnChanged(string propertyChanged)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyChanged));
        }

        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;
    }

    public class SidebarAdditionalInfoWithImage : SidebarAdditionalInfo
    {
        public enum ImageDecoration
        {
            None,
            HasRecent
        }

        #region Member variables

        private Image image;
        private ImageList imageList;
        private ImageDecoration decoration;

        #endregion

        #region Public properties

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                OnChanged("Image");
            }
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                OnChanged("ImageList");
            }
        }

        public ImageDecoration Decoration
        {
            get { return decoration; }
            set
            {
                // The other setters raise PropertyChanged on every assignment, even with an
                // unchanged value; Decoration stays silent when the value is unchanged.
                if (decoration == value)
                    return;

                decoration = value;
                OnChanged("Decoration");
            }
        }

        public bool CanHaveContextMenu { get; set; }

        /// <summary>
        /// The default adds no menu items; subclasses override it to fill the menu.
        /// </summary>
        public virtual void FillContextMenu(ToolStripItemCollection menu)
        {}

        #endregion
    }
}
