/*
 * Modal editor for an HTML fragment whose result is read from Html. The constructor waits for the
 * browser's LoadEnd event to insert the given markup, and only then starts tracking edits in
 * changed. Closing with unsaved edits asks whether to save. SaveAndClose gets cleaned styles and
 * cleaned inner HTML asynchronously, rewrites emoticons and base64 images on the UI thread, stores
 * the result, sets OK and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Dictionaries;
using RenriVel.HtmlOperations;
using RenriVel.Protocols;
using RenriVel.RestoreState;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Emoticons.Emoticons;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

public class FormHtmlEditor : BorderlessBaseFormWithToolbar
{
	/// <summary>
	/// Set by WebBrowser_Modified and cleared after a save; OnFormClosing prompts only while it is
	/// true.
	/// </summary>
	private bool changed;

	private IContainer components;

	private controlMessageEditor htmlEditorControl;

	private RealPosition realPosition1;

	private ToolStripItemsLoader toolStripItemsLoader_EditorItems;

	private TableLayoutPanelEx tableLayoutPanel1;

	/// <summary>
	/// Stays empty unless SaveAndClose reaches its final step.
	/// </summary>
	public string Html { get; private set; } = string.Empty;

	private FormHtmlEditor()
	{
		InitializeComponent();
		stripButton_ActionButton.ImageList = MultiResImageResources.Save;
		htmlEditorControl.AllowFileDrop = true;
		htmlEditorControl.WebBrowser.InsertImagesAsBase64Encoded = true;
		htmlEditorControl.WebBrowser.ChangeColorsWhenDark = true;
	}

	public FormHtmlEditor(string html)
		: this()
	{
		Init();
		changed = false;
		htmlEditorControl.Select();
		// Modify events are suspended around SetInnerHtml and Modified is subscribed afterwards,
		// so loading the initial markup does not count as an edit.
		htmlEditorControl.WebBrowser.LoadEnd += delegate
		{
			htmlEditorControl.WebBrowser.SuspendModifyEvents(htmlEditorControl.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
			MailCss.AppendCss(htmlEditorControl.WebBrowser, MailCssType.Composing);
			string innerHtml = html;
			if (Program.Settings.ReplaceEmoticonsOnRead)
			{
				// Emoticons are replaced at the form's current scale factor, and only when the
				// setting is on.
				innerHtml = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(innerHtml, ScaleUtils.GetScaleFactor(this));
			}
			htmlEditorControl.WebBrowser.SetInnerHtml(innerHtml);
			htmlEditorControl.WebBrowser.ResumeModifyEvents(htmlEditorControl.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
			htmlEditorControl.WebBrowser.SetCaretOnStart();
			htmlEditorControl.WebBrowser.Modified += WebBrowser_Modified;
		};
	}

	private void Init()
	{
		base.Icon = Properties.Resources.icon_mailsource;
		htmlEditorControl.CleanupAllStyles = true;
		// The spell checker and the insert options are set up only outside design mode.
		if (!UIUtils.DesignMode)
		{
			htmlEditorControl.SpellCheckerHandler = new SpellCheckerHandler(SpellCheckerSettings.EmailSettings, this);
			htmlEditorControl.SpellCheckerActive = htmlEditorControl.SpellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
			htmlEditorControl.ShowInsertVariable = true;
			htmlEditorControl.ShowInsertPlaceholder = true;
		}
		toolStripItemsLoader_EditorItems.ToolStrip = htmlEditorControl.Toolbar;
		// The loader must have its ToolStrip before Load fills it.
		toolStripItemsLoader_EditorItems.Load();
	}

	protected override bool ProcessDialogKey(Keys keyData)
	{
		KeyEventArgs keyEventArgs = new KeyEventArgs(keyData);
		// Escape goes through Close, so the unsaved-changes prompt in OnFormClosing still applies.
		if (keyEventArgs.KeyCode == Keys.Escape)
		{
			Close();
			return true;
		}
		return base.ProcessDialogKey(keyData);
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);
		// True when there are unsaved edits.
		if (!(!changed))
		{
			DialogResult dialogResult = MessageBox.Show(this, RenriVel.Resources.UI.Forms.DoYouWantToSaveChanges, RenriVel.Resources.UI.Forms.SaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (dialogResult == DialogResult.Yes)
			{
				// Saving is asynchronous, so this close is cancelled; SaveAndClose closes again
				// once the HTML is ready.
				e.Cancel = true;
				SaveAndClose();
			}
			else if (dialogResult == DialogResult.Cancel)
			{
				// Cancel keeps the editor open. No lets the close go ahead and drops the edits.
				e.Cancel = true;
			}
		}
	}

	private void htmlEditorControl_KeyDown(object sender, KeyEventArgs e)
	{
		// Only a bare Escape closes; Escape with modifier keys is passed on.
		if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
		{
			Close();
			e.Handled = true;
		}
	}

	private void stripButton_ActionButton_Click(object sender, EventArgs e)
	{
		SaveAndClose();
	}

	private void SaveAndClose()
	{
		// The styles are cleaned first, then the inner HTML is fetched with Styles cleaning, and
		// the result is handled on the UI thread.
		htmlEditorControl.WebBrowser.GetCleanedStyles(delegate
		{
			htmlEditorControl.WebBrowser.GetCleanedInnerHtml(delegate(string innerHtml)
			{
				this.SafeBeginInvoke(delegate
				{
					using HtmlRewriter htmlRewriter = new HtmlRewriter(innerHtml);
					htmlRewriter.Rewrite(new IHtmlRewriterHandler[] { new EmoticonHtmlRewriterHandler(), new HtmlImageBase64RewriterHandler() });
					Html = htmlRewriter.GetRewrittenHtml();
					// Cleared before Close so OnFormClosing does not ask again.
					changed = false;
					base.DialogResult = DialogResult.OK;
					Close();
				});
			}, CefWebBrowserEx.HtmlCleanType.Styles);
		});
	}

	private void WebBrowser_Modified(object sender, EventArgs e)
	{
		changed = true;
	}

	private void htmlEditorControl_ToolBarCustomizeNeeded(object sender, EventArgs e)
	{
		using FormEditToolStripItems form = new FormEditToolStripItems(toolStripItemsLoader_EditorItems);
		((Form)form).ShowDialog(this);
	}

	private void htmlEditorControl_ToolBarChanged(object sender, EventArgs e)
	{
		toolStripItemsLoader_EditorItems.Save();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHtmlEditor));
		htmlEditorControl = new controlMessageEditor();
		realPosition1 = new RealPosition(components);
		toolStripItemsLoader_EditorItems = new ToolStripItemsLoader(components);
		tableLayoutPanel1 = new TableLayoutPanelEx();
		panel_Content.SuspendLayout();
		((ISupportInitialize)realPosition1).BeginInit();
		tableLayoutPanel1.SuspendLayout();
		((ISupportInitialize)this).BeginInit();
		SuspendLayout();
		resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
		stripButton_ActionButton.Click += stripButton_ActionButton_Click;
		resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
		panel_Content.Controls.Add(tableLayoutPanel1);
		resources.ApplyResources(panel_Content, "panel_Content");
		resources.ApplyResources(htmlEditorControl, "htmlEditorControl");
		htmlEditorControl.MarkAllMisspelledShortcutKeys = Keys.Alt | Keys.Shift | Keys.OemSemicolon;
		htmlEditorControl.Name = "htmlEditorControl";
		htmlEditorControl.NextMisspelledShortcutKeys = Keys.Shift | Keys.OemSemicolon;
		htmlEditorControl.ToolBarCustomizeNeeded += htmlEditorControl_ToolBarCustomizeNeeded;
		htmlEditorControl.ToolBarChanged += htmlEditorControl_ToolBarChanged;
		htmlEditorControl.KeyDown += htmlEditorControl_KeyDown;
		realPosition1.Parent = this;
		toolStripItemsLoader_EditorItems.HiddenItemPosition = ToolStripItemPosition.ShowUnderMore;
		toolStripItemsLoader_EditorItems.IgnoredGroups = "customize;addMention";
		toolStripItemsLoader_EditorItems.SettingsKey = "toolStripItems_HtmlEditor";
		resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
		tableLayoutPanel1.Controls.Add(htmlEditorControl, 0, 2);
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		base.AcceptButton = stripButton_ActionButton;
		resources.ApplyResources(this, "$this");
		DoubleBuffered = true;
		base.IconLight = (Icon)resources.GetObject("$this.IconLight");
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FormHtmlEditor";
		realPosition1.SetRestoreLocation(this, true);
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		panel_Content.ResumeLayout(false);
		((ISupportInitialize)realPosition1).EndInit();
		tableLayoutPanel1.ResumeLayout(false);
		((ISupportInitialize)this).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
