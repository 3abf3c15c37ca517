using System.CodeDom.Compiler;

namespace Windows.Win32.Media.MediaFoundation;

/// <include file='MF_MEDIA_ENGINE_ERR.xml' path='doc/member[@name="MF_MEDIA_ENGINE_ERR"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum MF_MEDIA_ENGINE_ERR
{
    /// <include file='MF_MEDIA_ENGINE_ERR.xml' path='doc/member[@name="MF_MEDIA_ENGINE_ERR.MF_MEDIA_ENGINE_ERR_NOERROR"]/*' />
    MF_MEDIA_ENGINE_ERR_NOERROR = 0,
    /// <include file='MF_MEDIA_ENGINE_ERR.xml' path='doc/member[@name="MF_MEDIA_ENGINE_ERR.MF_MEDIA_ENGINE_ERR_ABORTED"]/*' />
    MF_MEDIA_ENGINE_ERR_ABORTED,
    /// <include file='MF_MEDIA_ENGINE_ERR.xml' path='doc/member[@name="MF_MEDIA_ENGINE_ERR.MF_MEDIA_ENGINE_ERR_NETWORK"]/*' />
    MF_MEDIA_ENGINE_ERR_NETWORK,
    /// <include file='MF_MEDIA_ENGINE_ERR.xml' path='doc/member[@name="MF_MEDIA_ENGINE_ERR.MF_MEDIA_ENGINE_ERR_DECODE"]/*' />
    MF_MEDIA_ENGINE_ERR_DECODE,
    /// <include file='MF_MEDIA_ENGINE_ERR.xml' path='doc/member[@name="MF_MEDIA_ENGINE_ERR.MF_MEDIA_ENGINE_ERR_SRC_NOT_SUPPORTED"]/*' />
    MF_MEDIA_ENGINE_ERR_SRC_NOT_SUPPORTED,
    /// <include file='MF_MEDIA_ENGINE_ERR.xml' path='doc/member[@name="MF_MEDIA_ENGINE_ERR.MF_MEDIA_ENGINE_ERR_ENCRYPTED"]/*' />
    MF_MEDIA_ENGINE_ERR_ENCRYPTED,
}
