/*
 * An identifier that compares by equality with other ids and renders itself for logging.
 */
using System;

namespace RenriVel.Mobile.UI.Notifications;

public interface IUniqueId : IEquatable<IUniqueId>
{
    string ToLogString();
}
