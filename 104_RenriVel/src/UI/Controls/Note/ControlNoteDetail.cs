/*
 * Edits a single note through a title box, a tag cloud, an attachment list and an HTML body hosted
 * in an embedded browser, and writes the edits back to the NoteItem. Assigning Note first saves
 * any pending edits through SaveNoteAsync, then SwitchNote reloads every control through
 * RefreshControlValues and RefreshBody. Title, body, privacy, attachment and folder edits all pass
 * through SomethingChanged, which sets AnythingChanged and starts the auto-save timer. A save
 * reads the body HTML from the browser through nested callbacks and commits the note inside them.
 * The browserAccess event makes RefreshBody wait while such a read is pending, and the bodyLoading
 * flag makes SaveNoteAsync do nothing while a document load is still running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.Dictionaries;
using RenriVel.HtmlConversion;
using RenriVel.Logging;
using RenriVel.Note;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Data;
using static RenriVel.Storage.Data.KeyValueStore;
using RenriVel.Storage.Note.Data;
using RenriVel.Utils;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Note;
using WinApi;
using XUI = RenriVel.Common.UI.MessageBox;
using RenriVel.UI.Mail.ImageHandlers;

namespace RenriVel.UI.Controls.Note
{
    public partial class ControlNoteDetail : UserControl, IControlWithPopup
    {
        /// <summary>
        /// The item being edited, or null when the control is empty; only SwitchNote assigns it.
        /// </summary>
        private NoteItem note;
        /// <summary>
        /// Body text written by the most recent save. RefreshBody skips reloading while note.Body
        /// still equals it, so a save does not reload the browser with its own output; SwitchNote
        /// resets it to null so a newly shown note is not skipped by that check.
        /// </summary>
        private string lastNoteBody;
        /// <summary>
        /// Both flags are computed by EnableFunctionalityButtons from the account's capabilities;
        /// supportsAttachments also decides whether drag-enter reaches the attachment list.
        /// </summary>
        private bool supportsAttachments;
        private bool supportsPrivacyClass;
        /// <summary>
        /// True only for the duration of UpdateToolbar, so the loader's Loaded handler does not
        /// call SingleNoteEditorManager.UpdateToolbar back.
        /// </summary>
        private bool toolbarForceLoad;
        private bool tagBarVisible = true;
        /// <summary>
        /// Set when the browser raises BrowserCreated; until then RefreshBody returns without
        /// loading anything.
        /// </summary>
        private bool browserCreated;
        /// <summary>
        /// Set on a theme change; OnPaint then reloads the body once and clears it.
        /// </summary>
        private bool updateInNextPaint;
        /// <summary>
        /// True from the moment RefreshBody starts loading a document until the browser raises
        /// LoadEnd; SaveNoteAsync returns at once while it is set.
        /// </summary>
        private bool bodyLoading;
        /// <summary>
        /// Starts signaled. SaveNoteAsync resets it before reading the body HTML and sets it again
        /// inside the innermost read callback; RefreshBody waits on it, so a new document is not
        /// loaded while the current one is still being read.
        /// </summary>
        private readonly ManualResetEvent browserAccess = new ManualResetEvent(true);

        /// <summary>
        /// When true, adding an attachment saves at once, and Enter or Tab in the title forces a
        /// save; when false, both only mark the note as changed or move focus.
        /// </summary>
        [DefaultValue(true)]
        public bool SaveImmediately { get; set; } = true;

        public event EventHandler NoteChanged;
        public event EventHandler TitleModified;
        public event EventHandler TagBarVisibilityChanged;

        /// <summary>
        /// Private delegate raised by SaveNoteAsync. The public PreSaveAction adds each handler
        /// both here and to the category cloud's PreSaveAction, so a subscriber is also called
        /// whenever the cloud raises that event.
        /// </summary>
        private event EventHandler PreSaveActionEvent;

        public event EventHandler PreSaveAction
        {
            add
            {
                PreSaveActionEvent += value;
                controlCategoryClouds.PreSaveAction += value;
            }
            remove
            {
                PreSaveActionEvent -= value;
                controlCategoryClouds.PreSaveAction -= value;
            }
        }

        /// <summary>
        /// Raised at the end of a successful save, after the popup animation and before onSaved;
        /// subscribers are also added to the category cloud's PostSaveAction.
        /// </summary>
        private event EventHandler PostSaveActionEvent;

        public event EventHandler PostSaveAction
        {
            add
            {
                PostSaveActionEvent += value;
                controlCategoryClouds.PostSaveAction += value;
            }
            remove
            {
                PostSaveActionEvent -= value;
                controlCategoryClouds.PostSaveAction -= value;
            }
        }

        [DefaultValue(null),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NoteItem Note
        {
            get => note;
            set
            {
                // An assignment after disposal is ignored.
                if (IsDisposed)
                    return;
                if (note == null && value == null)
                    return;
                // Equality goes through NoteItem.Equals, so assigning the note already shown does
                // nothing, not even a reload; RefreshControlValues reloads in place.
                if (note == null || !note.Equals(value))
                {
                    // Stopped so it cannot fire a save against the outgoing note while the switch
                    // is in progress.
                    timerAutoSave.Stop();
                    // Unsaved edits on a note that still exists are saved first, and the switch
                    // runs from the save's onSaved callback, which comes only after the browser's
                    // HTML has been read and committed.
                    if (AnythingChanged && note != null && !note.IsGhost)
                    {
                        SaveNoteAsync(() => { SwitchNote(value); });
                    }
                    else
                    {
                        // Nothing is pending, or the outgoing note is a ghost whose edits cannot
                        // be saved, so the switch happens right away.
                        SwitchNote(value);
                    }
                }
            }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title => controlTitle.Text;

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AnythingChanged { get; private set; }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HeaderHeight
        {
            // Derived from the title's position; the setter discards any value, so designer
            // assignments have no effect.
            get => controlTitle.Bottom + controlTitle.Margin.Bottom;
            set { }
        }

        [DefaultValue(true)]
        public bool ShowTagBar
        {
            get => tagBarVisible;
            set
            {
                if (tagBarVisible != value)
                {
                    // The chained assignment keeps the field and the cloud's visibility equal
                    // before listeners are notified.
                    tagBarVisible = controlCategoryClouds.Visible = value;
                    TagBarVisibilityChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public ControlNoteEditor NoteEditor
        {
            get => controlBody;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool NeedsRefresh { get; internal set; }

        /// <summary>
        /// Releases the editing claim on the previous note, loads the new one into the controls,
        /// recomputes toolbar buttons, notifies NoteChanged and finally decides whether the user
        /// may edit.
        /// </summary>
        private void SwitchNote(NoteItem newNote)
        {
            if (note != null)
                SingleNoteEditorManager.StopEditingNote(this, note);
            note = newNote;

            if (!UIUtils.DesignMode)
            {
                // Cleared so RefreshBody does not skip the new note's body because it equals the
                // previous note's saved text.
                lastNoteBody = null;
                RefreshControlValues();
            }

            EnableFunctionalityButtons();

            NoteChanged?.Invoke(this, EventArgs.Empty);

            if (note != null)
            {
                // Editing requires the manager's permission and a folder known to be writable; a
                // null Folder makes the comparison null == false, which is false, so the note
                // stays read-only.
                SetNoteEditing(SingleNoteEditorManager.CanEditNote(this, note) && note.Folder?.IsReadOnly == false);
            }
        }

        private void SetNoteEditing(bool enabled)
        {
            Enabled = enabled;
            if (!Enabled)
                timerAutoSave.Stop();
        }

        /// <summary>
        /// When folder is given, its account is used instead of the account of the note's current
        /// folder. With no note both features are off.
        /// </summary>
        public void EnableFunctionalityButtons(Folder folder = null)
        {
            if (note == null)
            {
                supportsAttachments = false;
                supportsPrivacyClass = false;
            }
            else
            {
                // hack for fallback account, we don't have folders
                IAccountWithFolder account = folder == null ? note.Folder.Account : folder.Account;
                bool fallbackAccount = account == Program.AccountManager.FallbackMailAccount;
                INoteAccount noteAccount = account as INoteAccount;
                // The fallback account supports both features; any other account must implement
                // INoteAccount and not list the feature in UnsupportedNoteFields, and an account
                // that is not an INoteAccount gets neither.
                supportsAttachments = fallbackAccount || (noteAccount != null && !noteAccount.UnsupportedNoteFields.HasFlag(UnsupportedFields.Attachments));
                supportsPrivacyClass = fallbackAccount || (noteAccount != null && !noteAccount.UnsupportedNoteFields.HasFlag(UnsupportedFields.PrivacyClass));
            }
            controlBody.SetToolstripButtonsVisibility(supportsAttachments, supportsPrivacyClass);
        }

        private void SetTimer()
        {
            // The timer is only started if it is not already running, so further edits do not push
            // the deadline back; the first edit starts the countdown.
            if (Program.Settings.NoteAutoSave && !timerAutoSave.Enabled)
            {
                // The returned value is treated as minutes: a result of 5 gives 5 * 60000 = 300000
                // ms.
                timerAutoSave.Interval = Program.Settings.GetNoteAutoSaveInterval(3) * (60 * 1000);
                timerAutoSave.Start();
            }
        }

        public ControlNoteDetail()
        {
            InitializeComponent();

            // Drops onto the browser use the same handlers as drops onto the control itself;
            // controlBody_DragDrop tells them apart by sender to decide on inline image insertion.
            controlBody.WebBrowser.DragDrop += controlBody_DragDrop;
            controlBody.WebBrowser.DragEnter += controlBody_DragEnter;
            controlBody.WebBrowser.BrowserCreated += controlBody_BrowserCreated;
            controlBody.WebBrowser.LoadEnd += controlBody_LoadEnd;
            controlBody.PasteNeeded += ControlBody_PasteNeeded;
            controlAttachments.AttachmentsAdded += AttachmentsAdded;
            controlAttachments.AttachmentsRemoved += AttachmentsChanged;
            // Subscribed only outside design mode, matching the guarded unsubscribe in Dispose.
            if (!UIUtils.DesignMode)
                SingleNoteEditorManager.NoteEditorChanged += SingleNoteEditorManager_NoteEditorChanged;
        }

        private void controlBody_LoadEnd(object sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
        {
            // Ends the window in which SaveNoteAsync refuses to save.
            bodyLoading = false;
        }

        private void SingleNoteEditorManager_NoteEditorChanged(object sender, EventArgs e)
        {
            // Changes this editor made itself are ignored; others re-apply the same enabling rule
            // SwitchNote uses.
            if (ReferenceEquals(sender, this))
                return;
            if (note != null)
            {
                Enabled = SingleNoteEditorManager.CanEditNote(this, note) && note.Folder?.IsReadOnly == false;
                if (!Enabled)
                    timerAutoSave.Stop();
            }
        }

        public void RunAnimation(string text, bool undo = false)
        {
            noteSavedPopup.RunAnimation(text, undo);
        }

        public void RunAnimation(ControlAnimatedPopUp.AnimationSetup setup)
        {
            noteSavedPopup.RunAnimation(setup);
        }

        /// <summary>
        /// Runtime setup: font, tag-bar state, toolbar layout, spell checker and colours. The
        /// global subscriptions made here are removed in Dispose.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!UIUtils.DesignMode)
            {
                SetTextBoxFont();
                ShowTagBar = CommonSettings.ShowNoteTagBar;
                CommonSettings.ShowNoteTagBarChanged += CommonSettings_ShowNoteTagBarChanged;
                toolStripItemsLoader_HtmlEditor.Load();
                var spellChecker = new SpellCheckerHandler(SpellCheckerSettings.GeneralSettings, FindForm());
                controlBody.SpellCheckerHandler = spellChecker;
                controlBody.SpellCheckerActive = spellChecker.SpellCheckerSettings.UseSpellChecker;
                Program.Settings.ValueStored += Settings_ValueStored;
                // The disabled colours mirror the normal ones, so a read-only title looks the same
                // as an editable one.
                controlTitle.DisabledForeColor = controlTitle.ForeColor;
                controlTitle.DisabledBackColor = controlTitle.BackColor;
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
            }
        }

        private void Settings_ValueStored(object sender, ValueStoredEventArgs e)
        {
            // Only the spell-checker key matters; without a handler the checker is treated as
            // active.
            if (e.Key == "UseSpellchecker")
                controlBody.SpellCheckerActive = controlBody.SpellCheckerHandler?.SpellCheckerSettings.UseSpellChecker ?? true;
        }

        private void CommonSettings_ShowNoteTagBarChanged(object sender, EventArgs e)
        {
            ShowTagBar = CommonSettings.ShowNoteTagBar;
        }

        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            // The body reload is deferred to the next paint and still goes through RefreshBody's
            // checks, so it is skipped when the browser is not created or the body equals
            // lastNoteBody.
            updateInNextPaint = true;
            SetTextBoxFont();
            controlTitle.DisabledForeColor = controlTitle.ForeColor;
            controlTitle.DisabledBackColor = controlTitle.BackColor;
        }

        public void FocusAndSelectTitle()
        {
            controlTitle.Focus();
            controlTitle.SelectAll();
        }

        /// <summary>
        /// Reloads every control from the current note and clears AnythingChanged; with no note it
        /// empties the controls and disables the whole control.
        /// </summary>
        public void RefreshControlValues()
        {
            NeedsRefresh = false;
            controlAttachments.ClearAttachments();
            if (note != null)
            {
                // Only the manager's permission is checked here; SwitchNote afterwards also
                // applies the read-only folder rule.
                Enabled = SingleNoteEditorManager.CanEditNote(this, note);

                controlTitle.Text = note.Title ?? string.Empty;

                // The handlers are detached while loading, so attachments read from the note do
                // not count as edits or trigger an immediate save.
                controlAttachments.AttachmentsAdded -= AttachmentsAdded;
                controlAttachments.AttachmentsRemoved -= AttachmentsChanged;

                controlAttachments.LoadAttachments(note);

                controlAttachments.AttachmentsAdded += AttachmentsAdded;
                controlAttachments.AttachmentsRemoved += AttachmentsChanged;

                controlCategoryClouds.CategorizableItem = note;
                controlBody.PrivacyClassChecked = note.PrivacyClass == NoteConstants.PrivacyClassPrivate;

                // The attachment list is hidden when the note has none.
                controlAttachments.Visible = controlAttachments.ItemsCount > 0;
                RefreshBody();
            }
            else
            {
                controlTitle.Text = string.Empty;
                controlCategoryClouds.CategorizableItem = null;
                controlBody.PrivacyClassChecked = false;
                RefreshBody();
                Enabled = false;
            }

            // Reset last, because filling the title and other controls raises their change
            // handlers, which set the flag through SomethingChanged.
            AnythingChanged = false;
        }

        public void RefreshCategories()
        {
            controlCategoryClouds.Reload();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            controlTitle.BackColor = BackColor;
            // Flags that the control needs reloading after a background colour change;
            // RefreshControlValues clears it again.
            NeedsRefresh = true;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            controlTitle.ForeColor = ForeColor;
        }

        /// <summary>
        /// The first point at which the body can be loaded; Modified is subscribed only now, once
        /// the browser exists.
        /// </summary>
        private void controlBody_BrowserCreated(object sender, EventArgs e)
        {
            browserCreated = true;

            if (!UIUtils.DesignMode)
                RefreshBody();

            controlBody.WebBrowser.Modified += controlBody_WebBrowser_Modified;
        }

        private void controlBody_PrivacyClassChanged(object sender, EventArgs e)
        {
            SomethingChanged();
        }

        private void controlBody_AttachmentsDialogSelected(object sender, ControlNoteEditor.AttachmentsDialogSelectedEventArgs e)
        {
            controlAttachments.AddFiles(e.Filenames);
        }

        private void controlBody_WebBrowser_Modified(object sender, EventArgs e)
        {
            SomethingChanged();
        }

        /// <summary>
        /// Loads note.Body into the browser, or an empty document when there is no note, after
        /// waiting for any pending HTML read from a save.
        /// </summary>
        private void RefreshBody()
        {
            if (!browserCreated) // browser wasn't created yet, refreshing of control cause problem with painting 
                return;

            if (note != null && lastNoteBody == note.Body) // no changes, no refresh
                return;

            // browserAccess is a manual-reset event, so WaitOne leaves it signaled; the blocking
            // wait runs under LongOperationService with a loading message until the save's read
            // callback sets it.
            if (!browserAccess.WaitOne(0)) // try to switch the flag without waiting, when it fails we need to wait with waiting dialog
            {
                Program.LongOperationService.InitOperation(UI_base.Loading, () => browserAccess.WaitOne());
            }

            // Set before LoadDocument and cleared by controlBody_LoadEnd; saves are refused in
            // between.
            bodyLoading = true;

            if (note != null)
            {
                string body = note.Body ?? string.Empty;
                
                // Emoticons are replaced only in the HTML loaded for display, scaled by the
                // control's scale factor; the stored body is not changed here.
                if (Program.Settings.ReplaceEmoticonsOnRead)
                    body = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(body, ScaleUtils.GetScaleFactor(this));

                controlBody.LoadDocument(body);
            }
            else
            {
                controlBody.LoadDocument(string.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Runs the reload requested by a theme change once and then clears the request.
            if (updateInNextPaint)
            {
                RefreshBody();
                updateInNextPaint = false;
            }
        }

        /// <summary>
        /// Commits title, privacy, attachments and body to the note and, when folder is given, adds
        /// a new note to it or moves an existing one there. The body is read asynchronously, so the
        /// commit and onSaved run later in the browser callbacks; several early exits return
        /// without calling onSaved.
        /// </summary>
        public void SaveNoteAsync(MethodInvoker onSaved, Folder folder = null, bool alwaysSave = false)
        {
            // A new note (Oid 0) can only be saved into an explicit folder; without one the call
            // returns at once.
            if (folder == null && note != null && note.DataObject.Oid == 0)
                return;
            if (bodyLoading)
                return;
            // && binds tighter than ||, so this reads: (nothing changed and not forced) or no note
            // or a read-only folder. For example, with AnythingChanged false, alwaysSave true and
            // writable folders the save proceeds.
            if (!AnythingChanged && !alwaysSave || note == null || (folder?.IsReadOnly ?? false) || note.Folder.IsReadOnly)
            {
                onSaved?.Invoke();
                return;
            }

            PreSaveActionEvent?.Invoke(this, EventArgs.Empty);

            var noteToModify = note;
            // A deleted note cannot be saved: the user is warned, the pending changes are dropped
            // and onSaved is not called.
            if (noteToModify.IsGhost)
            {
                XUI.Show(this, Resources.UI.Forms.ThisItemHasBeenDeleted, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                AnythingChanged = false;
                return;
            }

            // An existing note is wrapped in BeginUpdate, matched by EndUpdate in the callback; a
            // new note only gets the HasAttachments flag set directly on its data object.
            if (noteToModify.DataObject.Oid != 0)
            {
                noteToModify.BeginUpdate();
            }
            else if (controlAttachments.Attachments.Any())
            {
                noteToModify.DataObject.Flags |= ItemFlags.HasAttachments;
            }
            
            noteToModify.Title = controlTitle.Text;
            noteToModify.PrivacyClass = controlBody.PrivacyClassChecked ? NoteConstants.PrivacyClassPrivate : NoteConstants.PrivacyClassPublic;

            // attachments
            try
            {
                // If saving attachments fails, a warning is shown and the save continues with
                // title and body.
                controlAttachments.SaveAttachments(noteToModify);
            }
            catch
            {
                XUI.Show(this, Resources.UI.Forms.OneOrMoreAttachmentNote, Resources.UI.Forms.AttachmentOpeningFailed,
                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Reset before the reads start, so RefreshBody waits until both HTML strings have been
            // received.
            browserAccess.Reset();
            // we need other innerHtml for body, other for documentHtml 
            controlBody.WebBrowser.GetInnerHtml(innerHtmlText =>
            {
                controlBody.WebBrowser.GetCleanedDocumentHtml(innerDocumentHtml =>
                {
                    // we need body and documentHtml
                    browserAccess.Set();
                    string innerHtmlTextWithoutTags = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(innerHtmlText);
                    // If stripping markup leaves the text unchanged, it had no tags and is stored
                    // as plain text, so "hello" is stored as "hello"; "<b>hi</b>" changes when
                    // stripped, so the cleaned document HTML is stored instead.
                    if (innerHtmlText == innerHtmlTextWithoutTags) // this means that innerHtmlText doesn't contain any html tags
                        noteToModify.Body = innerHtmlText;
                    else
                        noteToModify.Body = innerDocumentHtml;
                    
                    // Remembered so the following RefreshBody does not reload this same body.
                    lastNoteBody = noteToModify.Body;

                    // A new note is committed by adding it to the target folder after copying its
                    // category names onto the data object and releasing the editing claim.
                    if (noteToModify.DataObject.Oid == 0)
                    {
                        // Without a target folder the callback stops here, with no animation and
                        // no onSaved.
                        if (folder == null)
                            return;
                        if (folder.IsGhost)
                        {
                            XUI.Show(this, UI_base.CannotSaveItemIntoSpecifiedFolder, Resources.UI.Forms.FolderHasBeenDeleted, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        noteToModify.CategoryNames.ToList().ForEach(category => noteToModify.DataObject.CategoryNames.Add(category));
                        SingleNoteEditorManager.StopEditingNote(this, noteToModify);
                        folder.NoteItems.Add(noteToModify);
                    }
                    else
                    {
                        // Closes the BeginUpdate above; a different target folder then moves the
                        // note.
                        noteToModify.EndUpdate();

                        if (folder != null && folder != noteToModify.Folder)
                        {
                            noteToModify.Folder.NoteItems.Move(noteToModify, folder);
                        }
                    }

                    // The attachment list is rebuilt from the saved note with its handlers
                    // detached, so the reload neither marks changes nor starts another save.
                    if (noteToModify.Attachments.Count > 0)
                    {
                        controlAttachments.SuspendLayout();

                        controlAttachments.AttachmentsAdded -= AttachmentsAdded;
                        controlAttachments.AttachmentsRemoved -= AttachmentsChanged;

                        controlAttachments.ClearAttachments();
                        controlAttachments.LoadAttachments(noteToModify);

                        controlAttachments.AttachmentsAdded += AttachmentsAdded;
                        controlAttachments.AttachmentsRemoved += AttachmentsChanged;
                        controlAttachments.ResumeLayout();
                    }

                    // The popup, PostSaveAction and onSaved run only after a commit, in that
                    // order.
                    RunAnimation(Resources.UI.Controls_base.NoteSaved, false);
                    PostSaveActionEvent?.Invoke(this, new EventArgs());

                    onSaved?.Invoke();
                });
            });
            
            // Cleared synchronously once the reads are started, before the callbacks run; edits
            // made meanwhile set it again through SomethingChanged.
            AnythingChanged = false;
        }

        #region Drag and Drop

        private void controlBody_DragEnter(object sender, DragEventArgs e)
        {
            // Dragging only shows as accepted when the account supports attachments.
            if (supportsAttachments)
                controlAttachments.OnDragEnterFromControl(e);
        }

        private void controlBody_DragDrop(object sender, DragEventArgs e)
        {
            // A drag started from the attachment list itself is ignored here.
            if (controlAttachments.Dragging)
                return;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (filenames != null)
                {
                    // A single image file dropped onto the browser is inserted inline; any other
                    // file list, or any drop onto the control outside the browser, becomes
                    // attachments.
                    if (sender == controlBody.WebBrowser && filenames.Length == 1 && RenriVel.Utils.BaseUtils.IsImage(Path.GetExtension(filenames[0])))
                        controlBody.WebBrowser.InsertImage(filenames[0]);
                    else
                        controlAttachments.PasteFromDataObject(e.Data);
                }
            }
            else if (controlAttachments.PasteFromDataObject(e.Data))
            {
                e.Effect = DragDropEffects.None;
            }
        }

        #endregion

        /// <summary>
        /// Marks the note as changed before inspecting the clipboard, so even a cancelled paste
        /// counts as an edit. Image, file and other data the attachment list accepts are absorbed
        /// here; anything else is left to the editor's own paste.
        /// </summary>
        private void ControlBody_PasteNeeded(object sender, HtmlEditorControl.PasteNeededEventArgs e)
        {
            SomethingChanged();
            try
            {
                IDataObject clipboard = BaseDataObject.GetClipboardDataObject(out _);
                bool clipboardHtml =
                        clipboard.GetDataPresent(DataFormats.Html) ||
                        clipboard.GetDataPresent(DataFormats.Rtf);
                bool clipboardFile =
                        clipboard.GetDataPresent(DataFormats.FileDrop) ||
                        clipboard.GetDataPresent("FilePromise");

                // Clipboard image data is used when the image format is requested, or when no file
                // list or HTML/RTF alternative is offered.
                if (clipboard.GetDataPresent(DataFormats.Bitmap) || clipboard.GetDataPresent(DataFormats.EnhancedMetafile))
                {
                    // user wants to paste as image or there is no looking for image like urls
                    if (e.PreferredPasteFormat == HtmlEditorControl.PasteFormat.Image || (!clipboardFile && !clipboardHtml))
                    {
                        Image img = null;
                        try
                        {
                            // Without Bitmap data only an enhanced metafile is present, so it is
                            // read through the Win32 clipboard API; passing true lets the Metafile
                            // own and delete the handle.
                            if (!clipboard.GetDataPresent(DataFormats.Bitmap))
                            {
                                Win32.OpenClipboard(IntPtr.Zero);
                                IntPtr metafileHandle = Win32.GetClipboardData((uint)EClipboardFormatConstants.CF_ENHMETAFILE);
                                Metafile metafile = null;
                                if (!metafileHandle.Equals(IntPtr.Zero))
                                    metafile = new Metafile(metafileHandle, true);

                                img = metafile;
                                Win32.CloseClipboard();
                            }
                            else
                            {
                                img = Clipboard.GetImage();
                            }

                            if (img != null)
                            {
                                // The image is written to a temporary PNG with a random name and
                                // inserted by path.
                                string tempFile = TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".png", false);

                                try
                                {
                                    UIUtils.SaveImageToFile(img, tempFile, System.Drawing.Imaging.ImageFormat.Png);
                                }
                                catch
                                {
                                    // If writing the file fails, the handler returns without
                                    // absorbing the paste.
                                    return;
                                }
                                controlBody.WebBrowser.InsertImage(tempFile);
                                e.Mode = HtmlEditorControl.PasteMode.Absorb;
                            }
                        }
                        catch (ExternalException) // happens when clipboard content becomes unavailable while the application operates with it
                        {
                        }
                        finally
                        {
                            // The in-memory image is disposed; the browser uses the file on disk.
                            img?.Dispose();
                        }
                        return;
                    }
                } 

                // Each image file is inserted inline and all remaining files are attached in one
                // AddFiles call.
                if (clipboard.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] filenames = clipboard.GetData(DataFormats.FileDrop) as string[];
                    if (filenames != null)
                    {
                        List<string> attachmentFilenames = new List<string>();
                        foreach (string filename in filenames)
                        {
                            if (RenriVel.Utils.BaseUtils.IsImage(Path.GetExtension(filename)))
                                controlBody.WebBrowser.InsertImage(filename);
                            else
                                attachmentFilenames.Add(filename);
                        }

                        if (attachmentFilenames.Count > 0)
                        {
                            controlAttachments.AddFiles(attachmentFilenames);
                        }
                    }
                    // The paste is absorbed whenever a file list format is present, even if its
                    // data could not be read as strings.
                    e.Mode = HtmlEditorControl.PasteMode.Absorb;
                }
                else if (controlAttachments.PasteFromDataObject(clipboard))
                {
                    e.Mode = HtmlEditorControl.PasteMode.Absorb;
                }
            }
            catch (ExternalException) // happens when clipboard content becomes unavailable while the application operates with it
            {
                // Clipboard failures in the outer steps show an error and cancel the paste.
                XUI.Show(ParentForm, Resources.UI.Forms.PasteOperationFailed, Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Mode = HtmlEditorControl.PasteMode.Cancel;
            }
        }

        public void AttachmentsAdded(object sender, AttachmentEventArgs<IAttachment> e)
        {
            // Treated like any attachment change, then saved at once when SaveImmediately is on.
            AttachmentsChanged(sender, e);
            if (SaveImmediately)
                SaveNoteAsync(null);
        }

        public void AttachmentsChanged(object sender, AttachmentEventArgs<IAttachment> e)
        {
            SomethingChanged();
            // The list is shown only while it holds items.
            controlAttachments.Visible = controlAttachments.ItemsCount > 0;
        }

        /// <summary>
        /// The title font size is the control's font size times the theme's percentage factor: 9 pt
        /// with a factor of 150 gives 9 * 150 / 100 = 13.5 pt. A factor of zero or below falls back
        /// to the default theme's factor.
        /// </summary>
        private void SetTextBoxFont()
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            float noteFontSizeFactor = theme.ItemHeaderFontSizeFactor > 0
                ? theme.ItemHeaderFontSizeFactor
                : DefaultColorTheme.Instance.ItemHeaderFontSizeFactor;

            float fontSize = (Font.SizeInPoints * noteFontSizeFactor) / 100f;

            controlTitle.Font = FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, fontSize);
        }

        private void SomethingChanged()
        {
            // Starting the timer before setting the flag is harmless because the tick fires on the
            // UI thread later.
            SetTimer();
            AnythingChanged = true;
        }

        /// <summary>
        /// Releases the editing claim and detaches the global handlers added in the constructor and
        /// OnLoad, so the disposed control is no longer called from settings, theme or manager
        /// events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (note != null) // this probably can't happen, but just in case
                    SingleNoteEditorManager.StopEditingNote(this, note);
                if (!UIUtils.DesignMode)
                    SingleNoteEditorManager.NoteEditorChanged -= SingleNoteEditorManager_NoteEditorChanged;
                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
                CommonSettings.ShowNoteTagBarChanged -= CommonSettings_ShowNoteTagBarChanged;
                Program.Settings.ValueStored -= Settings_ValueStored;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void controlTitle_TextChanged(object sender, Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
        {
            SomethingChanged();
            TitleModified?.Invoke(this, EventArgs.Empty);
        }

        private void controlTitle_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter or Tab forces a save even without changes when SaveImmediately is on, moves
            // focus to the body and swallows the key.
            if (e.KeyChar == '\r' || e.KeyChar == '\t')
            {
                if (SaveImmediately)
                    SaveNoteAsync(null, alwaysSave: true);
                controlBody.Focus();
                e.Handled = true;
            }
        }

        private void timerAutoSave_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot: it stops here and is only restarted by the next
            // SomethingChanged.
            timerAutoSave.Stop();
            SaveNoteAsync(null);
        }

        private void controlBody_ToolBarCustomizeNeeded(object sender, EventArgs e)
        {
            // The dialog edits the note editor's toolbar layout through the loader.
            using (FormEditToolStripItems form = new FormEditToolStripItems(new[] { toolStripItemsLoader_HtmlEditor }))
                form.ShowDialog(this);
        }

        private void controlBody_ToolBarChanged(object sender, EventArgs e)
        {
            // Toolbar edits are persisted under the loader's settings key.
            toolStripItemsLoader_HtmlEditor.Save();
        }

        private void toolStripItemsLoader_Loaded_Loaded(object sender, EventArgs e)
        {
            // The guard stops a load started by UpdateToolbar from calling
            // SingleNoteEditorManager.UpdateToolbar again.
            if (toolbarForceLoad)
                return;

            SingleNoteEditorManager.UpdateToolbar();
        }

        public void UpdateToolbar()
        {
            toolbarForceLoad = true;
            toolStripItemsLoader_HtmlEditor.Load();
            toolbarForceLoad = false;
        }

        private void controlCategoryClouds_HideNeeded(object sender, EventArgs e)
        {
            // Hiding the tag bar is explained with a platform-specific hint, then persisted
            // globally and applied to this control.
            XUI.Show(this, OperatingSystem.IsMacOS() ? Resources.UI.Controls_base.YouCanEnableTagBarNoteMac : Resources.UI.Controls_base.YouCanEnableTagBarNote, Resources.UI.Controls_base.TagBar, MessageBoxButtons.OK, MessageBoxIcon.Information);
            CommonSettings.ShowNoteTagBar = false;
            ShowTagBar = false;
        }

        public void FolderChanged(object sender, EventArgs e)
        {
            // A folder change counts as an edit, so the next save can move the note.
            SomethingChanged();
        }

        public virtual bool ZoomIn()
        {
            // Zooming applies to the body browser only; the result comes from the browser call.
            return controlBody.WebBrowser.ZoomIn();
        }

        public virtual bool ZoomOut()
        {
            return controlBody.WebBrowser.ZoomOut();
        }

        public virtual bool ZoomReset()
        {
            return controlBody.WebBrowser.ZoomOriginal();
        }
    }
}
