using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Forms
{
	/// <summary>
	/// Root of the application's forms: tracks the display scale factor (DPI / 96) and tells
	/// derived forms when it changes.
	/// </summary>
	public class BaseForm : Form, IScaleForm, ISupportInitialize
	{
		private SizeF scaleFactor = new SizeF(1f, 1f);
		private bool isScaled;

		public BaseForm()
		{
			this.AutoScaleMode = AutoScaleMode.Font;
		}

		/// <inheritdoc/>
		public SizeF ScaleFactor
		{
			get { return scaleFactor; }
		}

		/// <inheritdoc/>
		public bool IsScaled
		{
			get { return isScaled; }
		}

		/// <summary>
		/// The designer code of the forms brackets InitializeComponent with BeginInit/EndInit on the
		/// form itself: layout waits until the outermost EndInit.
		/// </summary>
		public void BeginInit()
		{
			SuspendLayout();
		}

		/// <inheritdoc cref="BeginInit"/>
		public void EndInit()
		{
			ResumeLayout(true);
		}

		protected override void OnLoad(EventArgs e)
		{
			updateScaleFactor();
			base.OnLoad(e);
		}

		private const int WM_DPICHANGED = 0x02E0;

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == WM_DPICHANGED)
			{
				OnDpiChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Called after the form moved to a display of another DPI. It takes plain EventArgs: a form
		/// whose methods name DpiChangedEventArgs does not load under Mono, whose forms lack that type.
		/// </summary>
		protected virtual void OnDpiChanged(EventArgs e)
		{
			updateScaleFactor();
		}

		/// <summary>
		/// Scale factor of the display the form is on (1 at 96 DPI).
		/// </summary>
		public SizeF GetScaleFactor()
		{
			return ScaleUtils.GetScaleFactor(this);
		}

		/// <summary>
		/// Scales a padding given at 96 DPI to the form's display.
		/// </summary>
		public Padding Scale(Padding padding)
		{
			return ScaleUtils.Scale(this, padding);
		}

		/// <summary>
		/// Called when the form's scale factor has changed.
		/// </summary>
		/// <param name="factor">New scale factor (1 at 96 DPI).</param>
		protected virtual void OnScaleChanged(float factor)
		{
		}

		private void updateScaleFactor()
		{
			float factor;
			using (Graphics graphics = this.CreateGraphics())
			{
				factor = graphics.DpiX / 96f;
			}

			bool changed = !isScaled || scaleFactor.Width != factor;
			scaleFactor = new SizeF(factor, factor);
			isScaled = true;

			if (changed)
				OnScaleChanged(factor);
		}
	}
}
