using System.CodeDom.Compiler;

namespace Windows.Win32.Media.MediaFoundation;

/// <include file='MF_MEDIA_ENGINE_CANPLAY.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CANPLAY"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum MF_MEDIA_ENGINE_CANPLAY
{
    /// <include file='MF_MEDIA_ENGINE_CANPLAY.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CANPLAY.MF_MEDIA_ENGINE_CANPLAY_NOT_SUPPORTED"]/*' />
    MF_MEDIA_ENGINE_CANPLAY_NOT_SUPPORTED = 0,
    /// <include file='MF_MEDIA_ENGINE_CANPLAY.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CANPLAY.MF_MEDIA_ENGINE_CANPLAY_MAYBE"]/*' />
    MF_MEDIA_ENGINE_CANPLAY_MAYBE = 1,
    /// <include file='MF_MEDIA_ENGINE_CANPLAY.xml' path='doc/member[@name="MF_MEDIA_ENGINE_CANPLAY.MF_MEDIA_ENGINE_CANPLAY_PROBABLY"]/*' />
    MF_MEDIA_ENGINE_CANPLAY_PROBABLY = 2,
}
