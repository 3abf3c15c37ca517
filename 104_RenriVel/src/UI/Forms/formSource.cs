/*
 * Displays read-only text in a monospace font: a mail's header, a mail's full source, or the
 * composed iCalendar, vCard or vNote text of a schedule item, contact or note. Each static factory
 * builds the text, then sets it with the window title and the dark and light icons. The two mail
 * factories read the message stream inside a long-running operation and return null instead of a
 * form when that operation yields null. The font is applied once the text box has a handle and
 * again whenever the form font changes.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using RenriVel.Common.UI.Themes;
using RenriVel.RestoreState;
using System.IO;
using System.Text;
using RenriVel.Logging;
using System;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Note;
using RenriVel.Schedule.Event;
using RenriVel.VObject;

namespace RenriVel.UI.Forms;

/// <summary>
/// Represents view for mail source and mail header.
/// </summary>
public partial class formSource : BorderlessBaseForm
{
    public enum ShownData
    {
        Header,
        Source
    }


    public formSource()
    {
        InitializeComponent();

        // The monospace font is applied only after the text box handle exists, not here in the
        // constructor.
        textProperties.HandleCreated += TextProperties_HandleCreated;
    }


    protected override void setTheme(IColorTheme theme)
    {
        base.setTheme(theme);


        // Copying the theme's normal colors into the read-only colors keeps the read-only box
        // looking like an ordinary text box under every theme.
        textProperties.ReadOnlyForeColor = textProperties.ForeColor;
        textProperties.ReadOnlyBackColor = textProperties.BackColor;
    }

    private void TextProperties_HandleCreated(object sender, EventArgs e)
    {
        setFont();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);

        // Before the handle exists there is nothing to apply yet; TextProperties_HandleCreated
        // sets the font later.
        if (textProperties.IsHandleCreated)
        {
            setFont();
        }
    }

    private void setFont()
    {
        // Only the family changes; the size follows the form, so a 9 pt form font gives Courier
        // New at 9 pt.
        if (textProperties != null)
            textProperties.Font = FontCache.CreateFont("Courier New", this.Font.SizeInPoints);
    }

    private void button_Close_Click(object sender, EventArgs e)
    {
        Close();
    }

    public static formSource CreateMailHeaderView(IMail mail)
    {
        // The lambda receives the operation's cancellation token; a mail that is not downloaded
        // yields a localized notice as the displayed text rather than an exception.
        string content = Program.LongOperationService.AwaitTaskAsLongOperation(
            Resources.UI.Forms.DownloadingMessages, async ct =>
        {
            try
            {
                using var sr = new StreamReader(new MailView(mail).HeaderStream, Encoding.UTF8);

                // WaitAsync lets the token end the wait even if the read itself does not observe
                // cancellation.
                return await sr.ReadToEndAsync().WaitAsync(ct);
            }
            catch (RenriVel.Storage.Application.Mail.NotDownloadedException)
            {
                return Resources.UI.Forms.ItemWasnTDownloaded;
            }
        });

        // A null result means no form is built, so callers must check for null before showing it.
        if (content == null)
        {
            return null;
        }

        var form = new formSource()
        {
            textProperties =
            {
                Text = content
            },
            Text = mail.Envelope.Subject,
            Icon = Properties.Resources.icon_mailsource,
            IconLight = Properties.Resources.icon_mailsource_white
        };

        return form;
    }

    public static formSource CreateMailSourceView(IMail mail)
    {
        // Same flow as CreateMailHeaderView, but it reads the whole message stream instead of just
        // the header.
        string content = Program.LongOperationService.AwaitTaskAsLongOperation(
            Resources.UI.Forms.DownloadingMessages, async (ct) =>
            {
                try
                {
                    using StreamReader sr = new StreamReader(new MailView(mail).Stream, Encoding.UTF8);
                    
                    return await sr.ReadToEndAsync().WaitAsync(ct);
                }
                catch (RenriVel.Storage.Application.Mail.NotDownloadedException)
                {
                    return Resources.UI.Forms.ItemWasnTDownloaded;
                }
            });

        if (content == null)
        {
            return null;
        }

        var form = new formSource()
        {
            textProperties =
            {
                Text = content
            },
            Text = mail.Envelope.Subject,
            Icon = Properties.Resources.icon_mailsource,
            IconLight = Properties.Resources.icon_mailsource_white
        };

        return form;
    }

    public static formSource CreateICalendarView(RenriVel.Schedule.IScheduleObject scheduleItem)
    {
        // No long operation is used here; the calendar is composed synchronously. Tasks get the
        // task icons and every other schedule item gets the event icons.
        var form = new formSource()
        {
            textProperties =
            {
                Text = scheduleItem.GetCalendar().Compose()
            },
            Text = scheduleItem.Summary,
            Icon = scheduleItem is RenriVel.Schedule.Task.ITask ? Properties.Resources.icon_task : Properties.Resources.icon_event,
            IconLight = scheduleItem is RenriVel.Schedule.Task.ITask ? Properties.Resources.icon_task_white : Properties.Resources.icon_event_white
        };

        return form;
    }

    public static formSource CreateVCardView(IContact contact)
    {
        var form = new formSource()
        {
            textProperties =
            {
                Text = contact.Card.Compose()
            },
            Text = contact.FileAs,
            Icon = Properties.Resources.icon_user,
            IconLight = Properties.Resources.icon_user_white
        };

        return form;
    }

    public static formSource CreateVNoteView(INote note)
    {
        var form = new formSource()
        {
            textProperties =
            {
                Text = note.vNote.Compose()
            },
            Text = note.Title,
            Icon = Properties.Resources.icon_edithtml,
            IconLight = Properties.Resources.icon_edithtml_white
        };

        return form;
    }


    private void copyToolStripMenuItem_Click(object sender, EventArgs e)
    {
        textProperties.Copy();
    }

    private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
    {
        textProperties.SelectAll();
        textProperties.Focus();
    }

    private void contextMenu_Opening(object sender, CancelEventArgs e)
    {
        // Runs each time the menu opens, so Copy is enabled only while some text is selected.
        menuItem_Context_Copy.Enabled = !string.IsNullOrEmpty(textProperties.SelectedText);
    }
}
