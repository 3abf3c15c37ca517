/*
 * Adapts a ControlJabberXForm control to IXDataUI2 by forwarding each property and method to it.
 * CreateStandardLoginControls and LoadForm pass their work through Marshalling.SafeInvoke with the
 * control. FillInResponse and the three property getters call the control directly.
 */
using System;
using jabber;
using jabber.protocol.iq;
using RenriVel.UI.Controls;
using RenriVel.UI.Forms;
using System.Windows.Forms;
using RenriVel.Common.UI;
using jabber.protocol.x;
using Field = jabber.protocol.x.Field;

namespace RenriVel.Protocols.Jabber
{
	public class XDataUI2 : IXDataUI2
	{
		ControlJabberXForm controlJabberXForm;

		public XDataUI2(ControlJabberXForm controlJabberXForm)
		{
			this.controlJabberXForm = controlJabberXForm;
		}

		public bool IsStandardLoginScreen
		{
			get { return controlJabberXForm.IsStandardLoginScreen; }
		}

		public string Password
		{
			get { return controlJabberXForm.Password; }
		}

		public string Username
		{
			get { return controlJabberXForm.Username; }
		}

		public void CreateStandardLoginControls(string instructions)
		{
			Marshalling.SafeInvoke(controlJabberXForm, new Action(delegate
										  {
											  controlJabberXForm.CreateStandardLoginControls(instructions);
										  }), Array.Empty<object>());
		}

		public void FillInResponse(Data x)
		{
			controlJabberXForm.FillInResponse(x);
		}

		public void LoadForm(Data x, BobData[] bobData)
		{
			// MethodInvoker and the Action used above are both parameterless void delegates, so
			// either form wraps the call the same way.
			Marshalling.SafeInvoke(controlJabberXForm, new MethodInvoker(delegate
										  {
											  controlJabberXForm.LoadForm(x, bobData);
										  }), Array.Empty<object>());
		}
	}
}
