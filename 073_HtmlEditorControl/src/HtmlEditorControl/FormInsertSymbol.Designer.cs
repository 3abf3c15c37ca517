using System;
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using System.ComponentModel;
using System.Windows.Forms;

namespace HtmlEditorControl
{
    public partial class FormInsertSymbol
    {
        #region Windows Form Designer generated code

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInsertSymbol));
            ComboSelectFont = new ComboBoxWithDataGrid();
            labelFont = new System.Windows.Forms.Label();
            flowLayoutPanel2 = new OkSaveCancelFlowLayoutPanel();
            buttonClose = new RenriVel.Common.UI.Controls.ControlButton();
            buttonInsert = new RenriVel.Common.UI.Controls.ControlButton();
            tableLayoutPanel2 = new TableLayoutPanelEx();
            textCharCode = new ControlTextBox();
            labelCharCode = new System.Windows.Forms.Label();
            labelCharset = new System.Windows.Forms.Label();
            comboCharset = new ComboBoxWithDataGrid();
            flowLayoutPanel1 = new FlowLayoutPanelEx();
            controlInsertSymbol = new ControlInsertSymbol();
            tableLayoutPanel1 = new TableLayoutPanelEx();
            flowLayoutPanel2.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // ComboSelectFont
            // 
            resources.ApplyResources(ComboSelectFont, "ComboSelectFont");
            ComboSelectFont.Name = "ComboSelectFont";
            ComboSelectFont.UseLetterLookup = true;
            ComboSelectFont.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(ComboSelectFont_SelectedIndexChanged);
            // 
            // labelFont
            // 
            resources.ApplyResources(labelFont, "labelFont");
            labelFont.Name = "labelFont";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
            flowLayoutPanel2.Controls.Add(buttonClose);
            flowLayoutPanel2.Controls.Add(buttonInsert);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // buttonClose
            // 
            resources.ApplyResources(buttonClose, "buttonClose");
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Name = "buttonClose";
            buttonClose.Click += new System.EventHandler(buttonClose_Click);
            // 
            // buttonInsert
            // 
            resources.ApplyResources(buttonInsert, "buttonInsert");
            buttonInsert.DialogResult = DialogResult.Cancel;
            buttonInsert.Name = "buttonInsert";
            buttonInsert.Click += new System.EventHandler(buttonInsert_Click);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(textCharCode, 2, 0);
            tableLayoutPanel2.Controls.Add(labelCharCode, 1, 0);
            tableLayoutPanel2.Controls.Add(labelCharset, 4, 0);
            tableLayoutPanel2.Controls.Add(comboCharset, 5, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // textCharCode
            // 
            resources.ApplyResources(textCharCode, "textCharCode");
            textCharCode.Name = "textCharCode";
            textCharCode.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(textCharCode_TextChanged);
            // 
            // labelCharCode
            // 
            resources.ApplyResources(labelCharCode, "labelCharCode");
            labelCharCode.Name = "labelCharCode";
            // 
            // labelCharset
            // 
            resources.ApplyResources(labelCharset, "labelCharset");
            labelCharset.Name = "labelCharset";
            // 
            // comboCharset
            // 
            comboCharset.Items.Add(resources.GetString("comboCharset.Items"));
            comboCharset.Items.Add(resources.GetString("comboCharset.Items1"));
            resources.ApplyResources(comboCharset, "comboCharset");
            comboCharset.Name = "comboCharset";
            comboCharset.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(comboCharset_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(labelFont);
            flowLayoutPanel1.Controls.Add(ComboSelectFont);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // controlInsertSymbol
            // 
            controlInsertSymbol.BackColor = System.Drawing.SystemColors.ControlLightLight;
            controlInsertSymbol.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(controlInsertSymbol, "controlInsertSymbol");
            controlInsertSymbol.Name = "controlInsertSymbol";
            controlInsertSymbol.SelectedCharset = ControlInsertSymbol.Charset.ASCII;
            controlInsertSymbol.SymbolSelected += new System.EventHandler(controlInsertSymbol_SymbolSelected);
            controlInsertSymbol.SymbolFocused += new System.EventHandler(controlInsertSymbol_SymbolFocused);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(controlInsertSymbol, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FormInsertSymbol
            // 
            AcceptButton = buttonInsert;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonClose;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(tableLayoutPanel2);
            Controls.Add(flowLayoutPanel2);
            IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormInsertSymbol";
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        internal ComboBoxWithDataGrid ComboSelectFont;
        internal Label labelFont;
        private OkSaveCancelFlowLayoutPanel flowLayoutPanel2;
        private RenriVel.Common.UI.Controls.ControlButton buttonClose;
        private RenriVel.Common.UI.Controls.ControlButton buttonInsert;
        private ControlInsertSymbol controlInsertSymbol;
        private TableLayoutPanelEx tableLayoutPanel2;
        private ControlTextBox textCharCode;
        internal Label labelCharCode;
        internal Label labelCharset;
        internal ComboBoxWithDataGrid comboCharset;
        private FlowLayoutPanelEx flowLayoutPanel1;
        private TableLayoutPanelEx tableLayoutPanel1;
        #endregion

    }
}
