/*
 * COM import of the shell context-menu interface, with methods declared in vtable order, so
 * reordering them would call the wrong slots.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RenriVel.UI
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("000214e4-0000-0000-c000-000000000046")]
    public interface IContextMenu
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from these methods is raised as an exception
        /// rather than returned.
        /// </summary>
        void QueryContextMenu(
            IntPtr hMenu,
            uint indexMenu,
            uint idCmdFirst,
            uint idCmdLast,
            uint uFlags);
        void InvokeCommand(
            ref CMINVOKECOMMANDINFO pici);
        void GetCommandString(
            int idcmd,
            uint uflags,
            int reserved,
            StringBuilder commandstring,
            int cch);
    }
}
