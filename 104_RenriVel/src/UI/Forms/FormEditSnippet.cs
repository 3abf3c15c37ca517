/*
 * A dialog for creating or editing a signature or quick-text snippet, made of a name box and an
 * HTML editor. Both public constructors chain to the private one and then call Init. They hook the
 * browser's LoadEnd event so that CSS, and for an existing snippet its styles and body, are
 * injected while modify events are suspended; only after that is Modified subscribed. The changed
 * flag is raised by edits, pastes and name changes, and closing the form prompts to save while it
 * is set. SaveAndClose fetches cleaned styles and HTML through chained callbacks, returns to the
 * UI thread, rewrites the HTML, and then either adds a new snippet or updates the existing one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Dictionaries;
using RenriVel.Emoticons.Emoticons;
using RenriVel.HtmlOperations;
using RenriVel.RestoreState;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Data;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Streams;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Mail;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;
using ToolStripItem = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	public class FormEditSnippet : BorderlessBaseFormWithToolbar
	{
		/// <summary>
		/// Fixed at construction. It picks the title, the icon and the editor options in Init, and
		/// in SaveAndClose it decides whether the server signature step runs.
		/// </summary>
		private readonly SnippetType type;
		/// <summary>
		/// Null while a new snippet is unsaved. SaveAndClose assigns the created snippet here, so a
		/// later Save updates it instead of adding a second one.
		/// </summary>
		private Snippet snippet;
		/// <summary>
		/// Dirty flag. It is set by WebBrowser_Modified, htmlEditorControl_PasteNeeded and
		/// TextName_TextChanged, and cleared only after a successful save or by the editing
		/// constructor.
		/// </summary>
		private bool changed;

		#region Component Designer generated code
		
		private System.ComponentModel.IContainer components;
		private controlMessageEditor htmlEditorControl;
		LabelEx labelSignatureName;
		private RealPosition realPosition1;
	    private ControlTextBox textName;
	    private ToolStripItemsLoader toolStripItemsLoader_EditorItems;
	    private ControlToolStrip controlToolStrip_Caption;
	    private ControlToolStripButtonMenu toolStripButton_Menu;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_File_Open;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_File_Save;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_File_SaveAs;
	    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_File_Print;
	    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_File_Close;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Help_Contents;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_Undo;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_Redo;
	    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_Cut;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_Copy;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_Paste;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_PasteAsText;
	    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_Find;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_Replace;
	    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Edit_EditSource;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_DateTime;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Image;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_ImageAsLink;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Link;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Text;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Html;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Table;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Symbol;
	    private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Line;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Variable;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Insert_Placeholder;
        private TableLayoutPanelEx tableLayoutPanel1;
        private ToolStripMenuItemEx menuItem_Menu_File;
        private ToolStripMenuItemEx menuItem_Menu_Edit;
        private ToolStripMenuItemEx menuItem_Menu_Insert;
        private ToolStripMenuItemEx menuItem_Menu_Help;
        #endregion

        /// <summary>
        /// Gives callers the snippet after the dialog closes. For a new snippet it stays null
        /// unless a save succeeded.
        /// </summary>
        public Snippet Snippet => snippet;

        /// <summary>
        /// Shared setup for both public constructors. It builds the designer components, which Init
        /// and the LoadEnd handlers rely on.
        /// </summary>
        private FormEditSnippet()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		    stripButton_ActionButton.ImageList = MultiResImageResources.Save;

		    htmlEditorControl.AllowFileDrop = true;
		    // Images inserted into the editor are embedded in the HTML as base64. SaveAndClose
		    // then passes them through HtmlImageBase64RewriterHandler.
		    htmlEditorControl.WebBrowser.InsertImagesAsBase64Encoded = true;
		    htmlEditorControl.WebBrowser.ChangeColorsWhenDark = true;
		}

        /// <summary>
        /// Constructor for a new snippet. Because snippet stays null, Init picks the "new" title
        /// and SaveAndClose adds to Program.Snippets.
        /// </summary>
        public FormEditSnippet(SnippetType type) : this()
        {
            this.type = type;
            Init();

            ActiveControl = textName;

            // The CSS is appended between SuspendModifyEvents and ResumeModifyEvents so the
            // injection does not count as a user edit. Modified is subscribed last, so only later
            // changes set the changed flag.
            htmlEditorControl.WebBrowser.LoadEnd += (a, b) =>
            {
                htmlEditorControl.WebBrowser.SuspendModifyEvents(htmlEditorControl.WebBrowser.Browser.GetMainFrame()!);
                MailCss.AppendCss(htmlEditorControl.WebBrowser, MailCssType.Snippets);
                htmlEditorControl.WebBrowser.ResumeModifyEvents(htmlEditorControl.WebBrowser.Browser.GetMainFrame()!);

                htmlEditorControl.WebBrowser.SetCaretOnStart();
                htmlEditorControl.WebBrowser.Modified += WebBrowser_Modified;
            };
        }

		/// <summary>
		/// Constructor for an existing snippet. The type is taken from the snippet itself, and the
		/// field must be assigned before Init so the editing title is chosen.
		/// </summary>
		public FormEditSnippet(Snippet snippet) : this()
		{
			this.snippet = snippet;
			type = snippet.Type;

			Init();

			textName.Text = snippet.Name;
			// Assigning textName.Text above raises TextChanged, which sets changed to true. It is
			// reset here so that opening a snippet without edits does not trigger the save prompt.
			changed = false;

            // The name box is locked only when the snippet has an Account and a non-empty
            // UniqueId. Other snippets keep an editable name.
            if (snippet.Account != null)
            {
                if (!snippet.UniqueId.Equals(Guid.Empty))
                {
                    textName.Enabled = false;
                }
            }

            htmlEditorControl.Select();

			// Styles, CSS and body are all written inside one suspend/resume pair, so loading the
			// stored content leaves changed false.
			htmlEditorControl.WebBrowser.LoadEnd += (a, b) =>
            {
                htmlEditorControl.WebBrowser.SuspendModifyEvents(htmlEditorControl.WebBrowser.Browser.GetMainFrame()!);

				htmlEditorControl.WebBrowser.InsertStyle(snippet.Styles);

                MailCss.AppendCss(htmlEditorControl.WebBrowser, MailCssType.Snippets);

                string body = snippet.Body;

                // When the setting is on, emoticon text in the stored body is replaced before
                // display, using this form's scale factor.
                if (Program.Settings.ReplaceEmoticonsOnRead)
                {
                    body = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(body, ScaleUtils.GetScaleFactor(this));
                }

                htmlEditorControl.WebBrowser.SetInnerHtml(body);

                htmlEditorControl.WebBrowser.ResumeModifyEvents(htmlEditorControl.WebBrowser.Browser.GetMainFrame()!);
                htmlEditorControl.WebBrowser.SetCaretOnStart();
                htmlEditorControl.WebBrowser.Modified += WebBrowser_Modified;

                if (snippet.Account != null)
                {
                    var account = Program.AccountManager.GetAccountById(snippet.Account);

                    // The chained assignment gives AllowImageInsertion, the Insert Image menu
                    // visibility and showImageInserts the same value. That value is false only
                    // when the account is a GdataSettingsAccount, and stickers follow it on the
                    // next line.
                    bool showImageInserts = htmlEditorControl.AllowImageInsertion = menuItem_Insert_Image.Visible = !(account is Protocols.Gdata.GdataSettingsAccount);
                    htmlEditorControl.stripButton_Emoticons.ShowStickers = showImageInserts;
                }

				htmlEditorControl.Focus();
			};
		}

		/// <summary>
		/// Relies on type and snippet already being set. It is called once from each public
		/// constructor after the private one has run.
		/// </summary>
		private void Init()
		{
			if (snippet == null)
			{
				Text = type == SnippetType.Signature ? Resources.UI.Forms.NewSignature : Resources.UI.Forms.NewQuickText;
			}
			else
			{
				Text = type == SnippetType.Signature ? Resources.UI.Forms.SignatureEditing : Resources.UI.Forms.QuickTextEditing;
			}

            // Quick texts get their own icons and the placeholder insert option. Signatures
            // instead get CleanupAllStyles on the editor.
            if (type == SnippetType.QuickText)
            {
                Icon = Properties.Resources.icon_quicktext;
                IconLight = Properties.Resources.icon_quicktext_white;

                htmlEditorControl.ShowInsertPlaceholder = true;
            }
            else
            {
                htmlEditorControl.CleanupAllStyles = true;
            }

			// The spell checker is created only at run time. Its active state comes from the email
			// spell-checker settings.
			if(!UIUtils.DesignMode)
			{
				htmlEditorControl.SpellCheckerHandler = new SpellCheckerHandler(SpellCheckerSettings.EmailSettings, this);
				htmlEditorControl.SpellCheckerActive = htmlEditorControl.SpellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
			}

            // The loader is bound to the editor's toolbar before Load so the saved item layout is
            // applied to it. htmlEditorControl_ToolBarChanged writes it back.
            toolStripItemsLoader_EditorItems.ToolStrip = htmlEditorControl.Toolbar;
            toolStripItemsLoader_EditorItems.Load();

            htmlEditorControl.PasteNeeded += htmlEditorControl_PasteNeeded;
		}

		/// <summary>
		/// Escape closes the form, which goes through OnFormClosing and its save prompt. Other keys
		/// are offered to the menu shortcuts before the default dialog-key handling.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			var eventArgs = new KeyEventArgs(keyData);

			if (eventArgs.KeyCode == Keys.Escape)
			{
				Close();
				return true;
			}

			if(HandleShortcuts(keyData))
			{
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}
        
		/// <summary>
		/// On Yes, this close is cancelled and SaveAndClose closes the form again later, after the
		/// asynchronous save. By then changed is false, so the prompt does not repeat. On No the
		/// form closes and the edits are discarded.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);

			if (changed)
			{
                DialogResult result = MessageBox.Show(this, Resources.UI.Forms.DoYouWantToSaveChanges, Resources.UI.Forms.SaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					e.Cancel = true;
					SaveAndClose(true);
				}
				else if (result == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Escape closes the form only without modifiers here. Any other key is marked handled only
		/// if a menu shortcut consumed it.
		/// </summary>
		private void htmlEditorControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				Close();
				e.Handled = true;
				return;
			}

			e.Handled = HandleShortcuts(e.KeyData);
		}

		/// <summary>
		/// Walks the top-level menus under toolStripButton_Menu (File, Edit, Insert, Help) and
		/// stops at the first item whose shortcut ShortcutManager matches and clicks.
		/// </summary>
		private bool HandleShortcuts(Keys keydata)
		{
			foreach (ToolStripMenuItem mi in toolStripButton_Menu.DropDownItems)
			{
				if (ShortcutManager.FindAndClickOnMenuItemWithShortcut(mi, keydata))
				{
					return true;
				}
			}

			return false;
		}

        private void stripButton_ActionButton_Click(object sender, EventArgs e)
        {
            SaveAndClose(true);
        }

        /// <summary>
        /// The close parameter is false only for File &gt; Save, which keeps the form open after
        /// saving. An empty or whitespace name stops the save before any browser call.
        /// </summary>
        private void SaveAndClose(bool close = true)
        {
            string name = textName.Text.Trim();

            if (string.IsNullOrWhiteSpace(name))
            {
                MessageBox.Show(this, Resources.UI.Forms.ItemNameMustBeSetText, Resources.UI.Forms.ItemNameMustBeSetTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Styles are fetched first and the HTML second, with CDATA cleaning applied to style
            // tags. The work then runs through SafeBeginInvoke, so the form and snippet are
            // touched on the UI thread.
            htmlEditorControl.WebBrowser.GetCleanedStyles(styles =>
            {
                htmlEditorControl.WebBrowser.GetCleanedInnerHtml(innerHtml =>
                {
                    this.SafeBeginInvoke(() =>
                    {
                        try
                        {
                            using (var htmlRewriter = new HtmlRewriter(innerHtml))
                            {
                                // Both the emoticon handler and the base64 image handler run in a
                                // single rewrite pass. Their output replaces innerHtml before
                                // anything is stored.
                                htmlRewriter.Rewrite(new EmoticonHtmlRewriterHandler(), new HtmlImageBase64RewriterHandler());

                                innerHtml = htmlRewriter.GetRewrittenHtml();


                                if (snippet == null)
                                {
                                    // This local shadows the field. The field is assigned only
                                    // after Program.Snippets.Add returns, so if Add throws,
                                    // snippet stays null and a retry still takes the add path.
                                    var snippet = new Snippet(type, name, 0, true, innerHtml, styles);

                                    Program.Snippets.Add(snippet);
                                    
                                    this.snippet = snippet;
                                }
                                else
                                {
                                    bool allowContentUpdate = true;

                                    // For signatures, the server save is waited on synchronously.
                                    // Its result decides whether Body and Styles are updated
                                    // locally, while the name is written either way.
                                    if (type == SnippetType.Signature)
                                    {
                                        allowContentUpdate = Program.Snippets.SaveServerSignatureContentAsync(this, snippet, textName.Text, innerHtml).GetAwaiter().GetResult();
                                    }

                                    // The property changes are bracketed by BeginUpdate and
                                    // EndUpdate, so the name, body and styles are applied as one
                                    // update.
                                    snippet.BeginUpdate();

                                    snippet.Name = textName.Text;

                                    if (allowContentUpdate)
                                    {
                                        snippet.Body = innerHtml;
                                        snippet.Styles = styles;
                                    }

                                    snippet.EndUpdate();
                                }

                                // Cleared before Close so that OnFormClosing does not ask again
                                // about changes that were just saved.
                                changed = false;

                                if (close)
                                {
                                    DialogResult = DialogResult.OK;
                                    Close();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure in rewriting, adding or updating leaves the form open
                            // with the user's content intact.
                            ShowSaveError(ex, name);
                        }
                    });
                }, RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.HtmlCleanType.CdataInStyleTags);
            });
        }

        /// <summary>
        /// Looks up a snippet with the same name and type. If one exists and is not this snippet,
        /// the message reports a name clash instead of the exception text. For example, saving a
        /// new signature named "Regards" while another "Regards" signature exists finds a non-null
        /// existingSnippet with snippet null, so ItemAlreadyExistsText is shown.
        /// </summary>
        private void ShowSaveError(Exception exception, string name)
        {
            Snippet existingSnippet = Program.Snippets.GetByNameAndType(name, type);

            bool canBeAlreadyUsed = existingSnippet != null && (snippet == null || existingSnippet.UniqueId != snippet.UniqueId);

            MessageBox.Show(this, canBeAlreadyUsed ? string.Format(Resources.UI.Forms.ItemAlreadyExistsText, name) : exception.Message,
                            canBeAlreadyUsed ? Resources.UI.Forms.ItemAlreadyExistsTitle : Resources.UI.Forms.ErrorTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

		/// <summary>
		/// Leaving the name box moves focus straight into the editor.
		/// </summary>
		private void textName_Leave(object sender, EventArgs e)
		{
			htmlEditorControl.Select();
		}
		
		/// <summary>
		/// Subscribed only inside the LoadEnd handlers, after the initial content is in place.
		/// </summary>
		private void WebBrowser_Modified(object? sender, EventArgs e)
        {
            changed = true;
		}
		
		private void htmlEditorControl_PasteNeeded(object sender, HtmlEditorControl.PasteNeededEventArgs e)
		{
			changed = true;
		}
		
		private void TextName_TextChanged(object sender, TextChangedEventArgs e)
		{
			changed = true;
		}
		
		/// <summary>
		/// The focus change is posted to a pool thread that invokes back onto the UI thread, so it
		/// runs after Load returns. A new snippet focuses the name box, and an existing one focuses
		/// the editor.
		/// </summary>
		private void formEditSignature_Load(object sender, EventArgs e)
		{
			ThreadPool.QueueUserWorkItem(a => 
			                             this.SafeInvoke(new Action(() =>
			                                                   {
			                                                   	if (snippet == null)
			                                                   	{
			                                                   		textName.Select();
			                                                   	}
			                                                   	else
			                                                   	{
			                                                   		htmlEditorControl.Select();
			                                                   	}
			                                                   }
			                                                  )));
		}

        /// <summary>
        /// The dialog edits the loader's items. Changes reach the settings through ToolBarChanged
        /// and Save.
        /// </summary>
        private void htmlEditorControl_ToolBarCustomizeNeeded(object sender, EventArgs e)
		{
            using(FormEditToolStripItems dialog = new FormEditToolStripItems(toolStripItemsLoader_EditorItems))
            {
                dialog.ShowDialog(this);
            }
		}
		
		private void htmlEditorControl_ToolBarChanged(object sender, EventArgs e) 
		{
            toolStripItemsLoader_EditorItems.Save();
		}

		#region MenuItem click events

	    /// <summary>
	    /// Reads the chosen HTML file with read sharing, copies it into a ScatteredMemoryStream in
	    /// 0x10000-byte chunks, and rewinds the stream. The editor then loads it without appending
	    /// any CSS. Read errors are shown with the exception message.
	    /// </summary>
	    private void menuItem_File_Open_Click(object sender, EventArgs e) 
		{
			using(OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.DefaultExt	= "eml";
				dialog.Filter		  = $"{Resources.UI.Forms.HTMLFile} (*.htm, *.html)|*.htm;*.html";
				dialog.CheckFileExists = true;

				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
                        using(FileStream stream = File.Open(dialog.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            ScatteredMemoryStream memoryStream = new ScatteredMemoryStream();

                            stream.CopyTo(memoryStream, 0x10000);

                            memoryStream.Position = 0;

                            htmlEditorControl.LoadDocument(memoryStream, controlMessageEditor.CssAppendType.None, true);
                        }
					}
					catch(Exception ex)
					{
                        MessageBox.Show(this, Resources.UI.Forms.ErrorWhenOpeningFile + ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

        private void menuItem_File_Save_Click(object sender, EventArgs e) 
		{
            SaveAndClose(false);
		}

		/// <summary>
		/// Exports the current document HTML to a file. It does not change the snippet or the
		/// changed flag. The suggested file name is built from the name box plus ".html" and split
		/// into a base name and an extension for the dialog.
		/// </summary>
		private void menuItem_File_SaveAs_Click(object sender, EventArgs e) 
		{
			using (SaveFileDialog saveDialog = new SaveFileDialog())
			{
                string initDirectory	= CommonSettings.LastSaveDirectory;
                string filename		 = PathUtils.CreateValidFilename(textName.Text + ".html");

                saveDialog.InitialDirectory   = initDirectory;
                saveDialog.FileName		   = Path.GetFileNameWithoutExtension(filename);
                saveDialog.DefaultExt		 = Path.GetExtension(filename);
                saveDialog.Filter			 = $"{Resources.UI.Forms.HTMLFile} (*.htm, *.html)|*.htm;*.html";
                saveDialog.RestoreDirectory   = true;

                if (saveDialog.ShowDialog(this) == DialogResult.OK)
                {
                    CommonSettings.LastSaveDirectory = saveDialog.FileName;

                    // The file is written inside the browser callback, once the cleaned document
                    // HTML is available. Create mode overwrites an existing file.
                    htmlEditorControl.WebBrowser.GetCleanedDocumentHtml(html =>
                    {
                        try
                        {
                            using (Stream saveStream = File.Open(saveDialog.FileName, FileMode.Create, FileAccess.Write))
                            {
                                using (StreamWriter streamWriter = new StreamWriter(saveStream))
                                {
                                    streamWriter.Write(html);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(this, string.Format(Resources.UI.Forms.ErrorWhenSavingFile, ex.Message), Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }, RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.HtmlCleanType.CdataInStyleTags);
                }
			}
		}

	    private void menuItem_File_Print_Click(object sender, EventArgs e) 
		{
            UIUtils.ShowPrintPreview(htmlEditorControl.WebBrowser);
		}

		private void menuItem_File_Close_Click(object sender, EventArgs e) 
		{
			Close();
		}

		private void menuItem_Edit_Undo_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.Undo();
		}

		private void menuItem_Edit_Redo_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.Redo();
		}

		private void menuItem_Edit_Cut_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.Cut();
		}

		private void menuItem_Edit_Copy_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.Copy();
		}

		private void menuItem_Edit_Paste_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.Paste();
		}

		private void menuItem_Edit_PasteAsText_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.PastePlain();
		}

		private void menuItem_Edit_Find_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.ShowFindReplaceDialog(false);
		}

		private void menuItem_Edit_Replace_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.ShowFindReplaceDialog(true);
		}

		private void menuItem_Edit_EditSource_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.EditHtml();
		}

		private void menuItem_Insert_DateTime_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.InsertDateTime();
		}

	    private void menuItem_Insert_Image_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.InsertImage();
		}

        private void menuItem_Insert_ImageAsLink_Click(object sender, EventArgs e)
        {
            htmlEditorControl.WebBrowser.InsertImageAsLink();
        }

        private void menuItem_Insert_Link_Click(object sender, EventArgs e) 
		{
            htmlEditorControl.WebBrowser.InsertLink();
		}

		private void menuItem_Insert_Text_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.ShowInsertTextDialog();
		}

		private void menuItem_Insert_Html_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.ShowInsertHtmlDialog();
		}

		private void menuItem_Insert_Table_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.InsertOrEditTable();
		}

		private void menuItem_Insert_Symbol_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.InsertSymbol();
		}

        private void menuItem_Insert_Variable_Click(object sender, EventArgs e)
        {
            htmlEditorControl.InsertVariable();
        }

        private void menuItem_Insert_Placeholder_Click(object sender, EventArgs e)
        {
            htmlEditorControl.WebBrowser.InsertPlaceholder();
        }

        private void menuItem_Insert_Line_Click(object sender, EventArgs e) 
		{
			htmlEditorControl.WebBrowser.InsertLine();
		}

		private void menuItem_Help_Contents_Click(object sender, EventArgs e) 
		{
			Documentation.OpenWebHelp();
		}
		#endregion

		/// <summary>
		/// Disposes the designer container and then lets the base form release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menu tree under toolStripButton_Menu, which HandleShortcuts searches, and
		/// wires every menu click to its handler. It also sets the toolbar loader's settings key
		/// and ignored groups, and registers position restore for the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEditSnippet));
            
            this.htmlEditorControl = new controlMessageEditor();
			this.textName = new ControlTextBox();
			this.labelSignatureName = new LabelEx();
			this.realPosition1 = new RealPosition(this.components);
            this.toolStripItemsLoader_EditorItems = new ToolStripItemsLoader(this.components);
            this.controlToolStrip_Caption = new ControlToolStrip();
            this.toolStripButton_Menu = new ControlToolStripButtonMenu();
            this.menuItem_Menu_File = new ToolStripMenuItemEx();
            this.menuItem_File_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_File_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_File_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_File_Print = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_File_Close = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Menu_Edit = new ToolStripMenuItemEx();
            this.menuItem_Edit_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Edit_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Edit_Cut = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Edit_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Edit_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Edit_PasteAsText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Edit_Find = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Edit_Replace = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Edit_EditSource = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Menu_Insert = new ToolStripMenuItemEx();
            this.menuItem_Insert_DateTime = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Image = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_ImageAsLink = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Link = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Text = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Html = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Table = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Symbol = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Variable = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Placeholder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Line = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Menu_Help = new ToolStripMenuItemEx();
            this.menuItem_Help_Contents = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new TableLayoutPanelEx();
            this.panel_Content.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.realPosition1).BeginInit();
            this.controlToolStrip_Caption.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // stripButton_ActionButton
            // 
            resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
            this.stripButton_ActionButton.Click += new System.EventHandler(this.stripButton_ActionButton_Click);
            // 
            // toolStrip_Center
            // 
            resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
            // 
            // panel_Content
            // 
            this.panel_Content.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel_Content, "panel_Content");
            // 
            // htmlEditorControl
            // 
            resources.ApplyResources(this.htmlEditorControl, "htmlEditorControl");
            this.htmlEditorControl.Name = "htmlEditorControl";
            this.htmlEditorControl.ToolBarCustomizeNeeded += new System.EventHandler(this.htmlEditorControl_ToolBarCustomizeNeeded);
            this.htmlEditorControl.ToolBarChanged += new System.EventHandler(this.htmlEditorControl_ToolBarChanged);
            this.htmlEditorControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.htmlEditorControl_KeyDown);
            // 
            // textName
            // 
            resources.ApplyResources(this.textName, "textName");
            this.textName.Name = "textName";
            this.textName.Leave += new System.EventHandler(this.textName_Leave);
            this.textName.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.TextName_TextChanged);
            // 
            // labelSignatureName
            // 
            resources.ApplyResources(this.labelSignatureName, "labelSignatureName");
            this.labelSignatureName.Name = "labelSignatureName";
            // 
            // realPosition1
            // 
            this.realPosition1.Parent = this;
            // 
            // toolStripItemsLoader_EditorItems
            // 
            this.toolStripItemsLoader_EditorItems.HiddenItemPosition = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
            this.toolStripItemsLoader_EditorItems.IgnoredGroups = "customize;addMention";
            this.toolStripItemsLoader_EditorItems.SettingsKey = "toolStripItems_HtmlEditor";
            // 
            // controlToolStrip_Caption
            // 
            resources.ApplyResources(this.controlToolStrip_Caption, "controlToolStrip_Caption");
            this.controlToolStrip_Caption.Controls.Add(this.toolStripButton_Menu);
            this.controlToolStrip_Caption.Items.Add(this.toolStripButton_Menu);
            this.controlToolStrip_Caption.Name = "controlToolStrip_Caption";
            this.controlToolStrip_Caption.MoreButtonKind = MoreButtonVisibility.AlwaysShow;
            // 
            // toolStripButton_Menu
            // 
            this.toolStripButton_Menu.DropDownArrowVisible = false;
            this.toolStripButton_Menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_File,
            this.menuItem_Menu_Edit,
            this.menuItem_Menu_Insert,
            this.menuItem_Menu_Help});
            resources.ApplyResources(this.toolStripButton_Menu, "toolStripButton_Menu");
            this.toolStripButton_Menu.Name = "toolStripButton_Menu";
            this.toolStripButton_Menu.Style = ButtonDisplayStyle.Image;
            // 
            // menuItem_Menu_File
            // 
            this.menuItem_Menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_File_Open,
            this.menuItem_File_Save,
            this.menuItem_File_SaveAs,
            this.toolStripSeparator1,
            this.menuItem_File_Print,
            this.toolStripSeparator2,
            this.menuItem_File_Close});
            this.menuItem_Menu_File.Name = "menuItem_Menu_File";
            resources.ApplyResources(this.menuItem_Menu_File, "menuItem_Menu_File");
            // 
            // menuItem_File_Open
            // 
            this.menuItem_File_Open.Name = "menuItem_File_Open";
            resources.ApplyResources(this.menuItem_File_Open, "menuItem_File_Open");
            this.menuItem_File_Open.Click += new System.EventHandler(this.menuItem_File_Open_Click);
            // 
            // menuItem_File_Save
            // 
            this.menuItem_File_Save.Name = "menuItem_File_Save";
            resources.ApplyResources(this.menuItem_File_Save, "menuItem_File_Save");
            this.menuItem_File_Save.Click += new System.EventHandler(this.menuItem_File_Save_Click);
            // 
            // menuItem_File_SaveAs
            // 
            this.menuItem_File_SaveAs.Name = "menuItem_File_SaveAs";
            resources.ApplyResources(this.menuItem_File_SaveAs, "menuItem_File_SaveAs");
            this.menuItem_File_SaveAs.Click += new System.EventHandler(this.menuItem_File_SaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuItem_File_Print
            // 
            this.menuItem_File_Print.Name = "menuItem_File_Print";
            resources.ApplyResources(this.menuItem_File_Print, "menuItem_File_Print");
            this.menuItem_File_Print.Click += new System.EventHandler(this.menuItem_File_Print_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // menuItem_File_Close
            // 
            this.menuItem_File_Close.Name = "menuItem_File_Close";
            resources.ApplyResources(this.menuItem_File_Close, "menuItem_File_Close");
            this.menuItem_File_Close.Click += new System.EventHandler(this.menuItem_File_Close_Click);
            // 
            // menuItem_Menu_Edit
            // 
            this.menuItem_Menu_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Edit_Undo,
            this.menuItem_Edit_Redo,
            this.toolStripSeparator3,
            this.menuItem_Edit_Cut,
            this.menuItem_Edit_Copy,
            this.menuItem_Edit_Paste,
            this.menuItem_Edit_PasteAsText,
            this.toolStripSeparator4,
            this.menuItem_Edit_Find,
            this.menuItem_Edit_Replace,
            this.toolStripSeparator5,
            this.menuItem_Edit_EditSource});
            this.menuItem_Menu_Edit.Name = "menuItem_Menu_Edit";
            resources.ApplyResources(this.menuItem_Menu_Edit, "menuItem_Menu_Edit");
            // 
            // menuItem_Edit_Undo
            // 
            this.menuItem_Edit_Undo.Name = "menuItem_Edit_Undo";
            resources.ApplyResources(this.menuItem_Edit_Undo, "menuItem_Edit_Undo");
            this.menuItem_Edit_Undo.Click += new System.EventHandler(this.menuItem_Edit_Undo_Click);
            // 
            // menuItem_Edit_Redo
            // 
            this.menuItem_Edit_Redo.Name = "menuItem_Edit_Redo";
            resources.ApplyResources(this.menuItem_Edit_Redo, "menuItem_Edit_Redo");
            this.menuItem_Edit_Redo.Click += new System.EventHandler(this.menuItem_Edit_Redo_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // menuItem_Edit_Cut
            // 
            this.menuItem_Edit_Cut.Name = "menuItem_Edit_Cut";
            resources.ApplyResources(this.menuItem_Edit_Cut, "menuItem_Edit_Cut");
            this.menuItem_Edit_Cut.Click += new System.EventHandler(this.menuItem_Edit_Cut_Click);
            // 
            // menuItem_Edit_Copy
            // 
            this.menuItem_Edit_Copy.Name = "menuItem_Edit_Copy";
            resources.ApplyResources(this.menuItem_Edit_Copy, "menuItem_Edit_Copy");
            this.menuItem_Edit_Copy.Click += new System.EventHandler(this.menuItem_Edit_Copy_Click);
            // 
            // menuItem_Edit_Paste
            // 
            this.menuItem_Edit_Paste.Name = "menuItem_Edit_Paste";
            resources.ApplyResources(this.menuItem_Edit_Paste, "menuItem_Edit_Paste");
            this.menuItem_Edit_Paste.Click += new System.EventHandler(this.menuItem_Edit_Paste_Click);
            // 
            // menuItem_Edit_PasteAsText
            // 
            this.menuItem_Edit_PasteAsText.Name = "menuItem_Edit_PasteAsText";
            resources.ApplyResources(this.menuItem_Edit_PasteAsText, "menuItem_Edit_PasteAsText");
            this.menuItem_Edit_PasteAsText.Click += new System.EventHandler(this.menuItem_Edit_PasteAsText_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // menuItem_Edit_Find
            // 
            this.menuItem_Edit_Find.Name = "menuItem_Edit_Find";
            resources.ApplyResources(this.menuItem_Edit_Find, "menuItem_Edit_Find");
            this.menuItem_Edit_Find.Click += new System.EventHandler(this.menuItem_Edit_Find_Click);
            // 
            // menuItem_Edit_Replace
            // 
            this.menuItem_Edit_Replace.Name = "menuItem_Edit_Replace";
            resources.ApplyResources(this.menuItem_Edit_Replace, "menuItem_Edit_Replace");
            this.menuItem_Edit_Replace.Click += new System.EventHandler(this.menuItem_Edit_Replace_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // menuItem_Edit_EditSource
            // 
            this.menuItem_Edit_EditSource.Name = "menuItem_Edit_EditSource";
            resources.ApplyResources(this.menuItem_Edit_EditSource, "menuItem_Edit_EditSource");
            this.menuItem_Edit_EditSource.Click += new System.EventHandler(this.menuItem_Edit_EditSource_Click);
            // 
            // menuItem_Menu_Insert
            // 
            this.menuItem_Menu_Insert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Insert_DateTime,
            this.menuItem_Insert_Image,
            this.menuItem_Insert_ImageAsLink,
            this.menuItem_Insert_Link,
            this.menuItem_Insert_Text,
            this.menuItem_Insert_Html,
            this.menuItem_Insert_Table,
            this.menuItem_Insert_Symbol,
            this.menuItem_Insert_Line,
            this.menuItem_Insert_Variable,
            this.menuItem_Insert_Placeholder});
            this.menuItem_Menu_Insert.Name = "menuItem_Menu_Insert";
            resources.ApplyResources(this.menuItem_Menu_Insert, "menuItem_Menu_Insert");
            // 
            // menuItem_Insert_DateTime
            // 
            this.menuItem_Insert_DateTime.Name = "menuItem_Insert_DateTime";
            resources.ApplyResources(this.menuItem_Insert_DateTime, "menuItem_Insert_DateTime");
            this.menuItem_Insert_DateTime.Click += new System.EventHandler(this.menuItem_Insert_DateTime_Click);
            // 
            // menuItem_Insert_Image
            // 
            this.menuItem_Insert_Image.Name = "menuItem_Insert_Image";
            resources.ApplyResources(this.menuItem_Insert_Image, "menuItem_Insert_Image");
            this.menuItem_Insert_Image.Click += new System.EventHandler(this.menuItem_Insert_Image_Click);
            // 
            // menuItem_Insert_ImageAsLink
            // 
            this.menuItem_Insert_ImageAsLink.Name = "menuItem_Insert_ImageAsLink";
            resources.ApplyResources(this.menuItem_Insert_ImageAsLink, "menuItem_Insert_ImageAsLink");
            this.menuItem_Insert_ImageAsLink.Click += new System.EventHandler(this.menuItem_Insert_ImageAsLink_Click);
            // 
            // menuItem_Insert_Link
            // 
            this.menuItem_Insert_Link.Name = "menuItem_Insert_Link";
            resources.ApplyResources(this.menuItem_Insert_Link, "menuItem_Insert_Link");
            this.menuItem_Insert_Link.Click += new System.EventHandler(this.menuItem_Insert_Link_Click);
            // 
            // menuItem_Insert_Text
            // 
            this.menuItem_Insert_Text.Name = "menuItem_Insert_Text";
            resources.ApplyResources(this.menuItem_Insert_Text, "menuItem_Insert_Text");
            this.menuItem_Insert_Text.Click += new System.EventHandler(this.menuItem_Insert_Text_Click);
            // 
            // menuItem_Insert_Html
            // 
            this.menuItem_Insert_Html.Name = "menuItem_Insert_Html";
            resources.ApplyResources(this.menuItem_Insert_Html, "menuItem_Insert_Html");
            this.menuItem_Insert_Html.Click += new System.EventHandler(this.menuItem_Insert_Html_Click);
            // 
            // menuItem_Insert_Table
            // 
            this.menuItem_Insert_Table.Name = "menuItem_Insert_Table";
            resources.ApplyResources(this.menuItem_Insert_Table, "menuItem_Insert_Table");
            this.menuItem_Insert_Table.Click += new System.EventHandler(this.menuItem_Insert_Table_Click);
            // 
            // menuItem_Insert_Symbol
            // 
            this.menuItem_Insert_Symbol.Name = "menuItem_Insert_Symbol";
            resources.ApplyResources(this.menuItem_Insert_Symbol, "menuItem_Insert_Symbol");
            this.menuItem_Insert_Symbol.Click += new System.EventHandler(this.menuItem_Insert_Symbol_Click);
            // 
            // menuItem_Insert_Variable
            // 
            this.menuItem_Insert_Variable.Name = "menuItem_Insert_Variable";
            resources.ApplyResources(this.menuItem_Insert_Variable, "menuItem_Insert_Variable");
            this.menuItem_Insert_Variable.Click += new System.EventHandler(this.menuItem_Insert_Variable_Click);
            // 
            // menuItem_Insert_Placeholder
            // 
            this.menuItem_Insert_Placeholder.Name = "menuItem_Insert_Placeholder";
            resources.ApplyResources(this.menuItem_Insert_Placeholder, "menuItem_Insert_Placeholder");
            this.menuItem_Insert_Placeholder.Click += new System.EventHandler(this.menuItem_Insert_Placeholder_Click);
            // 
            // menuItem_Insert_Line
            // 
            this.menuItem_Insert_Line.Name = "menuItem_Insert_Line";
            resources.ApplyResources(this.menuItem_Insert_Line, "menuItem_Insert_Line");
            this.menuItem_Insert_Line.Click += new System.EventHandler(this.menuItem_Insert_Line_Click);
            // 
            // menuItem_Menu_Help
            // 
            this.menuItem_Menu_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Help_Contents});
            this.menuItem_Menu_Help.Name = "menuItem_Menu_Help";
            resources.ApplyResources(this.menuItem_Menu_Help, "menuItem_Menu_Help");
            // 
            // menuItem_Help_Contents
            // 
            this.menuItem_Help_Contents.Name = "menuItem_Help_Contents";
            resources.ApplyResources(this.menuItem_Help_Contents, "menuItem_Help_Contents");
            this.menuItem_Help_Contents.Click += new System.EventHandler(this.menuItem_Help_Contents_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelSignatureName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.htmlEditorControl, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FormEditSnippet
            // 
            this.AcceptButton = this.stripButton_ActionButton;
            resources.ApplyResources(this, "$this");
            this.CaptionToolStrip = this.controlToolStrip_Caption;
            this.ShowIcon = false;
            this.Controls.Add(this.controlToolStrip_Caption);
            this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formEditSignature";
            this.realPosition1.SetRestoreLocation(this, true);
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.formEditSignature_Load);
            this.Controls.SetChildIndex(this.panel_Content, 0);
            this.Controls.SetChildIndex(this.controlToolStrip_Caption, 0);
            this.panel_Content.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.realPosition1).EndInit();
            this.controlToolStrip_Caption.ResumeLayout(false);
            this.controlToolStrip_Caption.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}
