using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace NSkype.Connector.Windows
{
	/// <summary>
	/// The hidden window that talks to the Skype desktop client through its Windows API: it broadcasts
	/// SkypeControlAPIDiscover, learns Skype's window and the attach status from SkypeControlAPIAttach, and
	/// exchanges commands and replies as WM_COPYDATA text (UTF-8, null-terminated).
	/// </summary>
	internal class SkypeClient : Control
	{
		private const int WM_COPYDATA = 0x004A;
		private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);

		private static readonly uint discoverMessage = RegisterWindowMessage("SkypeControlAPIDiscover");
		private static readonly uint attachMessage = RegisterWindowMessage("SkypeControlAPIAttach");

		private IntPtr skypeWindow = IntPtr.Zero;

		public SkypeClient()
		{
			CreateHandle();
		}

		public event EventHandler<StatusEventArgs>? StatusChanged;

		public event EventHandler<MessageEventArgs>? MessageReceived;

		/// <summary>
		/// Asks every window for Skype; Skype answers with the attach message.
		/// </summary>
		public void Connect()
		{
			SendMessageTimeout(HWND_BROADCAST, discoverMessage, Handle, IntPtr.Zero, SMTO_NORMAL, 100, out _);
		}

		public void Disconnect()
		{
			skypeWindow = IntPtr.Zero;
			StatusChanged?.Invoke(this, new StatusEventArgs(ConnectorStatus.Unknown));
		}

		/// <summary>
		/// Sends one command to Skype; without an attached Skype window nothing is sent.
		/// </summary>
		public void Command(string command)
		{
			if (skypeWindow == IntPtr.Zero)
				return;

			byte[] bytes = Encoding.UTF8.GetBytes(command + "\0");
			IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
			try
			{
				Marshal.Copy(bytes, 0, buffer, bytes.Length);
				COPYDATASTRUCT data = new COPYDATASTRUCT { dwData = IntPtr.Zero, cbData = bytes.Length, lpData = buffer };
				SendMessage(skypeWindow, WM_COPYDATA, Handle, ref data);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (attachMessage != 0 && (uint)m.Msg == attachMessage)
			{
				ConnectorStatus status = (ConnectorStatus)(int)m.LParam.ToInt64();
				if (status == ConnectorStatus.Attached)
					skypeWindow = m.WParam;
				StatusChanged?.Invoke(this, new StatusEventArgs(status));
				m.Result = new IntPtr(1);
				return;
			}

			if (m.Msg == WM_COPYDATA && skypeWindow != IntPtr.Zero && m.WParam == skypeWindow)
			{
				COPYDATASTRUCT data = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT))!;
				byte[] bytes = new byte[data.cbData];
				Marshal.Copy(data.lpData, bytes, 0, data.cbData);
				string message = Encoding.UTF8.GetString(bytes).TrimEnd('\0');
				MessageReceived?.Invoke(this, new MessageEventArgs(message));
				m.Result = new IntPtr(1);
				return;
			}

			base.WndProc(ref m);
		}

		#region Native

		private const uint SMTO_NORMAL = 0x0000;

		[StructLayout(LayoutKind.Sequential)]
		private struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			public IntPtr lpData;
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern uint RegisterWindowMessage(string lpString);

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, uint flags, uint timeout, out IntPtr result);

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

		#endregion
	}
}
