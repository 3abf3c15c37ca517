/*
 * Shows an account tester under a description label. Source and Active pass straight through to
 * the tester, and RefreshTester starts or reloads it, then hides the whole control while the
 * tester reports itself empty.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls
{
	public partial class ControlAccountDiagnostics : UserControl
	{
		#region Constructors...

		public ControlAccountDiagnostics()
		{
			InitializeComponent();
		}

		public ControlAccountDiagnostics(IAccountConfigurationSource Source)
			: this()
		{
			this.Source = Source;
			controlAccountTester.ConfigurationFixedSuccessMessage =
				RenriVel.Resources.UI.Controls_base.SettingsFixedFromAccount;
		}

		#endregion Constructors

		#region Properties...

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAccountConfigurationSource Source
		{
			get
			{
				return controlAccountTester.Source;
			}
			set
			{
				controlAccountTester.Source = value;
			}
		}

		public bool Active
		{
			get
			{
				return controlAccountTester.Active;
			}
		}

		/// <summary>
		/// The first call only activates the tester. Later calls reload the account only when
		/// anythingChanged is true and Source has a configuration, and visibility is recalculated
		/// on every call.
		/// </summary>
		public void RefreshTester(bool anythingChanged)
		{
			if (!controlAccountTester.Active)
			{
				controlAccountTester.Active = true;
			}
			else
			{
				var accountConfiguration = Source?.AccountConfiguration;
				if (accountConfiguration != null && anythingChanged)
				{
					controlAccountTester.ReloadAccount(accountConfiguration);
				}
			}

			Visible = !controlAccountTester.IsEmpty;
		}

		#endregion Properties

		#region Methods...

		/// <summary>
		/// Adds this control's padding to the table's size: a 300x120 table with 5 px on each side
		/// gives 310x130.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			return tableLayoutMain.GetPreferredSize(proposedSize) + Padding.Size;
		}

		#endregion Methods
	}
}
