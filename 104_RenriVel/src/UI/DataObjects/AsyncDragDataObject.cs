/*
 * Wraps a Windows Forms data object so that a drag started from a control can run through OLE
 * DoDragDrop with asynchronous-transfer support. The class exposes itself to native code through
 * source-generated COM interfaces. Format enumeration is delegated to a separate native data
 * object, advise calls are refused, and async-capability calls are forwarded to an
 * IAsyncOperation. TryDoDragDrop builds a Windows Forms drop source by reflection and gets this
 * object's IDataObject pointer from a private StrategyBasedComWrappers. It passes both to
 * DoDragDrop, then releases the COM references it took.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Versioning;
using System.Windows.Forms;
using WinApi;

namespace RenriVel.UI.DataObjects
{
    [SupportedOSPlatform("windows")]
    [GeneratedComClass]
    internal sealed partial class AsyncDragDataObject
        : DataObject, AsyncDragDataObject.INativeDataObject, AsyncDragDataObject.IDataObjectAsyncCapability
    {
        /// <summary>
        /// HRESULT carried by the COMException that the three advise methods below throw, telling
        /// the OLE caller that change notifications are not offered.
        /// </summary>
        private const int OLE_E_ADVISENOTSUPPORTED = -2147221501;
        /// <summary>
        /// Read from the Guid attribute on INativeDataObject, so it is the IDataObject identifier
        /// that GetComInterface queries for.
        /// </summary>
        private readonly static Guid IID_IDataObject = typeof(INativeDataObject).GUID;
        /// <summary>
        /// Interface identifier of IDropSource; the pointer made from the Windows Forms drop source
        /// is queried for it before it goes to DoDragDrop.
        /// </summary>
        private readonly static Guid IID_IDropSource = new Guid("00000121-0000-0000-C000-000000000046");
        /// <summary>
        /// Source of the enumerator handed out by EnumFormatEtc.
        /// </summary>
        private readonly System.Runtime.InteropServices.ComTypes.IDataObject nativeDataObject;
        /// <summary>
        /// Receives every async-capability call, with bind-context pointers replaced by null.
        /// </summary>
        private readonly IAsyncOperation asyncOperation;

        public AsyncDragDataObject(
            System.Windows.Forms.IDataObject managedDataObject,
            System.Runtime.InteropServices.ComTypes.IDataObject nativeDataObject,
            IAsyncOperation asyncOperation)
            : base(managedDataObject)
        {
            this.nativeDataObject = nativeDataObject;
            this.asyncOperation = asyncOperation;
        }

        /// <summary>
        /// Declared with the HRESULT as the return value rather than thrown, so TryDoDragDrop
        /// decides how to read it.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "DoDragDrop")]
        private static extern int OleDoDragDrop(
            nint pDataObj,
            nint pDropSource,
            int dwOKEffects,
            out int pdwEffect);

        /// <summary>
        /// Returns false only when the Windows Forms internals or the drop source cannot be
        /// obtained; once DoDragDrop is reached it returns true even if the drop failed.
        /// QueryInterface failures are thrown, not reported as false.
        /// </summary>
        public bool TryDoDragDrop(
            Control control,
            DragDropEffects allowedEffects,
            out DragDropEffects finalEffect)
        {
            finalEffect = DragDropEffects.None;

            // This local shadows the static comWrappers field: the drop source is wrapped by the
            // Windows Forms ComWrappers instance, while this object is wrapped by the static field
            // in GetComInterface.
            ComWrappers? comWrappers = WinFormsInternals.ComWrappers;
            object? dropSource = WinFormsInternals.CreateDropSource(control, this);
            if (comWrappers == null || dropSource == null)
            {
                return false;
            }

            // Yields an IUnknown pointer holding one reference, released last in the finally
            // block.
            nint dropSourceComInterface = comWrappers.GetOrCreateComInterfaceForObject(
                dropSource,
                CreateComInterfaceFlags.None);
            // Zero marks a pointer not yet obtained, so the finally block releases only what was
            // acquired.
            nint windowsFormsDropSource = 0;
            nint dataObject = 0;
            try
            {
                Marshal.ThrowExceptionForHR(Marshal.QueryInterface(dropSourceComInterface, in IID_IDropSource, out windowsFormsDropSource));
                dataObject = GetComInterface();
                int effect;
                // Any non-negative HRESULT, for example a drop or a cancel, counts as success and
                // the effect is copied; a negative one leaves finalEffect at None.
                if (OleDoDragDrop(dataObject, windowsFormsDropSource, (int)allowedEffects, out effect) >= 0)
                {
                    finalEffect = (DragDropEffects)effect;
                }

                return true;
            }
            finally
            {
                if (dataObject != 0)
                {
                    Marshal.Release(dataObject);
                }

                if (windowsFormsDropSource != 0)
                {
                    Marshal.Release(windowsFormsDropSource);
                }

                Marshal.Release(dropSourceComInterface);
            }
        }

        /// <summary>
        /// Reaches non-public Windows Forms types by reflection; each lookup runs once per process
        /// through Lazy, and a failed lookup stays cached as null.
        /// </summary>
        static class WinFormsInternals
        {
            private static readonly Lazy<ComWrappers?> comWrappers = new Lazy<ComWrappers?>(GetComWrappers);
            private static readonly Lazy<ConstructorInfo?> dropSourceConstructor = new Lazy<ConstructorInfo?>(GetDropSourceConstructor);

            public static ComWrappers? ComWrappers => comWrappers.Value;

            public static object? CreateDropSource(Control control, DataObject dataObject)
            {
                ConstructorInfo? constructor = dropSourceConstructor.Value;
                if (constructor == null)
                {
                    return null;
                }

                try
                {
                    // Arguments follow the five-parameter signature chosen by
                    // GetDropSourceConstructor: no drag image bitmap, an empty offset and false.
                    return constructor.Invoke([control, dataObject, null, Point.Empty, false]);
                }
                catch (Exception ex) when ((ex is MemberAccessException) || (ex is TargetInvocationException) || (ex is ArgumentException))
                {
                    // Reflection failures become null, so TryDoDragDrop returns false instead of
                    // throwing.
                    return null;
                }
            }

            /// <summary>
            /// Each null-conditional step yields null if the type or property is missing, and the
            /// cast yields null if the value is not a ComWrappers.
            /// </summary>
            private static ComWrappers? GetComWrappers()
                => Type.GetType("WinFormsComWrappers, System.Private.Windows.Core")?
                    .GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic)?
                    .GetValue(null) as ComWrappers;

            private static ConstructorInfo? GetDropSourceConstructor()
            {
                // Picks the first constructor taking a Control, a DataObject, a Bitmap, a Point
                // and a bool; the first two parameters need only accept those types, the last
                // three must match exactly.
                Type? dropSourceType = typeof(Control).Assembly.GetType("System.Windows.Forms.DropSource");
                if (dropSourceType == null)
                {
                    return null;
                }

                return dropSourceType
                    .GetConstructors(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(c =>
                    {
                        ParameterInfo[]? parameters = c.GetParameters();
                        return parameters != null
                            && parameters.Length == 5
                            && parameters[0].ParameterType.IsAssignableFrom(typeof(Control))
                            && parameters[1].ParameterType.IsAssignableFrom(typeof(DataObject))
                            && (parameters[2].ParameterType == typeof(Bitmap))
                            && (parameters[3].ParameterType == typeof(Point))
                            && (parameters[4].ParameterType == typeof(bool));
                    });
            }
        }

        /// <summary>
        /// Returns an IDataObject pointer carrying one reference that the caller owns and must
        /// release, as TryDoDragDrop does.
        /// </summary>
        internal nint GetComInterface()
        {
            // Wrapping through the source-generated StrategyBasedComWrappers exposes this class's
            // GeneratedComInterface implementations.
            nint dataObjectComInterface = comWrappers.GetOrCreateComInterfaceForObject(this, CreateComInterfaceFlags.None);
            try
            {
                nint result;
                Marshal.ThrowExceptionForHR(Marshal.QueryInterface(dataObjectComInterface, in IID_IDataObject, out result));
                return result;
            }
            finally
            {
                // Releasing the IUnknown reference leaves only the one added by QueryInterface, so
                // the returned pointer stays valid.
                Marshal.Release(dataObjectComInterface);
            }
        }

        // IDataObjectAsyncCapability
        void IDataObjectAsyncCapability.SetAsyncMode(int doOpAsync)
        {
            asyncOperation.SetAsyncMode(doOpAsync);
        }

        // IDataObjectAsyncCapability
        void IDataObjectAsyncCapability.GetAsyncMode(out int isOpAsync)
        {
            int result;
            asyncOperation.GetAsyncMode(out result);
            // Any nonzero value is reported as exactly 1, so the native caller sees only 0 or 1.
            isOpAsync = result != 0 ? 1 : 0;
        }

        // IDataObjectAsyncCapability
        void IDataObjectAsyncCapability.StartOperation(nint bindContext)
        {
            // The native bind-context pointer is dropped and null is passed on.
            asyncOperation.StartOperation(null);
        }

        // IDataObjectAsyncCapability
        void IDataObjectAsyncCapability.InOperation(out int inAsyncOp)
        {
            int result;
            asyncOperation.InOperation(out result);
            inAsyncOp = result != 0 ? 1 : 0;
        }

        // IDataObjectAsyncCapability
        void IDataObjectAsyncCapability.EndOperation(int result, nint bindContext, uint effects)
        {
            asyncOperation.EndOperation(result, null, effects);
        }

        // IDataObject
        void INativeDataObject.EnumFormatEtc(uint direction, out nint enumerator)
        {
            // The enumeration comes from the wrapped native data object, not from the managed
            // base; the pointer is made through built-in COM interop and its reference passes to
            // the native caller.
            enumerator = Marshal.GetComInterfaceForObject<IEnumFORMATETC, IEnumFORMATETC>(nativeDataObject.EnumFormatEtc((DATADIR)direction));
        }

        // IDataObject
        unsafe void INativeDataObject.DAdvise(FORMATETC* format, uint advf, nint adviseSink, out uint connection)
        {
            // Throwing here makes the generated wrapper return OLE_E_ADVISENOTSUPPORTED; DUnadvise
            // and EnumDAdvise do the same.
            throw new COMException(null, OLE_E_ADVISENOTSUPPORTED);
        }

        // IDataObject
        void INativeDataObject.DUnadvise(uint connection)
        {
            throw new COMException(null, OLE_E_ADVISENOTSUPPORTED);
        }

        // IDataObject
        void INativeDataObject.EnumDAdvise(out nint enumAdvise)
        {
            throw new COMException(null, OLE_E_ADVISENOTSUPPORTED);
        }

        // IDataObject
        [GeneratedComInterface]
        [Guid("0000010E-0000-0000-C000-000000000046")]
        internal partial interface INativeDataObject
        {
            unsafe void GetData(FORMATETC* format, NativeStgMedium* medium);
            unsafe void GetDataHere(FORMATETC* format, NativeStgMedium* medium);
            /// <summary>
            /// Only QueryGetData keeps its raw HRESULT, so an unavailable format is reported
            /// without an exception.
            /// </summary>
            [PreserveSig]
            unsafe int QueryGetData(FORMATETC* format);
            unsafe void GetCanonicalFormatEtc(FORMATETC* formatIn, FORMATETC* formatOut);
            unsafe void SetData(FORMATETC* format, NativeStgMedium* medium, int release);
            void EnumFormatEtc(uint direction, out nint enumerator);
            unsafe void DAdvise(FORMATETC* format, uint advf, nint adviseSink, out uint connection);
            void DUnadvise(uint connection);
            void EnumDAdvise(out nint enumAdvise);
        }

        [GeneratedComInterface]
        [Guid("3D8B0590-F691-11D2-8EA9-006097DF5BD4")]
        internal partial interface IDataObjectAsyncCapability
        {
            /// <summary>
            /// Methods follow the native vtable order, so their order cannot change; the int flags
            /// stand for native BOOL values.
            /// </summary>
            void SetAsyncMode(int doOpAsync);
            void GetAsyncMode(out int isOpAsync);
            void StartOperation(nint bindContext);
            void InOperation(out int inAsyncOp);
            void EndOperation(int result, nint bindContext, uint effects);
        }

        /// <summary>
        /// Blittable mirror of STGMEDIUM: the storage type, the handle or pointer from the native
        /// union, and the IUnknown responsible for releasing it.
        /// </summary>
        internal struct NativeStgMedium
        {
            public TYMED tymed;
            public nint unionmember;
            public nint pUnkForRelease;
        }

        /// <summary>
        /// Shared by all instances and used only by GetComInterface to wrap this object.
        /// </summary>
        private static readonly StrategyBasedComWrappers comWrappers = new StrategyBasedComWrappers();
    }
}
