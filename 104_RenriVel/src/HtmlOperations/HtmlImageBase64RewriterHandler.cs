using RenriVel.Common.UI;
using RenriVel.Settings;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using HtmlAgilityPack;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime;
using System.Web;
using static System.Net.Mime.MediaTypeNames;
using Application = System.Windows.Forms.Application;

namespace RenriVel.HtmlOperations
{
    public sealed class HtmlImageBase64RewriterHandler : HtmlImageRewriterHandler
    {
        public string ImageDir { get; set; }

        protected override bool OnProcessImage(string url, Size size, out string newUrl)
        {
            newUrl = url;
            if (url.StartsWith("file://"))
            {
                // Drops the seven-character scheme prefix and treats the rest as a local path; a
                // file that does not exist leaves the URL unchanged.
                var filePath = url.Substring(7);
                if (File.Exists(filePath))
                {
                    if (!IsSvgImage(filePath) && !IsWebpImage(filePath))
                    {
                        try
                        {
                            using (var reader = File.OpenRead(filePath))
                            {
                                // The builder is taken from a shared cache and handed back by
                                // GetStringAndRelease, which also yields the finished string.
                                var builder = StringBuilderCache.Acquire();
                                builder.GetBase64EncodedImageSource(reader, filePath);
                                newUrl = StringBuilderCache.GetStringAndRelease(builder);
                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // On out-of-memory the large object heap is set to compact once and a
                            // collection is forced, and the image keeps its file URL.
                            if (ex is OutOfMemoryException)
                            {
                                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                                GC.Collect();
                            }
                            return false;
                        }
                    }

                    // Reached only for SVG or WebP files; any failure here is swallowed and falls
                    // through to returning false.
                    try
                    {
                        using (var reader = File.OpenRead(filePath))
                        {
                            var builder = StringBuilderCache.Acquire();
                            if (IsSvgImage(filePath))
                            {
                                builder.GetBase64EncodedSvgSource(reader);
                            }
                            else
                            {
                                builder.GetBase64EncodedWebpSource(reader);
                            }
                            newUrl = StringBuilderCache.GetStringAndRelease(builder);
                            return true;
                        }
                    }
                    catch { }
                }
            }
            return false;
        }
    }
}
