/*
 * Blocks synchronously on a ValueTask, reading a finished result directly.
 */
namespace RenriVel.Accounts.Push;

using System.Threading.Tasks;

public static class ValueTaskExtensions
{
    public static void Await(this ValueTask valueTask)
    {
        if (valueTask.IsCompleted)
        {
            valueTask.GetAwaiter().GetResult();
        }
        else
        {
            // An unfinished ValueTask is turned into a Task before blocking, since GetResult is
            // supported only once it has completed.
            valueTask.AsTask().GetAwaiter().GetResult();
        }
    }

    public static T Await<T>(this ValueTask<T> valueTask)
    {
        if (valueTask.IsCompleted)
        {
            return valueTask.GetAwaiter().GetResult();
        }

        return valueTask.AsTask().GetAwaiter().GetResult();
    }
}
