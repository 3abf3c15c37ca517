/*
 * Holds fixed identifiers: a PROPERTYKEY built from a format Guid and property id 2, two uint
 * constants, and two Guids. All are static, so every caller shares the same values.
 */
using System;
using Windows.Win32.Foundation;

namespace Windows.Win32 {
  public static partial class PInvoke {
    public static readonly PROPERTYKEY PKEY_Title = new()
    {
      fmtid = new Guid(0xF29F85E0u, 0x4FF9, 0x1068, 0xAB, 0x91, 0x08, 0x00, 0x2B, 0x27, 0xB3, 0xD9),
      pid = 2
    };

    public const uint MF_VERSION = 131184;
    public const uint MFSTARTUP_FULL = 0;

    public static readonly Guid CLSID_MFMediaEngineClassFactory = new(0xB44392DAu, 0x499B, 0x446B, 0xA4, 0xCB, 0x00, 0x5F, 0xEA, 0xD0, 0xE6, 0xD5);
    public static readonly Guid MF_MEDIA_ENGINE_CALLBACK = new(0xC60381B8u, 0x83A4, 0x41F8, 0xA3, 0xD0, 0xDE, 0x05, 0x07, 0x68, 0x49, 0xA9);
  }
}
