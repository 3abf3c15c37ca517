/*
 * Draws a right-aligned row of small status icons, followed by category colour swatches, inside a
 * header rectangle. The public entry points turn a category, event, contact or task into a list of
 * icon kinds and a list of categories. They pass both lists to one private Draw, which measures
 * how much fits beside the label, lays items out from the right edge and paints them. The static
 * constructor fills two lookup arrays once, and each is indexed by icon kind: one holds dark
 * artwork and one holds white artwork.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenriVel.UI;
using RenriVel.Common.UI;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Categories;
using RenriVel.Categories;

namespace RenriVel.UI.Controls {
	public sealed class HeaderIconsManager {
		/// <summary>
		/// Each value's integer is also its index into the icon arrays.
		/// </summary>
		private enum IconType {
			Recurrence,
			RecurrenceOverridden,
			Cancelled,
			Reminder,
			Category,
			Flagged,
			Attachment,
			Private,
		}

		private static Common.UI.ImageList.ImageList[] icons;
		private static Common.UI.ImageList.ImageList[] whiteIcons;
		static HeaderIconsManager() {
			// Sizing both arrays from the largest enum value makes every kind a valid index; eight
			// values 0 to 7 give arrays of length 8.
			int maxvalue = Enum.GetValues(typeof(IconType)).Cast<int>().Max();
			icons = new Common.UI.ImageList.ImageList[maxvalue + 1];
			icons[(int)IconType.Recurrence] = MultiResImageResources.Repeat;
			icons[(int)IconType.RecurrenceOverridden] = MultiResImageResources.RepeatOverridden;
			icons[(int)IconType.Cancelled] = MultiResImageResources.Cross;
			icons[(int)IconType.Reminder] = MultiResImageResources.Reminder;
			icons[(int)IconType.Attachment] = MultiResImageResources.Attachment;
			icons[(int)IconType.Flagged] = MultiResImageResources.FlagBlack;
			icons[(int)IconType.Private] = MultiResImageResources.Encrypt;

			whiteIcons = new Common.UI.ImageList.ImageList[maxvalue + 1];
			whiteIcons[(int)IconType.Recurrence] = MultiResImageResources.RepeatWhite;
			whiteIcons[(int)IconType.RecurrenceOverridden] = MultiResImageResources.RepeatOverriddenWhite;
			whiteIcons[(int)IconType.Cancelled] = MultiResImageResources.CrossWhite;
			whiteIcons[(int)IconType.Reminder] = MultiResImageResources.ReminderWhite;
			whiteIcons[(int)IconType.Attachment] = MultiResImageResources.AttachmentWhite;
			whiteIcons[(int)IconType.Flagged] = MultiResImageResources.FlagWhite;
			whiteIcons[(int)IconType.Private] = MultiResImageResources.Encrypt;
		}

		/// <summary>
		/// Reserves no label width and uses a black foreground.
		/// </summary>
		public static void DrawCategory(ICategory category, Graphics graphics, Rectangle rectangleheader, SizeF scaleFactor) {
			var list = new List<IconType>();
			var categorylist = new List<ICategory>();
			categorylist.Add(category);
			list.Add(IconType.Category);
			Draw(list, categorylist, graphics, rectangleheader, 0, Color.Black, scaleFactor);
		}

		/// <summary>
		/// The order of the checks below sets the left-to-right order in which icons are drawn. A
		/// plain instance and an overridden instance are exclusive, so at most one recurrence icon
		/// appears.
		/// </summary>
		public static void Draw(EventItem item, Graphics graphics, Rectangle rectangleheader, int labelWidth, Color foreColor, SizeF scaleFactor) {
			var list = new List<IconType>();
			var categorylist = new List<ICategory>();
			if(item.Type == Schedule.Recurrence.RecurringItemType.Instance) {
				list.Add(IconType.Recurrence);
			}
			else if(item.Type == Schedule.Recurrence.RecurringItemType.OverriddenInstance) {
				list.Add(IconType.RecurrenceOverridden);
			}
			if(item.Status == Schedule.ScheduleStatus.Cancelled) {
				list.Add(IconType.Cancelled);
			}
			if(item.Flagged) {
				list.Add(IconType.Flagged);
			}
			if(item.HasReminder) {
				list.Add(IconType.Reminder);
			}
			if(item.HasAttachments) {
				list.Add(IconType.Attachment);
			}
			if(item.Class.Class == Schedule.StandardScheduleClass.Private) {
				list.Add(IconType.Private);
			}
			if(item.HasCategory) {
				categorylist = new List<ICategory>(CommonOperations.GetDisplayCategories(item, null));
			}
			Draw(list, categorylist, graphics, rectangleheader, labelWidth, foreColor, scaleFactor);
		}

		/// <summary>
		/// Contacts and tasks contribute only category swatches, always drawn with a black
		/// foreground.
		/// </summary>
		public static void Draw(ContactItem item, Graphics graphics, Rectangle rectangleheader, int labelWidth, SizeF scaleFactor) {
			var list = new List<IconType>();
			var categorylist = new List<ICategory>();
			categorylist = new List<ICategory>(CommonOperations.GetDisplayCategories(item, null));
			Draw(list, categorylist, graphics, rectangleheader, labelWidth, Color.Black, scaleFactor);
		}

		public static void Draw(TaskItem item, Graphics graphics, Rectangle rectangleheader, int labelWidth, SizeF scaleFactor) {
			var list = new List<IconType>();
			var categorylist = new List<ICategory>();
			categorylist = new List<ICategory>(CommonOperations.GetDisplayCategories(item, null));
			Draw(list, categorylist, graphics, rectangleheader, labelWidth, Color.Black, scaleFactor);
		}

		private static void Draw(List<IconType> listIcons, List<ICategory> listCategories, Graphics graphics, Rectangle rectangleHeader, int labelWidth, Color foreColor, SizeF scaleFactor) {
			// When there are no icons and no categories, it returns before any measuring.
			if(listIcons.Count + listCategories.Count == 0) {
				return;
			}

			var iconSize = ScaleUtils.Scale(scaleFactor, new Size(16, 16));

			int iconHeight = iconSize.Height;
			// Swatch width is two-thirds of the icon height and padding is one-fifth, both rounded
			// up; a height of 16 gives ceil(10.72) = 11 and ceil(3.2) = 4.
			int baseCategoryWidth = (int)Math.Ceiling(iconHeight * 0.67);
			int categoryPadding = (int)Math.Ceiling(iconHeight * 0.2);
			// Centres the icons vertically in the header.
			int iconTop = rectangleHeader.Top + (rectangleHeader.Height - iconHeight) / 2;

			// Only the width to the right of the label, less one pixel, is usable.
			int widthLeft = rectangleHeader.Width - labelWidth - 1;
			int iconCount = 0;
			int totalOffset = 0;

			// Icons are fitted first, in list order, and the loop stops at the first icon whose
			// width is not strictly less than the space left.
			foreach(var icon in listIcons) {
				int width = iconSize.Width;
				if(widthLeft <= width) {
					break;
				}
				widthLeft -= width;
				totalOffset += width;
				iconCount++;
			}

			// Swatches appear only if every icon fitted, and as many whole swatch-plus-padding
			// slots as the space allows. For example, 50 pixels left with 15-pixel slots gives 3
			// swatches if at least 3 categories exist.
			int categoryCount = iconCount < listIcons.Count ? 0 : Math.Min(widthLeft / (baseCategoryWidth + categoryPadding), listCategories.Count);
			// Drops the padding after the last swatch so the row ends flush at the right edge.
			totalOffset += categoryCount * (baseCategoryWidth + categoryPadding) - categoryPadding;

			// Starting at the right edge minus the total width makes the whole row end at that
			// edge.
			Rectangle iconRect = new Rectangle(rectangleHeader.Right - totalOffset, iconTop, iconHeight, iconHeight);

			for(int j = 0; j < iconCount; ++j) {
				Common.UI.ImageList.ImageList image = null;
				// A white foreground selects the white artwork.
				if(CommonPaintUtils.ARGBEquals(foreColor, Color.White)) {
					image = whiteIcons[(int)listIcons[j]];
				}
				else {
					image = icons[(int)listIcons[j]];
				}

				// When scaled, the image is chosen for the scaled size and the cursor advances by
				// the bitmap's own width.
				if(scaleFactor != new Size(1, 1)) {
					var bitmap = image.GetSuitableImageForSize(iconSize);
					iconRect.Width = bitmap.Width;
					DrawIcon(graphics, bitmap, iconRect);
					iconRect.Offset(bitmap.Width, 0);
				}
				else {
					// When unscaled, the image is picked for the device DPI but drawn in a fixed
					// 16-pixel cell; at 144 DPI this requests 16 × 144 / 96 = 24 pixels.
					int dpiX = (int)(16.0f * graphics.DpiX / 96.0f);
					int dpiY = (int)(16.0f * graphics.DpiY / 96.0f);
					var bitmap = image.GetSuitableImageForSize(new Size(dpiX, dpiY));
					DrawIcon(graphics, bitmap, iconRect);
					iconRect.Offset(16, 0);
				}
			}

			iconRect.Width = baseCategoryWidth;
			for(int k = 0; k < categoryCount; ++k) {
				var preset = new ColorPreset(listCategories[k].Color);
				// Fill and outline share one rectangle, which sits one pixel lower and three
				// pixels shorter than the cell.
				preset.PaintPreview(graphics, new Rectangle(iconRect.X, iconRect.Y + 1, iconRect.Width - 1, iconRect.Height - 3));
				// The outline is white on a white foreground; otherwise it is the preset's border
				// colour mixed halfway toward black.
				using(var pen = (new Pen(CommonPaintUtils.ARGBEquals(foreColor, Color.White) ? Color.White : ColorMixer.Mix(preset.NonactiveEventBorder, Color.Black, 0.5f)))) {
					graphics.DrawRectangle(pen, iconRect.X, iconRect.Y + 1, iconRect.Width - 1, iconRect.Height - 3);
				}
				// Advances by the swatch width plus padding.
				iconRect.Offset(iconRect.Width + categoryPadding, 0);
			}
		}

		/// <summary>
		/// Stretches the whole source image to fill the target rectangle.
		/// </summary>
		private static void DrawIcon(Graphics graphics, Image image, Rectangle rect) {
			graphics.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}
	}
}
