using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Security.Authentication;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Views;
using RenriVel.UI.Folders;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Windows.Forms;
using InternetProtocol.IM.Consts;
using RenriVel.Users.Client;
using WinApi.User32;

namespace RenriVel.UI.Controls.Folders
{
    /// <summary>
    /// Объект, отображающий список папок Чат
    /// </summary>
    public partial class controlChatFolders : ControlFoldersBase, IUIDispatcher
    {
    }
}
