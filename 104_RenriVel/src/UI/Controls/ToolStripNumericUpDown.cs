using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Class represents tool strip numeric up down control implementation.
	/// </summary>
	public class ToolStripNumericUpDown:ToolStripControlHost
	{
		/// <summary>
		/// Creates the control.
		/// </summary>
		public ToolStripNumericUpDown():base(new NumericUpDown())
		{
		}
		
		/// <summary>
		/// Gets the underlying numeric up down control.
		/// </summary>
		public NumericUpDown NumericUpDownControl
		{
			get { return Control as NumericUpDown; }
		}
		
		/// <summary>
		/// Gets / sets the value of the control.
		/// </summary>
		public decimal Value
		{
			get { return NumericUpDownControl.Value; }
			
			set
			{
				NumericUpDownControl.Value = value;
			}
		}
		
		/// <summary>
		/// Subscribes to the events of the underlying control.
		/// </summary>
		/// <param name="c"></param>
		protected override void OnSubscribeControlEvents(Control c)
		{
			base.OnSubscribeControlEvents(c);
			
			// The cast holds because the constructor always hosts a NumericUpDown.
			NumericUpDown numericUpDown = (NumericUpDown)c;

			numericUpDown.ValueChanged += new EventHandler(OnValueChanged);
		}

		/// <summary>
		/// Unsubscribes from the events of the underlying control.
		/// </summary>
		/// <param name="c"></param>
		protected override void OnUnsubscribeControlEvents(Control c)
		{
			base.OnUnsubscribeControlEvents(c);
			
			NumericUpDown numericUpDown = (NumericUpDown)c;

			// Unsubscribing with a new delegate works because delegates to the same method on the
			// same target compare equal.
			numericUpDown.ValueChanged -= new EventHandler(OnValueChanged);
		}
		
		/// <summary>
		/// Occurs when the value of the control is changed.
		/// </summary>
		public event EventHandler ValueChanged;
		
		/// <summary>
		/// Handler of the value change event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnValueChanged(object sender, EventArgs e)
		{
			// The host is passed as sender, so handlers see the tool strip item rather than the
			// inner control.
			if (ValueChanged != null) ValueChanged(this, e);
		}
	}
}
