// Stand-in for the TfInputProcessorProfilesInterop interop assembly (imported from the Windows Text
// Services Framework type library): only the input processor profiles coclass ThemeForm creates.
// It is a plain COM import, so on Windows `new` creates the system object; elsewhere creation throws
// and the caller goes without language notifications.
using System.Runtime.InteropServices;

namespace TfInputProcessorProfilesInterop
{
	[ComImport]
	[Guid("33C53A50-F456-4884-B049-85FD643ECFED")]
	public class TFInputProcessorProfilesCoClass
	{
	}
}
