/*
 * Read-only summary, date and direction of a communication item.
 */
using System;

namespace RenriVel.Storage.Application;

public interface ICommunicationItem
{
    string Summary { get; }
    DateTime Date { get; }
    bool IsIncoming { get; }
}
