/*
 * Modal dialog that asks for the startup password, hashes the typed text and compares it with the
 * hash stored in the program settings. OK closes with DialogResult.OK only on a match; otherwise
 * it shows an error and clears the box. Cancel or Escape closes with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace RenriVel.UI.Forms
{
	using System.Text;
	using Controls;
	using RenriVel.Common.UI.Forms;
	using SystemColors = System.Drawing.SystemColors;
	using Resources.UI;

	/// <summary>
	/// Class FormStartupPassword
	/// </summary>
	public class FormStartupPassword : BaseForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.MaskedTextBox maskedTextPassword;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private TableLayoutPanel tableLayoutPanel2;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStartupPassword));
			this.label2 = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.maskedTextPassword = new System.Windows.Forms.MaskedTextBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
			this.label2.Name = "label2";
			// 
			// labelPassword
			// 
			resources.ApplyResources(this.labelPassword, "labelPassword");
			this.labelPassword.Name = "labelPassword";
			// 
			// maskedTextPassword
			// 
			resources.ApplyResources(this.maskedTextPassword, "maskedTextPassword");
			this.maskedTextPassword.Name = "maskedTextPassword";
			this.maskedTextPassword.UseSystemPasswordChar = true;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.maskedTextPassword, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelPassword, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.buttonOk, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.buttonCancel, 1, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// FormStartupPassword
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormStartupPassword";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		public FormStartupPassword()
		{
			InitializeComponent();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Puts the caret in the password box once the form is visible, so the user can type
			// straight away and press Enter.
			maskedTextPassword.Focus();
		}

		public bool StartupPasswordIsCorrect
		{
			get
			{
				//get user encoding
				Encoder enc = Encoding.Default.GetEncoder();
				// Two bytes per typed character. The whole buffer is hashed, including any bytes
				// the encoder leaves unused, so the stored hash must be made the same way.
				byte[] buff = new byte[maskedTextPassword.Text.Length * 2];
				enc.GetBytes(maskedTextPassword.Text.ToCharArray(), 0, maskedTextPassword.Text.Length, buff, 0, true);

				//caluclate hash
				SHA1 sha = SHA1.Create();
				byte[] hash = sha.ComputeHash(buff);

				// A SHA-1 hash is 20 bytes, which is always a 28-character Base64 string. The
				// empty default used when the setting is missing can therefore never match.
				string userHash = Convert.ToBase64String(hash);
				string startupPasswordHash = Program.Settings.GetValue("StartupPasswordHash", String.Empty);

				if (userHash == startupPasswordHash)
				{
					return true;
				}

				return false;
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (!StartupPasswordIsCorrect)
			{
				MessageBox.Show(this, Forms.ThePasswordYouSpecified, Forms.IncorrectPassword, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Clears the wrong entry and leaves the dialog open for another try.
				maskedTextPassword.Text = "";
				return;
			}

			DialogResult = DialogResult.OK;
		}
	}
}
