using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.DateTimePicker
{
	/// <summary>
	/// Date/time picker that may hold no value. Without a value the field shows blank
	/// (<see cref="NullableValue"/> is null); picking or typing a date gives it a value again, and
	/// Delete/Backspace clears it when <see cref="AllowEnterNullValue"/> is set. Time pickers
	/// (<see cref="PopupTimeSelector"/>) use up-down buttons instead of the calendar drop-down.
	/// </summary>
	public class DateTimePicker : System.Windows.Forms.DateTimePicker
	{
		private bool hasValue = true;
		private bool allowEnterNullValue;
		private bool popupTimeSelector;
		private Color disabledBackColor = SystemColors.Control;
		private DateTimePickerFormat format = DateTimePickerFormat.Long;
		private string customFormat;

		/// <summary>Whether the picker holds a value (false shows a blank field).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasValue
		{
			get { return hasValue; }
		}

		/// <summary>The value, or null when the picker is blank.</summary>
		[Bindable(true), RefreshProperties(RefreshProperties.All)]
		public DateTime? NullableValue
		{
			get { return hasValue ? Value : (DateTime?)null; }
			set
			{
				if (value.HasValue)
				{
					bool changed = !hasValue;
					setHasValue(true);
					// A value outside the allowed range is clamped like the base control's limits.
					DateTime date = value.Value < MinDate ? MinDate : value.Value > MaxDate ? MaxDate : value.Value;
					if (Value != date)
						Value = date;
					else if (changed)
						OnValueChanged(EventArgs.Empty);
				}
				else if (hasValue)
				{
					setHasValue(false);
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>Lets the user clear the value with Delete or Backspace.</summary>
		[DefaultValue(false)]
		public bool AllowEnterNullValue
		{
			get { return allowEnterNullValue; }
			set { allowEnterNullValue = value; }
		}

		/// <summary>Edits the time of day with up-down buttons instead of a calendar drop-down.</summary>
		[DefaultValue(false)]
		public bool PopupTimeSelector
		{
			get { return popupTimeSelector; }
			set
			{
				popupTimeSelector = value;
				ShowUpDown = value;
			}
		}

		/// <summary>Background colour while the control is disabled.</summary>
		public Color DisabledBackColor
		{
			get { return disabledBackColor; }
			set
			{
				disabledBackColor = value;
				if (!Enabled)
					Invalidate();
			}
		}

		[DefaultValue(DateTimePickerFormat.Long)]
		public new DateTimePickerFormat Format
		{
			get { return format; }
			set
			{
				format = value;
				applyFormat();
			}
		}

		[DefaultValue(null)]
		public new string CustomFormat
		{
			get { return customFormat; }
			set
			{
				customFormat = value;
				applyFormat();
			}
		}

		private void setHasValue(bool value)
		{
			if (hasValue == value)
				return;
			hasValue = value;
			applyFormat();
		}

		/// <summary>
		/// A blank picker shows a single space through the custom format; otherwise the chosen
		/// format is passed to the base control.
		/// </summary>
		private void applyFormat()
		{
			if (!hasValue)
			{
				base.Format = DateTimePickerFormat.Custom;
				base.CustomFormat = " ";
			}
			else
			{
				base.Format = format;
				base.CustomFormat = customFormat;
			}
		}

		protected override void OnValueChanged(EventArgs eventargs)
		{
			// Choosing a date on a blank picker gives it a value.
			if (!hasValue && Focused)
				setHasValue(true);
			base.OnValueChanged(eventargs);
		}

		protected override void OnCloseUp(EventArgs eventargs)
		{
			// Closing the calendar on a blank picker takes the date shown as the chosen one.
			if (!hasValue)
			{
				setHasValue(true);
				base.OnValueChanged(EventArgs.Empty);
			}
			base.OnCloseUp(eventargs);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (allowEnterNullValue && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back))
			{
				NullableValue = null;
				e.Handled = true;
				return;
			}

			// Typing into a blank picker starts from the date it shows.
			if (!hasValue && (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9 || e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9
				|| e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
			{
				setHasValue(true);
				base.OnValueChanged(EventArgs.Empty);
			}
			base.OnKeyDown(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			BackColor = Enabled ? SystemColors.Window : disabledBackColor;
		}
	}
}
