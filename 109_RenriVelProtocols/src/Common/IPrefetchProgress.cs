/*
 * Progress sink for prefetching, signalled through one parameterless report call.
 */
namespace RenriVel.Protocols.Common;

public interface IPrefetchProgress
{
    void Report();
}
