/*
 * Exposes a .NET stream to COM as a read-only IStream whose source is opened lazily. The factory
 * delegate runs on the first Read, Seek, CopyTo or Stat, and its whole content is copied into a
 * memory buffer that every later call shares under one lock. Create returns a raw interface
 * pointer, and when called from a single-threaded apartment it marshals that pointer through a
 * multithreaded-apartment worker thread. Write and SetSize report access denied, Commit does
 * nothing, and Revert, Clone and the region locks return COM errors.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace RenriVel.UI.DataObjects;

[ComVisible(true)]
internal sealed partial class DeferredComStream : DeferredComStream.IStream, DeferredComStream.ISequentialStream
{
    /// <summary>
    /// Read from the Guid attribute on the nested IStream interface, and used both for
    /// QueryInterface and for marshalling.
    /// </summary>
    private static readonly Guid IID_IStream = typeof(IStream).GUID;

    private readonly Func<Stream> getStream;
    /// <summary>
    /// Null until GetContent first succeeds; afterwards its position is the one seek pointer shared
    /// by all callers.
    /// </summary>
    private Stream content;
    /// <summary>
    /// Guards creation of the buffer and every call that depends on its position, so callers on
    /// different threads don't race.
    /// </summary>
    private readonly object syncRoot = new();

    private DeferredComStream(Func<Stream> getStream)
    {
        this.getStream = getStream;
    }

    /// <summary>
    /// Returns an <c>IStream</c> interface pointer for a deferred stream. The source
    /// stream is obtained and its content is buffered only when it is read, seeked or queried.
    /// </summary>
    public static nint Create(Func<Stream> getStream)
    {
        DeferredComStream stream = new(getStream);

        // Outside a single-threaded apartment the interface pointer is handed out directly.
        if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            return stream.GetComInterface();

        // From a single-threaded apartment, the interface pointer is created on a
        // multithreaded-apartment worker thread and marshalled back to the calling thread.
        nint marshalStream = IntPtr.Zero;
        using ManualResetEvent marshaled = new(false);

        // Written by the worker and read only after the event wait, which orders the two accesses.
        int hr = 0;
        Thread thread = new(() =>
            {
                try
                {
                    nint pStream = stream.GetComInterface();
                    try
                    {
                        // The caller's thread unpacks this marshalled stream with
                        // CoGetInterfaceAndReleaseStream, which also releases it.
                        hr = CoMarshalInterThreadInterfaceInStream(IID_IStream, pStream, out marshalStream);
                    }
                    finally
                    {
                        // Drops the worker's reference from GetComInterface whether or not
                        // marshalling succeeded.
                        _ = Marshal.Release(pStream);
                    }
                }
                catch (Exception e)
                {
                    // Turns a managed failure into an HRESULT so the calling thread can rethrow
                    // it.
                    hr = e.HResult;
                }
                finally
                {
                    // Set in finally so the caller's infinite wait always ends, even on failure.
                    _ = marshaled.Set();
                }
            })
            {
                IsBackground = true,
                Name = "DeferredComStream",
            };

        // Apartment state has to be set before Start; it can't be changed once the thread runs.
        thread.SetApartmentState(ApartmentState.MTA);
        thread.Start();

        // Wait without pumping messages.
        _ = WaitForSingleObject(marshaled.SafeWaitHandle, INFINITE);
        // Checked first because marshalStream stays zero when the worker failed.
        Marshal.ThrowExceptionForHR(hr);

        // The returned pointer carries one reference, which the caller owns and must release.
        Marshal.ThrowExceptionForHR(CoGetInterfaceAndReleaseStream(marshalStream, IID_IStream, out nint pv));
        return pv;
    }

    private nint GetComInterface()
    {
        // QueryInterface adds its own reference, so this IUnknown is released in finally and only
        // the IStream pointer survives.
        nint pUnk = Marshal.GetIUnknownForObject(this);
        try
        {
            Guid iid = IID_IStream;
            Marshal.ThrowExceptionForHR(Marshal.QueryInterface(pUnk, ref iid, out nint pv));
            return pv;
        }
        finally
        {
            _ = Marshal.Release(pUnk);
        }
    }

    private Stream GetContent()
    {
        if (content is not null)
            return content;

        // Buffer the source content in memory so that it can be seeked and its length known.
        MemoryStream buffer = new();
        // The source is disposed right after copying; if getStream or the copy throws, content
        // stays null and the next call tries again.
        using (Stream source = getStream())
            source.CopyTo(buffer);

        // Rewinds so the first Read starts at byte 0 rather than at the end left by CopyTo.
        buffer.Position = 0;
        content = buffer;
        return content;
    }

    unsafe void ISequentialStream.Read(byte* buffer, uint count, uint* read)
    {
        int n;
        lock (syncRoot)
            n = GetContent().Read(new Span<byte>(buffer, (int)count));
        // A null count pointer is allowed; n is 0 once the buffer is at its end.
        if (read is not null)
            *read = (uint)n;
    }

    unsafe void ISequentialStream.Write(byte* buffer, uint count, uint* written)
    {
        throw new COMException(null, STG_E_ACCESSDENIED);
    }

    // Built-in COM interop lays out only an interface's own methods, so IStream repeats Read and Write.
    unsafe void IStream.Read(byte* buffer, uint count, uint* read) => ((ISequentialStream)this).Read(buffer, count, read);

    unsafe void IStream.Write(byte* buffer, uint count, uint* written) => ((ISequentialStream)this).Write(buffer, count, written);

    unsafe void IStream.Seek(long offset, uint origin, ulong* newPosition)
    {
        long position;
        // The COM origin values 0, 1 and 2 (set, current, end) map directly onto SeekOrigin Begin,
        // Current and End.
        lock (syncRoot)
            position = GetContent().Seek(offset, (SeekOrigin)origin);
        if (newPosition is not null)
            *newPosition = (ulong)position;
    }

    void IStream.SetSize(ulong newSize)
    {
        throw new COMException(null, STG_E_ACCESSDENIED);
    }

    unsafe void IStream.CopyTo(IStream target, ulong count, ulong* read, ulong* written)
    {
        // Fixed chunk size; for count 100000 the loop reads 81920 bytes and then 18080, stopping
        // earlier if the buffer runs out.
        byte[] buffer = new byte[81920];
        ulong totalRead = 0;
        ulong totalWritten = 0;

        lock (syncRoot)
        {
            Stream source = GetContent();

            while (totalRead < count)
            {
                int n = source.Read(buffer, 0, (int)Math.Min((ulong)buffer.Length, count - totalRead));
                if (n == 0)
                    break;

                totalRead += (ulong)n;
                uint writtenChunk;
                fixed (byte* pBuffer = buffer)
                    target.Write(pBuffer, (uint)n, &writtenChunk);
                // Adds what the target reports, which can be less than the bytes read; the chunk
                // isn't retried.
                totalWritten += writtenChunk;
            }
        }

        if (read is not null)
            *read = totalRead;
        if (written is not null)
            *written = totalWritten;
    }

    /// <summary>
    /// Nothing is ever written, so there is nothing to commit and the call succeeds.
    /// </summary>
    void IStream.Commit(uint flags)
    {
    }

    void IStream.Revert()
    {
        throw new COMException(null, E_NOTIMPL);
    }

    void IStream.LockRegion(ulong offset, ulong count, uint lockType)
    {
        throw new COMException(null, STG_E_INVALIDFUNCTION);
    }

    void IStream.UnlockRegion(ulong offset, ulong count, uint lockType)
    {
        throw new COMException(null, STG_E_INVALIDFUNCTION);
    }

    unsafe void IStream.Stat(STATSTG* statstg, uint flags)
    {
        // Only type and cbSize are filled in; pwcsName stays zero, so no name is returned whatever
        // the flags ask for.
        long length;
        lock (syncRoot)
            length = GetContent().Length;

        *statstg = new()
        {
            type = STGTY_STREAM,
            cbSize = (ulong)length,
        };
    }

    void IStream.Clone(out IStream clone)
    {
        throw new COMException(null, E_NOTIMPL);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0000000C-0000-0000-C000-000000000046")]
    internal partial interface IStream : ISequentialStream
    {
        /// <summary>
        /// Members are listed in native vtable order after IUnknown; reordering them would route
        /// calls to the wrong methods.
        /// </summary>
        new unsafe void Read(byte* buffer, uint count, uint* read);
        new unsafe void Write(byte* buffer, uint count, uint* written);
        unsafe void Seek(long offset, uint origin, ulong* newPosition);
        void SetSize(ulong newSize);
        unsafe void CopyTo(IStream target, ulong count, ulong* read, ulong* written);
        void Commit(uint flags);
        void Revert();
        void LockRegion(ulong offset, ulong count, uint lockType);
        void UnlockRegion(ulong offset, ulong count, uint lockType);
        unsafe void Stat(STATSTG* statstg, uint flags);
        void Clone(out IStream clone);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0C733A30-2A1C-11CE-ADE5-00AA0044773D")]
    internal partial interface ISequentialStream
    {
        unsafe void Read(byte* buffer, uint count, uint* read);
        unsafe void Write(byte* buffer, uint count, uint* written);
    }

    /// <summary>
    /// Field order and widths follow the native STATSTG; the time fields hold 64-bit FILETIME
    /// values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct STATSTG
    {
        public nint pwcsName;
        public uint type;
        public ulong cbSize;
        public long mtime;
        public long ctime;
        public long atime;
        public uint grfMode;
        public uint grfLocksSupported;
        public Guid clsid;
        public uint grfStateBits;
        public uint reserved;
    }

    private const int E_NOTIMPL = unchecked((int)0x80004001);
    private const int STG_E_INVALIDFUNCTION = unchecked((int)0x80030001);
    private const int STG_E_ACCESSDENIED = unchecked((int)0x80030005);

    private const uint STGTY_STREAM = 2;

    /// <summary>
    /// Makes WaitForSingleObject wait with no timeout.
    /// </summary>
    private const uint INFINITE = 0xFFFFFFFF;

    [DllImport("ole32.dll")]
    private static extern int CoMarshalInterThreadInterfaceInStream(in Guid riid, nint pUnk, out nint ppStm);

    [DllImport("ole32.dll")]
    private static extern int CoGetInterfaceAndReleaseStream(nint pStm, in Guid iid, out nint ppv);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern uint WaitForSingleObject(SafeWaitHandle hHandle, uint dwMilliseconds);
}
