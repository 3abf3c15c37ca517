using System;
using System.Collections.Generic;
using RenriVel.Interop;
using RenriVel.UI;

namespace RenriVel
{
    /// <summary>
    /// What the command line of the program asks for: the profile folder (/dblocation), the mutex
    /// scope the backup tool uses (/localmutex), a start at log-on (/startup), a link (/url), a
    /// start without window (/noui), a new item (/newmail, /newevent, ...), a main window on one
    /// view (/newmainform_mail, ...), and files to open.
    /// </summary>
    public class StartupOptions
    {
        public IReadOnlyList<string> Arguments { get; private set; } = Array.Empty<string>();

        /// <summary>
        /// The folder given with /dblocation, or null.
        /// </summary>
        public string? DbLocation { get; private set; }

        public bool LocalMutex { get; private set; }

        /// <summary>
        /// Started by the log-on entry (/startup).
        /// </summary>
        public bool AtLogOn { get; private set; }

        public bool NoUI { get; private set; }

        /// <summary>
        /// The command line asked for no splash screen: a start without window, at log-on, or
        /// /nosplash.
        /// </summary>
        public bool NoSplashRequested { get; private set; }

        public string? Url { get; private set; }

        public List<string> Files { get; } = new List<string>();

        /// <summary>
        /// The view of a new main window (/newmainform_*), or null.
        /// </summary>
        public UIElement? MainFormElement { get; private set; }

        /// <summary>
        /// What the command line asks the running program to do (open a link or files, make a
        /// new item), or null.
        /// </summary>
        public Action<IRenriVelApplication>? PendingCommand { get; private set; }

        public static StartupOptions Parse(string[] args)
        {
            var options = new StartupOptions { Arguments = args };
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                switch (arg.ToLowerInvariant())
                {
                    case "/dblocation":
                        if (i + 1 < args.Length)
                        {
                            options.DbLocation = args[++i];
                        }

                        break;
                    case "/localmutex":
                        options.LocalMutex = true;
                        break;
                    case "/startup":
                        options.AtLogOn = true;
                        break;
                    case "/noui":
                        options.NoUI = true;
                        break;
                    case "/nosplash":
                        options.NoSplashRequested = true;
                        break;
                    case "/url":
                        if (i + 1 < args.Length)
                        {
                            options.Url = args[++i];
                        }

                        break;
                    case "/newmail":
                        options.PendingCommand = app => app.NewMessage(string.Empty);
                        break;
                    case "/newevent":
                        options.PendingCommand = app => app.NewEvent();
                        break;
                    case "/newcontact":
                        options.PendingCommand = app => app.NewContact();
                        break;
                    case "/newtask":
                        options.PendingCommand = app => app.NewTask();
                        break;
                    case "/newnote":
                        options.PendingCommand = app => app.NewNote();
                        break;
                    case "/newchatmessage":
                        options.PendingCommand = app => app.NewChatMessage();
                        break;
                    case "/newmainform_mail":
                        options.MainFormElement = UIElement.Mail;
                        break;
                    case "/newmainform_calendar":
                        options.MainFormElement = UIElement.Calendar;
                        break;
                    case "/newmainform_contact":
                        options.MainFormElement = UIElement.Contact;
                        break;
                    case "/newmainform_task":
                        options.MainFormElement = UIElement.Task;
                        break;
                    case "/newmainform_attachment":
                        options.MainFormElement = UIElement.Attachment;
                        break;
                    case "/newmainform_note":
                        options.MainFormElement = UIElement.Note;
                        break;
                    case "/newmainform_chat":
                        options.MainFormElement = UIElement.Chat;
                        break;
                    default:
                        // An unknown switch is skipped; a path that starts like a switch (an
                        // absolute path on Unix) is taken when the file exists.
                        if ((!arg.StartsWith("/", StringComparison.Ordinal) && !arg.StartsWith("-", StringComparison.Ordinal))
                            || (arg.StartsWith("/", StringComparison.Ordinal) && System.IO.File.Exists(arg)))
                        {
                            options.Files.Add(arg);
                        }

                        break;
                }
            }

            // A link handed over bare (mailto:someone@example.com) is a link, not a file.
            if (options.Url == null && options.Files.Count == 1 && IsLink(options.Files[0]))
            {
                options.Url = options.Files[0];
                options.Files.Clear();
            }

            if (options.Url != null)
            {
                string url = options.Url;
                options.PendingCommand = app => app.OpenUrl(url);
            }
            else if (options.Files.Count == 1)
            {
                string file = options.Files[0];
                options.PendingCommand = app => app.OpenFile(file);
            }
            else if (options.Files.Count > 1)
            {
                string[] files = options.Files.ToArray();
                options.PendingCommand = app => app.OpenFiles(files);
            }

            options.NoSplashRequested |= options.NoUI || options.AtLogOn;
            return options;
        }

        private static bool IsLink(string argument)
        {
            return argument.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase)
                || argument.StartsWith("webcal:", StringComparison.OrdinalIgnoreCase)
                || argument.StartsWith("webcals:", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs the command of the command line on this program, once its main window takes calls.
        /// </summary>
        public void RunPendingCommand()
        {
            var command = this.PendingCommand;
            this.PendingCommand = null;
            if (command != null)
            {
                using (var application = new RenriVelApplication())
                {
                    command(application);
                }
            }
        }
    }
}
