namespace RenriVel.UI.Forms
{
	partial class formContactAddressDetail
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formContactAddressDetail));
			this.groupContactAddress = new System.Windows.Forms.GroupBox();
			this.tableLayoutContactAddress = new System.Windows.Forms.TableLayoutPanel();
			this.textCountry = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.textCounty = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.labelCounty = new System.Windows.Forms.Label();
			this.textZip = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.textMailingName = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.labelMailingName = new System.Windows.Forms.Label();
			this.textCity = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.labelCountry = new System.Windows.Forms.Label();
			this.textStreet = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.labelStreet = new System.Windows.Forms.Label();
			this.labelCity = new System.Windows.Forms.Label();
			this.labelZip = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.checkShowIfAmbiguous = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.groupContactAddress.SuspendLayout();
			this.tableLayoutContactAddress.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupContactAddress
			// 
			resources.ApplyResources(this.groupContactAddress, "groupContactAddress");
			this.groupContactAddress.Controls.Add(this.tableLayoutContactAddress);
			this.groupContactAddress.Name = "groupContactAddress";
			this.groupContactAddress.TabStop = false;
			// 
			// tableLayoutContactAddress
			// 
			resources.ApplyResources(this.tableLayoutContactAddress, "tableLayoutContactAddress");
			this.tableLayoutContactAddress.Controls.Add(this.textCountry, 1, 5);
			this.tableLayoutContactAddress.Controls.Add(this.textCounty, 1, 4);
			this.tableLayoutContactAddress.Controls.Add(this.labelCounty, 0, 4);
			this.tableLayoutContactAddress.Controls.Add(this.textZip, 1, 3);
			this.tableLayoutContactAddress.Controls.Add(this.textMailingName, 1, 0);
			this.tableLayoutContactAddress.Controls.Add(this.labelMailingName, 0, 0);
			this.tableLayoutContactAddress.Controls.Add(this.textCity, 1, 2);
			this.tableLayoutContactAddress.Controls.Add(this.labelCountry, 0, 5);
			this.tableLayoutContactAddress.Controls.Add(this.textStreet, 1, 1);
			this.tableLayoutContactAddress.Controls.Add(this.labelStreet, 0, 1);
			this.tableLayoutContactAddress.Controls.Add(this.labelCity, 0, 2);
			this.tableLayoutContactAddress.Controls.Add(this.labelZip, 0, 3);
			this.tableLayoutContactAddress.Name = "tableLayoutContactAddress";
			// 
			// textCountry
			// 
			resources.ApplyResources(this.textCountry, "textCountry");
			this.textCountry.Name = "textCountry";
			this.textCountry.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// textCounty
			// 
			resources.ApplyResources(this.textCounty, "textCounty");
			this.textCounty.Name = "textCounty";
			this.textCounty.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// labelCounty
			// 
			resources.ApplyResources(this.labelCounty, "labelCounty");
			this.labelCounty.Name = "labelCounty";
			// 
			// textZip
			// 
			resources.ApplyResources(this.textZip, "textZip");
			this.textZip.Name = "textZip";
			this.textZip.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// textMailingName
			// 
			resources.ApplyResources(this.textMailingName, "textMailingName");
			this.textMailingName.Name = "textMailingName";
			this.textMailingName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// labelMailingName
			// 
			resources.ApplyResources(this.labelMailingName, "labelMailingName");
			this.labelMailingName.Name = "labelMailingName";
			// 
			// textCity
			// 
			resources.ApplyResources(this.textCity, "textCity");
			this.textCity.Name = "textCity";
			this.textCity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
			// 
			// labelCountry
			// 
			resources.ApplyResources(this.labelCountry, "labelCountry");
			this.labelCountry.Name = "labelCountry";
			// 
			// textStreet
			// 
			resources.ApplyResources(this.textStreet, "textStreet");
			this.textStreet.Name = "textStreet";
			// 
			// labelStreet
			// 
			resources.ApplyResources(this.labelStreet, "labelStreet");
			this.labelStreet.Name = "labelStreet";
			// 
			// labelCity
			// 
			resources.ApplyResources(this.labelCity, "labelCity");
			this.labelCity.Name = "labelCity";
			// 
			// labelZip
			// 
			resources.ApplyResources(this.labelZip, "labelZip");
			this.labelZip.Name = "labelZip";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			// 
			// checkShowIfAmbiguous
			// 
			resources.ApplyResources(this.checkShowIfAmbiguous, "checkShowIfAmbiguous");
			this.checkShowIfAmbiguous.Name = "checkShowIfAmbiguous";
			this.checkShowIfAmbiguous.UseVisualStyleBackColor = true;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
			this.flowLayoutPanel1.Controls.Add(this.buttonOk);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// formContactAddressDetail
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.checkShowIfAmbiguous);
			this.Controls.Add(this.groupContactAddress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formContactAddressDetail";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.formAddressDetails_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.formContactAddressDetail_KeyDown);
			this.groupContactAddress.ResumeLayout(false);
			this.tableLayoutContactAddress.ResumeLayout(false);
			this.tableLayoutContactAddress.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.GroupBox groupContactAddress;
		private System.Windows.Forms.Label labelZip;
		private System.Windows.Forms.Label labelCountry;
		private System.Windows.Forms.Label labelCity;
		private System.Windows.Forms.Label labelStreet;
		public RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textZip;
		public RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textCountry;
		public RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textCity;
		public RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textStreet;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label labelMailingName;
		public RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textMailingName;
		private System.Windows.Forms.Label labelCounty;
		public RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textCounty;
		private System.Windows.Forms.TableLayoutPanel tableLayoutContactAddress;
		public System.Windows.Forms.CheckBox checkShowIfAmbiguous;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
