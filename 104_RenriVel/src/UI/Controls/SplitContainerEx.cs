namespace RenriVel.UI.Controls
{
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// A custom implementation of the .NET <see cref="SplitContainer"/> control.
	/// </summary>
	public class SplitContainerEx : SplitContainer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SplitContainerEx"/> class.
		/// </summary>
		public SplitContainerEx()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// Optimize the redraw style of the panels as well
			MethodInfo panelSetStyle = typeof(SplitterPanel).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);
			panelSetStyle?.Invoke(Panel1, new object[] { ControlStyles.ResizeRedraw, false });
			panelSetStyle?.Invoke(Panel2, new object[] { ControlStyles.ResizeRedraw, false });
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SplitContainerEx"/> class.
		/// </summary>
		/// <param name="container">The <see cref="IContainer"/> with which to associate the <see cref="SplitContainerEx"/>.</param>
		public SplitContainerEx(IContainer container)
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			container.Add(this);
            
            // Optimize the redraw style of the panels as well
			MethodInfo panelSetStyle = typeof(SplitterPanel).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);
			panelSetStyle?.Invoke(Panel1, new object[] { ControlStyles.ResizeRedraw, false });
			panelSetStyle?.Invoke(Panel2, new object[] { ControlStyles.ResizeRedraw, false });
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="msg">Reference parameter. The Windows <see cref="Message"/> to process.</param>
		protected override void WndProc(ref Message msg)
		{
			// In the original .NET implementation, the VSplit and the HSplit cursors cannot be fully overriden
			// (there may be a bug here that resets them) so we invert the check and rather handle custom cursors
			const int WM_SETCURSOR = 32;
			// WM_SETCURSOR (0x20). Returning without calling base keeps the default handler from
			// resetting the cursor.
			if (msg.Msg == WM_SETCURSOR)
			{
				// First, get the current VSplit and HSplit cursors by invoking the internal get property
				var propertyInfo_OverrideCursor = typeof(SplitContainer).GetProperty("OverrideCursor", BindingFlags.NonPublic | BindingFlags.Instance);
				if (propertyInfo_OverrideCursor?.GetValue(this) is Cursor cursor)
				{
					if (cursor == Cursors.VSplit)
					{
						Cursor.Current = Cursors.SizeWE;
						return;
					}
					else if (cursor == Cursors.HSplit)
					{
						Cursor.Current = Cursors.SizeNS;
						return;
					}
				}
			}

			base.WndProc(ref msg);
		}
	}
}
