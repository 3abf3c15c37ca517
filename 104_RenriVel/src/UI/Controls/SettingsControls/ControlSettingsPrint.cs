/*
 * Binds two print options to two checkboxes: printing each mail on a separate page and putting the
 * user name in the header. LoadSettings copies the values from Program.Settings and enables each
 * box only when ServerSettings allows that setting to be edited. SaveSettingsInternal writes the
 * checked states back.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// Print Settings Settings UI.
/// </summary>
public class ControlSettingsPrint : ControlSettingsBase
{
	private IContainer components;
	private SeparatorBox group_Print_Print;
	private ControlCheckBox check_Print_UserNameInHeader;
	private ControlCheckBox check_Print_SeparatePage;
	private FlowLayoutPanelEx flowLayoutPanelEx1;

	/// <summary>
	/// Print Settings Settings UI.
	/// </summary>
	public ControlSettingsPrint()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Load the settings from program Settings to settings controls.
	/// </summary>
	public override void LoadSettings()
	{
		check_Print_SeparatePage.Checked = Program.Settings.PrintMailOnSeparatePage;
		// A disabled box still shows the stored value, so saving writes that unchanged value back.
		check_Print_SeparatePage.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("PrintMailOnSeparatePage");

		check_Print_UserNameInHeader.Checked = Program.Settings.PrintUserNameInHeader;
		check_Print_UserNameInHeader.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("PrintUserNameInHeader");
	}

	/// <summary>
	/// Save the settings from settings controls to program Settings.
	/// </summary>
	public override void SaveSettingsInternal()
	{
		Program.Settings.PrintMailOnSeparatePage = check_Print_SeparatePage.Checked;
		Program.Settings.PrintUserNameInHeader = check_Print_UserNameInHeader.Checked;
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The flow break after the separate-page checkbox puts the user-name checkbox on its own line.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = new ComponentResourceManager(typeof(ControlSettingsPrint));
		group_Print_Print = new SeparatorBox();
		flowLayoutPanelEx1 = new FlowLayoutPanelEx();
		check_Print_SeparatePage = new ControlCheckBox();
		check_Print_UserNameInHeader = new ControlCheckBox();
		group_Print_Print.SuspendLayout();
		flowLayoutPanelEx1.SuspendLayout();
		SuspendLayout();
		// 
		// group_Print_Print
		// 
		group_Print_Print.BoxStyle = SeparatorBox.Style.Header;
		group_Print_Print.Controls.Add(flowLayoutPanelEx1);
		resources.ApplyResources(group_Print_Print, "group_Print_Print");
		group_Print_Print.Name = "group_Print_Print";
		// 
		// flowLayoutPanelEx1
		// 
		resources.ApplyResources(flowLayoutPanelEx1, "flowLayoutPanelEx1");
		flowLayoutPanelEx1.Controls.Add(check_Print_SeparatePage);
		flowLayoutPanelEx1.Controls.Add(check_Print_UserNameInHeader);
		flowLayoutPanelEx1.Name = "flowLayoutPanelEx1";
		flowLayoutPanelEx1.SetFlowBreak(check_Print_SeparatePage, true);
		// 
		// check_Print_SeparatePage
		// 
		resources.ApplyResources(check_Print_SeparatePage, "check_Print_SeparatePage");
		check_Print_SeparatePage.Name = "check_Print_SeparatePage";
		// 
		// check_Print_UserNameInHeader
		// 
		resources.ApplyResources(check_Print_UserNameInHeader, "check_Print_UserNameInHeader");
		check_Print_UserNameInHeader.Name = "check_Print_UserNameInHeader";
		// 
		// ControlSettingsPrint
		// 
		Controls.Add(group_Print_Print);
		Name = "ControlSettingsPrint";
		resources.ApplyResources(this, "$this");
		group_Print_Print.ResumeLayout(false);
		group_Print_Print.PerformLayout();
		flowLayoutPanelEx1.ResumeLayout(false);
		flowLayoutPanelEx1.PerformLayout();
		ResumeLayout(false);
	}
}
