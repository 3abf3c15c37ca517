using System;
using System.Windows.Forms;
using RenriVel.Utils;

namespace RenriVel.UI.Forms
{
	public partial class formContactAddressDetail : ThemeForm
	{
		public formContactAddressDetail()
		{
			InitializeComponent();
		}
		
		public formContactAddressDetail(RenriVel.Contact.IContactAddress address)
			: this()
		{
			// A null address leaves every field empty, as with the parameterless constructor.
			if(address != null)
			{
				textCity.Text = address.City;
				textCountry.Text = address.Country;
				textCounty.Text = address.County;
				textMailingName.Text = address.MailingName;
				// Line breaks in Street are widened from "\n" to "\r\n" so the multiline text box
				// shows them as separate lines.
				textStreet.Text = address.Street.Replace("\n", "\r\n");
				textZip.Text = address.Zip;
			}
		}

		#region Event handlers

		/// <summary>
		/// Handles the Load event of the formAddressDetails control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void formAddressDetails_Load(object sender, EventArgs e)
		{
			// CultureChanger is a shared instance, so this handler keeps the form reachable until
			// Dispose removes it.
			CultureChanger.Instance.CultureChanged += Instance_CultureChanged;

			resizeButtons();
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Unhooking here stops the shared CultureChanger from resizing buttons on a disposed
			// form.
			CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Handles the CultureChanged event of the CultureChanger instance.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void Instance_CultureChanged(object sender, EventArgs e)
		{
			resizeButtons();
		}

		/// <summary>
		/// Handles the KeyDown event of the formContactAddressDetail control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
		private void formContactAddressDetail_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview lets the form see Escape before any box. Only a bare Escape closes, so
			// modified Escape presses are ignored.
			if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				Close();
			}
		}

		/// <summary>
		/// Handles the KeyDown event of the address text boxes.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
		private void control_KeyDown(object sender, KeyEventArgs e)
		{
			//Ok
			if(e.KeyCode == Keys.Return)
			{
				// Setting DialogResult closes a modal dialog with OK. The street box has no
				// handler, so Enter there stays inside that box.
				DialogResult = DialogResult.OK;
			}
		}

		#endregion

		//This insures both the buttons are the same size
		private void resizeButtons()
		{
			// AutoSize is switched on so each button measures its current caption, then off so
			// both can take the larger width, e.g. 75 and 90 give 90 each.
			buttonOk.AutoSize = true;
			buttonCancel.AutoSize = true;

			int maxWidth = Math.Max(buttonOk.Width, buttonCancel.Width);

			buttonOk.AutoSize = false;
			buttonCancel.AutoSize = false;

			buttonOk.Width = maxWidth;
			buttonCancel.Width = maxWidth;
		}
	}
}
