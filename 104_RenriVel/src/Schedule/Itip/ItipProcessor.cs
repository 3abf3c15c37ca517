using System;
using System.Collections.Generic;
using RenriVel.Schedule.Attendee;
using RenriVel.iCalendar;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using RenriVel.TimeZone;
using RenriVel.Utils;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using MailExceptions;
using System.Linq;

namespace RenriVel.Schedule.Itip
{
}
