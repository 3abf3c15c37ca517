/*
 * Reads one web calendar feed per folder, where the folder's unique id is the feed URL.
 * Synchronize downloads the iCalendar document with a conditional GET and stops on 304. It may
 * also take the folder name from the feed, hands every event that has a UID to the synchronize
 * context, and stores the ETag for the next request. Uploading and deleting throw because the
 * account is read-only.
 */
using System;
using System.Linq;
using System.Net;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.Properties;
using System.IO;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Application.Contact;
using System.Threading;
using RenriVel.VObject.Values;

namespace RenriVel.Protocols.WebCal
{
	internal class WebCalCalendarSynchronizer : ItemSynchronizer<EventItem, IScheduleRepositoryItem>
	{
		public WebCalCalendarSynchronizer(WebCalAccount account)
			: base(account)
		{
		}

		protected override bool IsReadOnly
		{
			get { return true; }
		}

		protected override Commands.Command CreateRequestCommand(Action<Commands.WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new WebCalGenericCommand((WebCalAccount)account, action, cancellationToken, errorFormat, errorParams);
		}

		protected override void Delete(IItemDeleteContext<EventItem> deleteContext, Folder folder, System.Collections.Generic.IEnumerable<EventItem> items, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected override void Upload(IItemUploadContext<EventItem> uploadContext, Folder folder, System.Collections.Generic.IEnumerable<EventItem> items, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected override void Synchronize(IItemSynchronizeContext<EventItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
		{
			WebRequest request = WebRequest.Create((string)folder.dataObject.UniqueId);
			request.Method = "GET";
			if (request is HttpWebRequest)
				((HttpWebRequest)request).UserAgent = Account.Controller.ApplicationName + "/" + Account.Controller.ApplicationVersion;
			
			// The ETag stored after the previous download lets the server answer 304 Not Modified
			// when the feed is unchanged.
			if (synchronizeContext.ContentVersionId != null)
				request.Headers["If-None-Match"] = (string)synchronizeContext.ContentVersionId;

			WebResponse webResponse;
			try
			{
				webResponse = request.GetResponse();
			}
			catch (WebException ex)
			{
				HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
				if (errorResponse != null && errorResponse.StatusCode == HttpStatusCode.NotModified)
				{
					errorResponse.Close();
					return;
				}
				throw;
			}

			using (WebResponse response = webResponse)
			{
				Calendar calendar = new Calendar(new StreamReader(response.GetResponseStream()));

				// The flag is not cleared here, so the feed name replaces the display name on
				// every download until WebCalFolderSynchronizer.Rename removes the flag.
				if (folder.dataObject.Properties.ContainsKey("displayNameIsTemporary"))
				{
					XProperty prop = calendar.Properties.Find<XProperty>("X-WR-CALNAME");
					if (prop != null && prop.Value is VObject.Values.Text)
					{
						folder.dataObject.Properties["displayName"] = ((VObject.Values.Text)prop.Value).Value;
						Account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new string[] { "properties" });
					}
				}

				// Events without a UID are left out; the rest are keyed by their UID text and
				// built into EventItems that share the parsed calendar.
				synchronizeContext.Synchronize(SynchronizationType.Slow,
					from c in calendar.Components.FindAll<Event>()
					where ((ScheduleComponent)c).Uid != null
					select c,
					c => ((TextProperty)c.Uid).Text,
					c => null,
					(c, v) => true,
					c => false,
					c => from e in c select new EventItem(new EventComposer(calendar, e, null), ((TextProperty)e.Uid).Text, ""),
					null);

				// If the response has no ETag header this stores null, and the next request is
				// sent without If-None-Match.
				synchronizeContext.ContentVersionId = response.Headers["ETag"];
			}
		}
	}
}
