using RenriVel.UI.Controls.TextBox;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	partial class formQuickSelect
	{
		private System.ComponentModel.IContainer components;

		private Panel panel_SuggestionsHost;

		private ControlQuickSelectSuggestionTextBox textbox_QuickSearch;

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formQuickSelect));
			this.panel_SuggestionsHost = new System.Windows.Forms.Panel();
			this.textbox_QuickSearch = new ControlQuickSelectSuggestionTextBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			this.panel_SuggestionsHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_SuggestionsHost.Name = "panel_SuggestionsHost";
			this.panel_SuggestionsHost.Visible = false;
			resources.ApplyResources(this.textbox_QuickSearch, "textbox_QuickSearch");
			this.textbox_QuickSearch.ImageListTint = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
			this.textbox_QuickSearch.Name = "textbox_QuickSearch";
			this.textbox_QuickSearch.SuggestionProvider = null;
			this.textbox_QuickSearch.SuggestionChosen += new System.EventHandler<RenriVel.UI.Controls.SuggestionChosenEventArgs>(this.textbox_QuickSearch_SuggestionChosen);
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.panel_SuggestionsHost);
			this.Controls.Add(this.textbox_QuickSearch);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formQuickSelect";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
