/*
 * Declares two native calls into the TalretecZentitleCertification library using the cdecl calling
 * convention: one passes an office version and returns an integer, the other closes.
 */
namespace NalpeironLicensing;

public class DramezaZentitleCertification
{
    [System.Runtime.InteropServices.DllImport("TalretecZentitleCertification", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int DoCertification(int officeVersion);

    [System.Runtime.InteropServices.DllImport("TalretecZentitleCertification", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void CloseCertification();
}
