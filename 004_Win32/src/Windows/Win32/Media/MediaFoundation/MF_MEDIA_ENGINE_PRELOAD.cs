using System.CodeDom.Compiler;

namespace Windows.Win32.Media.MediaFoundation;

/// <include file='MF_MEDIA_ENGINE_PRELOAD.xml' path='doc/member[@name="MF_MEDIA_ENGINE_PRELOAD"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum MF_MEDIA_ENGINE_PRELOAD
{
    /// <include file='MF_MEDIA_ENGINE_PRELOAD.xml' path='doc/member[@name="MF_MEDIA_ENGINE_PRELOAD.MF_MEDIA_ENGINE_PRELOAD_MISSING"]/*' />
    MF_MEDIA_ENGINE_PRELOAD_MISSING = 0,
    /// <include file='MF_MEDIA_ENGINE_PRELOAD.xml' path='doc/member[@name="MF_MEDIA_ENGINE_PRELOAD.MF_MEDIA_ENGINE_PRELOAD_EMPTY"]/*' />
    MF_MEDIA_ENGINE_PRELOAD_EMPTY = 1,
    /// <include file='MF_MEDIA_ENGINE_PRELOAD.xml' path='doc/member[@name="MF_MEDIA_ENGINE_PRELOAD.MF_MEDIA_ENGINE_PRELOAD_NONE"]/*' />
    MF_MEDIA_ENGINE_PRELOAD_NONE = 2,
    /// <include file='MF_MEDIA_ENGINE_PRELOAD.xml' path='doc/member[@name="MF_MEDIA_ENGINE_PRELOAD.MF_MEDIA_ENGINE_PRELOAD_METADATA"]/*' />
    MF_MEDIA_ENGINE_PRELOAD_METADATA = 3,
    /// <include file='MF_MEDIA_ENGINE_PRELOAD.xml' path='doc/member[@name="MF_MEDIA_ENGINE_PRELOAD.MF_MEDIA_ENGINE_PRELOAD_AUTOMATIC"]/*' />
    MF_MEDIA_ENGINE_PRELOAD_AUTOMATIC = 4,
}
