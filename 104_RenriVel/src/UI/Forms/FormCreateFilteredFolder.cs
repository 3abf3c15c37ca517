/*
 * A dialog for quick creation of a filtered folder: an advanced-search control sits above a button
 * row docked at the bottom. The constructor only builds this layout.
 */
using RenriVel.Collections;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Quick create for filtered folders.
    /// </summary>
    public class FormCreateFilteredFolder : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowButtons;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private ControlAdvancedSearch controlAdvancedSearch1;
        /// <summary>
        /// components is never assigned in this class, so only the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// The button row flows right to left, so Cancel, added first, sits at the right edge at x
        /// 421 and Ok sits left of it at x 340.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.controlAdvancedSearch1 = new RenriVel.UI.Controls.ControlAdvancedSearch();
            this.flowButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowButtons
            // 
            this.flowButtons.AutoSize = true;
            this.flowButtons.Controls.Add(this.buttonCancel);
            this.flowButtons.Controls.Add(this.buttonOk);
            this.flowButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowButtons.Location = new System.Drawing.Point(0, 392);
            this.flowButtons.Name = "flowButtons";
            this.flowButtons.Size = new System.Drawing.Size(499, 29);
            this.flowButtons.TabIndex = 0;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(340, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(421, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // controlAdvancedSearch1
            // 
            this.controlAdvancedSearch1.Location = new System.Drawing.Point(0, 112);
            this.controlAdvancedSearch1.Name = "controlAdvancedSearch1";
            this.controlAdvancedSearch1.SearchItemType = RenriVel.Storage.Application.ItemType.None;
            this.controlAdvancedSearch1.Size = new System.Drawing.Size(499, 274);
            this.controlAdvancedSearch1.TabIndex = 1;
            // 
            // FormCreateFilteredFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 421);
            this.Controls.Add(this.controlAdvancedSearch1);
            this.Controls.Add(this.flowButtons);
            this.Name = "FormCreateFilteredFolder";
            this.Text = "Create Filtered Folder";
            this.flowButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public FormCreateFilteredFolder()
        {
            InitializeComponent();
        }
    }
}
