/*
 * Runs a dialog that creates a new signature or quick-text snippet, or edits an existing one,
 * using a name box and an HTML editor hosted in a CEF-based browser. The two public constructors
 * pick the mode: one starts with an empty editor, the other fills the name and, after the browser
 * finishes loading, the stored styles and body. Saving reads the cleaned styles and then the body
 * HTML through nested asynchronous callbacks, and moves back to the form's thread. It then
 * converts emoticon images to text and either adds a new Snippet to Program.Snippets or updates
 * the existing one in place before closing with OK. The signature field is shared state: null
 * means new mode, and it is also the result exposed to the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Dictionaries;
using RenriVel.Resources.UI;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Storage.Application.Snippet;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.RestoreState;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Shortcuts;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Form for editing signatures or quicktext.
	/// </summary>
	public class formEditSignature : BorderlessBaseFormWithToolbar
	{
		/// <summary>
		/// Chooses the window title, the icon and, in new mode, the type given to the created
		/// Snippet.
		/// </summary>
		private SnippetType type;
		/// <summary>
		/// Null in new mode until a save succeeds; in edit mode it is the caller's object, which is
		/// changed in place.
		/// </summary>
		private Snippet signature;
		/// <summary>
		/// Holds the non-visual components created with it, such as realPosition1 and the toolbar
		/// loader, so Dispose releases them.
		/// </summary>
		private IContainer components = null;
		private controlMessageEditor htmlEditorControl;
		private Common.UI.Controls.ControlTextBox.ControlTextBox textName;
		private LabelEx labelSignatureName;
		private RenriVel.RestoreState.RealPosition realPosition1;
		/// <summary>
		/// Bound to the editor toolbar in init; it loads and saves the toolbar layout under the
		/// settings key given in InitializeComponent.
		/// </summary>
		private ToolStripItemsLoader toolStripItemsLoader_EditorItems;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStrip_Caption;
		/// <summary>
		/// Its drop-down holds the top-level File, Edit, Insert and Help menus, which
		/// handleShortcuts scans for key matches.
		/// </summary>
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripButton_Menu;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_File;
		private System.Windows.Forms.ToolStripMenuItem menuItem_File_Open;
		private System.Windows.Forms.ToolStripMenuItem menuItem_File_Save;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuItem_File_Print;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuItem_File_Close;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Edit;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Insert;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Help;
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

		/// <summary>
		/// Signature record - Signature.
		/// </summary>
		public Snippet Signature
		{
			// In new mode this stays null unless the save succeeded; in edit mode it is the object
			// passed in, whether or not the user saved.
			get { return signature; }
		}

		/// <summary>
		/// Shared by both public constructors; the designer controls must exist before init and the
		/// LoadEnd subscriptions touch them.
		/// </summary>
		private formEditSignature()
		{
			InitializeComponent();

			stripButton_ActionButton.ImageList = MultiResImageResources.Save;
			htmlEditorControl.AllowFileDrop = true;
		}

		/// <summary>
		/// Initialises a new instance of <see cref="formEditSignature"/>.
		/// </summary>
		/// <param name="type">Type of snippet.</param>
		public formEditSignature(SnippetType type)
			: this()
		{
			// Set before init because init reads it for the title and icon.
			this.type = type;

			init();

			// Starts focus in the name box, because a new item cannot be saved without a name.
			this.ActiveControl = textName;

            // Content can only be injected once the browser has loaded, so this runs on LoadEnd;
            // in new mode only the mail CSS is added and the body stays empty.
            htmlEditorControl.WebBrowser.LoadEnd += delegate (object sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
            {
                MailCss.AppendCss(htmlEditorControl.WebBrowser, MailCssType.Send);
                htmlEditorControl.WebBrowser.SetCaretOnStart();
            };
		}

		/// <summary>
		/// Initialises a new instance of <see cref="formEditSignature"/>.
		/// </summary>
		/// <param name="sign"></param>
		public formEditSignature(Snippet sign)
			: this()
		{
			// Both fields are set before init, so init sees a non-null signature and picks an
			// "editing" title.
			signature = sign;
			type = sign.Type;

			init();

			textName.Text = sign.Name;
			// The name is already filled, so focus goes straight to the editor.
			htmlEditorControl.Select();

            htmlEditorControl.WebBrowser.LoadEnd += delegate (object sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
            {
                // Runs after loading, like the new-mode handler, but also restores the snippet's
                // saved styles before the CSS and body are applied.
                htmlEditorControl.WebBrowser.InsertStyle(sign.Styles);

                MailCss.AppendCss(htmlEditorControl.WebBrowser, MailCssType.Send);

                // If emoticons parsing is enabled, we need to replace textual representation with
                // emoticon HTML image element.
                string body = sign.Body;
                // Defaults to off. The save path converts emoticon images back to text, so the
                // stored body keeps the textual form either way.
                if (Program.Settings.GetValue("ReplaceEmoticonsOnRead", false))
                {
                    body = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(body, this.GetScaleFactor());
                }
                // The body replaces the loaded document's inner HTML, and the caret is then moved
                // to the start.
                htmlEditorControl.WebBrowser.SetInnerHtml(body);
                htmlEditorControl.WebBrowser.SetCaretOnStart();
            };
		}

		/// <summary>
		/// Four titles come from two checks, new versus edit and signature versus quick text. Only
		/// quick text swaps the icons; signatures keep the icon from the designer resources.
		/// </summary>
		private void init()
		{
			if (signature == null)
				this.Text = (type == SnippetType.Signature ?
					RenriVel.Resources.UI.Forms.NewSignature : RenriVel.Resources.UI.Forms.NewQuickText);
			else
				this.Text = (type == SnippetType.Signature ?
					RenriVel.Resources.UI.Forms.SignatureEditing : RenriVel.Resources.UI.Forms.QuickTextEditing);

			if (type == SnippetType.QuickText)
			{
				this.Icon = Properties.Resources.icon_quicktext;
				this.IconLight = Properties.Resources.icon_quicktext_white;
			}

			htmlEditorControl.CleanupAllStyles = true;

			// The spell checker is created only at run time, and it is switched on from the email
			// spell-check settings.
			if (!UIUtils.DesignMode)
			{
				htmlEditorControl.SpellCheckerHandler = new SpellCheckerHandler(
					Dictionaries.SpellCheckerSettings.EmailSettings, this);
				htmlEditorControl.SpellCheckerActive = htmlEditorControl.SpellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
			}

			// The loader must be given the toolbar before Load, which applies the saved item
			// layout to it.
			toolStripItemsLoader_EditorItems.ToolStrip = htmlEditorControl.Toolbar;
			toolStripItemsLoader_EditorItems.Load();
		}


		/// <summary>
		/// From MSDN:
		/// The ProcessDialogKey method handles only dialog keys (that is, TAB, RETURN, 
		/// ESCAPE, UP, DOWN, LEFT, RIGHT and any mnemonics that are defined on the form). 
		/// When a form overrides this method, it must return true if and only if a key is processed 
		/// and not passed on to the default operating system handling. This ensures that all keys 
		/// are handled consistently and guarantees that any behaviour specific to each system is 
		/// preserved.
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Wrapping keyData exposes KeyCode without modifiers, so Escape closes here even with
			// Shift or Ctrl held.
			KeyEventArgs args = new KeyEventArgs(keyData);

			// Process each key pressed
			if (args.KeyCode == Keys.Escape)
			{
				// Closes without setting DialogResult, so nothing is saved.
				Close();
				return true;
			}

			// Next, any menu item whose shortcut matches is clicked; only unmatched keys reach the
			// base class.
			if (handleShortcuts(keyData))
				return true;

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Handles keys raised by the editor control. Only an unmodified Escape closes here, and
		/// every other key goes to the menu shortcut scan. Handled reports whether a menu item
		/// consumed the key.
		/// </summary>
		private void htmlEditorControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				Close();
				e.Handled = true;
			}
			else
				e.Handled = handleShortcuts(e.KeyData);
		}

		/// <summary>
		/// Checks the top-level menus in order (File, Edit, Insert, Help) and stops at the first
		/// one where ShortcutManager finds and clicks a matching item. It returns false if none
		/// matched.
		/// </summary>
		private bool handleShortcuts(Keys keydata)
		{
			foreach (ToolStripMenuItem item in toolStripButton_Menu.DropDownItems)
			{
				if (ShortcutManager.FindAndClickOnMenuItemWithShortcut(item, keydata))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Saves the item. Both branches reject an empty name, but a name made only of spaces
		/// passes the Length check. The browser returns styles first and then the body HTML, each
		/// through a callback. The final step is posted to the form's thread before it touches
		/// controls, the snippet or DialogResult.
		/// </summary>
		private void stripButton_ActionButton_Click(object sender, EventArgs e)
		{
			if (signature == null)
			{
				if (textName.Text.Length > 0)
				{
                    htmlEditorControl.WebBrowser.GetCleanedStyles(delegate (string styles)
                    {
                        htmlEditorControl.WebBrowser.GetCleanedInnerHtml(delegate (string innerHtml)
                        {
                            Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                            {
                                // Convert emoticon images to textual representation.
                                innerHtml = Program.EmoticonManager.ConvertEmoticonsToTextInHtmlFragment(innerHtml ?? string.Empty);

                                signature = new Snippet(type, textName.Text, 0, true, innerHtml, styles);

                                try
                                {
                                    // Any exception from Add is reported as an existing item with
                                    // that name. The form then stays open.
                                    Program.Snippets.Add(signature);

                                    // DialogResult is set before Close so the caller sees OK and
                                    // can read Signature.
                                    DialogResult = DialogResult.OK;
                                    Close();
                                }
                                catch
                                {
                                    MessageBox.Show(this, string.Format(RenriVel.Resources.UI.Forms.ItemAlreadyExistsText, textName.Text), RenriVel.Resources.UI.Forms.ItemAlreadyExistsTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    // Reset so the form stays in new mode, and a retry builds a
                                    // fresh Snippet instead of reusing the rejected one.
                                    signature = null;
                                }
                            }));
                        }, CefWebBrowserEx.HtmlCleanType.Body);
                    });
				}
				else
				{
					MessageBox.Show(this, RenriVel.Resources.UI.Forms.ItemNameMustBeSetText, RenriVel.Resources.UI.Forms.ItemNameMustBeSetTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Keeps new mode and shows the name-required message; no browser calls are
					// made.
					signature = null;
				}
			}
			else
			{
				// Edit mode writes into the existing object only; Program.Snippets is not called
				// here.
				if (textName.Text.Length > 0)
				{
                    htmlEditorControl.WebBrowser.GetCleanedStyles(delegate (string styles)
                    {
                        htmlEditorControl.WebBrowser.GetCleanedInnerHtml(delegate (string innerHtml)
                        {
                            Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                            {
                                // Any exception during conversion or the property updates shows
                                // the same "already exists" message, and the form stays open.
                                try
                                {
                                    // Convert emoticon images to textual representation.
                                    innerHtml = Program.EmoticonManager.ConvertEmoticonsToTextInHtmlFragment(innerHtml ?? string.Empty);

                                    signature.Name = textName.Text;
                                    signature.Body = innerHtml;
                                    signature.Styles = styles;

                                    DialogResult = DialogResult.OK;
                                    Close();
                                }
                                catch
                                {
                                    MessageBox.Show(this, string.Format(RenriVel.Resources.UI.Forms.ItemAlreadyExistsText, textName.Text), RenriVel.Resources.UI.Forms.ItemAlreadyExistsTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }));
                        }, CefWebBrowserEx.HtmlCleanType.Body);
                    });
				}
				else
					MessageBox.Show(this, RenriVel.Resources.UI.Forms.ItemNameMustBeSetText, RenriVel.Resources.UI.Forms.ItemNameMustBeSetTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Leaving the name box always moves focus into the editor, so tabbing out lands in the
		/// HTML body.
		/// </summary>
		private void textName_Leave(object sender, EventArgs e)
		{
			htmlEditorControl.Select();
		}

		/// <summary>
		/// Queued on the thread pool and then invoked back on the form's thread, so the focus
		/// choice runs after the Load handler has returned. New mode focuses the name box; edit
		/// mode focuses the editor.
		/// </summary>
		private void formEditSignature_Load(object sender, EventArgs e)
		{
			ThreadPool.QueueUserWorkItem(delegate(object a)
			{
				Marshalling.SafeInvoke(this, new MethodInvoker(delegate()
				{
					if (signature == null)
						textName.Select();
					else
						htmlEditorControl.Select();
				}));
			});
		}

		private void htmlEditorControl_ToolBarCustomizeNeeded(object sender, EventArgs e)
		{
			using (FormEditToolStripItems form = new FormEditToolStripItems(toolStripItemsLoader_EditorItems))
				form.ShowDialog(this);
		}

		private void htmlEditorControl_ToolBarChanged(object sender, EventArgs e)
		{
			toolStripItemsLoader_EditorItems.Save();
		}

        #region MenuItems

        /// <summary>
        /// Loads an .htm or .html file into the editor. StreamReader is told to detect the encoding
        /// from a byte-order mark. Open or read errors are shown with the exception text appended.
        /// </summary>
        private void menuItem_File_Open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.DefaultExt = "eml";
                openDialog.Filter = string.Format("{0} (*.htm, *.html)|*.htm;*.html", RenriVel.Resources.UI.Forms.HTMLFile);
                openDialog.CheckFileExists = true;

                if (openDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamReader reader = new StreamReader(File.Open(openDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.Read), true))
                        {
                            string message = reader.ReadToEnd();

                            htmlEditorControl.LoadDocument(message, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(RenriVel.Resources.UI.Forms.ErrorWhenOpeningFile + ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Suggests a file name from the item name. For example, "Work" becomes "Work.html" and is
        /// passed through CreateValidFilename, then split into the name "Work" and the default
        /// extension ".html".
        /// </summary>
        private void menuItem_File_Save_Click(object sender, EventArgs e)
        {
            using (FileFolderBrowserDialogEx.SaveFileDialogEx saveDialog = new FileFolderBrowserDialogEx.SaveFileDialogEx())
            {
                string initialDirectory = CommonSettings.LastSaveDirectory;
                string fileName = textName.Text;

                fileName += ".html";
                fileName = PathUtils.CreateValidFilename(fileName);

                saveDialog.InitialDirectory = initialDirectory;
                saveDialog.FileName = Path.GetFileNameWithoutExtension(fileName);
                saveDialog.DefaultExt = Path.GetExtension(fileName);
                saveDialog.Filter = string.Format("{0} (*.htm, *.html)|*.htm;*.html", RenriVel.Resources.UI.Forms.HTMLFile);
                saveDialog.RestoreDirectory = true;

                if (saveDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Saved before the HTML is fetched, so the next save dialog starts from this
                    // location even if the write fails.
                    CommonSettings.LastSaveDirectory = saveDialog.FileName;

                    // The document HTML arrives asynchronously, and the file is written inside the
                    // callback. FileMode.Create overwrites an existing file, and errors are shown
                    // with the exception text.
                    htmlEditorControl.WebBrowser.GetCleanedDocumentHtml(delegate(string html)
                    {
                        try
                        {
                            using (Stream stream = File.Open(saveDialog.FileName, FileMode.Create, FileAccess.Write))
                            {
                                using (StreamWriter writer = new StreamWriter(stream))
                                {
                                    writer.Write(html);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format(RenriVel.Resources.UI.Forms.ErrorWhenSavingFile, ex.Message), RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }, CefWebBrowserEx.HtmlCleanType.Body);
                }
            }
        }

        /// <summary>
        /// Shows a print preview of the editor's browser content.
        /// </summary>
        private void menuItem_File_Print_Click(object sender, EventArgs e)
        {
            UIUtils.ShowPrintPreview(htmlEditorControl.WebBrowser);
        }

        /// <summary>
        /// Same as Escape: closes without saving.
        /// </summary>
        private void menuItem_File_Close_Click(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// The Edit menu handlers below pass each command straight to the editor's browser.
        /// </summary>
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
            // False opens the dialog for finding only; the Replace handler below passes true to
            // add replacing.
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


        /// <summary>
        /// The Insert menu handlers below let the browser show its own dialogs or insert at the
        /// caret.
        /// </summary>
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
            htmlEditorControl.WebBrowser.InsertLink(null, null, false);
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

        private void menuItem_Insert_Line_Click(object sender, EventArgs e)
        {
            htmlEditorControl.WebBrowser.InsertLine();
        }


        /// <summary>
        /// Opens the web help.
        /// </summary>
        private void menuItem_Help_Contents_Click(object sender, EventArgs e)
        {
            Documentation.OpenWebHelp();
        }
        #endregion

        #region Dispose
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is null if InitializeComponent never ran; otherwise it disposes
			// realPosition1 and the toolbar loader before the base form cleans up.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Designer layout. Layout is suspended while controls are created, resources are applied
		/// from the form's resource file, and event handlers are wired. It also sets the save
		/// button as AcceptButton and turns on KeyPreview, so the form sees keys before its child
		/// controls. The name label, name box and editor are stacked in rows 0 to 2 of the table
		/// layout.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formEditSignature));
            this.htmlEditorControl = new RenriVel.UI.Controls.controlMessageEditor();
            this.textName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelSignatureName = new RenriVel.Common.UI.Controls.LabelEx();
            this.realPosition1 = new RenriVel.RestoreState.RealPosition(this.components);
            this.toolStripItemsLoader_EditorItems = new RenriVel.UI.ToolStripItemsLoader(this.components);
            this.controlToolStrip_Caption = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            this.toolStripButton_Menu = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.menuItem_Menu_File = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_File_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_File_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_File_Print = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_File_Close = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Menu_Edit = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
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
            this.menuItem_Menu_Insert = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Insert_DateTime = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Image = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_ImageAsLink = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Link = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Text = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Html = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Table = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Symbol = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Insert_Line = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Menu_Help = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Help_Contents = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.panel_Content.SuspendLayout();
            this.toolStrip_Left.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
            this.controlToolStrip_Caption.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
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
            // toolStrip_Left
            // 
            resources.ApplyResources(this.toolStrip_Left, "toolStrip_Left");
            // 
            // htmlEditorControl
            // 
            this.htmlEditorControl.AllowLocalImages = true;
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
            this.toolStripItemsLoader_EditorItems.IgnoredGroups = "customize";
            this.toolStripItemsLoader_EditorItems.SettingsKey = "toolStripItems_HtmlEditor";
            // 
            // controlToolStrip_Caption
            // 
            resources.ApplyResources(this.controlToolStrip_Caption, "controlToolStrip_Caption");
            this.controlToolStrip_Caption.Controls.Add(this.toolStripButton_Menu);
            this.controlToolStrip_Caption.Items.Add(this.toolStripButton_Menu);
            this.controlToolStrip_Caption.Name = "controlToolStrip_Caption";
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
            this.toolStripButton_Menu.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            // 
            // menuItem_Menu_File
            // 
            this.menuItem_Menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_File_Open,
            this.menuItem_File_Save,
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
            this.menuItem_Insert_Line});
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
            // formEditSignature
            // 
            this.AcceptButton = this.stripButton_ActionButton;
            resources.ApplyResources(this, "$this");
            this.CaptionToolStrip = this.controlToolStrip_Caption;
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
            this.toolStrip_Left.ResumeLayout(false);
            this.toolStrip_Left.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
            this.controlToolStrip_Caption.ResumeLayout(false);
            this.controlToolStrip_Caption.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
