/*
 * Starts a helper process that hosts OutlookAccountRetriever.OAR and connects to it over .NET
 * remoting. Connect picks the x86 or x64 helper from the installed Outlook's bitness and launches
 * it with a short random id. It then opens a TCP or IPC client channel and polls HelloWorld for up
 * to five seconds before returning the proxy. Disconnect unregisters the channel and kills the
 * process that ExecuteAssembly started.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting;
using System.IO;
using System.Collections.Specialized;
using Microsoft.Win32;

namespace RenriVel.Importers.Outlook
{
    public class OARConnector
    {
        OutlookAccountRetriever.OAR oar;
        System.Diagnostics.Process process;
        System.Runtime.Remoting.Channels.IChannel channel;

        public OARConnector()
        {
        }

        public OutlookAccountRetriever.OAR Connect()
        {
            try
            {
                string typeID = Guid.NewGuid().ToString().Substring(0, 4);
                bool x64 = false;
                // Only Office 14.0's Outlook key is checked. If it is absent or its Bitness value
                // is not "x64", the x86 helper is used.
                using (RegistryKey officeOutlookKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\14.0\Outlook"))
                {
                    if (officeOutlookKey != null)
                    {
                        string bitness = (string)officeOutlookKey.GetValue("Bitness");
                        if (bitness == "x64")
                        {
                            x64 = true;
                        }
                    }
                }
                string assembly = $@"{Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)}\OutlookAccountManager\{(x64 ? "x64" : "x86")}\OutlookAccountRetriever.exe";
                ExecuteAssembly(assembly, typeID);
                OutlookAccountRetriever.OAR oar;
                var osVersion = Environment.OSVersion;
                var platform = osVersion.Platform;
                // Win32Windows is the Windows 9x family. There a TCP client channel targets the
                // fixed local port 18086, and the random id is not used to reach the helper.
                if (platform == PlatformID.Win32Windows)
                {
                    var properties = new System.Collections.Specialized.ListDictionary();
                    properties.Add("name", "OAR");
                    properties.Add("secure", "false");
                    this.channel = new System.Runtime.Remoting.Channels.Tcp.TcpClientChannel(
                        properties,
                        new BinaryClientFormatterSinkProvider());
                    ChannelServices.RegisterChannel(channel, false);
                    oar = (OutlookAccountRetriever.OAR)Activator.GetObject(typeof(OutlookAccountRetriever.OAR),
                                @"tcp://127.0.0.1:18086/");
                } else
                {
                    // The IPC client channel is registered once per connector; a second Connect
                    // reuses it and only builds a new proxy URL.
                    if (this.channel == null)
                    {
                        IDictionary channel_properties = new Hashtable();
                        channel_properties["portName"] = typeID;
                        channel_properties["name"] = typeID;
                        channel_properties["exclusiveAddressUse"] = false;
                        channel_properties["secure"] = false;
                        this.channel = new IpcClientChannel(typeID, null);
                        ChannelServices.RegisterChannel(channel, false);
                    }
                    oar = (OutlookAccountRetriever.OAR)Activator.GetObject(typeof(OutlookAccountRetriever.OAR),
                                $@"ipc://{typeID}/OAR");
                }
                DateTime t = DateTime.Now;
                bool success = false;
                // Activator.GetObject returns a proxy without contacting the helper, so this loop
                // waits for the helper to start. It calls HelloWorld, sleeps 500 ms after each
                // failure and gives up after 5 seconds, which is roughly ten attempts.
                while (DateTime.Now < t + new TimeSpan(0, 0, 5))
                {
                    try
                    {
                        oar.HelloWorld();
                        success = true;
                        break;
                    }
                    catch (RemotingException)
                    {
                        // ignore error
                    }
                    System.Threading.Thread.Sleep(500);
                }
                if (success)
                {
                    this.oar = oar;
                    return this.oar;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Any exception, including registry or channel errors, ends in null, the same
                // result as a timed-out handshake.
                return null;
            }
        }

        /// <summary>
        /// Does nothing unless Connect created a channel; the helper process is killed only in that
        /// case.
        /// </summary>
        public void Disconnect()
        {
            if (this.channel != null) { 
                ChannelServices.UnregisterChannel(this.channel);
                if (this.process != null)
                {
                    this.process.Kill();
                }
            }
        }

        /// <summary>
        /// Returns false when starting the process throws a SystemException, leaving the process
        /// field unchanged. The id is the only command-line argument.
        /// </summary>
        bool ExecuteAssembly(string path, string uid)
        {
            try {
                ProcessStartInfo startinfo = new ProcessStartInfo(path);
                startinfo.UseShellExecute = false;
                startinfo.WindowStyle = ProcessWindowStyle.Hidden;
                startinfo.CreateNoWindow = true;
                startinfo.Arguments = uid;
                this.process = System.Diagnostics.Process.Start(startinfo);
                return true;
            } catch (System.SystemException) {
            }
            return false;
        }
    }
}
