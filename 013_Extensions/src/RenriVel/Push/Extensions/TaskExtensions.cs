/*
 * Awaits groups of value tasks, and blocks synchronously on tasks and value tasks.
 */
namespace RenriVel.Push.Extensions;

public static class TaskExtensions
{
    public static async ValueTask WhenAll(this IEnumerable<ValueTask> tasks, CancellationToken cancellationToken = default)
    {
        // Awaits the tasks one by one in enumeration order. Cancellation is checked only between
        // items and does not interrupt a task that is already being awaited.
        foreach (var task in tasks)
        {
            cancellationToken.ThrowIfCancellationRequested();

            await task;
        }
    }

    public static void Await(this ValueTask valueTask)
    {
        if (valueTask.IsCompleted)
        {
            valueTask.GetAwaiter().GetResult();
        }
        else
        {
            // A pending ValueTask is converted to a Task before blocking, because reading a
            // ValueTask's result before it completes is not supported.
            valueTask.AsTask().GetAwaiter().GetResult();
        }
    }

    public static T Await<T>(this Task<T> task) => task.GetAwaiter().GetResult();

    public static void Await(this Task task) => task.GetAwaiter().GetResult();

    public static T Await<T>(this ValueTask<T> valueTask) => valueTask.IsCompleted ? valueTask.GetAwaiter().GetResult() : valueTask.AsTask().GetAwaiter().GetResult();
}
