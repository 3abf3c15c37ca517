/*
 * Disposable logger contract: callers enqueue text messages for later output.
 */
namespace RenriVel.Logging;

using System;

public interface ILogger : IDisposable
{
    void EnqueueMessage(string message);
}
