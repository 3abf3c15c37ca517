using System;
using System.IO;
using RenriVel.Interop.NamedPipe;
using RenriVel.Interop.RenriVelApplication;

namespace RenriVel.Interop
{
    /// <summary>
    /// Finds the program that already runs on a database location. Without a location the default
    /// one is meant: the program's folder in the user's application data.
    /// </summary>
    public static class InterProcessClient
    {
        public static bool ConnectionPointExists(string? dbLocation = null)
        {
            return NamedPipeIpcClient.Exists(new InterProcessIdProvider("RenriVel", dbLocation ?? DefaultDbLocation).ApplicationPipeName);
        }

        public static IRenriVelApplication? ConnectToPreviousInstance(string? dbLocation = null)
        {
            return RenriVelApplicationClient.ConnectToPreviousInstance(dbLocation ?? DefaultDbLocation);
        }

        private static string DefaultDbLocation =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RenriVel");
    }
}
