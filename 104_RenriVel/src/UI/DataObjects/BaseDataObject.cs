/*
 * Serves one set of entries as a drag-and-drop and clipboard data object to both native OLE
 * consumers and WinForms code. Native entries are kept as a list of format descriptors, each
 * paired with lambdas that produce an HGLOBAL or IStream only when asked. The public SetData
 * overloads append to that list, and the COM GetData, GetDataHere, QueryGetData and EnumFormatEtc
 * members search it. Managed objects sit in a separate string-keyed dictionary, which the WinForms
 * IDataObject members check first. Virtual files become descriptor blocks plus one content stream
 * per file, and a start/end action pair brackets each transfer, driven by the shell's
 * IAsyncOperation calls or, in synchronous mode, by descriptor requests and the
 * performed-drop-effect report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Streams;
using RenriVel.Utils;
using WinApi;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// Implements three interfaces at once, so the same instance can go to WinForms drag calls, to
    /// the clipboard and to the shell, which queries IAsyncOperation to choose between synchronous
    /// and asynchronous extraction.
    /// </summary>
    public class BaseDataObject : System.Windows.Forms.IDataObject, System.Runtime.InteropServices.ComTypes.IDataObject, IAsyncOperation
    {
        /// <summary>
        /// Each id comes from DataFormats.GetFormat, which registers the name if needed. The id is
        /// narrowed to short because FORMATETC.cfFormat is a short. Every comparison in this class
        /// uses the same narrowed value, so an id whose cast is negative still matches
        /// consistently.
        /// </summary>
        private static readonly short FILECONTENTS = (short)DataFormats.GetFormat("FileContents").Id;
        private static readonly short FILEDESCRIPTOR = (short)DataFormats.GetFormat("FileGroupDescriptor").Id;
        private static readonly short FILEDESCRIPTORW = (short)DataFormats.GetFormat("FileGroupDescriptorW").Id;
        private static readonly short PASTESUCCEEDED = (short)DataFormats.GetFormat("Paste Succeeded").Id;
        private static readonly short PERFORMEDDROPEFFECT = (short)DataFormats.GetFormat("Performed DropEffect").Id;
        private static readonly short PREFERREDDROPEFFECT = (short)DataFormats.GetFormat("Preferred DropEffect").Id;

        /// <summary>
        /// HRESULT values returned to, or thrown at, COM callers; success is tested with
        /// Win32.SUCCEEDED throughout.
        /// </summary>
        private const int S_OK = 0;
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int OLE_E_ADVISENOTSUPPORTED = unchecked((int)0x80040003);
        private const int DV_E_FORMATETC = unchecked((int)0x80040064);
        private const int DV_E_TYMED = unchecked((int)0x80040069);
        private const int DV_E_DVASPECT = unchecked((int)0x8004006B);

        /// <summary>
        /// GlobalAlloc and GlobalReAlloc flags: a moveable block must be locked before it is
        /// written, which is why every allocation below is followed by GlobalLock and GlobalUnlock.
        /// </summary>
        private const int GMEM_MOVEABLE = 0x0002;
        private const int GMEM_ZEROINIT = 0x0040;
        private const int GMEM_SHARE = 0x2000;

        /// <summary>
        /// Inside this class these delegates hide System.Func.
        /// </summary>
        public delegate T Func<T>();

        /// <summary>
        /// Unlike System.Func, the first type parameter is the return type and the second is the
        /// argument, so Func&lt;int, STGMEDIUM&gt; takes a STGMEDIUM and returns an int HRESULT.
        /// </summary>
        public delegate T Func<T, T1>(T1 t);

        /// <summary>
        /// One native entry: the descriptor it answers to and three producers for its data.
        /// </summary>
        private class DataObject
        {
            public FORMATETC FORMATETC { get; set; }

            /// <summary>
            /// The tuple is (handle, HRESULT, medium type); Item2 is checked before Item1 is used.
            /// The default yields a zero handle with HRESULT 0 and TYMED_NULL.
            /// </summary>
            public Func<Tuple<IntPtr, int, TYMED>> GetData { get; set; } = () => Tuple.Create(IntPtr.Zero, 0, TYMED.TYMED_NULL);

            /// <summary>
            /// Fills a caller-supplied medium and returns an HRESULT; the default reports success
            /// without writing anything.
            /// </summary>
            public Func<int, STGMEDIUM> GetDataHere { get; set; } = _ => S_OK;

            public Func<Stream> GetStream { get; set; } = () => Stream.Null;
        }

        /// <summary>
        /// Write-only Stream adapter over a COM IStream, used by GetDataHere to copy a managed
        /// stream into a stream the caller already owns. It cannot read or seek, and its Length and
        /// Position throw.
        /// </summary>
        private class IStreamWrapper : Stream
        {
            private IStream _iStream;

            public IStreamWrapper(IStream iStream)
            {
                _iStream = iStream;
            }

            public override bool CanRead => false;

            public override bool CanSeek => false;

            public override bool CanWrite => true;

            /// <summary>
            /// Each Write goes straight to the IStream, so there is nothing to flush.
            /// </summary>
            public override void Flush()
            {
            }

            public override long Length => throw new NotImplementedException();

            public override long Position
            {
                get { throw new NotImplementedException(); }
                set { throw new NotImplementedException(); }
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                throw new NotImplementedException();
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotImplementedException();
            }

            public override void SetLength(long value)
            {
                throw new NotImplementedException();
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // IStream.Write always reads from the start of the array it is given, so the
                // buffer can be passed through unchanged only when offset is 0.
                if (offset == 0)
                {
                    // Passing IntPtr.Zero for the written-count pointer means the number of bytes
                    // actually written is not reported back.
                    _iStream.Write(buffer, count, IntPtr.Zero);
                    return;
                }

                // For a nonzero offset the requested slice is copied into a fresh array first.
                // Example: offset 4 and count 10 copy buffer[4..13] into chunk[0..9].
                byte[] chunk = new byte[count];
                System.Buffer.BlockCopy(buffer, offset, chunk, 0, count);
                _iStream.Write(chunk, count, IntPtr.Zero);
            }
        }

        /// <summary>
        /// True between the start action and the end action. It keeps the synchronous path from
        /// firing the start action on every descriptor request, and tells DoDragDrop whether an end
        /// action is still owed.
        /// </summary>
        private bool _inOperation;
        /// <summary>
        /// Native entries in insertion order. The COM lookups take the first match, while
        /// GetDropEffect takes the last.
        /// </summary>
        private List<DataObject> _dataObjects = new List<DataObject>();
        /// <summary>
        /// Managed objects keyed by format name or full type name. They are filled by the WinForms
        /// SetData overloads and always read before the native list.
        /// </summary>
        private Dictionary<string, object> _managedDataObjects = new Dictionary<string, object>();
        /// <summary>
        /// Callbacks that receive this instance at the start and end of a transfer; either may be
        /// null.
        /// </summary>
        private Action<BaseDataObject> _startAction;
        private Action<BaseDataObject> _endAction;
        /// <summary>
        /// Starts as true, so the start and end actions are left to the shell's IAsyncOperation
        /// calls unless SetAsyncMode turns asynchronous mode off.
        /// </summary>
        public bool IsAsynchronous { get; set; }

        public BaseDataObject()
        {
            IsAsynchronous = true;
        }

        public BaseDataObject(Action<BaseDataObject> startAction, Action<BaseDataObject> endAction) : this()
        {
            _startAction = startAction;
            _endAction = endAction;
        }

        int System.Runtime.InteropServices.ComTypes.IDataObject.DAdvise(ref FORMATETC pFormatetc, ADVF advf, IAdviseSink adviseSink, out int connection)
        {
            // Advise sinks are not supported: OLE_E_ADVISENOTSUPPORTED is thrown as an exception,
            // which COM interop hands back to the caller as that HRESULT.
            Marshal.ThrowExceptionForHR(OLE_E_ADVISENOTSUPPORTED);
            throw new NotImplementedException();
        }

        void System.Runtime.InteropServices.ComTypes.IDataObject.DUnadvise(int connection)
        {
            Marshal.ThrowExceptionForHR(OLE_E_ADVISENOTSUPPORTED);
            throw new NotImplementedException();
        }

        int System.Runtime.InteropServices.ComTypes.IDataObject.EnumDAdvise(out IEnumSTATDATA enumAdvise)
        {
            Marshal.ThrowExceptionForHR(OLE_E_ADVISENOTSUPPORTED);
            throw new NotImplementedException();
        }

        IEnumFORMATETC System.Runtime.InteropServices.ComTypes.IDataObject.EnumFormatEtc(DATADIR direction)
        {
            // Only the GET direction is enumerated. Formats come out in the order their SetData
            // calls were made, so a file group yields the ANSI descriptor, then the Unicode
            // descriptor, then FileContents once per file.
            if (direction == DATADIR.DATADIR_GET)
            {
                if (_dataObjects.Count == 0)
                {
                    // An empty object throws instead of returning an empty enumerator.
                    throw new InvalidOperationException("VirtualFileDataObject requires at least one data object to enumerate.");
                }

                List<FORMATETC> formats = new List<FORMATETC>();
                foreach (DataObject dataObject in _dataObjects)
                {
                    formats.Add(dataObject.FORMATETC);
                }

                // The shell helper builds the standard IEnumFORMATETC over a copy of the gathered
                // descriptors; its failure is surfaced as E_FAIL.
                if (Win32.SUCCEEDED(Win32.SHCreateStdEnumFmtEtc((uint)_dataObjects.Count, formats.ToArray(), out IEnumFORMATETC formatEnumerator)))
                {
                    return formatEnumerator;
                }

                Marshal.ThrowExceptionForHR(E_FAIL);
            }

            throw new NotImplementedException();
        }

        int System.Runtime.InteropServices.ComTypes.IDataObject.GetCanonicalFormatEtc(ref FORMATETC formatIn, out FORMATETC formatOut)
        {
            throw new NotImplementedException();
        }

        void System.Runtime.InteropServices.ComTypes.IDataObject.GetData(ref FORMATETC format, out STGMEDIUM medium)
        {
            // The out medium is set up first so that it is assigned even when the method ends by
            // throwing.
            medium = new STGMEDIUM();
            var query = (System.Runtime.InteropServices.ComTypes.IDataObject)this;

            // QueryGetData applies the same format, aspect and medium tests as the loop below. A
            // failure code from it skips the lookup and is thrown at the end.
            int errorCode = query.QueryGetData(ref format);
            if (Win32.SUCCEEDED(errorCode))
            {
                var localFormat = format;
                DataObject? dataObject = null;
                foreach (var currItem in _dataObjects)
                {
                    if (currItem.FORMATETC.cfFormat == localFormat.cfFormat &&
                        currItem.FORMATETC.dwAspect == localFormat.dwAspect &&
                        (currItem.FORMATETC.tymed & localFormat.tymed) != 0)
                    {
                        // lindex -1 from the caller takes the first entry of that format. Example:
                        // FileContents entries with lindex 0, 1 and 2 answer a request for lindex
                        // 1 with the second entry, and a request for -1 with the first.
                        if (currItem.FORMATETC.lindex == localFormat.lindex || localFormat.lindex == -1)
                        {
                            dataObject = currItem;
                            break;
                        }
                    }
                }

                if (dataObject != null)
                {
                    // In synchronous mode the first request for the Unicode descriptor block marks
                    // the start of a transfer. _inOperation keeps repeated requests from invoking
                    // the start action again.
                    if (!IsAsynchronous && (FILEDESCRIPTORW == dataObject.FORMATETC.cfFormat) && !_inOperation)
                    {
                        _inOperation = true;
                        _startAction?.Invoke(this);
                    }

                    // The producer runs on every request, so a fresh HGLOBAL or stream is built
                    // each time.
                    Tuple<IntPtr, int, TYMED> getData = dataObject.GetData();
                    errorCode = getData.Item2;

                    if (Win32.SUCCEEDED(errorCode))
                    {
                        medium.unionmember = getData.Item1;
                        medium.tymed = getData.Item3;
                        // For stream entries the interface pointer is also placed in
                        // pUnkForRelease; other media get a zero release pointer.
                        medium.pUnkForRelease = getData.Item3 == TYMED.TYMED_ISTREAM ? getData.Item1 : IntPtr.Zero;
                    }
                }
                else
                {
                    errorCode = DV_E_FORMATETC;
                }
            }

            // Any failure, from the query, the lookup or the producer, reaches the COM caller as a
            // thrown HRESULT.
            if (!Win32.SUCCEEDED(errorCode))
            {
                Marshal.ThrowExceptionForHR(errorCode);
            }
        }

        /// <summary>
        /// Same lookup and synchronous-start rule as GetData, but the entry writes into the medium
        /// the caller supplied instead of returning a new one.
        /// </summary>
        void System.Runtime.InteropServices.ComTypes.IDataObject.GetDataHere(ref FORMATETC format, ref STGMEDIUM medium)
        {
            var query = (System.Runtime.InteropServices.ComTypes.IDataObject)this;

            var errorCode = query.QueryGetData(ref format);
            if (Win32.SUCCEEDED(errorCode))
            {
                var localFormat = format;
                DataObject? dataObject = null;
                foreach (var currItem in _dataObjects)
                {
                    if (currItem.FORMATETC.cfFormat == localFormat.cfFormat &&
                        currItem.FORMATETC.dwAspect == localFormat.dwAspect &&
                        (currItem.FORMATETC.tymed & localFormat.tymed) != 0)
                    {
                        if (currItem.FORMATETC.lindex == localFormat.lindex || localFormat.lindex == -1)
                        {
                            dataObject = currItem;
                            break;
                        }
                    }
                }

                if (dataObject != null)
                {
                    if (!IsAsynchronous && (FILEDESCRIPTORW == dataObject.FORMATETC.cfFormat) && !_inOperation)
                    {
                        _inOperation = true;
                        _startAction?.Invoke(this);
                    }

                    errorCode = dataObject.GetDataHere(medium);
                }
                else
                {
                    errorCode = DV_E_FORMATETC;
                }
            }

            if (!Win32.SUCCEEDED(errorCode))
            {
                Marshal.ThrowExceptionForHR(errorCode);
            }
        }

        /// <summary>
        /// Scans every entry and records how far each one matches, from clipboard format alone, to
        /// format and aspect, to format, aspect and a shared medium bit.
        /// </summary>
        int System.Runtime.InteropServices.ComTypes.IDataObject.QueryGetData(ref FORMATETC format)
        {
            FORMATETC xformat = format;

            bool formatMatch = false;
            bool alarm = false;
            bool arm = false;

            foreach (DataObject dataObject in _dataObjects)
            {
                if (dataObject.FORMATETC.cfFormat == xformat.cfFormat)
                {
                    formatMatch = true;
                    if (dataObject.FORMATETC.dwAspect == xformat.dwAspect)
                    {
                        arm = true;
                        if ((dataObject.FORMATETC.tymed & xformat.tymed) != 0) alarm = true;
                    }
                }
            }

            // No entry with this clipboard format gives DV_E_FORMATETC. Any case where no single
            // entry matches format, aspect and medium together gives DV_E_TYMED.
            if (!formatMatch) return DV_E_FORMATETC;
            if (!alarm) return DV_E_TYMED;
            if (!arm) return DV_E_DVASPECT;

            return S_OK;
        }

        void System.Runtime.InteropServices.ComTypes.IDataObject.SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release)
        {
            bool response = false;
            // Only content-aspect HGLOBAL data is accepted, and the medium must say HGLOBAL as
            // well. Everything else falls through to the exception at the end.
            if (formatIn.dwAspect == DVASPECT.DVASPECT_CONTENT && formatIn.tymed == TYMED.TYMED_HGLOBAL && medium.tymed == formatIn.tymed)
            {
                nint getHandle = Win32.GlobalLock(medium.unionmember);
                if (IntPtr.Zero != getHandle)
                {
                    try
                    {
                        // The whole block size reported by GlobalSize is copied, and the copy is
                        // stored as a new byte-array entry. A format that is already present
                        // therefore gains a second entry rather than being replaced.
                        var dataSize = (int)Win32.GlobalSize(getHandle).ToUInt32();
                        byte[] data = new byte[dataSize];
                        Marshal.Copy(getHandle, data, 0, dataSize);
                        SetData(formatIn.cfFormat, data);
                        response = true;
                    }
                    finally
                    {
                        _ = Win32.GlobalUnlock(medium.unionmember);
                    }
                }

                // With release true, this object takes ownership of the caller's HGLOBAL and frees
                // it after copying.
                if (release) Win32.GlobalFree(medium.unionmember);
            }

            // In synchronous mode, the drop target reporting Performed DropEffect ends the
            // transfer. This check runs even when the data above was not stored, and it comes
            // before the throw.
            if (!IsAsynchronous && (PERFORMEDDROPEFFECT == formatIn.cfFormat) && _inOperation)
            {
                _endAction?.Invoke(this);
                _inOperation = false;
            }

            // Data that was not stored reaches COM callers as a failed HRESULT through the thrown
            // NotImplementedException.
            if (!response)
            {
                throw new NotImplementedException();
            }
        }

        public void SetText(string text)
        {
            // The terminating NUL is part of the stored bytes, because clipboard text formats are
            // expected to be NUL-terminated.
            string textWithZeroPad = text + "\0";

            SetData(
                (short)DataFormats.GetFormat(DataFormats.UnicodeText).Id,
                Encoding.Unicode.GetBytes(textWithZeroPad));

            // The same text is also offered as 8-bit text, encoded with the encoding returned for
            // code page 0.
            SetData(
                (short)DataFormats.GetFormat(DataFormats.Text).Id,
                Encoding.GetEncoding(0).GetBytes(textWithZeroPad));
        }

        /// <summary>
        /// Provide the HTML text in CF_HTML format
        ///
        /// The clipboard HTML format is described here:
        /// http://msdn.microsoft.com/en-us/library/aa767917(VS.85).aspx
        /// http://msdn.microsoft.com/en-us/library/Aa767947.aspx
        /// http://msdn.microsoft.com/en-us/library/ms649015(VS.85).aspx
        ///
        /// clipboard format details can be found here
        /// http://msdn.microsoft.com/en-us/library/ms649015(VS.85).aspx
        /// http://www.adobe.com/devnet/dreamweaver/articles/dw_applications_03.html
        /// </summary>
        public static byte[] BuildHtmlFragment(string text)
        {
            // Builds the bytes of the CF_HTML clipboard layout. A text header gives byte offsets
            // of the HTML document and of the fragment inside it.
            Encoding encoding = Encoding.UTF8;
            string headerTemplate =
                "Version:0.9\r\n" +
                "StartHTML:{0:00000000}\r\n" +
                "EndHTML:{1:00000000}\r\n" +
                "StartFragment:{2:00000000}\r\n" +
                "EndFragment:{3:00000000}\r\n";

            string startFragment = "<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + encoding.WebName + "\">\r\n<title>HTML clipboard</title>\r\n</head>\r\n<body>\r\n<!--StartFragment-->";
            string endFragment = "<!--EndFragment-->\r\n</body>\r\n</html>\r\n";

            // perform dummy header format to get the actual length of the final clipboard header and then put the right figures in it and return
            string header = string.Format(headerTemplate, 0, 0, 0, 0);
            // Formatting with zeros gives the header's final byte length, because every number is
            // padded to eight digits. Here that is 13 + 20 + 18 + 24 + 22 = 97 bytes, and it stays
            // 97 as long as each offset is below 100,000,000.
            int headerLength = encoding.GetByteCount(header);

            int startFragmentLength = encoding.GetByteCount(startFragment);
            int htmlLength = encoding.GetByteCount(text);
            int endFragmentLength = encoding.GetByteCount(endFragment);

            // calc the clipboard html header string values
            int startHTML = headerLength;
            // Offsets are UTF-8 byte counts, not character counts. With S = startFragment bytes, E
            // = endFragment bytes and text "abc" (3 bytes): StartHTML = 97, StartFragment = 97+S,
            // EndFragment = 97+S+3, EndHTML = 97+S+3+E.
            int endHTML = headerLength + startFragmentLength + htmlLength + endFragmentLength;
            int startFragmentHtml = headerLength + startFragmentLength;
            int endFragmentHtml = headerLength + startFragmentLength + htmlLength;

            header = string.Format(headerTemplate, startHTML, endHTML, startFragmentHtml, endFragmentHtml);
            return encoding.GetBytes(header + startFragment + text + endFragment);
        }

        /// <summary>
        /// Adds an HGLOBAL entry whose bytes come from a callback that runs on every request, not
        /// once. Useful for content computed only when a consumer asks for it.
        /// </summary>
        public void SetData(short dataFormat, BaseDataObject.Func<byte[]> getData)
        {
            _dataObjects.Add(
                new DataObject
                {
                    FORMATETC = new FORMATETC
                    {
                        cfFormat = dataFormat,
                        ptd = IntPtr.Zero,
                        dwAspect = DVASPECT.DVASPECT_CONTENT,
                        lindex = -1,
                        tymed = TYMED.TYMED_HGLOBAL,
                    },
                    GetData = () =>
                    {
                        byte[] value = getData();
                        // A new zero-filled moveable block of exactly value.Length bytes is made
                        // on each call, and its handle goes out in the medium.
                        nint getDataHandle = Win32.GlobalAlloc(GMEM_MOVEABLE | GMEM_ZEROINIT, new UIntPtr((uint)value.Length));
                        nint getDataPtr = Win32.GlobalLock(getDataHandle);
                        Marshal.Copy(value, 0, getDataPtr, value.Length);
                        Win32.GlobalUnlock(getDataHandle);

                        return new Tuple<nint, int, TYMED>(getDataHandle, Win32.S_OK, TYMED.TYMED_HGLOBAL);
                    },
                    GetDataHere = medium =>
                    {
                        if (medium.tymed == TYMED.TYMED_HGLOBAL)
                        {
                            byte[] value = getData();
                            // The caller's block is resized to the payload size and then filled. A
                            // zero result from the reallocation becomes an OutOfMemoryException
                            // instead of an HRESULT.
                            nint getDataHandle = Win32.GlobalReAlloc(medium.unionmember, (nint)value.Length, GMEM_MOVEABLE | GMEM_SHARE);
                            if (IntPtr.Zero == getDataHandle)
                            {
                                throw new OutOfMemoryException();
                            }

                            nint getDataPtr = Win32.GlobalLock(getDataHandle);
                            Marshal.Copy(value, 0, getDataPtr, value.Length);
                            Win32.GlobalUnlock(getDataHandle);

                            return Win32.S_OK;
                        }
                        // Any medium other than HGLOBAL is refused with E_FAIL.
                        return E_FAIL;
                    },
                    GetStream = () =>
                    {
                        byte[] value = getData();
                        return new MemoryStream(value);
                    },
                });
        }

        /// <summary>
        /// Like the callback overload, but the entry keeps a reference to the given array, so each
        /// request copies the array's contents at that moment.
        /// </summary>
        public void SetData(short dataFormat, byte[] data)
        {
            _dataObjects.Add(
                new DataObject
                {
                    FORMATETC = new FORMATETC
                    {
                        cfFormat = dataFormat,
                        ptd = IntPtr.Zero,
                        dwAspect = DVASPECT.DVASPECT_CONTENT,
                        lindex = -1,
                        tymed = TYMED.TYMED_HGLOBAL,
                    },
                    GetData = () =>
                    {
                        IntPtr getDataHandle = Win32.GlobalAlloc(GMEM_MOVEABLE | GMEM_ZEROINIT, new UIntPtr((uint)data.Length));
                        IntPtr getDataPtr = Win32.GlobalLock(getDataHandle);
                        Marshal.Copy(data, 0, getDataPtr, data.Length);
                        Win32.GlobalUnlock(getDataHandle);

                        return new Tuple<nint, int, TYMED>(getDataHandle, Win32.S_OK, TYMED.TYMED_HGLOBAL);
                    },
                    GetDataHere = medium =>
                    {
                        if (medium.tymed == TYMED.TYMED_HGLOBAL)
                        {
                            nint getDataHandle = Win32.GlobalReAlloc(medium.unionmember, (nint)data.Length, GMEM_MOVEABLE | GMEM_SHARE);
                            if (IntPtr.Zero == getDataHandle)
                            {
                                throw new OutOfMemoryException();
                            }

                            nint getDataPtr = Win32.GlobalLock(getDataHandle);
                            Marshal.Copy(data, 0, getDataPtr, data.Length);
                            Win32.GlobalUnlock(getDataHandle);

                            return Win32.S_OK;
                        }
                        return E_FAIL;
                    },
                    GetStream = () => new MemoryStream(data),
                });
        }

        /// <summary>
        /// Adds a stream entry for one item of a multi-item format, with lindex set to index. The
        /// stream factory is called each time the data is requested.
        /// </summary>
        public void SetData(short dataFormat, int index, BaseDataObject.Func<Stream> getStream)
        {
            _dataObjects.Add(
                new DataObject
                {
                    FORMATETC = new FORMATETC
                    {
                        cfFormat = dataFormat,
                        ptd = IntPtr.Zero,
                        dwAspect = DVASPECT.DVASPECT_CONTENT,
                        lindex = index,
                        tymed = TYMED.TYMED_ISTREAM,
                    },
                    GetData = () => new Tuple<nint, int, TYMED>(DeferredComStream.Create(() => getStream()), Win32.S_OK, TYMED.TYMED_ISTREAM),
                    GetDataHere = medium =>
                    {
                        if (medium.tymed == TYMED.TYMED_ISTREAM)
                        {
                            // The caller owns the target stream. A runtime wrapper is obtained for
                            // its pointer, the factory's stream is copied into it, and the wrapper
                            // is released, while both managed streams are disposed by the using
                            // blocks.
                            IStream managedStream = (IStream)Marshal.GetObjectForIUnknown(medium.unionmember);

                            using (var managedStreamWrapper = new IStreamWrapper(managedStream))
                            using (Stream s = getStream())
                            {
                                StreamHelper.CopyStream(s, managedStreamWrapper);
                            }

                            _ = Marshal.ReleaseComObject(managedStream);

                            return Win32.S_OK;
                        }

                        return E_FAIL;
                    },
                    GetStream = getStream,
                });
        }

        /// <summary>
        /// Publishes a virtual file group. The ANSI and Unicode descriptor blocks list the files in
        /// array order, and each file gets a FileContents entry whose lindex is its position in
        /// that array, the index by which a consumer asks for one file's contents.
        /// </summary>
        public void SetData(IFileDescriptor[] fileDescriptors)
        {
            SetFiledescriptorAnsi(fileDescriptors);
            SetFiledescriptorUnicode(fileDescriptors);
            int index = 0;
            foreach (IFileDescriptor fileDescriptor in fileDescriptors)
            {
                SetData(FILECONTENTS, index, fileDescriptor.GetStream);
                index++;
            }
        }

        /// <summary>
        /// Lays out one byte buffer with a FILEGROUPDESCRIPTOR holding the item count, followed by
        /// one FILEDESCRIPTORW per file. Each write moves currentPointerOffset forward by that
        /// struct's marshalled size.
        /// </summary>
        private void SetFiledescriptorUnicode(IFileDescriptor[] fileDescriptors)
        {
            // Generate memory pointer containing file descriptors
            var fileDescriptorPtrSize = Marshal.SizeOf<FILEDESCRIPTORW>();
            var groupDescriptorPtrSize = Marshal.SizeOf<FILEGROUPDESCRIPTOR>();
            var pointer = new byte[groupDescriptorPtrSize + (fileDescriptorPtrSize * fileDescriptors.Length)];
            var currentPointerOffset = 0;
            StructureBytes(pointer, new FILEGROUPDESCRIPTOR { cItems = (uint)fileDescriptors.Length }, ref currentPointerOffset);

            foreach (IFileDescriptor fileDescriptor in fileDescriptors)
            {
                // The name is passed through PathUtils.CreateValidFilename before it goes into
                // cFileName.
                var fileDescriptorName = PathUtils.CreateValidFilename(fileDescriptor.Name);
                var fileDescriptorStruct = new FILEDESCRIPTORW { cFileName = fileDescriptorName };
                // FD_UNICODE is set only in this wide-character block; the ANSI block leaves it
                // out.
                fileDescriptorStruct.dwFlags |= Win32.FD_UNICODE;
                // Times are written, and their flags set, only when at least one timestamp exists
                // and passes the FILETIME range check.
                if (TryGetTimestampsUtc(fileDescriptor, out DateTime createTimeStampUtc, out DateTime changeTimeStampUtc))
                {
                    fileDescriptorStruct.dwFlags |= Win32.FD_CREATETIME | Win32.FD_WRITESTIME;
                    fileDescriptorStruct.ftCreationTime = ToFileTime(createTimeStampUtc);
                    fileDescriptorStruct.ftLastWriteTime = ToFileTime(changeTimeStampUtc);
                }
                if (fileDescriptor.Length != null)
                {
                    fileDescriptorStruct.dwFlags |= Win32.FD_FILESIZE;
                    // A 64-bit length is split into two 32-bit halves. Example: 5,000,000,000
                    // gives low 705,032,704 and high 1. The ?? 0 fallback is never taken here,
                    // because Length was checked to be non-null.
                    fileDescriptorStruct.nFileSizeLow = (uint?)(fileDescriptor.Length & (long)uint.MaxValue) ?? 0;
                    fileDescriptorStruct.nFileSizeHigh = (uint?)(fileDescriptor.Length >> 32) ?? 0;
                }
                StructureBytes(pointer, fileDescriptorStruct, ref currentPointerOffset);
            }

            // Provide Copy interface with data for file descriptors
            SetData(FILEDESCRIPTORW, pointer);
        }

        /// <summary>
        /// Same layout and rules as the Unicode block, using FILEDESCRIPTOR and without the
        /// FD_UNICODE flag.
        /// </summary>
        private void SetFiledescriptorAnsi(IFileDescriptor[] fileDescriptors)
        {
            // Generate memory pointer containing file descriptors
            var fileDescriptorPtrSize = Marshal.SizeOf<FILEDESCRIPTOR>();
            var groupDescriptorPtrSize = Marshal.SizeOf<FILEGROUPDESCRIPTOR>();
            var pointer = new byte[groupDescriptorPtrSize + (fileDescriptorPtrSize * fileDescriptors.Length)];
            var currentPointerOffset = 0;
            StructureBytes(pointer, new FILEGROUPDESCRIPTOR { cItems = (uint)fileDescriptors.Length }, ref currentPointerOffset);

            foreach (IFileDescriptor fileDescriptor in fileDescriptors)
            {
                var fileDescriptorName = PathUtils.CreateValidFilename(fileDescriptor.Name);
                var fileDescriptorStruct = new FILEDESCRIPTOR { cFileName = fileDescriptorName };
                if (TryGetTimestampsUtc(fileDescriptor, out DateTime createTimeStampUtc, out DateTime changeTimeStampUtc))
                {
                    fileDescriptorStruct.dwFlags |= Win32.FD_CREATETIME | Win32.FD_WRITESTIME;
                    fileDescriptorStruct.ftCreationTime = ToFileTime(createTimeStampUtc);
                    fileDescriptorStruct.ftLastWriteTime = ToFileTime(changeTimeStampUtc);
                }
                if (fileDescriptor.Length != null)
                {
                    fileDescriptorStruct.dwFlags |= Win32.FD_FILESIZE;
                    fileDescriptorStruct.nFileSizeLow = (uint?)(fileDescriptor.Length & (long)uint.MaxValue) ?? 0;
                    fileDescriptorStruct.nFileSizeHigh = (uint?)(fileDescriptor.Length >> 32) ?? 0;
                }
                StructureBytes(pointer, fileDescriptorStruct, ref currentPointerOffset);
            }
            // Provide Copy interface with data for file descriptors
            SetData(FILEDESCRIPTOR, pointer);
        }

        /// <summary>
        /// Returns false when neither time is set. When only one is set, it fills both outputs.
        /// Example: only ChangeTimeUtc set to some UTC time yields that time as both creation and
        /// last-write time.
        /// </summary>
        private static bool TryGetTimestampsUtc(IFileDescriptor fileDescriptor, out DateTime createTimeUtc, out DateTime changeTimeUtc)
        {
            if (fileDescriptor.CreateTimeUtc == null && fileDescriptor.ChangeTimeUtc == null)
            {
                createTimeUtc = default;
                changeTimeUtc = default;
                return false;
            }

            // Taken when exactly one time is present; the null-forgiving operator relies on the
            // check above, which guarantees ChangeTimeUtc is set whenever CreateTimeUtc is null.
            DateTime fallbackTimeUtc = fileDescriptor.CreateTimeUtc ?? fileDescriptor.ChangeTimeUtc!.GetValueOrDefault();
            if (fileDescriptor.CreateTimeUtc != null && fileDescriptor.ChangeTimeUtc != null)
            {
                createTimeUtc = NormalizeToUtc(fileDescriptor.CreateTimeUtc.GetValueOrDefault());
                changeTimeUtc = NormalizeToUtc(fileDescriptor.ChangeTimeUtc.GetValueOrDefault());
                // Both times must lie at or after the FILETIME epoch, otherwise no times are
                // written at all.
                return IsValidFileTimeUtc(createTimeUtc) && IsValidFileTimeUtc(changeTimeUtc);
            }

            createTimeUtc = NormalizeToUtc(fallbackTimeUtc);
            changeTimeUtc = createTimeUtc;
            return IsValidFileTimeUtc(createTimeUtc);
        }

        /// <summary>
        /// Converts to 100-nanosecond ticks since 1601 UTC and splits them into the two 32-bit
        /// halves. The unchecked casts keep the bit pattern even when the low half does not fit a
        /// positive int.
        /// </summary>
        private static System.Runtime.InteropServices.ComTypes.FILETIME ToFileTime(DateTime utcDateTime)
        {
            long fileTime = NormalizeToUtc(utcDateTime).ToFileTimeUtc();
            return new System.Runtime.InteropServices.ComTypes.FILETIME
            {
                dwLowDateTime = unchecked((int)(fileTime & 0xFFFFFFFF)),
                dwHighDateTime = unchecked((int)(fileTime >> 32)),
            };
        }

        /// <summary>
        /// Unspecified kinds are taken as already UTC, not converted; local times are converted.
        /// </summary>
        private static DateTime NormalizeToUtc(DateTime dateTime)
        {
            return dateTime.Kind switch
            {
                DateTimeKind.Utc => dateTime,
                DateTimeKind.Unspecified => DateTime.SpecifyKind(dateTime, DateTimeKind.Utc),
                _ => dateTime.ToUniversalTime()
            };
        }

        /// <summary>
        /// FromFileTimeUtc(0) is the FILETIME epoch, 1601-01-01 UTC. Earlier dates would make
        /// ToFileTimeUtc throw, so they are filtered out first.
        /// </summary>
        private static bool IsValidFileTimeUtc(DateTime utcDateTime)
        {
            return NormalizeToUtc(utcDateTime) >= DateTime.FromFileTimeUtc(0);
        }

        /// <summary>
        /// Each setter appends a new 4-byte HGLOBAL entry and does not replace the earlier one;
        /// null is stored as 0. The getter reads the most recently added entry.
        /// </summary>
        public System.Windows.Forms.DragDropEffects? PasteSucceeded
        {
            get { return GetDropEffect(PASTESUCCEEDED); }
            set { SetData(PASTESUCCEEDED, BitConverter.GetBytes((uint)(value ?? 0))); }
        }

        public System.Windows.Forms.DragDropEffects? PerformedDropEffect
        {
            get { return GetDropEffect(PERFORMEDDROPEFFECT); }
            set { SetData(PERFORMEDDROPEFFECT, BitConverter.GetBytes((uint)(value ?? 0))); }
        }

        public System.Windows.Forms.DragDropEffects? PreferredDropEffect
        {
            get { return GetDropEffect(PREFERREDDROPEFFECT); }
            set { SetData(PREFERREDDROPEFFECT, BitConverter.GetBytes((uint)(value ?? 0))); }
        }

        /// <summary>
        /// Without a break, the loop leaves the last matching entry selected, so the latest setter
        /// value wins.
        /// </summary>
        private System.Windows.Forms.DragDropEffects? GetDropEffect(short format)
        {
            DataObject? dataObject = null;
            foreach (DataObject currItem in _dataObjects)
            {
                if (format == currItem.FORMATETC.cfFormat &&
                    DVASPECT.DVASPECT_CONTENT == currItem.FORMATETC.dwAspect &&
                    TYMED.TYMED_HGLOBAL == currItem.FORMATETC.tymed)
                {
                    dataObject = currItem;
                }
            }

            if (dataObject != null)
            {
                Tuple<IntPtr, int, TYMED> getData = dataObject.GetData();
                if (Win32.SUCCEEDED(getData.Item2))
                {
                    nint getHandle = Win32.GlobalLock(getData.Item1);
                    if (IntPtr.Zero != getHandle)
                    {
                        try
                        {
                            int dataSize = (int)Win32.GlobalSize(getHandle).ToUInt32();
                            // Only a block of exactly 4 bytes is read as an effect value; any
                            // other size returns null.
                            if (4 == dataSize)
                            {
                                byte[] data = new byte[dataSize];
                                Marshal.Copy(getHandle, data, 0, dataSize);
                                return (DragDropEffects)BitConverter.ToUInt32(data, 0);
                            }
                        }
                        finally
                        {
                            _ = Win32.GlobalUnlock(getData.Item1);
                        }
                    }
                }
            }

            return null;
        }

        void IAsyncOperation.SetAsyncMode(int fDoOpAsync)
        {
            // The shell calls this to say whether it will extract asynchronously. Any nonzero
            // value counts as true.
            IsAsynchronous = fDoOpAsync != 0;
        }

        void IAsyncOperation.GetAsyncMode(out int pfIsOpAsync)
        {
            // Reports -1 for true and 0 for false.
            pfIsOpAsync = IsAsynchronous ? -1 : 0;
        }

        /// <summary>
        /// Asynchronous path: the shell brackets extraction with StartOperation and EndOperation,
        /// which run the same actions the synchronous path runs from GetData and SetData.
        /// </summary>
        void IAsyncOperation.StartOperation(IBindCtx pbcReserved)
        {
            _inOperation = true;
            _startAction?.Invoke(this);
        }

        #region IAsyncOperation Members

        void IAsyncOperation.InOperation(out int pfInAsyncOp)
        {
            pfInAsyncOp = _inOperation ? -1 : 0;
        }

        void IAsyncOperation.EndOperation(int hResult, IBindCtx pbcReserved, uint dwEffects)
        {
            _endAction?.Invoke(this);
            _inOperation = false;
        }

        #endregion

        #region IDataObject Members

        /// <summary>
        /// Managed lookups key on the type's full name, so GetData(typeof(X)) finds objects stored
        /// by SetData(object) or SetData(Type, object) for the same type.
        /// </summary>
        public object? GetData(Type format)
        {
            string? type = format?.FullName;

            if (type == null)
            {
                return null;
            }

            return GetData(type);
        }

        public object? GetData(string format)
        {
            return GetData(format, true);
        }

        public object? GetData(string format, bool autoConvert)
        {
            // Managed objects are searched before the native entries, so a name present in both
            // returns the managed object.
            if (_managedDataObjects.TryGetValue(format, out object? obj))
            {
                return obj;
            }

            // Native HGLOBAL entries come back as a MemoryStream over a copy of their bytes. The
            // first matching entry decides the result, and a failed producer returns null.
            var getFormat = (short)DataFormats.GetFormat(format).Id;
            foreach (DataObject dataObject in _dataObjects)
            {
                if (dataObject.FORMATETC.cfFormat == getFormat &&
                    DVASPECT.DVASPECT_CONTENT == dataObject.FORMATETC.dwAspect &&
                    TYMED.TYMED_HGLOBAL == dataObject.FORMATETC.tymed)
                {
                    Tuple<IntPtr, int, TYMED> getData = dataObject.GetData();
                    if (Win32.SUCCEEDED(getData.Item2))
                    {
                        nint getHandle = Win32.GlobalLock(getData.Item1);
                        if (IntPtr.Zero != getHandle)
                        {
                            try
                            {
                                var dataSize = (int)Win32.GlobalSize(getHandle).ToUInt32();
                                byte[] data = new byte[dataSize];
                                Marshal.Copy(getHandle, data, 0, dataSize);
                                return new MemoryStream(data);
                            }
                            finally
                            {
                                _ = Win32.GlobalUnlock(getData.Item1);
                            }
                        }
                    }

                    return null!;
                }
            }

            return null;
        }

        public bool GetDataPresent(Type format)
        {
            string? type = format.FullName;
            return type != null && GetDataPresent(type);
        }

        public bool GetDataPresent(string format)
        {
            return GetDataPresent(format, true);
        }

        public bool GetDataPresent(string format, bool autoConvert)
        {
            // Both maps are checked, but native entries are matched on clipboard format alone,
            // whatever their aspect or medium.
            if (_managedDataObjects.ContainsKey(format))
            {
                return true;
            }

            var existingFormat = (short)DataFormats.GetFormat(format).Id;
            foreach (DataObject dataObject in _dataObjects)
            {
                if (dataObject.FORMATETC.cfFormat == existingFormat)
                {
                    return true;
                }
            }

            return false;
        }

        public string[] GetFormats()
        {
            return GetFormats(true);
        }

        public string[] GetFormats(bool autoConvert)
        {
            // Managed names come first, then one name per native entry, so a format with several
            // entries, such as FileContents, is listed once per entry.
            List<string> formats = new List<string>(_dataObjects.Count);

            foreach (string format in _managedDataObjects.Keys)
            {
                formats.Add(format);
            }

            foreach (DataObject dataObject in _dataObjects)
            {
                formats.Add(DataFormats.GetFormat(dataObject.FORMATETC.cfFormat).Name);
            }

            return formats.ToArray();
        }

        public void SetData(object? data)
        {
            if (data != null)
            {
                // Dictionary.Add throws ArgumentException when the key already exists, so storing
                // a second object of the same type or name fails instead of replacing the first.
                // Null data is ignored.
                var type = data.GetType().FullName;
                if (type != null)
                    _managedDataObjects.Add(type, data);
            }
        }

        public void SetData(Type format, object? data)
        {
            if (data != null)
            {
                string? type = format.FullName;
                if (type != null)
                    _managedDataObjects.Add(type, data);
            }
        }

        public void SetData(string format, object? data)
        {
            if (data != null)
                _managedDataObjects.Add(format, data);
        }

        public void SetData(string format, bool autoConvert, object? data)
        {
            if (data != null)
                _managedDataObjects.Add(format, data);
        }

        #endregion

        /// <summary>
        /// Writes a marshalable/unmanaged structure into a byte[] for use with native stuff.
        /// </summary>
        /// <typeparam name="T">Type of structure</typeparam>
        /// <param name="bytes">input byte array. Must have length large enough to accommodate the structure starting from position. </param>
        /// <param name="source">source data</param>
        /// <param name="bytePos">position to write to. Position is incremented by the size of the struct.</param>
        private static void StructureBytes<T>(byte[] bytes, T source, ref int bytePos) where T : struct
        {
            // Marshals the struct into scratch unmanaged memory and copies the bytes into the
            // array at bytePos. The scratch block is freed even when the copy throws, for example
            // when the array is too short.
            int size = Marshal.SizeOf<T>();
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                // fDeleteOld is false because the scratch block is newly allocated and holds no
                // earlier structure to clean up.
                Marshal.StructureToPtr(source, buffer, false);
                Marshal.Copy(buffer, bytes, bytePos, size);
                bytePos += size;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        #region DoDragDrop

        public static DragDropEffects DoDragDrop(
            Control control,
            System.Runtime.InteropServices.ComTypes.IDataObject dataObject,
            DragDropEffects allowedEffects)
        {
            DragDropEffects effect;
            try
            {
                // With TryDoAsyncDragDrop returning false, every platform takes the WinForms drag,
                // passing the data through CreateNativeAwareDataObject first.
                if (!OperatingSystem.IsWindows() ||
                    !TryDoAsyncDragDrop(control, dataObject, allowedEffects, out effect))
                {
                    effect = control.DoDragDrop(CreateNativeAwareDataObject(dataObject), allowedEffects);
                }
            }
            finally
            {
                // A synchronous transfer started during the drag but never ended by a Performed
                // DropEffect report, including one cut short by an exception, still gets its end
                // action here, and the flag is reset.
                if (dataObject is BaseDataObject { IsAsynchronous: false, _inOperation: true } baseDataObject)
                {
                    baseDataObject._endAction?.Invoke(baseDataObject);
                    baseDataObject._inOperation = false;
                }
            }

            return effect;
        }

        [SupportedOSPlatform("windows")]
        private static bool TryDoAsyncDragDrop(
            Control control,
            System.Runtime.InteropServices.ComTypes.IDataObject dataObject,
            DragDropEffects allowedEffects,
            out DragDropEffects finalEffect)
        {
            // The asynchronous shell drag (AsyncDragDataObject) rests on the source-generated COM
            // and drop source of .NET 7+ WinForms, which .NET Framework lacks (left out), so the
            // caller always takes the WinForms drag here.
            finalEffect = DragDropEffects.None;
            return false;
        }

        /// <summary>
        /// Wraps the object in a WinForms DataObject for Control.DoDragDrop. It returns the object
        /// unwrapped when not on Windows, when it lacks the WinForms interface, or when the wrapper
        /// cannot be rewired.
        /// </summary>
        private static object CreateNativeAwareDataObject(
            System.Runtime.InteropServices.ComTypes.IDataObject dataObject)
        {
            if (!OperatingSystem.IsWindows())
            {
                return dataObject;
            }

            if (dataObject is not System.Windows.Forms.IDataObject forwardingDataObject)
            {
                return dataObject;
            }

            var wrapper = new System.Windows.Forms.DataObject(forwardingDataObject);
            if (!TryMakeNativeAware(wrapper, dataObject))
            {
                return dataObject;
            }

            return wrapper;
        }

        /// <summary>
        /// Uses reflection on the WinForms DataObject's private _innerData object. It swaps in a
        /// RuntimeToNativeAdapter over this data object as the native side, and this data object
        /// itself as the runtime side, so COM requests reach the object directly. Returns false
        /// whenever any of these members is absent.
        /// </summary>
        private static bool TryMakeNativeAware(System.Windows.Forms.DataObject wrapper,
            System.Runtime.InteropServices.ComTypes.IDataObject dataObject)
        {
            try
            {
                object? innerData = typeof(System.Windows.Forms.DataObject)
                    .GetField("_innerData", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.GetValue(wrapper);
                if (innerData is null)
                {
                    return false;
                }

                Type innerDataType = innerData.GetType();
                FieldInfo? nativeDataObjectField = innerDataType.GetField(
                    "_nativeDataObject",
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                FieldInfo? runtimeDataObjectField = innerDataType.GetField(
                    "_runtimeDataObject",
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Type? adapterType = innerDataType.GetNestedType(
                    "RuntimeToNativeAdapter",
                    BindingFlags.Public | BindingFlags.NonPublic);
                if (nativeDataObjectField is null || runtimeDataObjectField is null || adapterType is null)
                {
                    return false;
                }

                if (adapterType.IsGenericTypeDefinition)
                {
                    // When the adapter is declared inside a generic type, it is closed over the
                    // same type arguments as the inner-data object.
                    adapterType = adapterType.MakeGenericType(innerDataType.GetGenericArguments());
                }

                object? nativeAdapter = Activator.CreateInstance(
                    adapterType,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    binder: null,
                    args: [dataObject],
                    culture: null);
                // The adapter must fit the field's declared type, otherwise SetValue below would
                // throw.
                if (nativeAdapter is null ||
                    !nativeDataObjectField.FieldType.IsInstanceOfType(nativeAdapter))
                {
                    return false;
                }

                (runtimeDataObjectField.GetValue(innerData) as IDisposable)?.Dispose();
                (nativeDataObjectField.GetValue(innerData) as IDisposable)?.Dispose();
                nativeDataObjectField.SetValue(innerData, nativeAdapter);
                runtimeDataObjectField.SetValue(innerData, dataObject);
            }
            catch (Exception ex) when (ex is MemberAccessException or
                System.Reflection.TargetInvocationException or
                ArgumentException or
                InvalidOperationException)
            {
                return false;
            }

            return true;
        }

        public static System.Windows.Forms.IDataObject? GetClipboardDataObject(out DragDropEffects effect)
        {
            System.Windows.Forms.IDataObject? dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                effect = DragDropEffects.None;
                return null;
            }

            // The preferred effect is read from the data object before UnwrapDataObject is
            // applied, and falls back to Copy when absent.
            effect = GetPreferredDropEffect(dataObject);
            return UnwrapDataObject(dataObject);
        }

        protected static System.Windows.Forms.DragDropEffects GetPreferredDropEffect(
            System.Windows.Forms.IDataObject dataObject)
        {
            object? data = dataObject.GetData("Preferred DropEffect");
            if (data != null)
            {
                // The stored value is read as a MemoryStream whose first four bytes form the
                // effect, matching what GetData(string) returns for native HGLOBAL entries.
                return (DragDropEffects)new BinaryReader((MemoryStream)data).ReadInt32();
            }

            return DragDropEffects.Copy;
        }

        protected void SetDragAndDropImage(System.Drawing.Image image)
        {
            // On macOS with a dark theme the image is tinted white before it is stored.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX) && ThemeManager.Instance
                .GetActiveTheme(default).IsDarkTheme)
            {
                image = CommonPaintUtils.MakeTintedImage(image, Color.White);
            }

            // Stored as a managed object under "DragAndDropImage", so a second call on the same
            // instance throws from Dictionary.Add.
            SetData("DragAndDropImage", image);
        }

        #endregion DoDragDrop

        public System.Windows.Forms.IDataObject AsIDataObject()
        {
            // The cast holds in every case, because CreateNativeAwareDataObject returns either a
            // WinForms DataObject or this instance, and both implement the WinForms interface.
            return (System.Windows.Forms.IDataObject)CreateNativeAwareDataObject(this);
        }

        protected static System.Windows.Forms.IDataObject UnwrapDataObject(System.Windows.Forms.IDataObject dataObject)
        {
            // Returns its argument unchanged.
            return dataObject;
        }
    }
}
