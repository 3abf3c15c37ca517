// Replacement for ExceptionDispatchInfo.SetRemoteStackTrace(Exception, string) (.NET 5+ BCL member that net48 lacks and
// no package serves): stores the text as the exception's remote stack trace, which StackTrace then shows before its own
// frames, in the field that .NET Framework's and Mono's System.Exception keep it in.
// A static extension in the System.Runtime.ExceptionServices namespace, so the call binds wherever that namespace is imported.
using System.Reflection;

namespace System.Runtime.ExceptionServices
{
    internal static class ExceptionDispatchInfoExtensions
    {
        private static readonly FieldInfo? RemoteStackTraceField =
            typeof(Exception).GetField("_remoteStackTraceString", BindingFlags.Instance | BindingFlags.NonPublic);

        extension(ExceptionDispatchInfo)
        {
            public static Exception SetRemoteStackTrace(Exception source, string stackTrace)
            {
                if (source == null)
                    throw new ArgumentNullException(nameof(source));
                if (stackTrace == null)
                    throw new ArgumentNullException(nameof(stackTrace));

                RemoteStackTraceField?.SetValue(source, stackTrace + Environment.NewLine);
                return source;
            }
        }
    }
}
