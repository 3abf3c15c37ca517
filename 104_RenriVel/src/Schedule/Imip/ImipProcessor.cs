/*
 * Recognises calendar scheduling (iMIP) content in mail, turns it into iTIP results applied to the
 * user's calendar or task store, and builds and queues the mail that iTIP responses produce.
 * Detection has two steps: a header walk over the MIME tree finds text/calendar leaves, and a
 * content check parses one to see whether it carries a METHOD or the X-SERVER-SCHEDULED property.
 * ProcessMessage parses a part, inlines cid: attachments, works out which user address and which
 * store the message concerns, then yields one ItipProcessor result per distinct UID. Update,
 * Respond and SendResponse go the other way: they build a response calendar, CreateMail wraps it
 * in a multipart/alternative mail, and the mail is added to the Outbox and sent at once when the
 * SendImmediately setting is on. Update also sets SchedulingProcessed on the mail, which a later
 * ProcessMessage reads to mark that mail's items as synchronized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Protocols.CalDav;
using RenriVel.Schedule.Itip;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Utils;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.Schedule.Imip
{
    /// <summary>
    /// Static helpers with no fields of their own; they do read the global Program.AccountManager
    /// and Program.Settings.
    /// </summary>
    public static class ImipProcessor
    {
        /// <summary>
        /// Only the media type is compared, ignoring case, so "TEXT/Calendar" matches; content-type
        /// parameters such as method are not looked at.
        /// </summary>
        public static bool IsImipByHeader(IMimePart mimePart)
        {
            return mimePart.ContentType.MediaType.Equals("text/calendar", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Depth-first walk that yields text/calendar leaves in document order; a multipart
        /// container is never yielded itself. It is a lazy iterator, so nothing is walked until
        /// enumerated. The "multipart" test is an ordinal, case-sensitive comparison, unlike the
        /// media type check.
        /// </summary>
        public static IEnumerable<IMimePart> FindImipPartsByHeader(IMimePart part)
        {
            if (part.ContentType.Type.Equals("multipart"))
            {
                foreach (var subpart in part.Subparts)
                {
                    foreach (var extractedMimePart in FindImipPartsByHeader(subpart))
                    {
                        yield return extractedMimePart;
                    }
                }
            }
            else if (IsImipByHeader(part))
            {
                yield return part;
            }
        }

        /// <summary>
        /// Any stops the lazy walk at the first text/calendar part found.
        /// </summary>
        public static bool IsImipByHeader(IMail mail)
        {
            return FindImipPartsByHeader(mail.MimeStructure).Any();
        }

        /// <summary>
        /// A FormatException from the parser yields false, so malformed calendar text counts as a
        /// plain attachment; any other exception reaches the caller.
        /// </summary>
        public static bool IsImipByContent(IMimePart mimePart)
        {
            try
            {
                var calendar = new Calendar(new StreamReader(mimePart.ContentStream));
                return calendar.Method != null || calendar.Properties.Find<XProperty>("X-SERVER-SCHEDULED") != null;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// A received message with a calendar part, just stored by a synchronization: when one of
        /// its calendar parts holds a scheduling message (see IsImipByContent), the message is
        /// flagged as an iMIP message.
        /// </summary>
        public static void ProcessReceivedMailItem(MailItem mailItem, System.Threading.CancellationToken cancellationToken)
        {
            foreach (var part in FindImipPartsByHeader(mailItem.MimeStructure))
            {
                // Checked before each part is parsed, since parsing is the costly step.
                cancellationToken.ThrowIfCancellationRequested();
                if (IsImipByContent(part))
                {
                    // Flags are OR-ed so other flags survive; one matching part is enough, and
                    // returning skips parsing the remaining parts.
                    mailItem.Flags |= Storage.MailFlags.Imip;
                    return;
                }
            }
        }

        /// <summary>
        /// Lazy iterator: the part is parsed and attachments inlined only when enumeration starts,
        /// and each result is produced per UID as the caller advances. Unlike IsImipByContent, a
        /// parse failure is not caught here and surfaces on first enumeration.
        /// </summary>
        public static IEnumerable<ItipMessage> ProcessMessage(IMimePart part, IMail mail, MailAccount mailAccount)
        {
            var calendar = new Calendar(new StreamReader(part.ContentStream));
            var message = mail as MailItem;

            // Done before processing so that stored items carry the attachment content instead of
            // cid: references into this mail.
            InlineReferencedAttachments(calendar, mail);

            var folder = default(Folder);
            // Only a stored MailItem has a folder and flags; any other IMail skips the
            // shared-folder case here and the already-processed marking at the end.
            if (message != null)
            {
                folder = message.Folder;
            }

            var involvedUserAddress = default(MailAddress);
            var owner = default(MailAddress);

            // first, check whether the mail is in a shared folder
            if (folder != null && folder.OwnerAddress != null)
            {
                // In a shared folder the mail concerns the folder's owner, while the account's
                // first address becomes the owner passed to the context; LINQ First throws if the
                // account lists no address.
                involvedUserAddress = folder.OwnerAddress;
                owner = mailAccount.MailAddresses.First();
            }
            else
            {
                // the mail is not in shared folder, try to figure out users mail addresses
                foreach (var address in mailAccount.MailAddresses)
                {
                    // Account addresses are tried in order, each against To and then From; the
                    // first one matching either ends the search. Example: addresses a and b, mail
                    // To b From c: a matches nothing, b matches To, the inner break leaves the To
                    // loop, the From test fails, and the check below stops the outer loop with b.
                    // Cc is never consulted.
                    foreach (var to in mail.Envelope.To)
                    {
                        if (string.Equals(to.Address, address.Address, StringComparison.InvariantCultureIgnoreCase))
                        {
                            involvedUserAddress = address;
                            // This break only leaves the To loop; the From test below still runs
                            // for the same address.
                            break;
                        }
                    }
                    
                    // check From
                    if (string.Equals(mail.Envelope.From.Address, address.Address, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A From match covers mail the user sent, such as their own request.
                        involvedUserAddress = address;
                        break;
                    }
                    
                    // user found, stop looking 
                    if (involvedUserAddress != null)
                    {
                        break;
                    }
                }
            }

            // if we still don't know the involved user address, simply use the account address
            if (involvedUserAddress == null)
            {
                // Ensures involvedUserAddress is never null when the context is created below.
                involvedUserAddress = mailAccount.MailConfiguration.EmailAddress;
            }

            var store = default(ItipStore);

            IAccountWithFolder account = mailAccount;

            // Only for a shared-folder mail in an account that binds others: the first bound
            // CalDAV account is taken, then among its own accounts one whose calendar user address
            // set contains "mailto:" plus the involved address, so the item lands in that user's
            // calendar. Otherwise the mail account supplies the folders.
            if (mailAccount is IBindingAccount bindingAccount && owner != null)
            {
                var caldavAccount = bindingAccount.Accounts
                    .OfType<CalDavAccount>()
                    .FirstOrDefault();

                if (caldavAccount != null)
                {
                    var ownerCalDavAccount = caldavAccount.Accounts
                        .OfType<CalDavAccount>()
                        .FirstOrDefault(c => c.CalDavConfiguration.CalendarUserAddressSet.Contains(
                            "mailto:" + involvedUserAddress.Address));

                    if (ownerCalDavAccount != null)
                    {
                        account = ownerCalDavAccount;
                    }
                }
            }

            // Only the first schedule component decides between the event and task stores. When
            // the account yields no default folder, the fallback mail account's folder is used
            // instead.
            if (calendar.Components.Find<ScheduleComponent>() is VObject.CalendarComponents.Event)
            {
                store = (account.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false) ?? RenriVel.Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, true)).EventItems;
            }
            else if (calendar.Components.Find<ScheduleComponent>() is Todo)
            {
                store = (account.GetSpecialFolder(SpecialFolderType.DefaultTasks, false) ?? RenriVel.Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultTasks, true)).TaskItems;
            }
            else
            {
                // Also reached when the calendar has no schedule component at all, since a null
                // result matches neither type; no UID is processed then.
                yield return ItipMessage.UnsupportedMessageResult;
                yield break;
            }
            
            // Collects distinct UIDs in first-seen order, so several components sharing one UID,
            // such as a recurring event and its overridden instances, are processed once.
            // Components without a UID are not processed.
            var processedUids = new List<string>();
            
            foreach (var scheduleComponent in calendar.Components.FindAll<ScheduleComponent>())
            {
                if (scheduleComponent.Uid != null && !processedUids.Contains((string)scheduleComponent.Uid))
                {
                    processedUids.Add((string)scheduleComponent.Uid);
                }
            }
            
            var flags = ItipContextFlags.None;

            // Server-scheduled reply acknowledgement
            var serverScheduled = calendar.Properties.Find<XProperty>("X-SERVER-SCHEDULED");

            // A text X-SERVER-SCHEDULED value of REPLY, in any case, turns the calendar into a
            // REPLY and marks the context for implicit server scheduling; any other value leaves
            // the method as it is.
            if (serverScheduled != null && serverScheduled.Value is RenriVel.VObject.Values.Text && ((RenriVel.VObject.Values.Text)serverScheduled.Value).Value.ToUpperInvariant() == "REPLY")
            {
                calendar.Method = Method.Reply;
                flags |= ItipContextFlags.ImplicitServerScheduling;
            }

            // Replies without an organizer: fill in ORGANIZER
            if ((string)calendar.Method == "REPLY" || (string)calendar.Method == "COUNTER")
            {
                foreach (var attendee in calendar.Components.FindAll<ScheduleComponent>())
                {
                    if (attendee.Organizer is null)
                    {
                        attendee.Organizer = new Organizer(new Uri("mailto:" + mailAccount.MailConfiguration.EmailAddress.Address))
                        {
                            CommonName = (Cn)mailAccount.MailConfiguration.EmailAddress.Name
                        };
                    }
                }
            }
            
            // Microsoft Outlook compatibility check
            var producId = calendar.ProductId;
            // Plain substring test on PRODID, ordinal and case-sensitive; when it matches, every
            // result below gets the OutlookScheduling flag.
            bool outlookCompatibilityScheduling = producId != null && producId.Text.Contains("-//Microsoft Corporation//Outlook");

            // One context is shared by all UIDs; the owner URI is null unless the mail lies in a
            // shared folder.
            var context = ItipProcessor.CreateContext(
                store,
                involvedUserAddress.Name, 
                new Uri("mailto:" +involvedUserAddress.Address), 
                flags, 
                owner == null ? null : new Uri("mailto:" + owner.Address), 
                true);
            
            foreach (var uid in processedUids)
            {
                // Each UID is processed against the whole calendar, not just one component.
                var result = ItipProcessor.ProcessMessage(calendar, uid, context);
                
                if (outlookCompatibilityScheduling)
                {
                    result.Flags |= ItipMessageFlags.OutlookScheduling;
                }
                
                // Message was already processed, mark its items as "Synchronized"
                if (message != null && (message.Flags & Storage.MailFlags.SchedulingProcessed) != 0)
                {
                    foreach (var item in result.Items)
                    {
                        item.Flags |= ItipMessageItemFlags.Synchronized;
                    }
                }

                // Yielded per UID, so the caller may stop after any result.
                yield return result;
            }
        }

        /// <summary>
        /// Turns an empty string into null so the ?? chain in InlineReferencedAttachments moves on
        /// to the next filename source.
        /// </summary>
        private static string NullIfEmpty(this string value) => string.IsNullOrEmpty(value) ? null : value;

        /// <summary>
        /// Replaces ATTACH properties whose URI starts with cid: by an Attach holding the content
        /// of the MIME part with that Content-ID. An index loop is used because the property is
        /// replaced in place, which a foreach over the collection would not allow. Non-URI
        /// attachments, other schemes and unresolved Content-IDs are left as they were.
        /// </summary>
        private static void InlineReferencedAttachments(Calendar calendar, IMail mail)
        {
            foreach (var scheduleComponent in calendar.Components.OfType<ScheduleComponent>())
            {
                for (var i = 0; i < scheduleComponent.Properties.Count; i++)
                {
                    var property = scheduleComponent.Properties[i];

                    if (!(property is Attach attachProperty))
                    {
                        continue;
                    }
                    
                    // The prefix test ignores case, so "CID:" is handled too; for "cid:abc1" the
                    // content ID looked up is "abc1".
                    if (!(attachProperty.Value is RenriVel.VObject.Values.Uri uri) || uri.Value == null || !uri.Value.StartsWith("cid:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    var contentId = uri.Value.Substring("cid:".Length);
                    var mimePart = new MailView(mail).GetMimePartByContentId(contentId);

                    if (mimePart == null)
                    {
                        continue;
                    }

                    // Filename order: the FILENAME, X-ORACLE-FILENAME and X-FILENAME parameters on
                    // the ATTACH, then the part's Content-Disposition filename, then its
                    // Content-Type name, empty values skipped, and last the content ID itself.
                    var filename = (attachProperty.Parameters.Find<XParameter>("FILENAME")
                                   ?? attachProperty.Parameters.Find<XParameter>("X-ORACLE-FILENAME")
                                   ?? attachProperty.Parameters.Find<XParameter>("X-FILENAME"))?.Value
                                   ?? mimePart.ContentDisposition?.FileName.NullIfEmpty()
                                   ?? mimePart.ContentType?.Name.NullIfEmpty()
                                   ?? contentId;

                    var parameters = new ParameterCollection();
                    
                    if (filename != null)
                    {
                        parameters.Add(new XParameter("FILENAME", filename));
                    }

                    // The new Attach carries only the FILENAME parameter; other parameters of the
                    // replaced ATTACH are not copied.
                    scheduleComponent.Properties[i] = new Attach(parameters, mimePart.ContentStream);
                }
            }
        }

        /// <summary>
        /// Builds the response calendar with default options when none are given and passes the
        /// callback through; it does not send anything, so the caller passes the result to
        /// SendResponse. The flag is set only on a stored MailItem and only when an action was
        /// taken, so a later ProcessMessage of the same mail marks its items as synchronized.
        /// </summary>
        public static Calendar Update(ItipMessage result, ItipAction action, IMail mail, MailAccount mailAccount, ItipOptions options = null, Action<ItipMessageItem> itemProcessingCallback = null)
        {
            var calendar = ItipProcessor.UpdatingCreateResponse(result, action, options ?? new ItipOptions(), itemProcessingCallback);

            // Add the ProcessedReceiver MailFlag unless no action was taken
            if (mail is MailItem message && action.Type != ItipActionType.None)
            {
                message.Flags |= Storage.MailFlags.SchedulingProcessed;
            }

            return calendar;
        }

        /// <summary>
        /// PreviouslyScheduled picks the update subject over the new-request subject for organizer
        /// mail.
        /// </summary>
        public static void Respond(IScheduleObject scheduleObject, ItipAction action, ItipContext context, MailAccount mailAccount)
        {
            SendResponse(ItipProcessor.CreateResponse(scheduleObject, action, context), action, context, mailAccount, scheduleObject.PreviouslyScheduled);
        }

        /// <summary>
        /// Dispatches on the action type. Every mailable branch builds the mail, adds it to the
        /// Outbox and then sends when SendImmediately is on (default true); a disabled account
        /// throws only after the mail is already queued, so it stays in the Outbox.
        /// </summary>
        public static void SendResponse(Calendar response, ItipAction action, ItipContext context, MailAccount mailAccount, bool previouslyScheduled)
        {
            // A missing Outbox throws CannotSendException naming the account; the mail is always
            // built before the Outbox is looked up.
            Folder GetOutboxOrThrow() {
                var folder = mailAccount.GetSpecialFolder(SpecialFolderType.Outbox, true);
                
                if (folder is null) {
                    throw new CannotSendException(string.Format(RenriVel.Resources.Schedule.Itip_base.CannotSendiMIPMessageNoOutbox, mailAccount.Configuration.AccountName));
                }
                
                return folder;
            }
            
            // Request and Cancel go to all mailto attendees except the organizer.
            if (action.Type == ItipActionType.Request || action.Type == ItipActionType.Cancel)
            {
                var mail = CreateOrganizerMail(response, action.Type, mailAccount, previouslyScheduled);
                GetOutboxOrThrow().MailItems.Add(mail);

                if (RenriVel.Program.Settings.GetValue("SendImmediately", true))
                {
                    if (!mailAccount.Configuration.Enabled)
                    {
                        throw new CannotSendException(string.Format(RenriVel.Resources.Schedule.Itip_base.CannotSendiMIPMessage, mailAccount.Configuration.AccountName));
                    }
                    
                    mailAccount.Send();
                }
            }
            else if (action.Type == ItipActionType.Add || action.Type == ItipActionType.DeclineCounter || action.Type == ItipActionType.PollStatus)
            {
                // Add, DeclineCounter and PollStatus go to the single calendar user named in the
                // action; when that user is not a mailto URI nothing is queued. Substring(7) drops
                // the seven characters of "mailto:" in any case.
                if (action.CalendarUser.IsAbsoluteUri
                    && action.CalendarUser.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                {
                    var mail = CreateOrganizerMail(response, action.Type, new MailAddress(action.CalendarUser.OriginalString.Substring(7)), mailAccount, previouslyScheduled);
                    GetOutboxOrThrow().MailItems.Add(mail);

                    if (RenriVel.Program.Settings.GetValue("SendImmediately", true))
                    {
                        if (!mailAccount.Configuration.Enabled)
                        {
                            throw new CannotSendException(string.Format(RenriVel.Resources.Schedule.Itip_base.CannotSendiMIPMessage, mailAccount.Configuration.AccountName));
                        }
                        
                        mailAccount.Send();
                    }
                }
            }
            else if (action.Type == ItipActionType.ReplyAccept || action.Type == ItipActionType.ReplyTentative || action.Type == ItipActionType.ReplyDecline || action.Type == ItipActionType.ReplyCompleted || action.Type == ItipActionType.ReplyDelegate || action.Type == ItipActionType.ReplyDelegating || action.Type == ItipActionType.Refresh)
            {
                // Replies and refresh go to the organizer; CreateAttendeeMail throws ItipException
                // when there is no mailto organizer, before anything is queued.
                var mail = CreateAttendeeMail(response, action.Type, mailAccount);
                GetOutboxOrThrow().MailItems.Add(mail);

                if (RenriVel.Program.Settings.GetValue("SendImmediately", true))
                {
                    if (!mailAccount.Configuration.Enabled)
                    {
                        throw new CannotSendException(string.Format(RenriVel.Resources.Schedule.Itip_base.CannotSendiMIPMessage, mailAccount.Configuration.AccountName));
                    }
                    
                    mailAccount.Send();
                }
            }
            else if (action.Type == ItipActionType.CreateItem)
            {
                // CreateItem, like any type not listed here, throws UnsupportedMethodException.
                throw new UnsupportedMethodException(action.Type.ToString());
            }
            else if (action.Type == ItipActionType.Drop || action.Type == ItipActionType.None)
            {
                // not mailable actions, nothing to do
            }
            else if (action.Type == ItipActionType.Counter)
            {
                // A counter is sent as a Request with previouslyScheduled true, so it goes to the
                // attendees with the update subject; the Request branch does not recurse, so this
                // ends after one call.
                SendResponse(response, new ItipAction(ItipActionType.Request), context, mailAccount, true);
            }
            else
            {
                throw new UnsupportedMethodException(action.Type.ToString());
            }
        }

        /// <summary>
        /// The account's configured address is passed three times ahead of the recipients and also
        /// seeds the new MessageId; the remaining address and message-id collections are empty.
        /// </summary>
        private static MailItem CreateMail(Calendar calendar, MailAddressCollection to, string subject, MailAccount mailAccount)
        {
            var envelope = new MailEnvelope(DateTime.Now, subject, mailAccount.MailConfiguration.EmailAddress, mailAccount.MailConfiguration.EmailAddress, mailAccount.MailConfiguration.EmailAddress, to, new MailAddressCollection(), new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), new MessageId(mailAccount.MailConfiguration.EmailAddress), MailImportance.Normal);
            
            // The calendar is composed to UTF-8 bytes and sent base64; the content-type method
            // parameter mirrors METHOD, as iMIP expects, and is empty when METHOD is absent.
            var part = new MailComposer.MimePart(System.Text.Encoding.UTF8.GetBytes(calendar.Compose()))
            {
                MediaType = "text/calendar",
                ContentType = {
                    Parameters = {
                        { "method", calendar.Method != null ? (string)calendar.Method : string.Empty }
                    }
                },
                CharSet = "utf-8",
                ContentTransferEncoding = ContentTransferEncoding.Base64
            };

            // An empty text/plain part; in multipart/alternative the last part is the preferred
            // one, so it is added before the calendar part.
            var textPart = new MailComposer.MimePart(Stream.Null)
            {
                MediaType = "text/plain",
                CharSet = "utf-8",
                ContentTransferEncoding = ContentTransferEncoding.Base64
            };

            var htmlPart = new MailComposer.MimePart(Stream.Null)
            {
                MediaType = "multipart/alternative"
            };

            htmlPart.Subparts.Add(textPart);
            htmlPart.Subparts.Add(part);

            var mail = new MailComposer(envelope, htmlPart);
            
            // Wraps the composed mail as a MailItem tied to the account's configuration.
            return new MailItem(mail, mailAccount.Configuration.ConfigurationUID, DateTime.UtcNow, 0L, TimeSpan.Zero, DateTime.MinValue, null, null, null);
        }

        /// <summary>
        /// The subject comes from a localized template per action with the first schedule
        /// component's summary, or an empty summary when none is set; other actions use the summary
        /// alone.
        /// </summary>
        private static MailItem CreateAttendeeMail(Calendar calendar, ItipActionType action, MailAccount mailAccount)
        {
            var subject = string.Empty;
            var scheduleComponent = calendar.Components.Find<ScheduleComponent>();
            var summary = scheduleComponent.Summary != null ? (string)scheduleComponent.Summary : string.Empty;

            switch (action) {
                case ItipActionType.ReplyAccept:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.AttendeeReplyAcceptSubject, summary);
                    break;
                case ItipActionType.ReplyTentative:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.AttendeeReplyTentativeSubject, summary);
                    break;
                case ItipActionType.ReplyDecline:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.AttendeeReplyDeclineSubject, summary);
                    break;
                case ItipActionType.ReplyCompleted:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.AttendeeReplyCompletedSubject, summary);
                    break;
                case ItipActionType.ReplyDelegate:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.AttendeeReplyInProcessSubject, summary);
                    break;
                case ItipActionType.ReplyDelegating:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.AttendeeReplyCounterSubject, summary);
                    break;
                case ItipActionType.Refresh:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.AttendeeReplyRefreshSubject, summary);
                    break;
                default:
                    subject = summary;
                    break;
            }

            var to = new MailAddressCollection();
            var organizer = scheduleComponent.Organizer;

            // The only recipient is the organizer; a missing or non-mailto organizer throws
            // ItipException with a localized message.
            if (organizer == null)
            {
                throw new ItipException(RenriVel.Resources.UI.Schedule.Imip_base.OrganizerNotSpecified);
            }
            
            if (organizer.Address.IsAbsoluteUri
                && organizer.Address.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
            {
                to.Add(new MailAddress(organizer.Address.OriginalString.Substring(7)));
            }
            else
            {
                throw new ItipException(RenriVel.Resources.UI.Schedule.Imip_base.OrganizerIsNotEmailAddress);
            }

            return CreateMail(calendar, to, subject, mailAccount);
        }

        /// <summary>
        /// The Request subject depends on previouslyScheduled: update wording for an object sent
        /// before, new-request wording otherwise.
        /// </summary>
        private static MailItem CreateOrganizerMail(Calendar calendar, ItipActionType action, MailAccount mailAccount, bool previouslyScheduled)
        {
            var subject = string.Empty;
            var scheduleComponent = calendar.Components.Find<ScheduleComponent>();
            var summary = scheduleComponent.Summary != null ? (string)scheduleComponent.Summary : string.Empty;

            switch (action) {
                case ItipActionType.Request:
                    subject = previouslyScheduled
                        ? string.Format(RenriVel.Resources.Schedule.Itip_base.OrganizerUpdateRequestSubject, summary)
                        : string.Format(RenriVel.Resources.Schedule.Itip_base.OrganizerRequestSubject, summary);
                    break;
                case ItipActionType.Cancel:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.OrganizerCancelSubject, summary);
                    break;
                default:
                    subject = summary;
                    break;
            }

            var to = new MailAddressCollection();

            // Recipients are the attendees, skipping the one equal to the organizer by UriCompare,
            // any non-mailto address and any address MailAddress.TryCreate rejects; CN becomes the
            // display name. If none qualify, the mail is still built with an empty To.
            foreach (var calendarUser in scheduleComponent.Attendees)
            {
                if (UriCompare.UriEquals(scheduleComponent.Organizer?.Address, calendarUser.Address))
                {
                    continue;
                }

                if (!calendarUser.Address.IsAbsoluteUri || !calendarUser.Address.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                var address = calendarUser.Address.OriginalString.Substring(7);

                if (MailAddress.TryCreate(address, out var parsedAddress))
                {
                    to.Add(MailAddress.Create((string)calendarUser.CommonName, address));
                }
            }

            return CreateMail(calendar, to, subject, mailAccount);
        }
        
        /// <summary>
        /// Overload for a single given recipient, used by the Add, DeclineCounter and PollStatus
        /// branch of SendResponse.
        /// </summary>
        private static MailItem CreateOrganizerMail(Calendar calendar, ItipActionType action, MailAddress attendee, MailAccount mailAccount, bool previouslyScheduled)
        {
            var subject = string.Empty;
            var scheduleComponent = calendar.Components.Find<ScheduleComponent>();
            var summary = scheduleComponent.Summary != null ? (string)scheduleComponent.Summary : string.Empty;

            switch (action) {
                case ItipActionType.Add:
                    subject = previouslyScheduled
                        ? string.Format(RenriVel.Resources.Schedule.Itip_base.OrganizerUpdateRequestSubject, summary)
                        : string.Format(RenriVel.Resources.Schedule.Itip_base.OrganizerRequestSubject, summary);
                    break;
                case ItipActionType.PollStatus:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.OrganizerCancelSubject, summary);
                    break;
                case ItipActionType.DeclineCounter:
                    subject = string.Format(RenriVel.Resources.Schedule.Itip_base.OrganizerDeclineCounterSubject, summary);
                    break;
                default:
                    subject = summary;
                    break;
            }

            var to = new MailAddressCollection();
            // The given address is used as is, without the filtering of the overload above.
            to.Add(attendee);

            return CreateMail(calendar, to, subject, mailAccount);
        }
    }
}
