/*
 * Wraps an Outlook distribution list item. Most properties read or write the COM object directly
 * on each access, while Attachments and Members hand out wrapper objects. Both enumerations are
 * lazy iterators, so no COM call in them runs until the caller starts iterating, and their release
 * points are tied to the caller's loop.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace RenriVel.Importers.Outlook.ComWrappers {
    internal class DistListItem : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.DistListItem> {
        public DistListItem(Microsoft.Office.Interop.Outlook.DistListItem distListItem)
            : base(distListItem) {
        }
        /// <summary>
        /// The Attachments collection is fetched only on the first MoveNext. It is released when
        /// the loop ends or the enumerator is disposed, because the using block sits inside the
        /// iterator. The Attachment wrappers yielded here are not disposed by this getter.
        /// </summary>
        public IEnumerable<Attachment> Attachments {
            get {
                Microsoft.Office.Interop.Outlook.Attachments attachments = this.ComObject.Attachments;
                AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Attachments, Attachment>.CreateEnumeratedItem createEnumeratedItem = (attachment) => {
                    return new Attachment((Microsoft.Office.Interop.Outlook.Attachment)attachment);
                };
                using (var ee = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Attachments, Attachment>(attachments, createEnumeratedItem)) {
                    // Each item is produced by the delegate above as the COM enumerator advances,
                    // then passed to the caller unchanged.
                    foreach (var attachment in ee) {
                        yield return attachment;
                    }
                }
            }
        }
        public bool AutoResolvedWinner {
            get {
                return this.ComObject.AutoResolvedWinner;
            }
        }
        /// <summary>
        /// Setters like this one assign directly to the COM item with no local copy, so a later
        /// read returns whatever Outlook holds.
        /// </summary>
        public string BillingInformation {
            get {
                return this.ComObject.BillingInformation;
            }
            set {
                this.ComObject.BillingInformation = value;
            }
        }
        public string Body {
            get {
                return this.ComObject.Body;
            }
            set {
                this.ComObject.Body = value;
            }
        }
        public string Categories {
            get {
                return this.ComObject.Categories;
            }
            set {
                this.ComObject.Categories = value;
            }
        }
        public Microsoft.Office.Interop.Outlook.OlObjectClass Class {
            get {
                return this.ComObject.Class;
            }
        }
        public string Companies {
            get {
                return this.ComObject.Companies;
            }
            set {
                this.ComObject.Companies = value;
            }
        }
        public string ConversationIndex {
            get {
                return this.ComObject.ConversationIndex;
            }
        }
        public string ConversationTopic {
            get {
                return this.ComObject.ConversationTopic;
            }
        }
        public DateTime CreationTime {
            get {
                return this.ComObject.CreationTime;
            }
        }
        public Microsoft.Office.Interop.Outlook.OlDownloadState DownloadState {
            get {
                return this.ComObject.DownloadState;
            }
        }
        public string EntryID {
            get {
                return this.ComObject.EntryID;
            }
        }
        public bool IsConflict {
            get {
                return this.ComObject.IsConflict;
            }
        }
        public DateTime LastModificationTime {
            get {
                return this.ComObject.LastModificationTime;
            }
        }
        /// <summary>
        /// Returned as the raw COM object, not wrapped in AutoReleaseComObject, so no release is
        /// attached to it here.
        /// </summary>
        public object MAPIOBJECT {
            get {
                return this.ComObject.MAPIOBJECT;
            }
        }
        public Microsoft.Office.Interop.Outlook.OlRemoteStatus MarkForDownload {
            get {
                return this.ComObject.MarkForDownload;
            }
            set {
                this.ComObject.MarkForDownload = value;
            }
        }
        public string MessageClass {
            get {
                return this.ComObject.MessageClass;
            }
            set {
                this.ComObject.MessageClass = value;
            }
        }
        public string Mileage {
            get {
                return this.ComObject.Mileage;
            }
            set {
                this.ComObject.Mileage = value;
            }
        }
        public bool NoAging {
            get {
                return this.ComObject.NoAging;
            }
            set {
                this.ComObject.NoAging = value;
            }
        }
        public int OutlookInternalVersion {
            get {
                return this.ComObject.OutlookInternalVersion;
            }
        }
        public string OutlookVersion {
            get {
                return this.ComObject.OutlookVersion;
            }
        }
        /// <summary>
        /// Like MAPIOBJECT, the parent comes back as a bare COM object without a releasing wrapper.
        /// </summary>
        public object Parent {
            get {
                return this.ComObject.Parent;
            }
        }
        public bool Saved {
            get {
                return this.ComObject.Saved;
            }
        }
        public Microsoft.Office.Interop.Outlook.OlSensitivity Sensitivity {
            get {
                return this.ComObject.Sensitivity;
            }
            set {
                this.ComObject.Sensitivity = value;
            }
        }
        public int Size {
            get {
                return this.ComObject.Size;
            }
        }
        public string Subject {
            get {
                return this.ComObject.Subject;
            }
            set {
                this.ComObject.Subject = value;
            }
        }
        public string DLName {
            get {
                return this.ComObject.DLName;
            }
            set {
                this.ComObject.DLName = value;
            }
        }
        public bool UnRead {
            get {
                return this.ComObject.UnRead;
            }
            set {
                this.ComObject.UnRead = value;
            }
        }
  
        /// <summary>
        /// Members are fetched by 1-based index from 1 to MemberCount, and MemberCount is read from
        /// COM again on each pass. With a count of 3, the loop calls GetMember(1), (2) and (3).
        /// </summary>
        public IEnumerable<Recipient> Members {
            get {
                for (int i = 1; i <= this.ComObject.MemberCount; i++) {
                    Microsoft.Office.Interop.Outlook.Recipient comRecipient = ComObject.GetMember(i);
                    // A null member is skipped rather than yielded, so fewer items than
                    // MemberCount may come back.
                    if (comRecipient != null) {
                        // The Recipient is disposed as soon as the caller moves to the next member
                        // or leaves the loop, so it should not be used after its iteration step.
                        using (Recipient member = new Recipient(comRecipient)) {
                            yield return member;
                        }
                    }
                }
            }
        }
    }
}
