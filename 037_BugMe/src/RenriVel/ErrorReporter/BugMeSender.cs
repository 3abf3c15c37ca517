/*
 * Builds and uploads a crash report: a subject line keyed by a SHA-1 hash of the stack, a short
 * text summary, JSON metadata and a gzip-compressed XML dump, all posted as one multipart request.
 * SendReport first derives the component and hash, then compresses the report into an in-memory
 * stream and posts both parts synchronously. On out-of-memory it compacts the large object heap,
 * collects and retries once. Silent reports swallow other failures; non-silent ones rethrow with
 * the report's details added to the exception data.
 */
using System.IO;
using System.Text;
using System.Text.Json;
using BugMe.Report;
using RenriVel.Streams;
using System;
namespace RenriVel.ErrorReporter;

public static partial class BugMeSender
{
    /// <summary>
    /// Creates a new HttpClient for each call and delegates to the overload that takes one.
    /// </summary>
    public static void SendReport(CrashReport report, ReportEnvelope envelope)
    {
        SendReport(report, envelope, new System.Net.Http.HttpClient());
    }

    public static void SendReport(CrashReport report, ReportEnvelope envelope, System.Net.Http.HttpClient httpClient)
    {
        const string ReportingSiteUrl = "https://reporting.example";

        // Guards the single retry after an out-of-memory failure; a pass that succeeds reaches the
        // break at the end of the loop body.
        bool triedGc = false;
        while (true)
        {
            try
            {
                FindComponentAndHashingKey(report.Exception.StackTrace, report.Exception.Message, report.Exception.Type,
                    out string component, out string hash);
                // Carriage returns and line feeds in the message become spaces, so the subject
                // stays on one line before the bracketed hash.
                string subject = string.Format("{0}: {1} [{2}]", component, report.Exception.Message.Replace('\r', ' ').Replace('\n', ' '), hash);
                string errMsg =
                    $"{report.ProductName} ({report.ProductVersion})\r\nSystem: {report.Environment.OSVersion}, " +
                    $"Framework: {report.Environment.FrameworkVersion}\r\nThe following error has occurred:\r\n" +
                    $"{report.Environment.UserAction}\r\n";


                using var ms = new RenriVel.Streams.ScatteredMemoryStream();
                // The gzip stream is opened with leaveOpen so that disposing it, which writes the
                // remaining compressed data, does not also close the memory stream used below.
                using (var zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
                {
                    XmlReportWriter.Write(report, zip);
                }

                // Rewinds so the upload starts at the first compressed byte.
                ms.Position = 0;
                var data = new BugReportDto
                {
                    Subject = subject,
                    Guid = envelope.UserIdentifier,
                    HwGuid = envelope.MachineIdentifier,
                    Description = envelope.Message,
                    Email = envelope.ContactAddress,
                    MachineName = Environment.MachineName,
                    ErrorMessage = errMsg,
                    IsSilent = report.Silent
                };
                var bugReportDtoJson = JsonSerializer.Serialize(data, BugMeSenderJsonSourceGenerationContext.Default.BugReportDto);
                using var content = new System.Net.Http.MultipartFormDataContent();
                using var json = new System.Net.Http.StringContent(bugReportDtoJson, Encoding.UTF8);
                using var file = new System.Net.Http.StreamContent(ms);
                content.Add(json, "json");
                // The "file" part carries the gzip-compressed XML under the file name
                // error_report.xml.
                content.Add(file, "file", "error_report.xml");
                var endpointUrl = ReportingSiteUrl + "/api/report-bug";
                // Blocks on the post and disposes the response without reading it.
                httpClient.PostAsync(endpointUrl, content).GetAwaiter().GetResult().Dispose();
            }
            catch (OutOfMemoryException)
            {
                if (!triedGc)
                {
                    triedGc = true;
                    System.Runtime.GCSettings.LargeObjectHeapCompactionMode =
                        System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                    System.GC.Collect();
                    continue; // Retry once
                }

                // On a second out-of-memory failure a silent report falls through to the break and
                // is dropped.
                if (!report.Silent)
                    throw; // Don't hide OOM when not in silent
            }
            catch (Exception) when (report.Silent)
            {
                // Swallow all exceptions when silent reports are requested
            }
            catch (Exception ex)
            {
                try
                {
                    // Adds the report's silent flag and message to the exception being rethrown;
                    // any failure while doing so is ignored, so the original exception still
                    // propagates.
                    ex.Data["OriginalReport.Silent"] = report.Silent;
                    ex.Data["OriginalReport.Exception.Message"] = report.Exception.Message;
                }
                catch
                {
                }

                throw;
            }

            break;
        }
    }

    /// <summary>
    /// Sets component to the first frame type starting with "RenriVel.", or leaves it "Unknown"
    /// when there is none, and returns a Base64 SHA-1 hash that identifies the crash site.
    /// </summary>
    private static void FindComponentAndHashingKey(
        StackFrameInformation[] frames,
        string exceptionMessage,
        string initialKey,
        out string component,
        out string hash)
    {
        component = "Unknown";
        using var sha1 = System.Security.Cryptography.SHA1.Create();

        if (frames != null)
        {
            var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(2048);
            // The hash input is the initial key, then one "assembly.type.method\n" line per frame,
            // up to and including the first RenriVel frame. For example, frames
            // System.Linq.Enumerable.First, RenriVel.Foo.Bar.Run and RenriVel.App.Main hash the
            // key plus two lines and give component "RenriVel.Foo.Bar".
            h(initialKey);
            foreach (var frame in frames)
            {
                h(frame.Method.DeclaringType?.Assembly ?? "[N/A]");
                h(".");
                h(frame.Method.DeclaringType?.FullName ?? "[N/A]");
                h(".");
                h(frame.Method.MethodName);
                h("\n");

                if (frame.Method.DeclaringType != null && frame.Method.DeclaringType.FullName.StartsWith("RenriVel."))
                {
                    // Nejblizsi typ z naseho zdrojaku
                    component = frame.Method.DeclaringType.FullName;
                    // Frames below the first RenriVel type are not hashed, so deeper callers do
                    // not change the hash.
                    break;
                }
            }

            // Completes the hash with an empty final block, because h has already fed in every
            // byte.
            sha1.TransformFinalBlock(buffer, 0, 0);
            System.Buffers.ArrayPool<byte>.Shared.Return(buffer, false);

            void h(string s)
            {
                // Each string is cut to the rented buffer's length, at least 2048 characters, and
                // encoded as ASCII before it is fed into the hash.
                int len2 = System.Text.Encoding.ASCII.GetBytes(s, 0, Math.Min(s.Length, buffer.Length), buffer, 0);
                sha1.TransformBlock(buffer, 0, len2, buffer, 0);
            }
        }
        else
        {
            // Neni callstack - vezmeme typ a zpravu
            var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(Math.Max(initialKey.Length, exceptionMessage.Length));
            // Without frames, the hash covers the initial key followed by the exception message.
            int len = System.Text.Encoding.ASCII.GetBytes(initialKey, 0, initialKey.Length, buffer, 0);
            sha1.TransformBlock(buffer, 0, len, buffer, 0);
            len = System.Text.Encoding.ASCII.GetBytes(exceptionMessage, 0, exceptionMessage.Length, buffer, 0);
            sha1.TransformFinalBlock(buffer, 0, len);
            System.Buffers.ArrayPool<byte>.Shared.Return(buffer, false);
        }

        // The 20-byte SHA-1 digest gives a 28-character Base64 string.
        hash = System.Convert.ToBase64String(sha1.Hash!);
    }

    [System.Text.Json.Serialization.JsonSerializable(typeof(BugReportDto))]
    private partial class BugMeSenderJsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext;
}
