/*
 * Tracks how long the user has been idle and moves all local IM accounts to Away, then to
 * NotAvailable, restoring their earlier statuses once input resumes. Idle time comes from the
 * Win32 GetLastInputInfo call measured against Environment.TickCount. The WinForms timer tick and
 * the property setters all lead into CheckUserInput, which steps between the awayStatusSet and
 * naStatusSet flags. Before switching to Away it records each non-disabled account's status in
 * oldStatusList, and the restore branch reads that list back. After each check the timer interval
 * is recomputed, so the next tick lands when the away threshold is due, or every 5 seconds while
 * Away or NotAvailable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RenriVel.IM;

public class AutomaticStatusChanger : IDisposable
{
	/// <summary>
	/// cbSize must be set to the struct size before GetLastInputInfo is called.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	private struct LASTINPUTINFO
	{
		[MarshalAs(UnmanagedType.U4)]
		public int cbSize;

		[MarshalAs(UnmanagedType.U4)]
		public uint dwTime;

		public static readonly int SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
	}

	[DllImport("user32.dll", EntryPoint = "GetLastInputInfo")]
	private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

	private class OldStatusInfo
	{
		private readonly RenriVel.Accounts.IIMAccount account;

		private readonly OnlineStatus oldStatus;

		public RenriVel.Accounts.IIMAccount Account => account;

		public OnlineStatus OldStatus => oldStatus;

		public OldStatusInfo(RenriVel.Accounts.IIMAccount account, OnlineStatus status)
		{
			this.account = account;
			oldStatus = status;
		}
	}

	private int awayStatusChangeInterval = 5;

	private int naStatusChangeInterval = 20;

	private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

	private bool useAutoStatusChanging = true;

	private const int TimerCheckInterval = 5000;

	private bool awayStatusSet;

	private bool naStatusSet;

	private List<OldStatusInfo> oldStatusList = new List<OldStatusInfo>();

	public int AwayStatusChangeInterval
	{
		get
		{
			return awayStatusChangeInterval;
		}
		set
		{
			awayStatusChangeInterval = value;
			SetTimeEnable();
			CheckUserInput();
		}
	}

	public int NAStatusChangeInterval
	{
		get
		{
			return naStatusChangeInterval;
		}
		set
		{
			naStatusChangeInterval = value;
			CheckUserInput();
		}
	}

	public bool UseAutoStatusChanging
	{
		get
		{
			return useAutoStatusChanging;
		}
		set
		{
			useAutoStatusChanging = value;
			SetTimeEnable();
			CheckUserInput();
		}
	}

	/// <summary>
	/// The intervals are minutes compared against idle seconds, so here Away comes after 180 s and
	/// NotAvailable after (3+5)*60 = 480 s. Example for the first tick: 30 s idle gives
	/// (180-30)*1000 = 150000 ms, while 200 s idle goes negative and is raised to 1000 ms.
	/// </summary>
	public AutomaticStatusChanger()
	{
		awayStatusChangeInterval = 3;
		naStatusChangeInterval = 5;
		int timeWithoutInput = GetTimeWithoutInput();
		timer.Interval = Math.Max((awayStatusChangeInterval * 60 - timeWithoutInput) * 1000, 1000);
		timer.Tick += timer_Tick;
		timer.Start();
	}

	public void Dispose()
	{
		timer.Stop();
	}

	/// <summary>
	/// The timer runs only while automatic changing is on and the away interval is positive.
	/// </summary>
	private void SetTimeEnable()
	{
		timer.Enabled = useAutoStatusChanging && awayStatusChangeInterval > 0;
	}

	private void timer_Tick(object sender, EventArgs e)
	{
		if (!RenriVel.Program.ShuttingDown)
		{
			CheckUserInput();
		}
	}

	private void CheckUserInput()
	{
		int timeWithoutInput = GetTimeWithoutInput();
		// The NotAvailable threshold counts from the start of idleness, not from the switch to
		// Away, and it is taken only after Away was set. The return keeps the restore branch from
		// running while the user is still idle.
		if (naStatusChangeInterval > 0 && timeWithoutInput >= (naStatusChangeInterval + awayStatusChangeInterval) * 60)
		{
			if (!naStatusSet && awayStatusSet)
			{
				setStatus(OnlineStatus.NotAvailable);
				naStatusSet = true;
				awayStatusSet = false;
				timer.Interval = 5000;
			}
			return;
		}
		if (awayStatusChangeInterval > 0 && timeWithoutInput >= awayStatusChangeInterval * 60)
		{
			if (!naStatusSet && !awayStatusSet)
			{
				// This snapshot is taken only on the first switch to Away, so the statuses
				// restored later are the ones from before any automatic change.
				oldStatusList.Clear();
				foreach (RenriVel.Accounts.IIMAccount localIMAccount in RenriVel.Program.AccountManager.LocalIMAccounts)
				{
					if (localIMAccount.Status.Status != OnlineStatus.Disabled)
					{
						oldStatusList.Add(new OldStatusInfo(localIMAccount, localIMAccount.Status.Status));
					}
				}
				setStatus(OnlineStatus.Away);
				awayStatusSet = true;
				timer.Interval = 5000;
			}
			return;
		}
		// Restores only accounts whose status differs from the snapshot, reusing each account's
		// configured status text.
		if (awayStatusSet || naStatusSet)
		{
			awayStatusSet = (naStatusSet = false);
			foreach (OldStatusInfo oldStatus in oldStatusList)
			{
				if (oldStatus.Account.Status.Status != oldStatus.OldStatus)
				{
					string userStatusText = oldStatus.Account.IMConfiguration.UserStatusText ?? string.Empty;
					oldStatus.Account.Status = new ExtendedOnlineStatus(oldStatus.OldStatus, userStatusText);
				}
			}
		}
		// Schedules the next check for the moment the away threshold is reached. Example: 3
		// minutes and 100 s idle gives (180-100)*1000 = 80000 ms. At or past the threshold it
		// falls back to the full away interval.
		if (awayStatusChangeInterval > 0)
		{
			int num = (awayStatusChangeInterval * 60 - timeWithoutInput) * 1000;
			timer.Interval = ((num > 0) ? num : (awayStatusChangeInterval * 60 * 1000));
		}
	}

	private void setStatus(OnlineStatus status)
	{
		foreach (RenriVel.Accounts.IIMAccount localIMAccount in RenriVel.Program.AccountManager.LocalIMAccounts)
		{
			// Skips disabled accounts, accounts already at the status, and accounts that don't
			// support it, so an account without NotAvailable stays Away.
			if (localIMAccount.Status.Status != OnlineStatus.Disabled && localIMAccount.Status.Status != status && localIMAccount.SupportedStates.Contains(status))
			{
				string userStatusText = localIMAccount.IMConfiguration.UserStatusText ?? string.Empty;
				localIMAccount.Status = new ExtendedOnlineStatus(status, userStatusText);
			}
		}
	}

	/// <summary>
	/// Returns seconds, or 0 when the call fails. Example: TickCount 100500 and dwTime 40000 give
	/// 60500 ms, which becomes 60 s. Zero or negative differences are returned unchanged, without
	/// division.
	/// </summary>
	private int GetTimeWithoutInput()
	{
		int num = 0;
		LASTINPUTINFO plii = default(LASTINPUTINFO);
		plii.cbSize = Marshal.SizeOf(plii);
		plii.dwTime = 0u;
		int tickCount = Environment.TickCount;
		if (GetLastInputInfo(ref plii))
		{
			int num2 = (int)plii.dwTime;
			num = tickCount - num2;
		}
		if (num <= 0)
		{
			return num;
		}
		return num / 1000;
	}
}
