/*
 * Delegate that builds a calendar image for an event into a StringBuilder, given a view provider
 * and whether the event already exists.
 */
using System.Text;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;

namespace RenriVel.UI.Schedule.Imip;

    public delegate StringBuilder CalendarImageGenerator(IViewProvider viewProvider,
                                                         EventItem evnt,
                                                         bool eventExists);
