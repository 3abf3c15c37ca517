/*
 * Defines an abstract print view over a list of events. Setting its sort order hands the held list
 * to the matching EventSorting routine. Its calendar name reports the one folder that all the
 * events share.
 */
using RenriVel.Common.UI.Forms;
using RenriVel.Schedule.Event;
using System;
using System.Collections.Generic;
using RenriVel.Resources;

namespace RenriVel.Printing.Event
{
	public abstract class EventView : PrintView<IEvent>
	{
		SortParameter sortParam;

		public EventView() : base() { }
		public EventView(List<IEvent> values) : base(values) { }
		/// <summary>
		/// The setter stores the value first, so the getter returns it even when the default branch
		/// leaves the list unsorted. Start, Due, Location and Summary each call the EventSorting
		/// routine of that name; Due maps to SortByEnd.
		/// </summary>
		public override SortParameter SortBy
		{
			get
			{
				return this.sortParam;
			}
			set
			{
				this.sortParam = value;
				switch (value)
				{
					default:
						break;
					case SortParameter.Start:
						EventSorting.SortByStart(this.values);
						break;
					case SortParameter.Due:
						EventSorting.SortByEnd(this.values);
						break;
					case SortParameter.Location:
						EventSorting.SortByLocation(this.values);
						break;
					case SortParameter.Summary:
						EventSorting.SortBySummary(this.values);
						break;
				}
			}
		}
		/// <summary>
		/// Returns an empty string as soon as any value is not an EventItem. It returns the
		/// MultipleCalendars resource text once two folders differ by !=, the shared folder's
		/// DisplayName otherwise, and "" for an empty list.
		/// </summary>
		public string CalendarName
		{
			get
			{
				RenriVel.Storage.Application.Folder folder = null;
				foreach (RenriVel.Schedule.Event.IEvent v in this.values)
				{
					RenriVel.Storage.Application.Event.EventItem ev = v as RenriVel.Storage.Application.Event.EventItem;
					if (ev == null)
					{
						return String.Empty;
					}
					if (folder == null)
					{
						folder = ev.Folder;
					}
					else
					{
						if (folder != ev.Folder)
						{
							return Printing_base.MultipleCalendars;
						}
					}
				}
				if (folder != null)
				{
					return folder.DisplayName;
				}
				return "";
			}
		}
	}
}
