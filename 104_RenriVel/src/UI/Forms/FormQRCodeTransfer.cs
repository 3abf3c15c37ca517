/*
 * Shows one or more QR codes in a borderless dialog. One constructor encodes a single URL. The
 * other splits text from a reader into numbered chunks and encodes each chunk as its own code.
 * With more than one code, a 250 ms timer cycles through them in the picture box, and each tick
 * shares the index field. While the pointer stays over the picture, the system cursor is hidden
 * after two seconds and shown again on movement or when the pointer leaves.
 */
using RenriVel.Common.UI;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	public class FormQRCodeTransfer : BorderlessBaseForm
	{
		/// <summary>
		/// Position of the code the next sequenceTimer_Tick will display; it wraps modulo the
		/// number of codes.
		/// </summary>
		private int index;
		private System.ComponentModel.IContainer components;
		private PictureBox codePicture;
		private System.Windows.Forms.Timer sequenceTimer;
		protected RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelMain;
		protected RenriVel.Common.UI.Controls.LabelEx labelCaption;
		protected RenriVel.Common.UI.Controls.LabelEx labelDescription;
		/// <summary>
		/// Symbols in display order: one for the URL constructor, or one per text chunk for the
		/// reader constructor.
		/// </summary>
		private List<QRCoder.QRCodeData> codes = new List<QRCoder.QRCodeData>();
		private QRCoder.QRCodeGenerator qrGenerator = new QRCoder.QRCodeGenerator();
		/// <summary>
		/// Tracks whether this form has hidden the system cursor, so each hide is matched by one
		/// restore.
		/// </summary>
		private bool cursorVisible = true;
		/// <summary>
		/// Cancels the pending two-second hide delay; it is replaced whenever a new delay starts.
		/// </summary>
		private CancellationTokenSource hoverCTS = new CancellationTokenSource();

		/// <summary>
		/// Mouse handlers are attached only outside design mode; MouseHover reuses the enter
		/// handler, which restarts the hide delay.
		/// </summary>
		public FormQRCodeTransfer()
		{
			InitializeComponent();

			labelDescription.Text = string.Format(
				Resources.UI.Forms.QRCodeExportDescriptionApplicationName,
				BrandingUtils.BrandName);

			SetFont();

			if (!UIUtils.DesignMode)
			{
				codePicture.MouseLeave += codePicture_MouseLeave;
				codePicture.MouseEnter += codePicture_MouseEnter;
				codePicture.MouseHover += codePicture_MouseEnter;

				codePicture.MouseMove += codePicture_MouseMove;
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			SetFont();
		}

		private void SetFont()
		{
			this.labelCaption.Font = FontCache.TryCreateSemiboldFont(this.Font.FontFamily.Name, this.Font.SizeInPoints * 1.4f);
		}

		public FormQRCodeTransfer(string url)
			: this()
		{
			// Starts at error-correction level Q and steps down through M to L whenever the URL
			// does not fit, rethrowing DataTooLongException once L also fails.
			QRCoder.QRCodeGenerator.ECCLevel eccLevel = QRCoder.QRCodeGenerator.ECCLevel.Q;

			while (true)
			{
				try
				{
					var code = qrGenerator.CreateQrCode(new QRCoder.PayloadGenerator.Url(url), eccLevel);
					this.codes.Add(code);
					break;
				}
				catch (QRCoder.Exceptions.DataTooLongException)
				{
					if (eccLevel > QRCoder.QRCodeGenerator.ECCLevel.L)
					{
						eccLevel--;
					}
					else
					{
						throw;
					}
				}
			}

			// Size at 4 pixels per module, the same scale GetGraphic(4) renders with; if either
			// dimension is smaller, adding the difference sets both width and height to exactly
			// max.
			int max = this.codes.Max(c => c.GetGraphicSize(4, true));

			if (codePicture.Size.Width < max || codePicture.Size.Height < max)
			{
				var diffWidth = max - codePicture.Size.Width;
				var diffHeight = max - codePicture.Size.Height;

				codePicture.Width += diffWidth;
				codePicture.Height += diffHeight;
			}

			// A single code is shown right away without starting the timer.
			sequenceTimer_Tick(null, EventArgs.Empty);
		}

		public FormQRCodeTransfer(TextReader reader)
			: this()
		{
			var buffers = new List<Memory<char>>();
			string prefix = Guid.NewGuid().ToString().Substring(0, 4).ToUpper();

			while (true)
			{
				var prefixBuffer = new char[1024];
				// Reads up to 500 characters at offset 14, leaving the front free for the header;
				// for example, 1200 characters give slices of 514, 514 and 214.
				var read = reader.ReadBlock(prefixBuffer, 14, 500);

				if (read == 0)
					break;

				var buffer = prefixBuffer.AsMemory(start: 0, length: read + 14);

				buffers.Add(buffer);
			}

			int minVersion = -1;

			for (int i = 0; i < buffers.Count; i++)
			{
				// Writes the 14-character header (4 + 4-character prefix + 3-digit index + 3-digit
				// count), so chunk 1 of 3 carries 001 and 003.
				var buffer = buffers[i];
				$"TRQR{prefix}{i:000}{buffers.Count:000}".AsSpan().CopyTo(buffer.Span);

				var str = buffer.ToString();
				// Version -1 lets the generator choose; after that, each chunk is requested at the
				// highest version seen so far, so symbols never shrink as the sequence advances.
				var code = qrGenerator.CreateQrCode(str, QRCoder.QRCodeGenerator.ECCLevel.Q, forceUtf8: false, utf8BOM: false, eciMode: default, requestedVersion: minVersion);

				if (code.Version > minVersion)
				{
					minVersion = code.Version;
				}

				this.codes.Add(code);
			}

			if (this.codes.Count > 0)
			{
				int max = this.codes.Max(c => c.GetGraphicSize(4, true));

				if (codePicture.Size.Width < max || codePicture.Size.Height < max)
				{
					var diffWidth = max - codePicture.Size.Width;
					var diffHeight = max - codePicture.Size.Height;

					codePicture.Width += diffWidth;
					codePicture.Height += diffHeight;
				}


				// Several codes rotate through the timer, whose first tick shows code 0; an empty
				// reader leaves the picture blank.
				if (this.codes.Count > 1)
				{
					this.sequenceTimer.Enabled = true;
				}
				else
				{
					sequenceTimer_Tick(null, EventArgs.Empty);
				}
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.setClientSize();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.setClientSize();
		}

		private void setClientSize()
		{
			var clientSize = this.tableLayoutPanelMain.Size + this.Padding.Size;
			this.ClientSize = clientSize;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys key = (keyData & Keys.KeyCode);

			if (key == Keys.Escape)
			{
				this.Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Shows the current code and then advances, so 3 codes display as 0, 1, 2, 0…; the
		/// previous bitmap is disposed before it is replaced.
		/// </summary>
		private void sequenceTimer_Tick(object sender, EventArgs e)
		{
			var code = codes[index];
			this.index = (index + 1) % this.codes.Count;

			var bmp = code.GetGraphic(4);

			this.codePicture.Image?.Dispose();

			this.codePicture.Image = bmp;
		}

		/// <summary>
		/// Cancels any pending hide, then calls ShowCursor until its counter is back at zero or
		/// above, because Win32 keeps a display count rather than a flag.
		/// </summary>
		void codePicture_MouseLeave(object? sender, EventArgs e)
		{
			hoverCTS.CancelSafely();

			if (!cursorVisible)
			{
				while (WinApi.Win32.ShowCursor(true) < 0) { }
				cursorVisible = true;
			}
		}

		/// <summary>
		/// After two uncancelled seconds, drives the ShowCursor counter below zero to hide the
		/// cursor; the flag is checked again after the await because other handlers may have
		/// changed it meanwhile.
		/// </summary>
		async void codePicture_MouseEnter(object? sender, EventArgs e)
		{
			if (this.cursorVisible)
			{
				hoverCTS.CancelSafely();
				hoverCTS = new();

				try
				{
					await Task.Delay(2000, hoverCTS.Token);
				}
				catch
				{
					return;
				}

				if (this.cursorVisible)
				{
					this.cursorVisible = false;

					do
					{
					} while (WinApi.Win32.ShowCursor(false) >= 0);
				}
			}
		}

		/// <summary>
		/// The first movement after hiding restores the cursor and starts a new two-second
		/// countdown that hides it again unless leaving or re-entering cancels it.
		/// </summary>
		async void codePicture_MouseMove(object? sender, EventArgs e)
		{
			if (!cursorVisible)
			{
				while (WinApi.Win32.ShowCursor(true) < 0) { }
				cursorVisible = true;

				hoverCTS.CancelSafely();
				hoverCTS = new();

				try
				{
					await Task.Delay(2000, hoverCTS.Token);
				}
				catch
				{
					return;
				}

				if (cursorVisible)
				{
					cursorVisible = false;

					do
					{
					} while (WinApi.Win32.ShowCursor(false) >= 0);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout; the timer ticks every 250 ms but is enabled only by the reader
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormQRCodeTransfer));
			this.codePicture = new PictureBox();
			this.sequenceTimer = new System.Windows.Forms.Timer(this.components);
			this.tableLayoutPanelMain = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.labelCaption = new RenriVel.Common.UI.Controls.LabelEx();
			this.labelDescription = new RenriVel.Common.UI.Controls.LabelEx();
			((System.ComponentModel.ISupportInitialize)(this.codePicture)).BeginInit();
			this.tableLayoutPanelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// codePicture
			// 
			resources.ApplyResources(this.codePicture, "codePicture");
			this.codePicture.Name = "codePicture";
			this.codePicture.TabStop = false;
			// 
			// sequenceTimer
			// 
			this.sequenceTimer.Interval = 250;
			this.sequenceTimer.Tick += new EventHandler(this.sequenceTimer_Tick);
			// 
			// tableLayoutPanelMain
			// 
			resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
			this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.codePicture, 0, 2);
			this.tableLayoutPanelMain.Controls.Add(this.labelDescription, 0, 1);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			// 
			// labelCaption
			// 
			resources.ApplyResources(this.labelCaption, "labelCaption");
			this.labelCaption.Name = "labelCaption";
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// FormQRCodeTransfer
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanelMain);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormQRCodeTransfer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.codePicture)).EndInit();
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
