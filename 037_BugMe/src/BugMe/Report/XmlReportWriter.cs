/*
 * Serializes a crash report into an XML tree with product, silent flag, environment, exception
 * chain, module list and optional debug images, in that order. The stream overload sets up an
 * indented UTF-8 writer and hands off to the XmlWriter overload, which emits the whole report
 * element. Exceptions are written recursively, with each stack frame written by its own helper.
 * Local functions inside the exception writer rewrite data keys into element names and escape data
 * values.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace BugMe.Report
{
  public static class XmlReportWriter
  {
    /// <summary>
    /// Builds an indented UTF-8 writer with no XML declaration around the caller's stream, writes
    /// the report, then flushes so the bytes reach the stream before returning.
    /// </summary>
    public static void Write(CrashReport report, Stream stream)
    {
      var settings = new XmlWriterSettings
      {
        CheckCharacters = false,
        Indent = true,
        IndentChars = "  ",
        Encoding = Encoding.UTF8,
        OmitXmlDeclaration = true,
      };

      var writer = XmlWriter.Create(stream, settings);
      Write(report, writer);
      writer.Flush();
    }

    /// <summary>
    /// Writes one complete report element; the caller's writer must be positioned where an element
    /// may start, and the caller does any flushing.
    /// </summary>
    public static void Write(CrashReport report, XmlWriter writer)
    {
      writer.WriteStartElement("report", "http://zaltavik.com/ns/report" );

      writer.WriteStartElement("product");
      writer.WriteElementString("name", report.ProductName);
      writer.WriteElementString("version", report.ProductVersion.ToString());
      writer.WriteEndElement(); // product

      writer.WriteStartElement("silent");
      // WriteValue on a bool gives the XML form "true"/"false", while the module flags below use
      // bool.ToString and produce "True"/"False".
      writer.WriteValue(report.Silent);
      writer.WriteEndElement(); // silent

      writer.WriteStartElement("environment");
      writer.WriteElementString("osversion", report.Environment.OSVersion);
      writer.WriteElementString("frameworkversion", report.Environment.FrameworkVersion);
      writer.WriteElementString("culture", report.Environment.CurrentCulture);
      writer.WriteElementString("uiculture", report.Environment.CurrentUICulture);
      writer.WriteEndElement(); // environment

      WriteException(writer, report.Exception);

      writer.WriteStartElement("modules");
      foreach (var m in report.Modules)
      {
        writer.WriteStartElement("module");
        writer.WriteElementString("name", m.Name);
        writer.WriteElementString("filename", m.FileName);
        writer.WriteElementString("internalname", m.InternalName);
        writer.WriteElementString("originalfilename", m.OriginalFileName);
        writer.WriteElementString("fileversion", m.FileVersion);
        writer.WriteElementString("filedescription", m.FileDescription);
        writer.WriteElementString("product", m.ProductName);
        writer.WriteElementString("productversion", m.ProductVersion);
        writer.WriteElementString("debug", m.IsDebug.ToString());
        writer.WriteElementString("patched", m.IsPatched.ToString());
        writer.WriteElementString("prerelease", m.IsPreRelease.ToString());
        writer.WriteElementString("privatebuild", m.IsPrivateBuild.ToString());
        writer.WriteElementString("specialbuild", m.IsSpecialBuild.ToString());
        writer.WriteElementString("language", m.Language);
        writer.WriteEndElement();
      }
      writer.WriteEndElement(); // modules

      // The debugimages element appears only when there is at least one image; with none, it is
      // left out entirely rather than written empty.
      if (report.DebugImages.Length > 0)
      {
        writer.WriteStartElement("debugimages");

        foreach (var image in report.DebugImages)
        {
          writer.WriteStartElement("debugimage");
          writer.WriteElementString("modulename", image.ModuleName);
          writer.WriteElementString("debugid", image.DebugId);
          // Each optional image field gets a child element only when it is non-null, so readers
          // must treat debugfile, debugchecksum, codefile and codeid as possibly absent.
          if (image.DebugFile != null )
            writer.WriteElementString("debugfile", image.DebugFile);
          if (image.DebugChecksum != null)
            writer.WriteElementString("debugchecksum", image.DebugChecksum);
          if (image.CodeFile != null )
            writer.WriteElementString("codefile", image.CodeFile);
          if (image.CodeId != null)
            writer.WriteElementString("codeid", image.CodeId);
          writer.WriteEndElement(); // debugimage
        }
        writer.WriteEndElement(); // debugimages
      }

      writer.WriteEndElement(); // report
    }

    /// <summary>
    /// Writes one exception element and recurses through InnerException, so a chain of three
    /// exceptions nests two inner elements, each wrapping its own exception element.
    /// </summary>
    private static void WriteException(XmlWriter writer, ExceptionInformation e)
    {
      writer.WriteStartElement("exception");

      writer.WriteElementString("type", e.Type);
      writer.WriteElementString("message", e.Message);
      writer.WriteElementString("source", e.Source);

      writer.WriteStartElement("stack");
      // Any exception thrown while enumerating or writing frames is discarded. The stack element
      // is still closed afterwards, so frames written before the failure stay in the output.
      try
      {
        foreach (var frame in e.StackTrace)
        {
          WriteStackFrame(writer, frame);
        }
      }
      catch { }
      writer.WriteEndElement();

      writer.WriteStartElement("data");
      try
      {
        foreach (var d in e.Data)
        {
          // A null or whitespace-only key becomes "null" before cleanup, so the element name is
          // never empty.
          var key = SanitizeXmlElement(string.IsNullOrWhiteSpace(d.Key) ? "null" : d.Key);
          var value = SanitizeXmlElementValue(d.Value ?? string.Empty);
          writer.WriteElementString(key, value);
        }
      }
      catch { }
      writer.WriteEndElement();

      if (e.InnerException != null)
      {
        writer.WriteStartElement("inner");
        WriteException(writer, e.InnerException);
        writer.WriteEndElement();
      }

      writer.WriteEndElement();


      // Turns a data key into an element name. A name starting with "xml" in any case gets a
      // leading underscore, and each character other than ASCII letters, digits, '_', '-' and '.'
      // becomes '_'. For example, "XmlKey 1!" gives "_XmlKey_1_".
      string SanitizeXmlElement(string s)
      {
        if (s.StartsWith("xml", StringComparison.OrdinalIgnoreCase))
        {
          s = "_" + s;
        }
        var valueBuilder = new StringBuilder();
        foreach (var c in s)
        {
          var v = c switch
          {
            _ when (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') => c,
            '_' or '-' or '.' => c,
            _ => '_'
          };
          valueBuilder.Append(v);
        }
        return valueBuilder.ToString();
      }

      // Escapes a data value, returning the input unchanged when it is null, empty or
      // whitespace-only, or when no character needs replacing.
      string SanitizeXmlElementValue(string str)
      {
        if (string.IsNullOrWhiteSpace(str))
        {
          return str;
        }

        // The builder is created lazily at the first character that needs replacing, so strings
        // with nothing to replace are returned without copying.
        StringBuilder? builder = null;
        for (int i = 0; i < str.Length; i++)
        {
          var c = str[i];
          var v = c switch
          {
            '<' => "&lt;",
            '>' => "&gt;",
            '&' => "&amp;",
            '\0' => "",
            '\r' or '\n' => "<br />",
            '\t' => null,
            _ when c < ' ' && c > '\0' => "&#" + (int)c + ";",
            _ when c == '\x0085' => "&#133;",
            _ => null
          };
          if (v != null)
          {
            if (builder == null) // if we are creating a new string
            {
              // Copies the untouched prefix before appending the replacement. For example, "a<b"
              // reaches '<' at i=1, copies "a", appends "&lt;", and then appends 'b' via the else
              // branch, giving "a&lt;b".
              builder = new StringBuilder(str.Length + v.Length);
              builder.Append(str.Substring(0, i));
              builder.Append(v);
            }
            else
            {
              builder.Append(v);
            }
          }
          else
          {
            builder?.Append(c);
          }

          // A "\r\n" pair is consumed as one break: '\r' already produced "<br />", and skipping
          // the '\n' keeps it from adding a second one.
          if (c == '\r' && i < str.Length - 1 && str[i + 1] == '\n')
          {
            i++; // skipping \n
          }
        }
        return builder == null ? str : builder.ToString();
      }
    }

    /// <summary>
    /// Frames whose Method is null produce no element at all, so the frame count in the output can
    /// be lower than in the source stack.
    /// </summary>
    private static void WriteStackFrame(XmlWriter writer, StackFrameInformation frame)
    {
      var s = frame.Method;
      if (s == null)
      {
        return;
      }

      writer.WriteStartElement("frame");

      writer.WriteStartElement("method");

      writer.WriteElementString("modulename", s.ModuleName ?? string.Empty);
      writer.WriteElementString("metadatatoken", s.MetadataToken.ToString());

      // Without a declaring type, empty assembly and type elements are still written, so every
      // method element has the same children up to the name.
      if (s.DeclaringType != null)
      {
        writer.WriteElementString("assembly", s.DeclaringType.Assembly);
        writer.WriteElementString("type", s.DeclaringType.FullName);
      }
      else
      {
        writer.WriteElementString("assembly", string.Empty);
        writer.WriteElementString("type", string.Empty);
      }

      writer.WriteElementString("name", s.MethodName);

      if (s.GenericArguments != null)
      {
        writer.WriteStartElement("genericarguments");
        foreach (var arg in s.GenericArguments)
        {
          writer.WriteStartElement("argument");
          writer.WriteElementString("assembly", arg.Assembly);
          writer.WriteElementString("type", arg.FullName);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }

      if (s.Parameters != null)
      {
        writer.WriteStartElement("parameters");
        foreach (var p in s.Parameters)
        {
          writer.WriteStartElement("parameter");
          // A parameter with a null Type gets only its name element.
          if (p.Type != null)
          {
            writer.WriteElementString("assembly", p.Type.Assembly);
            writer.WriteElementString("type", p.Type.FullName);
          }
          writer.WriteElementString("name", p.Name);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }

      writer.WriteEndElement();

      // Offsets are written in base 16 without a prefix, so an IL offset of 26 appears as "1a".
      writer.WriteElementString("offset", Convert.ToString(frame.ILOffset, 16));
      writer.WriteElementString("nativeoffset", Convert.ToString(frame.NativeOffset, 16));

      if (frame.FileName != null)
      {
        writer.WriteElementString("filename", frame.FileName);
      }
      // A zero line or column is treated as unknown and omitted, as is a null file name.
      if (frame.FileLine != 0)
      {
        writer.WriteElementString("line", Convert.ToString(frame.FileLine));
      }
      if (frame.FileColumn != 0)
      {
        writer.WriteElementString("column", Convert.ToString(frame.FileColumn));
      }

      writer.WriteEndElement();
    }

  }
}
