/*
 * Dialog that lets the user pick a date and a calendar view. The public constructor keeps the
 * incoming date inside the picker's range and maps the view enum to a combo index. Callers read
 * the choice back through SelectedDate and SelectedShowIn after the OK or Cancel button closes the
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms;

public class formGoToDate : BorderlessBaseForm
{
	public enum CalendarViewType
	{
		DayView,
		WeekView,
		MonthView,
		WorkWeekView
	}

	private IContainer components;

	private ControlButton buttonOk;

	private ControlButton buttonCancel;

	private ComboBoxWithDataGrid comboShowIn;

	private LabelEx labelShowIn;

	private LabelEx labelDate;

	private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker dateSelectedDate;

	private OkSaveCancelTableLayoutPanel tableLayoutPanel1;

	public DateTime SelectedDate => dateSelectedDate.Value;

	public CalendarViewType SelectedShowIn
	{
		get
		{
			// Combo indexes 0 to 3 follow the enum order; any other index, including -1 when
			// nothing is selected, yields WorkWeekView.
			return comboShowIn.SelectedIndex switch
			{
				0 => CalendarViewType.DayView, 
				1 => CalendarViewType.WeekView, 
				2 => CalendarViewType.MonthView, 
				3 => CalendarViewType.WorkWeekView, 
				_ => CalendarViewType.WorkWeekView, 
			};
		}
	}

	private formGoToDate()
	{
		InitializeComponent();
	}

	public formGoToDate(DateTime actuallyselecteddate, CalendarViewType viewtype)
		: this()
	{
		// The date is limited to MinDate..MaxDate before it is assigned to the picker.
		if (actuallyselecteddate < dateSelectedDate.MinDate)
		{
			actuallyselecteddate = dateSelectedDate.MinDate;
		}
		if (actuallyselecteddate > dateSelectedDate.MaxDate)
		{
			actuallyselecteddate = dateSelectedDate.MaxDate;
		}
		dateSelectedDate.Value = actuallyselecteddate;
		switch (viewtype)
		{
		case CalendarViewType.DayView:
			comboShowIn.SelectedIndex = 0;
			break;
		case CalendarViewType.WeekView:
			comboShowIn.SelectedIndex = 1;
			break;
		case CalendarViewType.MonthView:
			comboShowIn.SelectedIndex = 2;
			break;
		case CalendarViewType.WorkWeekView:
			comboShowIn.SelectedIndex = 3;
			break;
		}
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		if (OperatingSystem.IsMacOS())
		{
			PerformLayout();
			// Width grows by 80. Height changes by the gap above the combo minus the gap below it:
			// gaps of 10 and 30 shrink the client area by 20.
			Size size = new Size(80, comboShowIn.Top - dateSelectedDate.Bottom - (buttonOk.Top - comboShowIn.Bottom));
			base.ClientSize += size;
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

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(formGoToDate));
		buttonOk = new ControlButton();
		buttonCancel = new ControlButton();
		comboShowIn = new ComboBoxWithDataGrid();
		labelShowIn = new LabelEx();
		labelDate = new LabelEx();
		dateSelectedDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
		tableLayoutPanel1 = new OkSaveCancelTableLayoutPanel();
		tableLayoutPanel1.SuspendLayout();
		((ISupportInitialize)this).BeginInit();
		SuspendLayout();
		resources.ApplyResources(buttonOk, "buttonOk");
		buttonOk.DialogResult = DialogResult.OK;
		buttonOk.Name = "buttonOk";
		resources.ApplyResources(buttonCancel, "buttonCancel");
		buttonCancel.DialogResult = DialogResult.Cancel;
		buttonCancel.Name = "buttonCancel";
		tableLayoutPanel1.SetColumnSpan(comboShowIn, 2);
		resources.ApplyResources(comboShowIn, "comboShowIn");
		comboShowIn.Items.Add(resources.GetString("comboShowIn.Items"));
		comboShowIn.Items.Add(resources.GetString("comboShowIn.Items1"));
		comboShowIn.Items.Add(resources.GetString("comboShowIn.Items2"));
		comboShowIn.Items.Add(resources.GetString("comboShowIn.Items3"));
		comboShowIn.Name = "comboShowIn";
		comboShowIn.SelectedIndex = -1;
		resources.ApplyResources(labelShowIn, "labelShowIn");
		labelShowIn.Name = "labelShowIn";
		resources.ApplyResources(labelDate, "labelDate");
		labelDate.Name = "labelDate";
		resources.ApplyResources(dateSelectedDate, "dateSelectedDate");
		tableLayoutPanel1.SetColumnSpan(dateSelectedDate, 2);
		dateSelectedDate.Format = DateTimePickerFormat.Long;
		dateSelectedDate.Name = "dateSelectedDate";
		dateSelectedDate.NullableValue = new DateTime(2019, 11, 28, 10, 20, 10, 759);
		dateSelectedDate.Value = new DateTime(2019, 11, 28, 10, 20, 10, 759);
		resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
		tableLayoutPanel1.Controls.Add(labelDate, 0, 0);
		tableLayoutPanel1.Controls.Add(dateSelectedDate, 1, 0);
		tableLayoutPanel1.Controls.Add(labelShowIn, 0, 1);
		tableLayoutPanel1.Controls.Add(comboShowIn, 1, 1);
		tableLayoutPanel1.Controls.Add(buttonOk, 1, 3);
		tableLayoutPanel1.Controls.Add(buttonCancel, 2, 3);
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		base.AcceptButton = buttonOk;
		resources.ApplyResources(this, "$this");
		base.CancelButton = buttonCancel;
		base.Controls.Add(tableLayoutPanel1);
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "formGoToDate";
		base.ShowInTaskbar = false;
		tableLayoutPanel1.ResumeLayout(false);
		tableLayoutPanel1.PerformLayout();
		((ISupportInitialize)this).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
