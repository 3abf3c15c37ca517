using System.CodeDom.Compiler;

namespace Windows.Win32.Media.MediaFoundation;

/// <include file='MF_MEDIA_ENGINE_CREATEFLAGS.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CREATEFLAGS"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum MF_MEDIA_ENGINE_CREATEFLAGS : int
{
    /// <include file='MF_MEDIA_ENGINE_CREATEFLAGS.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CREATEFLAGS.MF_MEDIA_ENGINE_AUDIOONLY"]/*' />
    MF_MEDIA_ENGINE_AUDIOONLY = 1,
    /// <include file='MF_MEDIA_ENGINE_CREATEFLAGS.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CREATEFLAGS.MF_MEDIA_ENGINE_WAITFORSTABLE_STATE"]/*' />
    MF_MEDIA_ENGINE_WAITFORSTABLE_STATE = 2,
    /// <include file='MF_MEDIA_ENGINE_CREATEFLAGS.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CREATEFLAGS.MF_MEDIA_ENGINE_FORCEMUTE"]/*' />
    MF_MEDIA_ENGINE_FORCEMUTE = 4,
    /// <include file='MF_MEDIA_ENGINE_CREATEFLAGS.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CREATEFLAGS.MF_MEDIA_ENGINE_REAL_TIME_MODE"]/*' />
    MF_MEDIA_ENGINE_REAL_TIME_MODE = 8,
    /// <include file='MF_MEDIA_ENGINE_CREATEFLAGS.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CREATEFLAGS.MF_MEDIA_ENGINE_DISABLE_LOCAL_PLUGINS"]/*' />
    MF_MEDIA_ENGINE_DISABLE_LOCAL_PLUGINS = 0x10,
    /// <include file='MF_MEDIA_ENGINE_CREATEFLAGS.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CREATEFLAGS.MF_MEDIA_ENGINE_CREATEFLAGS_MASK"]/*' />
    MF_MEDIA_ENGINE_CREATEFLAGS_MASK = 0x1f,
}
