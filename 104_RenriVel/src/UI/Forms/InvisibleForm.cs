/*
 * Provides a hidden 1x1 borderless form that stays out of the taskbar, for code that needs a live
 * Form object. Create shows it, which only creates its window handle, and returns an IDisposable
 * whose disposal closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Utils;

namespace RenriVel.UI.Forms;

/// <summary>
/// The form for showing the invisible form with the disposable dispose context.
/// </summary>
internal class InvisibleForm : Form
{
	//=======================================================
	//Public
	//=======================================================

	#region public InvisibleForm() : ..ctor()
	public InvisibleForm()
	{
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.FormBorderStyle = FormBorderStyle.None;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Size = new Size(1, 1);
	}
	#endregion

	#region protected override void SetVisibleCore(bool value)
	protected override void SetVisibleCore(bool value)
	{
		// The first Show creates the handle but forces visibility to false, so the form gets a
		// window without ever being displayed; later calls pass the requested value through.
		if (!this.IsHandleCreated)
		{
			this.CreateHandle();

			value = false;
		}

		base.SetVisibleCore(value);
	}
	#endregion

	//=======================================================
	//Public static
	//=======================================================

	#region public static IDisposable Create(out Form form)
	public static IDisposable Create(out Form form)
	{
		InvisibleForm _form = new InvisibleForm();

		form = _form;
		form.Show();

		return ActionDisposable.Create(new Action(() =>
		{
			_form.Close();
		}));
	}
	#endregion
}
