/*
 * Builds four variants of a setting icon from an image list: the icon itself, a grayscale copy
 * crossed with a red X, and faded versions of both, exposed as Yes, No, YesAlpha and NoAlpha. The
 * constructor calls Refresh, which picks the image suited to the requested size and stores the
 * variants; Refresh must run again when the size or inversion changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI;

public class SettingImages
{
	private Image[]? images;
	private ImageList list;

	public SettingImages(ImageList list, Size size, bool invert)
	{
		this.list = list;
		this.Refresh(size, invert);
	}

	[MemberNotNull(nameof(images))]
	public void Refresh(Size size, bool invert)
	{
		// The size is chosen from the non-inverted image, and 16x16 is used when the list offers
		// no suitable image.
		Size actualSize = list.GetSuitableImageForSize(size, false)?.Size ?? new Size(16, 16);
		this.images = CreateImages(this.list, actualSize, invert);

		if (this.images[0].SupportsMultipleResolutions())
		{
			foreach (Size additionalSize in list.GetAvailableSizes(true))
			{
				if (additionalSize != actualSize)
				{
					CreateImages(this.list, additionalSize, invert);
				}
			}
		}
	}

	public Image[] CreateImages(ImageList list, Size size, bool invert)
	{
		var yesImage = list.GetSuitableImageForSize(size, invert)!;

		// Assuming this for no image:
		var sizeDenom = 2.5f;
		// The cross is inset by sqrt(2) * 2.5 ≈ 3.54 px; on a 16x16 icon its lines run from (3.54,
		// 3.54) to (11.46, 11.46) and between the other two corners.
		var crossSize = (float)(Math.Sqrt(2) * sizeDenom);
		using var pen = new Pen(Color.Red, 1.8f);

		var alpha = 0.4f;
		var alpha2 = 0.8f;

		ImageAttributes additionalImageAttributes;
		ColorMatrix colorMatrix;
		additionalImageAttributes = new ImageAttributes();
		colorMatrix = new ColorMatrix();
		// Matrix33 scales alpha, so the identity matrix with 0.4 keeps colors and draws at 40%
		// opacity.
		colorMatrix.Matrix33 *= alpha;
		additionalImageAttributes.SetColorMatrix(colorMatrix);

		ImageAttributes additionalImageAttributes2 = new ImageAttributes();
		// Each output channel gets the same 0.3/0.59/0.11 weighted sum of R, G and B, so R = G = B
		// and the image turns gray.
		colorMatrix = new ColorMatrix(new float[][] {
			new float[] { 0.3f, 0.3f, 0.3f, 0, 0 },
			new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
			new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
			new float[] { 0, 0, 0, 1, 0 },
			new float[] { 0, 0, 0, 0, 1 }
		});
		colorMatrix.Matrix33 *= alpha2;
		additionalImageAttributes2.SetColorMatrix(colorMatrix);

		// Normal
		var image = yesImage;

		var rectangle = new Rectangle(0, 0, yesImage.Width, yesImage.Height);

		// No image
		Image noImage = new Bitmap(yesImage.Width, yesImage.Height);
		using (var g = Graphics.FromImage(noImage))
		{
			// The grayscale copy is drawn before the quality settings are changed, so those
			// settings only affect the cross lines.
			g.DrawImage(yesImage, rectangle, 0, 0, yesImage.Width, yesImage.Height, GraphicsUnit.Pixel, additionalImageAttributes2);
			g.CompositingQuality = CompositingQuality.HighQuality;
			g.InterpolationMode = InterpolationMode.HighQualityBilinear;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.DrawLine(pen, crossSize, crossSize, yesImage.Width - crossSize - 1, yesImage.Height - crossSize - 1);
			g.DrawLine(pen, crossSize, yesImage.Height - crossSize - 1, yesImage.Width - crossSize - 1, crossSize);
		}

		// Alpha
		Image transparentImage = new Bitmap(yesImage.Width, yesImage.Height);
		Image transparentNoImage;
		using (var g = Graphics.FromImage(transparentImage))
		{
			g.DrawImage(yesImage, rectangle, 0, 0, yesImage.Width, yesImage.Height, GraphicsUnit.Pixel, additionalImageAttributes);
		}
		transparentNoImage = new Bitmap(yesImage.Width, yesImage.Height);
		using (var g = Graphics.FromImage(transparentNoImage))
		{
			// This is drawn from noImage, which is already at 0.8 alpha, so the 0.4 factor leaves
			// about 0.32 of the original opacity.
			g.DrawImage(noImage, rectangle, 0, 0, yesImage.Width, yesImage.Height, GraphicsUnit.Pixel, additionalImageAttributes);
		}

		// This order fixes the indexes that Yes, No, YesAlpha and NoAlpha read; the first element
		// is the image object the list returned.
		var retImages = new Image[] { image, noImage, transparentImage, transparentNoImage };
		additionalImageAttributes.Dispose();
		additionalImageAttributes2.Dispose();
		return retImages;
	}

	public Image Yes
	{
		get
		{
			return this.images![0];
		}
	}

	public Image No
	{
		get
		{
			return this.images![1];
		}
	}

	public Image YesAlpha
	{
		get
		{
			return this.images![2];
		}
	}

	public Image NoAlpha
	{
		get
		{
			return this.images![3];
		}
	}
}
