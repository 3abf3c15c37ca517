using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Automation.Provider;
using RenriVel.UI.Controls.Automation;
using RenriVel.Common.UI.Controls;
using RenriVel.Utils;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Zobrazující <see cref="ControlItemCards{ImageWithTag}"/> s obrázkem a textem.
	/// </summary>
	public class ControlItemCardsWithImage : ControlItemCards<ControlItemCardsWithImage.ImageWithTag>, IRoundedCornersControl
	{
		/// <summary>
		/// Vlastní třída s obrázkem a textem.
		/// </summary>
		public class ImageWithTag
		{
			/// <summary>
			/// Vrací obrázek.
			/// </summary>
			public System.Drawing.Image Image { get; }
			/// <summary>
			/// Vrací text.
			/// </summary>
			public string Text { get; }
			/// <summary>
			/// Vrací další objekt pro potřeby volajícího. Nemusí být zadán.
			/// </summary>
			public object Tag { get; }

			/// <summary>
			/// Vytvoří instanci třídy s obrázkem a textem.
			/// </summary>
			public ImageWithTag(System.Drawing.Image image, string text, Object tag = null)
			{
				this.Image = image;
				this.Tag = tag;
				Text = text;
			}
		}


		/// <summary>
		/// Indikuje, zda lze vybrat více karet najednou.
		/// </summary>
		[DefaultValue(false)]
		public override bool MultiSelect
		{
			get { return base.MultiSelect; }
			set { base.MultiSelect = value; }
		}


		/// <summary>
		/// Indikuje, zda lze zrušit výběr karty.
		/// </summary>
		[DefaultValue(false)]
		public override bool AllowDeselect
		{
			get { return base.AllowDeselect; }
			set { base.AllowDeselect = value; }
		}

		/// <summary>Vrací, nebo nastavuje velikost karet.</summary>
		[DefaultValue(typeof(Size), "100, 100")]
		public override Size CardSize
		{
			get { return base.CardSize; }
			set { base.CardSize = value; }
		}

		/// <summary>
		/// Vrací, nebo nastavuje, zda se má kreslit okraj kontroly
		/// </summary>
		[DefaultValue(BorderStyle.FixedSingle)]
		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; Invalidate(); }
		}

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		protected override Padding DefaultPadding
		{
			get { return new Padding(16); }
		}

		private BorderStyle borderStyle = BorderStyle.FixedSingle;

		/// <summary>
		/// Používáno pro implementaci <see cref="ResizeImage"/>
		/// </summary>
		private readonly List<Tuple<ImageWithTag, Image>> resizedImages = new List<Tuple<ImageWithTag, Image>>();

		/// <summary>
		/// Pokud je <see langword="true"/>, jsou kulaté obrázky před vykreslením převedeny na velikost <see cref="ImageSize"/> a uloženy do mezipaměti.
		/// </summary>
		[DefaultValue(true)]
		public bool ResizeImage { get; set; } = true;

		/// <summary>
		/// Pokud <see langword="true"/>, je u každé karty vykresleno prvky <see cref="ImageWithTag.Text"/>, pokud <see langword="false"/>, není vykreslován.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool DrawItemText { get; set; } = true;

		/// <summary>
		/// Pokud <see langword="true"/>, obrázek u každé karty je je vykreslen v elipse, pokud <see langword="false"/>, je obrázek vykreslován jako čtvercový.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool DrawRoundImage { get; set; } = true;

		/// <summary>
		/// Velikost obrázků uvnitř karet.
		/// </summary>
		[DefaultValue(typeof(Size), "48, 48")]
		public virtual Size ImageSize { get; set; } = new Size(48, 48);

		/// <summary>
		/// Vytváří instanci třídy <see cref="ControlItemCardsWithImage"/>.
		/// </summary>
		public ControlItemCardsWithImage() : base()
		{
			// These values match the overridden DefaultValue attributes, so the designer does not
			// serialize them.
			CardSize = new Size(100, 100);
			MultiSelect = false;
			AllowDeselect = false;
		}


		/// <summary>
		/// Uvolní prostředky používané kontrolou.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.disposeCachedImages();
			}

			base.Dispose(disposing);
		}


		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		protected override IRawElementProviderSimple GetUIAutomationProvider()
		{
			return new ControlItemCardsWithImageAutomationProvider(this);
		}


		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			var scaledImageSize = ScaleUtils.Scale(this, this.ImageSize);

			// The resized-image cache is only valid for one scaled size, so a DPI or ImageSize
			// change discards it.
			if (this.scaledImageSize != scaledImageSize)
			{
				this.scaledImageSize = scaledImageSize;

				disposeCachedImages();
				// The list is cleared after disposing, so no disposed image is looked up again.
				resizedImages.Clear();
			}

			base.OnPaint(e);
		}


		Size scaledImageSize;

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			CommonPaintUtils.DrawControlBorder(e.Graphics, this, AllowRoundedCorners ? RoundedCornerRadius : 0, BorderStyle, () => base.OnPaintBackground(e));
		}


		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		protected override void DrawItem(Graphics gr, ImageWithTag item, Rectangle itemRectangle)
		{
			this.DrawItemBackground(gr, item, itemRectangle);
			this.DrawItemForeground(gr, item, itemRectangle);
		}


		/// <summary>
		/// provádí kreslení pozadí položky v dané grafické ploše <paramref name="gr"/> na daném umístění
		/// s daným označením a způsobem zobrazení.
		/// </summary>
		/// <param name="gr">Grafická plocha, na kterou se bude vykreslovat.</param>
		/// <param name="item">Kreslená <see cref="ImageWithTag"/></param>
		/// <param name="itemRectangle">Obdělník, do kterého se ImageWithTag jako karta vleze</param>
		public virtual void DrawItemBackground(Graphics gr, ImageWithTag item, Rectangle itemRectangle)
		{
			SolidBrush brushCard;
			Pen penCardBorder;
			if (SelectedItems.Contains(item))
			{
				brushCard = brushSelectedCardBackground;
				penCardBorder = penSelectedCardBorder;
			}
			else
			{
				brushCard = brushCardBackground;
				penCardBorder = this.penCardBorder;
			}

			int roundCornerRadius = AllowRoundedCorners ? RoundedCornerRadius : 0;
			
			var gr_SmoothingMode = gr.SmoothingMode;
			gr.SmoothingMode = SmoothingMode.AntiAlias;

			RectangleF cardRect = new RectangleF(itemRectangle.Location, itemRectangle.Size);
			// The fill is shifted half a pixel up and left, so its antialiased edge lines up with
			// the border drawn at whole-pixel coordinates.
			cardRect.X -= 0.5f;
			cardRect.Y -= 0.5f;

			// The fill is skipped when it would be invisible: the same colour as the control
			// background, or transparent.
			if (brushCard.Color != this.BackColor && !brushCard.Color.IsTransparent())
			{
				gr.FillRoundRectangle(brushCard, cardRect, roundCornerRadius);
			}

			if (!penCardBorder.Color.IsTransparent())
			{
				RectangleF borderRect = new RectangleF(itemRectangle.Location, itemRectangle.Size);
				// The outline is shrunk by one pixel so the pen's right and bottom edges stay
				// inside itemRectangle.
				borderRect.Width--;
				borderRect.Height--;
				gr.DrawRoundRectangle(penCardBorder, borderRect, roundCornerRadius);
			}

			// The caller's smoothing mode is restored so later drawing is unaffected.
			gr.SmoothingMode = gr_SmoothingMode;
		}

		/// <summary>
		/// Provádí kreslení obsahu položky v dané grafické ploše <paramref name="gr"/> na daném umístění
		/// s daným obsahem a textem.
		/// </summary>
		/// <param name="gr">Grafická plocha, na kterou se bude vykreslovat.</param>
		/// <param name="item">Kreslený <see cref="ImageWithTag"/></param>
		/// <param name="itemRectangle">Obdělník, do kterého se <see cref="ImageWithTag"/> vleze</param>
		public virtual void DrawItemForeground(Graphics gr, ImageWithTag item, Rectangle itemRectangle)
		{
			int mereziImage;

			if (DrawItemText == true)
			{
				// With text, the free height is split into three equal gaps: above the image,
				// between image and text, and below the text. Example: height 100, image 48, font
				// 16 gives (100 - 48 - 16) / 3 = 12, with the text at top + 72. Without text, (100
				// - 48) / 2 = 26 centres the image.
				mereziImage = (itemRectangle.Height - scaledImageSize.Height - fontHeight) / 3;
			}
			else
			{
				mereziImage = (itemRectangle.Height - scaledImageSize.Height) / 2;
			}

			// The image is centred horizontally in the card.
			Rectangle imageRectangle = new Rectangle(itemRectangle.Left + ((itemRectangle.Width - scaledImageSize.Width) / 2), itemRectangle.Top + mereziImage, scaledImageSize.Width, scaledImageSize.Height);

			if (this.ResizeImage && DrawRoundImage)
			{
				// Resize if nessesary
				Image image = null;

				// Linear lookup by item reference. The cache grows with every distinct item drawn
				// until the scaled size changes.
				foreach (var i in resizedImages)
				{
					if (i.Item1 == item)
					{
						image = i.Item2;
						break;
					}
				}

				if (image == null)
				{
					// The resize target comes from GetSuitableImageSize for this Graphics, not
					// directly from scaledImageSize.
					var scaledImageSize = CommonUIUtils.GetSuitableImageSize(gr, this.scaledImageSize);

					image = CommonPaintUtils.ResizeImage(item.Image, scaledImageSize);

					resizedImages.Add(new Tuple<ImageWithTag, Image>(item, image));
				}

				AvatarPaintUtils.DrawAvatar(gr, image, imageRectangle);
			}
			else if (DrawRoundImage)
			{
				AvatarPaintUtils.DrawAvatar(gr, item.Image, imageRectangle);
			}
			else
			{
				// Obrázek se vykreslí jako čtverec ve vysoké kvalitě.
				var gr_InterpolationMode = gr.InterpolationMode;
				// The caller's interpolation and pixel-offset modes are saved and restored around
				// this single draw.
				var gr_PixelOffsetMode = gr.PixelOffsetMode;
				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
				gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
				gr.DrawImage(item.Image, imageRectangle);
				gr.InterpolationMode = gr_InterpolationMode;
				gr.PixelOffsetMode = gr_PixelOffsetMode;
			}

			if (DrawItemText == true)
			{
				Rectangle textRectangle = new Rectangle(itemRectangle.Left, imageRectangle.Bottom + mereziImage, itemRectangle.Width, fontHeight);
				// A single line of fontHeight height, ending in an ellipsis when the text is too
				// wide for the card.
				TextRenderer.DrawText(gr, item.Text, this.Font, textRectangle, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
			}
		}

		private void disposeCachedImages()
		{
			foreach (var tuple in this.resizedImages)
			{
				// Null entries are skipped.
				if (tuple.Item2 != null)
					tuple.Item2.Dispose();
			}
		}
	}
}
