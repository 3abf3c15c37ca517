/*
 * Draws a row of small status icons and colored category swatches for calendar and task items
 * inside a given rectangle. Draw(EventItem) turns item properties into a list of icon types and
 * fetches the item's display categories. Both Draw overloads then pass these to DrawIcons, which
 * fits as many icons as the width allows, puts a category strip before them and calls DrawIcon for
 * each icon. DrawIcon takes a scaled image from a static table indexed by icon type, tinting and
 * caching it in a shared dictionary when the color is neither white nor black.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;
using RenriVel.Mail;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace RenriVel.UI.Controls
{
	public sealed class EventIconsManager
	{
		/// <summary>
		/// Tinted images keyed by icon type, ARGB color and pixel size, shared by every call to
		/// DrawIcon.
		/// </summary>
		private static WeakDictionary<string, Image> cachedImagesWithCustomColor;

		private static RenriVel.Common.UI.ImageList.ImageList[] icons;

		static EventIconsManager()
		{
			EventIconsManager.cachedImagesWithCustomColor = new WeakDictionary<string, Image>();
			// Sized to the largest IconType value plus one (ten slots), so each enum value cast to
			// int indexes its own image list.
			EventIconsManager.icons = new RenriVel.Common.UI.ImageList.ImageList[System.Linq.Enumerable.Max(System.Linq.Enumerable.Cast<int>(System.Enum.GetValues<EventIconsManager.IconType>())) + 1];
			EventIconsManager.icons[0] = RenriVel.UI.MultiResImageResources.RepeatSmall;
			EventIconsManager.icons[1] = RenriVel.UI.MultiResImageResources.RepeatOverriddenSmall;
			EventIconsManager.icons[2] = RenriVel.MultiResImageResources.ReminderSmall;
			EventIconsManager.icons[4] = RenriVel.UI.MultiResImageResources.AttachmentSmall;
			EventIconsManager.icons[3] = RenriVel.MultiResImageResources.FlagOutline;
			EventIconsManager.icons[5] = RenriVel.UI.MultiResImageResources.EncryptSmall;
			EventIconsManager.icons[6] = RenriVel.UI.MultiResImageResources.LocationSmall;
			EventIconsManager.icons[7] = RenriVel.MultiResImageResources.ClockSmall;
			EventIconsManager.icons[8] = RenriVel.MultiResImageResources.OnlineMeetingSmall;
			EventIconsManager.icons[9] = RenriVel.MultiResImageResources.UserOutlineSmall;
		}

		/// <summary>
		/// Returns the width in pixels taken by the drawn categories and icons, or 0 when the item
		/// has neither; the margin is used as both the right and the bottom padding.
		/// </summary>
		public static int Draw(EventItem item, Graphics graphics, RectangleF rect, int rightLeftWidthMargin, Color foreColor, Color backColor, SizeF scaleFactor, bool drawFromRight = false)
		{
			List<EventIconsManager.IconType> iconTypes = [];
			// Recurring and overridden exclude each other, so at most one recurrence icon is
			// added; icons are drawn in the order they are added here.
			if (item.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Recurring)
			{
				iconTypes.Add(EventIconsManager.IconType.Recurrence);
			}
			else if (item.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Overridden)
			{
				iconTypes.Add(EventIconsManager.IconType.RecurrenceOverridden);
			}
			if (item.HasReminder)
			{
				iconTypes.Add(EventIconsManager.IconType.Reminder);
			}
			if (item.HasAttachments)
			{
				iconTypes.Add(EventIconsManager.IconType.Attachment);
			}
			if (item.Class.Class == RenriVel.Schedule.StandardScheduleClass.Private)
			{
				iconTypes.Add(EventIconsManager.IconType.Private);
			}
			if (!StringExtensions.IsNullOrEmpty(item.Location))
			{
				iconTypes.Add(EventIconsManager.IconType.Location);
			}
			if (item.IsOnlineMeeting)
			{
				iconTypes.Add(EventIconsManager.IconType.OnlineMeeting);
			}
			if (item.Attendees.Count > 0)
			{
				iconTypes.Add(EventIconsManager.IconType.Attendees);
			}
			// Categories go to the left of the icons and appear only when every icon fits.
			List<RenriVel.Categories.CategoryItem> list = [.. RenriVel.UI.Categories.CommonOperations.GetDisplayCategories(item, null, true, false)];
			return EventIconsManager.DrawIcons(iconTypes, list, graphics, rect, new Padding(0, 0, rightLeftWidthMargin, rightLeftWidthMargin), foreColor, backColor, scaleFactor, drawFromRight, VerticalAlignment.Center);
		}

		/// <summary>
		/// Tasks get no status icons, so only the category strip is drawn, in black on white, and
		/// the width DrawIcons returns is discarded.
		/// </summary>
		public static void Draw(TaskItem item, Graphics graphics, Rectangle rectangleheader, int leftMargin, int rightMargin, SizeF scaleFactor)
		{
			List<EventIconsManager.IconType> iconTypes = [];
			List<RenriVel.Categories.CategoryItem> list = [.. RenriVel.UI.Categories.CommonOperations.GetDisplayCategories(item, null, true, false)];
			EventIconsManager.DrawIcons(iconTypes, list, graphics, rectangleheader, new Padding(leftMargin, 0, rightMargin, rightMargin), Color.Black, Color.White, scaleFactor, false, VerticalAlignment.Center);
		}

		/// <summary>
		/// Lays out a category strip followed by icons of a scaled 16x16 size, left to right, and
		/// returns their combined width.
		/// </summary>
		public static int DrawIcons(List<EventIconsManager.IconType> listIcons, List<RenriVel.Categories.CategoryItem> listCategories, Graphics graphics, RectangleF mainRect, Padding margins, Color foreColor, Color backColor, SizeF scaleFactor, bool drawFromRight = false, VerticalAlignment verticalAlignment = VerticalAlignment.Center)
		{
			if (listIcons.Count + (listCategories != null ? listCategories.Count : 0) == 0)
			{
				return 0;
			}
			Size size = ScaleUtils.Scale(scaleFactor, new Size(16, 16));
			int height = size.Height;
			int num = height;
			float num1 = mainRect.Top;
			if (verticalAlignment == VerticalAlignment.Center)
			{
				// For a 24-pixel rectangle and 16-pixel icons the row starts 4 pixels below the
				// top; any alignment other than center or bottom keeps the top edge.
				num1 += (mainRect.Height - height) / 2f;
			}
			else if (verticalAlignment == VerticalAlignment.Bottom)
			{
				num1 += mainRect.Height - height - (float)margins.Bottom;
			}
			// Space left after the left and right margins; each fitted icon takes one full icon
			// width from it.
			float num2 = mainRect.Width - (float)margins.Horizontal;
			int value = 0;
			int num3 = 0;
			foreach (EventIconsManager.IconType listIcon in listIcons)
			{
				// Icons that do not fit are dropped from the end of the list rather than shrunk.
				if (num2 < num)
				{
					break;
				}
				num2 -= num;
				num3 += num;
				value++;
			}
			Rectangle rectangle = new((int)mainRect.X + margins.Left, (int)num1, height, height);
			int num4 = num;
			// A gap of 10 percent of the icon size, rounded up, used only when counting how many
			// categories fit: at scale 1 this is 16 plus 2, so 60 remaining pixels allow 3
			// categories.
			int num5 = (int)Math.Ceiling(height * 0.1);
			// No categories are drawn if any icon was dropped, and never more than the list holds.
			int value1 = listCategories != null ? (value < listIcons.Count ? 0 : Math.Max(0, Math.Min((int)(num2 / (num4 + num5)), listCategories.Count))) : 0;
			if (drawFromRight)
			{
				// Moves the whole group so it ends at the right margin instead of starting at the
				// left one.
				rectangle.X = (int)(mainRect.Right - num * value - value1 * num4 - margins.Right);
			}
			if (listCategories != null)
			{
				rectangle.Width = value1 * num4;
				// Called even when no category fits, with a zero-width rectangle; the first icon
				// then starts where the strip ends.
				CategoryPaintUtils.DrawCompactCategoriesWithOutline(graphics, rectangle, listCategories, scaleFactor, foreColor, backColor, num, true);
				rectangle.X = rectangle.Right;
				num3 += rectangle.Width;
			}
			rectangle.Width = num;
			for(int i = 0; i < value; i++)
			{
				EventIconsManager.DrawIcon(graphics, listIcons[i], rectangle, foreColor, scaleFactor);
				rectangle.Offset(num, 0);
			}
			return num3;
		}

		/// <summary>
		/// Returns the image it drew, after scaling the size and letting the image list adjust it
		/// to the graphics.
		/// </summary>
		public static Image DrawIcon(Graphics graphics, EventIconsManager.IconType iconType, Rectangle rect, Color foreColor, SizeF scaleFactor)
		{
			Size size = ScaleUtils.Scale(scaleFactor, new Size(16, 16));
			size = RenriVel.Common.UI.ImageList.ImageList.GetSuitableImageSize(graphics, size);
			Image image;
			// White and black use stock images, passing true only for white; any other color is
			// tinted and cached.
			if (foreColor.ARGBEquals(Color.White))
			{
				image = EventIconsManager.icons[(int)iconType].GetSuitableImageForSize(size, true);
			}
			else if (foreColor.ARGBEquals(Color.Black))
			{
				image = EventIconsManager.icons[(int)iconType].GetSuitableImageForSize(size, false);
			}
			else
			{
				// Example key: Reminder in opaque red at 16 by 16 gives Reminder-655361616.
				string str = string.Concat(iconType.ToString(), foreColor.ToArgb().ToString(), size.Height.ToString(), size.Width.ToString());
				if (EventIconsManager.cachedImagesWithCustomColor.TryGetValue(str, out Image image1))
				{
					image = image1;
				}
				else
				{
					image = EventIconsManager.icons[(int)iconType].GetSuitableImageForSize(size, false);
					image = CommonPaintUtils.MakeTintedImage(image, foreColor);
					// Stored only after a cache miss, so a given type, color and size is tinted
					// once while the entry remains.
					EventIconsManager.cachedImagesWithCustomColor.Add(str, image);
				}
			}
			EventIconsManager.DrawIconImage(graphics, image, rect);
			return image;
		}

		private static void DrawIconImage(Graphics graphics, Image image, Rectangle rect)
		{
			// Stretches the whole source image into rect, so an image of a different size is
			// scaled to fit.
			graphics.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Member values are indexes into the icons table; reordering or inserting members changes
		/// which image each type shows unless the static constructor is updated to match.
		/// </summary>
		public enum IconType
		{
			Recurrence,
			RecurrenceOverridden,
			Reminder,
			Flagged,
			Attachment,
			Private,
			Location,
			Clock,
			OnlineMeeting,
			Attendees
		}
	}
}
