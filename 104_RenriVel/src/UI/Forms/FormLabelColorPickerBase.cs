/*
 * A borderless base form whose AdjustSizeToContent hook runs once the form has loaded and again
 * each time the DPI changes. The hook does nothing here, so derived forms supply the sizing. The
 * designer setup scales by DPI from a 96 DPI baseline and enables double buffering.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    public class FormLabelColorPickerBase : BorderlessBaseForm
    {
        public FormLabelColorPickerBase()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AdjustSizeToContent();
        }

        protected override void OnDpiChanged(EventArgs e)
        {
            base.OnDpiChanged(e);
            AdjustSizeToContent();
        }

        /// <summary>
        /// This runs after base.OnLoad or base.OnDpiChanged has returned, so an override sees the
        /// state those handlers leave.
        /// </summary>
        protected virtual void AdjustSizeToContent()
        {
            
        }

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
            ((ISupportInitialize) (this)).BeginInit();
            SuspendLayout();
            // 
            // FormLabelColorPickerBase
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(800, 450);
            DoubleBuffered = true;
            Name = "FormLabelColorPickerBase";
            Text = "FormLabelColorPickerBase";
            ((ISupportInitialize) (this)).EndInit();
            ResumeLayout(false);
        }

        private IContainer components;
    }
}
