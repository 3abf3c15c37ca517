/*
 * Lets the user choose between two rule invocation kinds in a drop-down, where item 0 means Mail
 * and item 1 means IM. The constructor preselects the item for the given value and leaves the list
 * empty for any other value. Importance returns Mail only for index 0 and IM otherwise.
 */
namespace RenriVel.UI.Forms {
  using RenriVel.Common.UI.Controls;
  using RenriVel.Resources.UI;
  using RenriVel.Storage;
  using RenriVel.Storage.Rule;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Forms;
  
  public class wizardRuleFormImportance : BorderlessBaseForm {
    private IContainer components;
    private ButtonEx buttonOk;
    private ButtonEx buttonCancel;
    private ComboBox comboImportance;
    private Label labelSelectImportance;
    private TableLayoutPanelEx tableLayoutPanel1;

    public RuleInvocation Importance
    {
      get {
      if(comboImportance.SelectedIndex == 0){
        return RuleInvocation.Mail;
      }
      return RuleInvocation.IM;    
      }
    }
    public wizardRuleFormImportance(RuleInvocation invocation) {
      InitializeComponent();
      if(invocation == RuleInvocation.Mail){
        comboImportance.SelectedIndex = 0;
      }else if(invocation == RuleInvocation.IM){
        comboImportance.SelectedIndex = 1;
      }
    }

    /// <summary>
    /// The OK button already returns OK. With no item chosen, the result becomes Cancel, so an
    /// empty choice is not accepted as OK with Importance reporting IM.
    /// </summary>
    private void button1_Click(object sender, EventArgs e) {
      if(comboImportance.SelectedIndex == -1){
        DialogResult=DialogResult.Cancel;
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(wizardRuleFormImportance));
      this.buttonOk = new ButtonEx();
      this.buttonCancel = new ButtonEx();
      this.comboImportance = new ComboBox();
      this.labelSelectImportance = new Label();
      this.tableLayoutPanel1 = new TableLayoutPanelEx();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.UseVisualStyleBackColor = true;
      this.buttonOk.Click += new EventHandler(this.button1_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // comboImportance
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.comboImportance, 2);
      resources.ApplyResources(this.comboImportance, "comboImportance");
      this.comboImportance.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboImportance.FormattingEnabled = true;
      this.comboImportance.Items.AddRange(new object[] {
        resources.GetString("comboImportance.Items"),
        resources.GetString("comboImportance.Items1")});
      this.comboImportance.Name = "comboImportance";
      // 
      // labelSelectImportance
      // 
      resources.ApplyResources(this.labelSelectImportance, "labelSelectImportance");
      this.tableLayoutPanel1.SetColumnSpan(this.labelSelectImportance, 2);
      this.labelSelectImportance.Name = "labelSelectImportance";
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.labelSelectImportance, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.comboImportance, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.buttonOk, 0, 2);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // wizardRuleFormImportance
      // 
      this.AcceptButton = this.buttonOk;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.tableLayoutPanel1);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "wizardRuleFormImportance";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
