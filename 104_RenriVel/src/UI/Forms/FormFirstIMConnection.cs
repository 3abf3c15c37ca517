/*
 * Dialog for a Jabber account whose header description is built from a resource format string, the
 * application product name and the account's configured name.
 */
using System;
using System.Windows.Forms;
using RenriVel.Protocols.Jabber;

namespace RenriVel.UI.Forms
{
	public partial class FormFirstIMConnection : ThemeForm
	{
		public FormFirstIMConnection(JabberAccount account)
		{
			InitializeComponent();

		    // Runs after InitializeComponent, because header1 is created there.
		    header1.Description = string.Format( RenriVel.Resources.UI.Forms.ClientDetectedYouConnectedToJabberAccount , Application.ProductName, account.JabberConfiguration.AccountName );
		}

		private void buttonImport_Click(object sender, EventArgs e)
		{
			
		}

		private void FormFirstIMConnection_Load(object sender, EventArgs e)
		{

		}
	}
}
