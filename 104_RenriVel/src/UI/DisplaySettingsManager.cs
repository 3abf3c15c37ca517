using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace RenriVel.UI
{
	public class DisplaySettingsManager
	{
		private static DisplaySettingsManager instance;
		private static bool initialized;

		[DllImport("user32.dll")]
		private static extern IntPtr GetDC(IntPtr ptr);

		public float ScaleFactor
		{
			get { return scaleFactor; }
		}

		/// <summary>
		/// Throws until Initialize has been called, except in the designer, which initializes on
		/// demand.
		/// </summary>
		public static DisplaySettingsManager Instance
		{
			get
			{
				if (UIUtils.DesignMode)
					Initialize();

				if (!initialized)
					throw new InvalidOperationException("DisplaySettings hasn't been initialized.");

				return instance;
			}
		}

		private float scaleFactor = 1.0f;
		/// <summary>
		/// E.g. 144 dpi gives 1.5.
		/// </summary>
		public DisplaySettingsManager()
		{
			/* 96 dpi is the default dpi.
			 * 
			 * To calculate how much we need to multiply our GUI to
			 * make it look right we divide our dpi with the default
			 * dpi.
			 */
			scaleFactor = (float)(getDPI().Width / 96.0f);
		}

		public static void Initialize()
		{
			if (initialized)
				return;

			instance = new DisplaySettingsManager();
			initialized = true;
		}

		public int Scale(int number)
		{
			// Math.Round rounds halves to even: at 120 dpi (1.25) Scale(10) gives 12.
			return (int)Math.Round(number * scaleFactor);
		}

		public Size ScaleSize(Size size)
		{
			return new Size(Scale(size.Width), Scale(size.Height));
		}

		private Size getDPI()
		{
			// Zero asks for the screen's DC. Only horizontal dpi is used.
			var ptrGraphics = GetDC(new IntPtr(0));
			using(Graphics g = Graphics.FromHdc(ptrGraphics))
			{
				return new Size((Int32)g.DpiX, (Int32)g.DpiY);
			}
		}
	}
}
