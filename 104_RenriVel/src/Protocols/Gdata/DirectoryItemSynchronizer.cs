/*
 * Pulls a Google domain's shared contact directory (the gal feed) into a local folder in one
 * direction only: deletes and uploads are refused, and the folder reports itself read-only.
 * Synchronize chooses a full query or a sync-token query from the folder's stored version, and
 * falls back to a full query when the server answers 410 Gone. It then walks the feed page by
 * page, hands each page's entries to the synchronize context and saves the returned sync token as
 * the new version. After a finished pass it clears the folder's SynchronizationEnabled flag; a 403
 * or 404 instead marks the folder Internal and ends quietly.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using RenriVel.Commands;
using RenriVel.ExceptionUtils;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Gdata
{
	internal class DirectoryItemSynchronizer : ContactItemSynchronizer
	{
		public DirectoryItemSynchronizer(GdataAccount account)
			: base(account, null)
		{
		}

		/// <summary>
		/// Always true, matching Delete and Upload below, which both throw NotSupportedException.
		/// </summary>
		protected override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		protected override void Delete(IItemDeleteContext<Storage.Application.Contact.ContactItem> deleteContext, Folder folder, System.Collections.Generic.IEnumerable<Storage.Application.Contact.ContactItem> items,
			CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected override void Upload(IItemUploadContext<Storage.Application.Contact.ContactItem> uploadContext, Folder folder, System.Collections.Generic.IEnumerable<Storage.Application.Contact.ContactItem> items,
			CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected override void Synchronize(IItemSynchronizeContext<Storage.Application.Contact.ContactItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
		{
			ContactsQuery query;
			SynchronizationType synchronizationType;

			try
			{
				{
					var request = CreateContactsRequest();
					query = new ContactsQuery(ContactsUri);
					// A ContentVersionId that is not a string (for example null) gives no sync
					// token, so the whole directory is listed without deleted entries and handled
					// as a slow synchronization.
					if (!(folder.dataObject.ContentVersionId is string))
					{
						query.ShowDeleted = false;
						synchronizationType = SynchronizationType.Slow;
					}
					else
					{
						// The stored token is escaped because it is appended as raw text to the
						// query string.
						query.ExtraParameters = "sync-token=" + Uri.EscapeDataString((string) folder.dataObject.ContentVersionId);
						synchronizationType = SynchronizationType.Incremental;
					}

					Feed<Contact> feed;
					try
					{
						feed = request.Get<Contact>(query);
						if (feed.AtomFeed == null)
							return;
					}
					catch (GDataRequestException e)
					{
						var webException = e.InnerException as WebException;
						if (webException != null)
						{
							var response = webException.Response as HttpWebResponse;
							// On 410 the token is no longer usable, so the query is reset to a
							// full listing and sent once more; a failure of that second request
							// propagates unhandled.
							if (response != null && response.StatusCode == HttpStatusCode.Gone) // Sync token expired
							{
								query.ShowDeleted = false;
								query.ExtraParameters = null;
								synchronizationType = SynchronizationType.Slow;

								feed = request.Get<Contact>(query);
								if (feed.AtomFeed == null)
									return;
							}
							else throw;
						}
						else throw;
					}
					
					// The first response's TotalResults is used as the estimate for the whole
					// pass, across all pages.
					synchronizeContext.ItemCountEstimate = feed.TotalResults;

					var atomFeed = feed.AtomFeed;
					bool moreDataAvailable;

					do
					{
						// A next link that equals the page's own link counts as the last page, so
						// the loop ends instead of fetching the same page again.
						moreDataAvailable = atomFeed.NextChunk != null && atomFeed.NextChunk != atomFeed.Self;

						// Entries are keyed by edit URI, or by self URI when there is none, and an
						// entry counts as changed when its ETag differs from the stored version;
						// no update callback is passed.
						synchronizeContext.Synchronize(synchronizationType,
							atomFeed.Entries.Select(e => new Contact {AtomEntry = e}),
							e => (e.ContactEntry.EditUri ?? e.ContactEntry.SelfUri).Content,
							(e, v) => !Equals(e.ETag, v),
							e => e.Deleted,
							e => ContactsToItems(e, request, cancellationToken),
							null);
						
						// Of the gal namespace extensions, syncToken becomes the folder's next
						// ContentVersionId, and a glook element with enabled="false" stops paging
						// even when a next link exists.
						foreach (var xmlElement in feed.AtomFeed.ExtensionElements)
						{
							if (xmlElement.XmlNameSpace == "http://schemas.google.com/gal/2009")
							{
								if (xmlElement.XmlName == "syncToken")
								{
									var extension = (XmlExtension) xmlElement;
									synchronizeContext.ContentVersionId = extension.Node.InnerText;
								}
								else if (xmlElement.XmlName == "glook")
								{
									var extension = (XmlExtension)xmlElement;

									var enabled = extension.Node.Attributes["enabled"];
									if (enabled != null && enabled.Value == "false")
										moreDataAvailable = false;
								}
							}
						}

						if (moreDataAvailable)
						{
							// prepare the next query
							var nextQuery = new FeedQuery(atomFeed.NextChunk);

							// A page size of -1 means none is set; the OAuth requestor id becomes
							// "user" or "user@domain" depending on which settings are present.
							if (request.Settings.PageSize != -1)
								nextQuery.NumberToRetrieve = request.Settings.PageSize;
							if (request.Settings.OAuthUser != null)
							{
								nextQuery.OAuthRequestorId = request.Settings.OAuthUser;

								if (request.Settings.OAuthDomain != null)
									nextQuery.OAuthRequestorId = nextQuery.OAuthRequestorId + "@" + request.Settings.OAuthDomain;
							}

							// Run the query and get the feed.
							atomFeed = atomFeed.Service.Query(nextQuery);

							// Only the first page carries the chosen type; every later page is
							// reported as Incremental.
							synchronizationType = SynchronizationType.Incremental;
						}
					} while (moreDataAvailable);
				}

				// The "flags" argument names the field that changed when the folder is saved.
				folder.dataObject.Flags &= ~FolderFlags.SynchronizationEnabled;
				RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");
			}
			catch (GDataRequestException e)
			{
				var webException = e.InnerException as WebException;
				if (webException != null)
				{
					var response = webException.Response as HttpWebResponse;
					if (response != null)
					{
						// 403 or 404 marks the folder Internal, saves it and swallows the
						// exception; any other failure is rethrown.
						if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.NotFound)
						{
							folder.dataObject.Flags |= FolderFlags.Internal;

							RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");
							return;
						}
					}
				}
				
				throw;
			}
		}
		
		protected override string ContactsUri
		{
			// Builds the gal feed address for the account's domain, using the full projection.
			get	{ return "https://www.google.com/m8/feeds/gal/" + ((GdataAccount) account).Domain + "/full"; }
		}

		protected override ContactsRequest CreateContactsRequest()
		{
			var request = base.CreateContactsRequest();
			// Uses the base request unchanged except for protocol major version 1.
			request.Service.ProtocolMajor = 1;

			return request;
		}
	}
}
