/*
 * Rents arrays from an ArrayPool and returns a handle whose Dispose gives that array back, so a
 * rental can be scoped with using. The class handle is allocated on the heap, while the ref struct
 * avoids that allocation but must stay on the stack.
 */
using System;
using System.Buffers;

namespace RenriVel.Utils.Buffers;

public static class ArrayPoolExtensions
{
    public static IDisposable Rent(this ArrayPool<byte> pool, int size, out byte[] buffer)
    {
        // The pool may hand back an array longer than size, so callers should rely on size rather
        // than buffer.Length.
        buffer = pool.Rent(size);
        return new RentDisposable<byte>(pool, buffer);
    }

    public static IDisposable Rent<T>(this ArrayPool<T> pool, int size, out T[] buffer)
    {
        buffer = pool.Rent(size);
        return new RentDisposable<T>(pool, buffer);
    }

    private sealed class RentDisposable<T>(ArrayPool<T> pool, T[] buffer) : IDisposable
    {
        public void Dispose()
        {
            var localBuffer = buffer;
            if (localBuffer == null)
                return;
            // Clearing the captured array first makes a repeated Dispose return early instead of
            // returning the array twice.
            buffer = null!;
            pool.Return(localBuffer);
        }
    }

    public static RefDisposable<byte> RefRent(this ArrayPool<byte> pool, int size, out byte[] buffer)
    {
        buffer = pool.Rent(size);
        return new RefDisposable<byte>(pool, buffer);
    }

    public static RefDisposable<T> RefRent<T>(this ArrayPool<T> pool, int size, out T[] buffer)
    {
        buffer = pool.Rent(size);
        return new RefDisposable<T>(pool, buffer);
    }

    /// <summary>
    /// A ref struct cannot be boxed or stored in fields of ordinary classes.
    /// </summary>
    public ref struct RefDisposable<T>(ArrayPool<T> pool, T[] buffer)
    {
        public void Dispose()
        {
            var localBuffer = buffer;
            if (localBuffer == null)
                return;
            buffer = null!;
            pool.Return(localBuffer);
        }
    }
}
