using System;
using System.Threading.Tasks;

namespace RenriVel.Interop
{
    /// <summary>
    /// What another process (a second start of the program, the backup tool, the indexer) may ask
    /// of the running program. RenriVelApplicationServer dispatches each member by its name, and
    /// the client side forwards each call over the named pipe.
    /// </summary>
    public interface IRenriVelApplication : IDisposable
    {
        string Ping();
        int ProcessId();
        string GetInstanceHash();
        void Activate();
        void MapiSendMail(string filename);
        void NewEvent();
        void NewMessage(string mailto);
        void NewContact();
        void NewFormMain(UIElement uiElement);
        void NewTask();
        void NewNote();
        void NewChatMessage();
        void OpenFile(string filename);
        void OpenFiles(string[] filenames);
        void OpenMessage(string filename);
        void OpenUrl(string uriString);
        void OpenItem(string id);
        void Subscribe(string url);
        void OpenCustomUrl(string url);
        void ProcessToastNotification(string args);
        void ApplyTheme(string themeFile);
        Task<string> PickThemeGroup();
        void Import(string file, string folder);
        void StartBackup();
    }
}
