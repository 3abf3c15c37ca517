/*
 * Shows a registration dialog for a Register query and writes the user's answers back into that
 * same Register. GetData covers only the data-form case: it shows an XDataForm built from
 * register.Form and, on OK, fills the answers into that form. GetData2 also covers flag-based
 * registration. It gathers the requested field names into a list and builds the dialog from the
 * instructions and that list, or from register.Form when one exists. On OK it either copies values
 * into Register properties or fills the data form and marks it submitted. Both run the dialog
 * through controller.SafeInvoke and return true only when it closes with OK.
 */
using System;
using System.Collections.Generic;
using jabber;
using jabber.protocol.iq;
using RenriVel.UI.Controls;
using RenriVel.UI.Forms;
using System.Windows.Forms;
using RenriVel.Common.UI;
using Component = System.ComponentModel.Component;
using jabber.protocol.x;
using Field = jabber.protocol.x.Field;
using Option = jabber.protocol.x.Option;

namespace RenriVel.Protocols.Jabber
{
	class XDataUI : IXDataUI
	{
		IJabberInteractionController controller;
		/// <summary>
		/// Both methods change this object in place, so after a true result the caller reads the
		/// answers from it.
		/// </summary>
		Register register;

		public XDataUI(IJabberInteractionController controller, Register register)
		{
			this.controller = controller;
			this.register = register;
		}

		public bool GetData()
		{
			// SafeInvoke returns object, so the result is cast back to bool; the delegate returns
			// true or false on every path.
			return (bool)controller.SafeInvoke(
				new Func<bool>(delegate
							   {
								   // FillInResponse runs inside the using block, while the dialog
								   // still holds the entered values; the dialog is disposed on
								   // both OK and cancel.
								   using (XDataForm xdataForm = new XDataForm(register.Form))
								   {
									   if (xdataForm.ShowDialog() == DialogResult.OK)
									   {
										   xdataForm.FillInResponse(register.Form);
										   return true;
									   }
								   }

								   return false;
							   }), Array.Empty<object?>());
		}

		public bool GetData2()
		{
			return (bool)controller.SafeInvoke(
				new Func<bool>(delegate
							   {
								   // Names go in the order of the checks below; for example, if
								   // only username and password are requested, the list is
								   // ["username", "password"].
								   List<string> fields = new List<string>();

								   if (register.IsUsernameRequested)
									   fields.Add("username");

								   if (register.IsNickRequested)
									   fields.Add("nick");
						
								   if (register.IsPasswordRequested)
									   fields.Add("password");

								   if (register.IsNameRequested)
									   fields.Add("name");

								   if (register.IsFirstNameRequested)
									   fields.Add("first");

								   if (register.IsLastNameRequested)
									   fields.Add("last");

								   if (register.IsEmailRequested)
									   fields.Add("email");

								   if (register.IsAddressRequested)
									   fields.Add("address");

								   if (register.IsCityRequested)
									   fields.Add("city");

								   if (register.IsStateRequested)
									   fields.Add("state");

								   if (register.IsZipRequested)
									   fields.Add("zip");

								   if (register.IsPhoneRequested)
									   fields.Add("phone");

								   if (register.IsURLRequested)
									   fields.Add("url");

								   if (register.IsDateRequested)
									   fields.Add("date");

								   if (register.IsMiscRequested)
									   fields.Add("misc");

								   if (register.IsTextRequested)
									   fields.Add("text");

								   if (register.IsKeyRequested)
									   fields.Add("key");

								   // Declared outside the try so the finally block can dispose it;
								   // the null check there covers a constructor that throws before
								   // assignment.
								   XDataForm xdataForm = null;

								   try
								   {
									   // A null Form means the server sent no data form, so the
									   // dialog is built from the instructions and the field-name
									   // list.
									   if (register.Form == null)
									   {
										   xdataForm = new XDataForm(register.Instructions, fields);
									   }
									   else
									   {
										   xdataForm = new XDataForm(register.Form);
									   }

									   if (xdataForm.ShowDialog() == DialogResult.OK)
									   {
										   if (register.Form == null)
										   {
											   // Only requested fields are copied, so properties
											   // that were not asked for keep their earlier values.
											   if (register.IsUsernameRequested)
												   register.Username = xdataForm.Username;

											   if (register.IsNickRequested)
												   register.Nick = xdataForm.Nick;

											   if (register.IsPasswordRequested)
												   register.Password = xdataForm.Password;

											   if (register.IsNameRequested)
												   register.JName = xdataForm.Name;

											   if (register.IsFirstNameRequested)
												   register.First = xdataForm.FirstName;

											   if (register.IsLastNameRequested)
												   register.Last = xdataForm.LastName;

											   if (register.IsEmailRequested)
												   register.Email = xdataForm.Email;

											   if (register.IsAddressRequested)
												   register.Address = xdataForm.Address;

											   if (register.IsCityRequested)
												   register.City = xdataForm.City;

											   if (register.IsStateRequested)
												   register.State = xdataForm.State;

											   if (register.IsZipRequested)
												   register.Zip = xdataForm.Zip;

											   if (register.IsPhoneRequested)
												   register.Phone = xdataForm.Phone;

											   if (register.IsURLRequested)
												   register.Url = xdataForm.Url;

											   if (register.IsDateRequested)
												   register.Date = xdataForm.Date;

											   if (register.IsMiscRequested)
												   register.Misc = xdataForm.Misc;

											   if (register.IsTextRequested)
												   register.Text = xdataForm.UserText;

											   if (register.IsKeyRequested)
												   register.Key = xdataForm.Key;
										   }
										   else
										   {
											   xdataForm.FillInResponse(register.Form);

											   // The as cast yields null when the element is
											   // missing or of another type, which the next check
											   // handles.
											   Data data = register["x", "jabber:x:data"] as Data;

											   if (data != null)
											   {
												   // If a field is absent, Username or Password keeps
												   // its earlier value.
												   Field usernameField = data.GetField("username");

												   if (usernameField != null)
													   register.Username = usernameField.Val;

												   Field passwordField = data.GetField("password");

												   if (passwordField != null)
													   register.Password = passwordField.Val;
											   }

											   // The type is set after the response is filled in,
											   // so the form is sent as a submission.
											   register.Form.Type = jabber.protocol.x.XDataType.submit;
										   }

										   // Returning from inside the try still runs the finally
										   // block, so the dialog is disposed.
										   return true;
									   }
								   }
								   finally
								   {
									   xdataForm?.Dispose();
								   }

								   return false;
							   }), Array.Empty<object?>());
		}
	}
}
