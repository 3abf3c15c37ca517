/*
 * Options page for an account. Two buttons open the delegation dialog, and a third requests
 * calendar access for an address the user types. Modified is always false and Apply and Close do
 * nothing, so the page has no settings of its own to save. Layout and captions come from the
 * control's resources in InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.RalroVan.Resources;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;

namespace RenriVel.Protocols.RalroVan;
using Common = RenriVel.Common;

#nullable disable
internal class RalroVanOptionsControl : OptionsControl
{
  private readonly RalroVanAccount account;
  private readonly RalroVanAccountConfiguration accountConfiguration;
  private IContainer components;
  private Common.UI.Controls.SeparatorBox group_Delegation;
  private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel3;
  private Common.UI.Controls.ControlButton button_DelegationShow;
  private Common.UI.Controls.RightAlignedLabel label_AccountsYouCanAccess;
  private Common.UI.Controls.RightAlignedLabel labelChangeWhoCanAccess;
  private Common.UI.Controls.ControlButton button_DelegationEdit;
  private Common.UI.Controls.SeparatorBox group_CalendarAccess;
  private Common.UI.Controls.TableLayoutPanelEx tableLayoutSynchronization;
  private Common.UI.Controls.SeparatorBox separatorBox1;
  private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
  private Common.UI.Controls.ControlButton button_RequestCalendarAccess;

  public RalroVanOptionsControl(RalroVanAccountConfiguration accountConfiguration,RalroVanAccount account)
  {
    // Layout stays suspended until all designer controls are built.
    using (new LayoutSuspender((Control) this))
    {
      this.InitializeComponent();
      this.account = account;
      this.accountConfiguration = accountConfiguration;
    }
  }

  public override bool Modified => false;

  private void button_DelegationShow_Click(object sender, EventArgs e)
  {
    using (FormDelegation formDelegation = new FormDelegation(this.account))
      ((Form) formDelegation).ShowDialog((IWin32Window) this);
  }

  /// <summary>
  /// Opens the same dialog as the Show button.
  /// </summary>
  private void button_DelegationEdit_Click(object sender, EventArgs e)
  {
    using (FormDelegation formDelegation = new FormDelegation(this.account))
      ((Form) formDelegation).ShowDialog((IWin32Window) this);
  }

  public override void Close(DialogResult result) { }

  public override void Apply() { }

  private void button_RequestCalendarAccess_Click(object sender, EventArgs e)
  {
    RenriVel.Mail.MailAddress address = (RenriVel.Mail.MailAddress) null;
    bool flag;
    // The prompt repeats only when the pattern finds no e-mail address in the text. If the pattern
    // matches but parsing fails, the error is shown and the loop ends without an address, and
    // Cancel leaves at once.
    do
    {
      flag = false;
      using (FormInputBox dialog = new FormInputBox(Forms.EnterEmailAddress, Forms.EnterEmailAddress))
      {
        if (((Form) dialog).ShowDialog((IWin32Window) this) == DialogResult.OK)
        {
          flag = RenriVel.HtmlConversion.HtmlConversion.EmailOnlyDetectionRegularExpression.Matches(dialog.Result).Count == 0;
          RenriVel.Mail.MailAddress.TryCreateFromDisplay(dialog.Result, out RenriVel.Mail.MailAddress enteredAddress);
          if (flag || enteredAddress == (RenriVel.Mail.MailAddress) null)
          {
            Common.UI.MessageBox.Show((IWin32Window) this, Forms.TheAddressYouEnteredIsInvalid, Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            // In a do-while loop, continue jumps to the while (flag) test.
            continue;
          }
          address = enteredAddress;
          break;
        }
        break;
      }
    }
    while (flag);
    // If no valid address was entered, no request is sent.
    if (address == (RenriVel.Mail.MailAddress) null)
      return;
    // The request runs through the long-operation service, which supplies the cancellation token
    // passed to the account.
    Program.LongOperationService.AwaitTaskAsLongOperation<bool>(Base.RequestCalendarAccess, (Func<System.Threading.CancellationToken, System.Threading.Tasks.Task<bool>>) (ct => this.account.RequectCalendarAccess(address, ct)));
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Builds the delegation and calendar groups, each a table of labels and buttons. It applies
  /// sizes and texts from the resources, wires the three click handlers, and resumes layout only
  /// after every control is added.
  /// </summary>
  private void InitializeComponent()
  {
    ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (RalroVanOptionsControl));
    this.group_Delegation = new Common.UI.Controls.SeparatorBox();
    this.tableLayoutPanel3 = new Common.UI.Controls.TableLayoutPanelEx();
    this.label_AccountsYouCanAccess = new Common.UI.Controls.RightAlignedLabel();
    this.button_DelegationShow = new Common.UI.Controls.ControlButton();
    this.labelChangeWhoCanAccess = new Common.UI.Controls.RightAlignedLabel();
    this.button_DelegationEdit = new Common.UI.Controls.ControlButton();
    this.group_CalendarAccess = new Common.UI.Controls.SeparatorBox();
    this.tableLayoutSynchronization = new Common.UI.Controls.TableLayoutPanelEx();
    this.button_RequestCalendarAccess = new Common.UI.Controls.ControlButton();
    this.separatorBox1 = new Common.UI.Controls.SeparatorBox();
    this.tableLayoutPanelEx1 = new Common.UI.Controls.TableLayoutPanelEx();
    this.group_Delegation.SuspendLayout();
    ((Control) this.tableLayoutPanel3).SuspendLayout();
    this.group_CalendarAccess.SuspendLayout();
    ((Control) this.tableLayoutSynchronization).SuspendLayout();
    this.SuspendLayout();
    componentResourceManager.ApplyResources((object) this.group_Delegation, "group_Delegation");
    this.group_Delegation.BoxStyle = Common.UI.Controls.SeparatorBox.Style.DarkHeader;
    this.group_Delegation.Controls.Add((Control) this.tableLayoutPanel3);
    this.group_Delegation.Name = "group_Delegation";
    componentResourceManager.ApplyResources((object) this.tableLayoutPanel3, "tableLayoutPanel3");
    this.tableLayoutPanel3.Controls.Add((Control) this.label_AccountsYouCanAccess, 0, 0);
    this.tableLayoutPanel3.Controls.Add((Control) this.button_DelegationShow, 1, 0);
    this.tableLayoutPanel3.Controls.Add((Control) this.labelChangeWhoCanAccess, 0, 1);
    this.tableLayoutPanel3.Controls.Add((Control) this.button_DelegationEdit, 1, 1);
    this.tableLayoutPanel3.Name = "tableLayoutPanel3";
    componentResourceManager.ApplyResources((object) this.label_AccountsYouCanAccess, "label_AccountsYouCanAccess");
    this.label_AccountsYouCanAccess.Name = "label_AccountsYouCanAccess";
    componentResourceManager.ApplyResources((object) this.button_DelegationShow, "button_DelegationShow");
    this.button_DelegationShow.Name = "button_DelegationShow";
    this.button_DelegationShow.Click += new EventHandler(this.button_DelegationShow_Click);
    componentResourceManager.ApplyResources((object) this.labelChangeWhoCanAccess, "labelChangeWhoCanAccess");
    this.labelChangeWhoCanAccess.Name = "labelChangeWhoCanAccess";
    componentResourceManager.ApplyResources((object) this.button_DelegationEdit, "button_DelegationEdit");
    this.button_DelegationEdit.Name = "button_DelegationEdit";
    this.button_DelegationEdit.Click += new EventHandler(this.button_DelegationEdit_Click);
    componentResourceManager.ApplyResources((object) this.group_CalendarAccess, "group_CalendarAccess");
    this.group_CalendarAccess.BoxStyle = Common.UI.Controls.SeparatorBox.Style.DarkHeader;
    this.group_CalendarAccess.Controls.Add((Control) this.tableLayoutSynchronization);
    this.group_CalendarAccess.Name = "group_CalendarAccess";
    componentResourceManager.ApplyResources((object) this.tableLayoutSynchronization, "tableLayoutSynchronization");
    this.tableLayoutSynchronization.Controls.Add((Control) this.button_RequestCalendarAccess, 0, 0);
    this.tableLayoutSynchronization.Name = "tableLayoutSynchronization";
    this.tableLayoutSynchronization.SetColumnSpan((Control) this.button_RequestCalendarAccess, 2);
    componentResourceManager.ApplyResources((object) this.button_RequestCalendarAccess, "button_RequestCalendarAccess");
    this.button_RequestCalendarAccess.Name = "button_RequestCalendarAccess";
    this.button_RequestCalendarAccess.Click += new EventHandler(this.button_RequestCalendarAccess_Click);
    this.separatorBox1.BoxStyle = Common.UI.Controls.SeparatorBox.Style.DarkHeader;
    componentResourceManager.ApplyResources((object) this.separatorBox1, "separatorBox1");
    this.separatorBox1.Name = "separatorBox1";
    componentResourceManager.ApplyResources((object) this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
    this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
    this.Controls.Add((Control) this.group_CalendarAccess);
    this.Controls.Add((Control) this.group_Delegation);
    this.Name = nameof (RalroVanOptionsControl);
    componentResourceManager.ApplyResources((object) this, "$this");
    this.group_Delegation.ResumeLayout(false);
    this.group_Delegation.PerformLayout();
    ((Control) this.tableLayoutPanel3).ResumeLayout(false);
    ((Control) this.tableLayoutPanel3).PerformLayout();
    this.group_CalendarAccess.ResumeLayout(false);
    this.group_CalendarAccess.PerformLayout();
    ((Control) this.tableLayoutSynchronization).ResumeLayout(false);
    ((Control) this.tableLayoutSynchronization).PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
