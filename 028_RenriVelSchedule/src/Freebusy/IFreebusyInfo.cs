/*
 * Contract that returns IFreebusy records for a span given in local times, together with a maskUid
 * string.
 */
using System;
using System.Collections.Generic;
using RenriVel.Schedule.Freebusy;

namespace RenriVel.Schedule.Freebusy;

public interface IFreebusyInfo
{
    IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid);
}
