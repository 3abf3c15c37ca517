using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Common.UI.Controls;
using RenriVel.UI;

using WindowsApp = System.Windows.Forms.Application;

namespace RenriVel;

/// <summary>
/// Application context that keeps the application running while any application form is open.
/// </summary>
public class MultipleFormsApplicationContext : System.Windows.Forms.ApplicationContext
{
	/// <summary>
	/// Notifies that the last open form is going to be closed.
	/// </summary>
	public event EventHandler<System.Windows.Forms.FormClosingEventArgs>? LastFormClosing;

	/// <summary>
	/// Notifies that the last open form was closed.
	/// </summary>
	public event EventHandler<System.Windows.Forms.FormClosedEventArgs>? LastFormClosed;

	/// <summary>
	/// Notifies that the first form was loaded.
	/// </summary>
	public event EventHandler<EventArgs>? FirstFormLoaded;

	/// <summary>
	/// Notifies that the first form was shown.
	/// </summary>
	public event EventHandler<EventArgs>? FirstFormShown;

	private System.Windows.Forms.Form? mainForm;

	/// <summary>
	/// Gets or sets the main form of the application.
	/// </summary>
	public new System.Windows.Forms.Form? MainForm
	{
		get => mainForm;
		set
		{
			var oldMainForm = mainForm;
			mainForm = value;

			// Reassigning the same form skips rehooking, so handlers are never attached twice.
			if (value != oldMainForm)
			{
				OnMainFormChanged(oldMainForm);
			}
		}
	}

	private bool firstFormShow = true;
	private bool firstFormLoad = true;
	
	/// <summary>
	/// Resets form shown and load state.
	/// </summary>
	public void Reset()
	{
		firstFormShow = true;
		firstFormLoad = true;
	}

  	private void OnMainFormChanged(System.Windows.Forms.Form? oldMainForm)
	{
		if (oldMainForm != null)
		{
			oldMainForm.FormClosed -= MainForm_FormClosed;
			oldMainForm.FormClosing -= MainForm_FormClosing;
			oldMainForm.Load -= MainForm_Load;
			oldMainForm.Shown -= MainForm_Shown;
		}

		if (MainForm != null)
		{
			MainForm.FormClosed += MainForm_FormClosed;
			MainForm.FormClosing += MainForm_FormClosing;

			// Load and Shown are hooked only until both first-form events have fired; Reset rearms
			// them for later main forms.
			if (firstFormShow && firstFormLoad)
			{
				MainForm.Load += MainForm_Load;
				MainForm.Shown += MainForm_Shown;
			}
		}
	}

	private void MainForm_FormClosed(object? sender, System.Windows.Forms.FormClosedEventArgs e)
	{
		var newMainForm = GetNewMainForm();

		if (newMainForm != null)
		{
			MainForm = newMainForm;
			return;
		}
		else
		{
			// A user closing the last form is reported as an application exit; any other close
			// reason is passed on unchanged.
			UI.UIUtils.SafeExit(
				new System.ComponentModel.CancelEventArgs(),
				false,
				e.CloseReason == System.Windows.Forms.
				CloseReason.UserClosing ?
				System.Windows.Forms.CloseReason.ApplicationExitCall : e.CloseReason);

			LastFormClosed?.Invoke(sender, e);

			// Ends the message loop only after the exit handling and LastFormClosed subscribers
			// have run.
			ExitThread();
		}
	}

	/// <summary>
	/// A method that gets called when the main form is closed.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
	protected override void OnMainFormClosed(object? sender, EventArgs e)
	{
	}

	private void MainForm_FormClosing(
		object? sender, System.Windows.Forms.FormClosingEventArgs e)
	{
		// A form already cancelled by an earlier handler is not closing, so no last-form notice is
		// raised.
		if (e.Cancel) return;

		var newMainForm = GetNewMainForm();

		if (newMainForm == null)
		{
			LastFormClosing?.Invoke(sender, e);
		}
	}

	private void MainForm_Shown(object? sender, EventArgs e)
	{
		if (firstFormShow)
		{
			FirstFormShown?.Invoke(sender, e);
			firstFormShow = false;
		}
	}

	private void MainForm_Load(object? sender, EventArgs e)
	{
		if (firstFormLoad)
		{
			FirstFormLoaded?.Invoke(sender, e);
			firstFormLoad = false;
		}
	}

	private IEnumerable<System.Windows.Forms.Form> GetForms()
	{
		foreach (System.Windows.Forms.Form form in WindowsApp.OpenForms)
		{
			// Only forms whose class, or any base class, carries AppContextFormAttribute keep the
			// application alive.
			if (form.GetType().GetCustomAttributes(
				typeof(AppContextFormAttribute), true).Length > 0)
			{
				yield return form;
			}
		}

		yield break;
	}

	private System.Windows.Forms.Form? GetNewMainForm()
	{
		// Excludes the current main form, so during its closing an empty result means it is the
		// last marked form.
		return GetForms().FirstOrDefault(f => f != MainForm);
	}
}
