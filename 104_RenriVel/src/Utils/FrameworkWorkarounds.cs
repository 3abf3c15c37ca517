/*
 * Adjusts .NET Framework behavior. Through reflection it clears internal UriParser flags so http
 * and https paths keep escaped dots and slashes. It sets an unreadable default proxy to null, and
 * drops cached time zone data when the system time changes.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Configuration;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

namespace RenriVel.Utils
{
  internal class FrameworkWorkarounds
  {
    private const int MOD_CANONICALIZE_FILEPATH = 0x1000000;
    private const int MOD_UNESCAPE_DOTS_AND_SLASHES = 0x2000000;

    public static void FixUriSchemes()
    {
      // GetSyntax and m_Flags are private framework members; if either is not found, nothing is
      // changed.
      MethodInfo getSyntaxMethod = typeof(UriParser).GetMethod("GetSyntax", BindingFlags.Static | BindingFlags.NonPublic);
      FieldInfo flagsField = typeof(UriParser).GetField("m_Flags", BindingFlags.Instance | BindingFlags.NonPublic);

      if (getSyntaxMethod != null &&
        flagsField != null)
      {
        foreach (string scheme in new[] { "http", "https" })
        {
          UriParser parser = (UriParser)getSyntaxMethod.Invoke(null, new object[] { scheme });
          if (parser != null)
          {
            int flagsValue = (int)flagsField.GetValue(parser);
            // Clear the CanonicalizeAsFilePath and UnEscapeDotsAndSlashes attributes
            if ((flagsValue & MOD_CANONICALIZE_FILEPATH) != 0)
            {
              // Both bits are cleared together, but only when the file-path canonicalization bit
              // is set.
              flagsField.SetValue(parser, flagsValue & ~(MOD_CANONICALIZE_FILEPATH | MOD_UNESCAPE_DOTS_AND_SLASHES));
            }
          }
        }
      }
    }

    public static void FixDefaultProxy()
    {
      try
      {
        // Only reading the property matters: it loads the proxy configuration. A configuration or
        // format error there is handled by setting the default proxy to null.
        IWebProxy systemProxy = WebRequest.DefaultWebProxy;
      }
      catch (ConfigurationException)
      {
        // https://stackoverflow.com/questions/44411242/systemnetwebproxy-throws-configurationerrorsexception
        WebRequest.DefaultWebProxy = null;
      }
      catch (FormatException)
      {
        WebRequest.DefaultWebProxy = null;
      }
    }

    internal static void SystemEvents_TimeChanged(object sender, EventArgs e)
    {
      // Clears TimeZoneInfo's cached zone data so later conversions use the new system settings;
      // the signature matches a SystemEvents.TimeChanged handler.
      TimeZoneInfo.ClearCachedData();
    }
  }
}
