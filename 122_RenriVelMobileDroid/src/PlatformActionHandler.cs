/*
 * Routes intents that carry the custom OPEN_FOLDER action to the app's folder opener, and builds
 * such intents aimed at MainActivity. CreateOpenFolderIntent stores the folder with the SetFolder
 * extension, and OnNewIntent reads it back from the extras with TryGetFolder, so the two must
 * agree on the format. OnNewIntent returns true only after it starts opening a folder; null extras
 * or an unreadable folder give false.
 */
using Android.Content;
using Android.OS;
using RenriVel.Mobile.Droid.Extensions;
using RenriVel.Storage.Application;
using System;

namespace RenriVel.Mobile.Droid
{
    internal static class PlatformActionHandler
    {
        public const string ActionOpenFolder = "OPEN_FOLDER";

        public static bool OnNewIntent(Intent intent)
        {
            Console.WriteLine("PlatformActionHandler.OnNewIntent(action: " + intent.Action + ")");

            if (intent.Action == ActionOpenFolder)
            {
                Console.WriteLine("PlatformActionHandler.OnNewIntent(action: " + intent.Action + "): " +
                    "open folder action detected");

                if (intent.Extras?.TryGetFolder(out Folder folder) == true)
                {
                    Console.WriteLine("PlatformActionHandler.OnNewIntent(action: " + intent.Action + "): " +
                        "open folder " + folder.DisplayPath);

                    App.ActionHandler.OpenFolderAsync(folder);
                    return true;
                }

                else
                {
                    Console.WriteLine("PlatformActionHandler.OnNewIntent(action: " + intent.Action + "): " +
                        "failed to get folder from intent");
                }
            }

            return false;
        }

        public static Intent CreateOpenFolderIntent(Folder folder)
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
            intent.SetAction(ActionOpenFolder);
            intent.SetFolder(folder);
            // Sets the data URI to the intent's own scheme-form URI, which includes its extras, so
            // that intents for different folders differ under Android's intent comparison, which
            // ignores extras.
            intent.SetData(Android.Net.Uri.Parse(intent.ToUri(IntentUriType.Scheme)));

            return intent;
        }
    }
}
