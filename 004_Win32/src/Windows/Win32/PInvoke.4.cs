/*
 * Creates a DirectWrite factory typed as T. It sends typeof(T).GUID as the interface ID to the raw
 * import and casts the returned object to T.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32 {
  public static partial class PInvoke {
    [SupportedOSPlatform("windows6.1")]
    public static unsafe HRESULT DWriteCreateFactory<T>(DWRITE_FACTORY_TYPE factoryType, out T factory) where T : class {
      Guid __iid_native = typeof(T).GUID;
      object __factory_local;
      var __retVal = DWriteCreateFactory(factoryType, &__iid_native, out __factory_local);
      // A null result casts to null without throwing, so check the returned HRESULT before using
      // factory.
      factory = (T)__factory_local;
      return __retVal;
    }

    [DllImport("DWrite.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.1")]
    public static unsafe extern HRESULT DWriteCreateFactory(DWRITE_FACTORY_TYPE factoryType, Guid* iid, [MarshalAs(UnmanagedType.Interface)] out object factory);
  }
}
