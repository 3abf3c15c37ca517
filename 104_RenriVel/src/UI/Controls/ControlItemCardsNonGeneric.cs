using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Utils;


namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Zobrazuje nejrůznější položky v podobě karet a umožňuje interakci s nimi.
	/// </summary>
	public class ControlItemCardsNonGeneric : TouchScrollUserControl
	{
		/// <summary>
		/// Text, který se zobrazí v případě, že kontrola neobsahuje žádné položky.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		public string NoItemsText
		{
			get
			{
				return noItemsText;
			}
			set
			{
				if (noItemsText != value)
				{
					noItemsText = value;
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Podtitulek, který se zobrazí v případě, že kontrola neobsahuje žádné položky.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		public string NoItemsSubtitle
		{
			get
			{
				return noItemsSubtitle;
			}
			set
			{
				if (noItemsSubtitle != value)
				{
					noItemsSubtitle = value;
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Obrázek, který se zobrazí v případě, že kontrola neobsahuje žádné položky.
		/// </summary>
		[DefaultValue(null)]
		public Image NoItemsImage
		{
			get
			{
				return noItemsImage;
			}
			set
			{
				if (noItemsImage != value)
				{
					noItemsImage = value;
					// A new source image drops the cached tinted copy, so the next paint tints the
					// new image instead of reusing the old bitmap.
					disposeTintedNoItemsImage();
					Invalidate();
				}
			}
		}
		Image noItemsImage;

		/// <summary>
		/// Barva pro obarvení ikony, která se zobrazí v případě, že kontrola neobsahuje žádné položky.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		public Color NoItemsImageTint
		{
			get
			{
				return noItemsImageTint;
			}
			set
			{
				if (noItemsImageTint != value)
				{
					noItemsImageTint = value;
					// A new tint drops the cached tinted copy for the same reason; the cache is
					// rebuilt lazily on the next paint.
					disposeTintedNoItemsImage();
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Velikost obrázku, který se zobrazí v případě, že kontrola neobsahuje žádné položky.
		/// </summary>		
		[DefaultValue(typeof(Size), "96, 96")]
		public Size NoItemsImageSize
		{
			get
			{
				return noItemsImageSize;
			}
			set
			{
				if (noItemsImageSize != value)
				{
					noItemsImageSize = value;
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Velikost jedné karty (včetně okraje).
		/// </summary>
		[DefaultValue(typeof(Size), "240, 120")]
		public virtual Size CardSize { get; set; } = new Size(240, 120);

		/// <summary>
		/// Barva pozadí pro nevybranou kartu.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlLightLight")]
		public Color CardBackground
		{
			get { return cardBackground; }
			// The colour setters only mark the graphic objects for rebuilding and do not call
			// Invalidate, so a change shows up on the next repaint.
			set { if (cardBackground != value) { cardBackground = value; graphicObjectsDirty = true; } }
		}
		Color cardBackground = SystemColors.ControlLightLight;

		/// <summary>
		/// Barva pozadí vybrané karty.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlLight")]
		public Color CardSelectedBackground
		{
			get { return cardSelectedBackground; }
			set { if (cardSelectedBackground != value) { cardSelectedBackground = value; graphicObjectsDirty = true; } }
		}
		Color cardSelectedBackground = SystemColors.ControlLight;

		/// <summary>
		/// Barva pozadí vybrané karty v neaktivním stavu.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlDark")]
		public Color CardSelectedInactiveBackground
		{
			get { return cardSelectedInactiveBackground; }
			set { if (cardSelectedInactiveBackground != value) { cardSelectedInactiveBackground = value; graphicObjectsDirty = true; } }
		}
		Color cardSelectedInactiveBackground = SystemColors.Control;

		/// <summary>
		/// Barva okraje pro nevybranou kartu.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlDark")]
		public Color CardBorder
		{
			get { return cardBorder; }
			set { if (cardBorder != value) { cardBorder = value; graphicObjectsDirty = true; } }
		}
		Color cardBorder = SystemColors.ControlDark;

		/// <summary>
		/// Barva okraje pro vybranou kartu.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlDarkDark")]
		public Color CardSelectedBorder
		{
			get { return cardSelectedBorder; }
			set { if (cardSelectedBorder != value) { cardSelectedBorder = value; graphicObjectsDirty = true; } }
		}
		Color cardSelectedBorder = SystemColors.ControlDarkDark;

		/// <summary>
		/// Barva vodorovné čáry.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlLightLight")]
		public Color HorizontalLine
		{
			get { return horizontalLine; }
			set { if (horizontalLine != value) { horizontalLine = value; graphicObjectsDirty = true; } }
		}
		Color horizontalLine = SystemColors.ControlLightLight;


		/// <summary><see cref="NoItemsImageTint"/></summary>
		Color noItemsImageTint = Color.Transparent;

		/// <summary>Indikuje, že se po změně barev musí znovu vytvořit grafické objekty.</summary>
		protected bool graphicObjectsDirty = true;

		string noItemsText = "";
		string noItemsSubtitle = "";
		Size noItemsImageSize = new Size(96, 96);
		Bitmap tintedNoItemsImage;
		Image tintedNoItemsImageSource;
		Color tintedNoItemsImageColor = Color.Empty;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Pomocný timer pro nejrůznější úkoly.
		/// </summary>
		protected System.Windows.Forms.Timer timer_FocusedItem;
		/// <summary>
		/// Panel, který vyplňuje pravý dolní roh.
		/// </summary>
		protected Panel panelCornerPlaceholder;
		/// <summary>
		/// Vytváří instanci třídy <see cref="ControlItemCardsNonGeneric"/>.
		/// </summary>
		public ControlItemCardsNonGeneric() : base()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Vrací zadaný obrázek <paramref name="image"/> obarvený barvou <see cref="NoItemsImageTint"/>.
		/// </summary>
		protected Image GetNoItemsImageToDraw(Image image)
		{
			// With a transparent tint (the default), the source image is returned as it is and no
			// tinted copy is made or kept.
			if (NoItemsImageTint.IsTransparent())
			{
				return image;
			}

			// The cache is keyed on both the source image and the colour, and a change to either
			// rebuilds it. The returned bitmap belongs to this control and is freed on the next
			// rebuild or on Dispose, so callers must neither dispose it nor hold on to it.
			if (tintedNoItemsImage == null || tintedNoItemsImageSource != image || tintedNoItemsImageColor != noItemsImageTint)
			{
				disposeTintedNoItemsImage();
				tintedNoItemsImage = CommonPaintUtils.MakeTintedImage(image, noItemsImageTint);
				tintedNoItemsImageSource = image;
				tintedNoItemsImageColor = noItemsImageTint;
			}

			return tintedNoItemsImage;
		}




		/// <summary>
		/// Frees the tinted bitmap and resets its cache keys. With nothing cached, it only resets
		/// the keys.
		/// </summary>
		private void disposeTintedNoItemsImage()
		{
			tintedNoItemsImage?.Dispose();
			tintedNoItemsImage = null;
			tintedNoItemsImageSource = null;
			tintedNoItemsImageColor = Color.Empty;
		}




		private void timer_FocusedItem_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the timer one-shot, so each Start leads to a single
			// FocusedTimerTick call.
			timer_FocusedItem.Stop();
			FocusedTimerTick();
		}



		/// <summary>
		/// Metoda volaná po uplynutí intervalu časovače položek.
		/// </summary>
		protected virtual void FocusedTimerTick()
		{
		}



		/// <summary>
		/// Uvolní prostředky používané kontrolou.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The tinted bitmap is freed on both dispose paths, not only when disposing is true.
			this.disposeTintedNoItemsImage();

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Inicializuje komponenty kontroly.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlItemCardsNonGeneric));
			this.panelCornerPlaceholder = new System.Windows.Forms.Panel();
			this.timer_FocusedItem = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// panelCornerPlaceholder
			// 
			resources.ApplyResources(this.panelCornerPlaceholder, "panelCornerPlaceholder");
			this.panelCornerPlaceholder.Name = "panelCornerPlaceholder";
			// 
			// timer_FocusedItem
			// 
			this.timer_FocusedItem.Tick += new System.EventHandler(this.timer_FocusedItem_Tick);
			// 
			// ControlItemCardsNonGeneric
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panelCornerPlaceholder);
			this.Name = "ControlItemCardsNonGeneric";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
