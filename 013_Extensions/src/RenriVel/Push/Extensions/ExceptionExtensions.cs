/*
 * Checks whether an exception's chain of inner exceptions holds an instance of one of two or three
 * given types.
 */
namespace RenriVel.Push.Extensions;

public static class ExceptionExtensions
{
    public static bool HasInner<TException1, TException2>(this Exception e)
    {
        // The walk starts at the inner exception, so e itself is never tested, and at each level
        // it follows only the single InnerException link.
        var inner = e.InnerException;
        while (inner != null)
        {
            if (inner is TException1 || inner is TException2)
            {
                return true;
            }

            inner = inner.InnerException;
        }

        return false;
    }

    public static bool HasInner<TException1, TException2, TException3>(this Exception e)
    {
        var inner = e.InnerException;
        while (inner != null)
        {
            if (inner is TException1 || inner is TException2 || inner is TException3)
            {
                return true;
            }

            inner = inner.InnerException;
        }

        return false;
    }
}
