/*
 * Declares two IUnknown-based COM interfaces for language change notifications: a sink object is
 * registered through AdviseSink, and the cookie it returns is what UnadviseSink needs to remove
 * that sink.
 */
using System;
using System.Runtime.InteropServices;

namespace RenriVel.UI.Forms {
  [ComVisible(true)]
  [ComImport(), GuidAttribute("43C9FE15-F494-4C17-9DE2-B8A4AC350AA8"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ITfLanguageProfileNotifySink {
    /// <summary>
    /// bAccept is marshalled as a four-byte Win32 BOOL.
    /// </summary>
    void OnLanguageChange(short langid, [MarshalAs(UnmanagedType.Bool)]out bool bAccept);
    void OnLanguageChanged();
  }
  [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
  [GuidAttribute("4EA48A35-60AE-446F-8FD6-E6A8D82459F7")]
  [ComVisible(true)]
  [ComImport()]
  public interface ITfSource {
    void AdviseSink(ref Guid riid, [MarshalAs(UnmanagedType.Interface)] object obj, out int cookie);
    void UnadviseSink(int cookie);
  }
}
