/*
 * Collects flag, note, pin and category changes and writes them onto a mail item inside one
 * BeginUpdate/EndUpdate bracket. The category sets stay null until their getter is first read, and
 * Apply and ToString skip any null set. A hidden category lives on the mail under its name
 * prefixed with a NUL char. Adding a category makes it visible, removing it drops both forms, and
 * hiding renames a visible entry to its hidden form. The copy constructor gives the copy its own
 * sets.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using MailFlags = RenriVel.Storage.MailFlags;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// The mail/message properties which can be changed by the user
    /// </summary>
    public class MailUpdate
    {
        /// <summary>
        /// Null means no change of that kind was requested.
        /// </summary>
        private ISet<string> categoriesToAdd;
        private ISet<string> categoriesToRemove;
        private ISet<string> categoriesToHide;

        /// <summary>
        /// Constructor
        /// </summary>
        public MailUpdate()
        {
            
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MailUpdate(MailUpdate mailUpdate)
        {
            Flags = mailUpdate.Flags;
            Note = mailUpdate.Note;
            IsPinned = mailUpdate.IsPinned;
            // New sets are filled from the source, so changing the copy leaves the source
            // untouched; copies compare names with OrdinalIgnoreCase.
            categoriesToAdd = mailUpdate.categoriesToAdd != null ? new HashSet<string>(mailUpdate.categoriesToAdd, StringComparer.OrdinalIgnoreCase) : null;
            categoriesToRemove = mailUpdate.categoriesToRemove != null ? new HashSet<string>(mailUpdate.categoriesToRemove, StringComparer.OrdinalIgnoreCase) : null;
            categoriesToHide = mailUpdate.categoriesToHide != null ? new HashSet<string>(mailUpdate.categoriesToHide, StringComparer.OrdinalIgnoreCase) : null;
        }

        /// <summary>
        /// Applies the changes described by this instance to the mail
        /// </summary>
        /// <param name="mail">The mail to apply the changes to</param>
        public void Apply(IMail mail)
        {
            // Any IMail that is not a MailItem is left unchanged.
            if (mail is MailItem mailItem)
            {
                mailItem.BeginUpdate();

                // Writes back to this instance's Flags. Example: RepliedTo|Forwarded becomes
                // RepliedTo, both on the mail and in this MailUpdate.
                if (Flags.HasFlag(MailFlags.RepliedTo))
                {
                    Flags &= ~MailFlags.Forwarded;
                }

                // Assigned every time, so the item's flags are replaced as a whole; a MailUpdate
                // with default Flags clears them.
                mailItem.Flags = Flags;

                // Unions the visible names, then strips the NUL-prefixed forms, which unhides a
                // hidden category.
                if (categoriesToAdd != null)
                {
                    // Add the category
                    mailItem.CategoryNames.UnionWith(categoriesToAdd);

                    // Unhide it if hidden
                    mailItem.CategoryNames.ExceptWith(categoriesToAdd.Select(c => "\0" + c));
                }

                if (categoriesToRemove != null)
                {
                    // Add the category by it's hidden name
                    var categoriesToRemoveAndHidden = new List<string>();
                    // Both the plain and the NUL-prefixed names are listed, so a removed category
                    // disappears whether visible or hidden.
                    categoriesToRemoveAndHidden.AddRange(categoriesToRemove);
                    categoriesToRemoveAndHidden.AddRange(categoriesToRemove.Select(c => "\0" + c));

                    // Remove it
                    mailItem.CategoryNames.ExceptWith(categoriesToRemoveAndHidden);
                }

                if (categoriesToHide is { Count: > 0 })
                {
                    foreach (var cat in categoriesToHide)
                    {
                        // Remove returns true only for a visible entry; a category that is absent
                        // or already hidden is not added.
                        if (mailItem.CategoryNames.Remove(cat))
                        {
                            mailItem.CategoryNames.Add("\0" + cat);
                        }
                    }
                }

                // Null leaves the existing notes; an empty string would overwrite them.
                if (Note != null)
                {
                    mailItem.Notes = Note;
                }

                // Null keeps the current pin state.
                if (IsPinned.HasValue)
                {
                    mailItem.IsPinned = IsPinned.Value;
                }

                mailItem.EndUpdate();
            }
        }

        /// <summary>
        /// The flags
        /// </summary>
        public MailFlags Flags { get; set; }

        /// <summary>
        /// The note
        /// </summary>
        public string Note { get; set; }
        
        /// <summary>
        /// Flag that determines if the mail should be pinned in the Client UI
        /// </summary>
        public bool? IsPinned { get; set; }

        /// <summary>
        /// The categories to add
        /// </summary>
        public ISet<string> CategoriesToAdd
        {
            // Reading the property creates an empty set, which adds nothing when applied.
            get { return categoriesToAdd ??= new HashSet<string>(); }
        }

        /// <summary>
        /// The categories to remove
        /// </summary>
        public ISet<string> CategoriesToRemove
        {
            get { return categoriesToRemove ??= new HashSet<string>(); }
        }

        /// <summary>
        /// The categories to hide
        /// </summary>
        public ISet<string> CategoriesToHide
        {
            get { return categoriesToHide ??= new HashSet<string>(); }
        }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            var elements = new List<string>();
            // Recent is masked out, so Flags holding only Recent adds no "flags" entry;
            // Seen|Recent would.
            if (((ulong)Flags & ~(ulong)MailFlags.Recent) != 0)
            {
                elements.Add("flags " + SieveInterpreter.MailFlagsToImapFlags(Flags));
            }

            if (categoriesToAdd is { Count: > 0 })
            {
                elements.Add("add category " + categoriesToAdd.JoinElements(", "));
            }

            if (categoriesToRemove is { Count: > 0 })
            {
                elements.Add("remove category " + categoriesToRemove.JoinElements(", "));
            }

            if (categoriesToHide is { Count: > 0 })
            {
                elements.Add("hide category " + categoriesToHide.JoinElements(", "));
            }

            if (Note != null)
            {
                elements.Add("add note " + Note);
            }

            if (IsPinned.HasValue)
            {
                elements.Add(IsPinned.Value ? "pin" : "unpin");
            }

            // Returns an empty string when nothing is set, which KeepAction and FileIntoAction use
            // to choose their plain form.
            return elements.JoinElements(", ");
        }
    }
}
