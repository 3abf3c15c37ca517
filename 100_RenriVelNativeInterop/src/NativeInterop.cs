using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using RenriVel.Interop;
using RenriVel.NativeInterop.Resources;

namespace RenriVel.NativeInterop {
	/// <summary>
	/// Provides thread-safe access to RenriVel
	/// </summary>
	/// <remarks>
	/// Automatically starts the RenriVel application.
	/// Automatically reconnects to RenriVel after a restart
	/// </remarks>
	public static class NativeInterop {
		private class ReturnCodes {
			public const int Success = 1;
			public const int Failure = -1;
			public const int AppNotRunning = -2;
			public const int ItemTypeNotMonitored = -3;
			public const int AlreadyConnecting = -4;
			public const int PasswordProtectedError = -5;
			public const int DatabaseRepairError = -6;
			public const int CommunicationFailedError = -7;
			public const int PrevInstanceLostTimeoutError = -8;
			public const int NotConnectedError = -9;
		}

		private class ConnectMode {
			public const int DontStart = 0;
			public const int StartNoUI = 1;
			public const int StartNormal = 2;
		}

		private enum ConnectionState {
			NotConnected,
			Connected,
			PrevInstanceLost,
			InstancePersistentError
		}

		private enum AllocType { String, Array }
		private class AllocInfo {
			public AllocType Type;
			public int Length;
			public Type ItemType;
		}

		private static Dictionary<IntPtr, AllocInfo> alloc = new Dictionary<IntPtr, AllocInfo>();
		private static int connecting = 0;
		private static volatile ConnectionState state = ConnectionState.NotConnected;
		private static object appInstance;
		private static string instanceHash;
		private static DateTime lastLostInstance;
		private static string lastError;
		private static int persistentErrorVal;

		private static Dictionary<ItemGroup, MonitoringHandler> monitoringHandlers = new Dictionary<ItemGroup, MonitoringHandler>();

		// Must be called before calling Activate() on a process different from this one.
		[DllImport("user32.dll")]
		static extern bool AllowSetForegroundWindow(int dwProcessId);

		static NativeInterop() {
#if DEBUG
			PrintInvoke("cctor");
#endif
		}

		public static int Connect(int connectMode) {
#if DEBUG
			PrintInvoke("Connect", connectMode);
#endif
			int retVal = ConnectInt(connectMode);
#if DEBUG
			return PrintReturn("Connect", retVal);
#else
			return retVal;
#endif
		}

		// Call to this has to be as close as possible to the activation itself to minimize the chance of it timing out (default timeout is > 20s)
		private static void AllowSetForegroundWindow() {
			int procId = ((IRenriVelApplication)appInstance).ProcessId;
			bool ret = NativeInterop.AllowSetForegroundWindow(procId);
#if DEBUG
			PrintDebug("AllowSetForegroundWindow = {0}", ret);
#endif
			if (!ret) {
#if DEBUG
				PrintDebug("GetLastWin32Error = {0}", Marshal.GetLastWin32Error());
#endif
			}
		}

		private static int ConnectInt(int connectMode) {
#if DEBUG
			PrintInvoke("ConnectInt", connectMode);
#endif
			try {
				// This call mustn't be in the try block, otherwise it would decrement when it didn't actually incremented it.
				// No locking is needed since there are no writes to shared resources.
				if (Interlocked.CompareExchange(ref connecting, 1, 0) == 1)
					return PrintReturn("ConnectInt", ReturnCodes.AlreadyConnecting);

				try {
					// If state == PrevInstanceLost, wait until the connection timeout has passed before trying to reconnect
#if DEBUG
					PrintDebug("ConnectInt - state:{0}", state);
					PrintDebug("ConnectInt - state == ConnectionState.PrevInstanceLost");
#endif
					if (state == ConnectionState.PrevInstanceLost) {
						TimeSpan timePassed = DateTime.Now - lastLostInstance;
						if (timePassed.TotalSeconds > 0 && timePassed.TotalSeconds < 15) {
							// Don't try to reconnect now, wait until the timeout has finished
							return PrintReturn("ConnectInt", ReturnCodes.PrevInstanceLostTimeoutError);
						} else {
							state = ConnectionState.NotConnected;
						}
					}

					// If exists and state==Connected
#if DEBUG
					PrintDebug("ConnectInt - state == ConnectionState.Connected");
#endif
					if (state == ConnectionState.Connected) {
						try {
							// Check that it's still the same instance
							// This call determines the state of the connection. If it's Ok and it's the same instance, we don't need to reconnect
							if (String.Equals(((IRenriVelApplication)appInstance).GetInstanceHash(), instanceHash))
								return PrintReturn("ConnectInt", ReturnCodes.Success);
						} catch (RemotingException e) {
							lastLostInstance = DateTime.Now;
							state = ConnectionState.PrevInstanceLost;
							appInstance = null;
#if DEBUG
							PrintDebug("PrevInstanceLost: {0}", e.ToString());
#endif
							return PrintReturn("ConnectInt", ReturnCodes.PrevInstanceLostTimeoutError);
						}
					}

#if DEBUG
					PrintDebug("ConnectInt - appRunning = InterProcessClient.ConnectionPointExists()");
#endif
					bool appRunning = InterProcessClient.ConnectionPointExists();
					bool connectInstance = false;

					// Try to connect if state == InstancePersistentError or not connected
					if (state == ConnectionState.InstancePersistentError) {
						if (appRunning)
							connectInstance = true;
						else
							return PrintReturn("ConnectInt", persistentErrorVal);
					}

#if DEBUG
					PrintDebug("ConnectInt - state == ConnectionState.NotConnected");
#endif
					if (state == ConnectionState.NotConnected) {
						// Start RenriVel if needed and requested (default is to start it)
						if (!appRunning) {
							if (connectMode != ConnectMode.DontStart) {
								int res = Start(true, connectMode == ConnectMode.StartNoUI);
								if (res != ReturnCodes.Success) {
									state = ConnectionState.InstancePersistentError;
									persistentErrorVal = res;
									return PrintReturn("ConnectInt", res);
								}
								connectInstance = true;
							}
						} else {
							connectInstance = true;
						}
					}

#if DEBUG
					PrintDebug("ConnectInt - connectInstance");
#endif
					// If connectInstance==true
					if (connectInstance) {
						try {
							// Get app instance
							appInstance = InterProcessClient.ConnectToPreviousInstance();
							instanceHash = ((IRenriVelApplication)appInstance).GetInstanceHash();

							// Reset existing item monitors
							lock (monitoringHandlers) {
								foreach (KeyValuePair<ItemGroup, MonitoringHandler> pair in monitoringHandlers) {
									DeactivateMonitoringInt(pair.Key, pair.Value);
									pair.Value.UpdateLastChange();
									ActivateMonitoringInt(pair.Key, pair.Value);
								}
							}

							state = ConnectionState.Connected;
							return PrintReturn("ConnectInt", ReturnCodes.Success);
						} catch (Exception e) {
							// At this point there was some communication error with the app instance
							return PrintReturn("ConnectInt", ProcessException(e));
						}
					}
					return PrintReturn("ConnectInt", ReturnCodes.AppNotRunning);
				} finally {
					Interlocked.CompareExchange(ref connecting, 0, 1);
				}
			} catch (Exception e) {
				return PrintReturn("ConnectInt", ProcessException(e));
			}
		}

		private static void AutoConnect() {
#if DEBUG
			PrintInvoke("AutoConnect");
#endif
			// If ThreadPool throttling is in place, the function will return immediately
			// This is intentional so that we don't block all the pool threads and just sit there trying to connect again and again
			ThreadPool.QueueUserWorkItem(delegate {
				if (Interlocked.CompareExchange(ref consecutiveConnectFailures, 0, 0) < 4) {
					int connectRes = ConnectInt(ConnectMode.StartNoUI);
					if (connectRes == ReturnCodes.Success)
						Interlocked.Exchange(ref consecutiveConnectFailures, 0);
					else if (connectRes != ReturnCodes.AlreadyConnecting && connectRes != ReturnCodes.PrevInstanceLostTimeoutError)
						Interlocked.Increment(ref consecutiveConnectFailures);
				}
			});
		}

		private static int consecutiveConnectFailures = 0;

		public static int Disconnect() {
#if DEBUG
			PrintInvoke("Disconnect");
#endif
			try {
				// Deactivate all item monitors
				lock (monitoringHandlers) {
					foreach (ItemGroup itemGroup in new List<ItemGroup>(monitoringHandlers.Keys))
						DeactivateMonitoring((int)itemGroup);
				}

				appInstance = null;
				return PrintReturn("Disconnect", ReturnCodes.Success);
			} catch (Exception e) {
				return PrintReturn("Disconnect", ProcessException(e));
			}
		}

		private static int Start(bool waitForStart, bool noUI) {
#if DEBUG
			PrintInvoke("Start", waitForStart, noUI);
#endif
			try {
				Process p = Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\RenriVel.exe", noUI ? "/noui" : "");

				if (waitForStart) {
					try {
						p.WaitForInputIdle();
					} catch (InvalidOperationException) {
						// This exception means the process has exited.. do nothing.
					}
					for (int i = 0; i < 4; i++) {
						// To detect startup errors
						if (p.HasExited && p.ExitCode < 0) {
							return PrintReturn("Start", p.ExitCode);
						} else {
							bool exists = InterProcessClient.ConnectionPointExists();
							if (!exists)
								System.Threading.Thread.Sleep(3000);
							else
								return PrintReturn("Start", ReturnCodes.Success);
						}
					}
					// Took too long to create the connection point
					return PrintReturn("Start", ReturnCodes.AppNotRunning);
				}

				// Return success if the process was just started
				return PrintReturn("Start", ReturnCodes.Success);
			} catch (Exception e) {
				return PrintReturn("Start", ProcessException(e));
			}
		}

		public static void Async(RenriVel.Interop.Action function) {
			ThreadPool.QueueUserWorkItem(delegate {
				try {
					function();
				} catch (Exception e) {
					if (ProcessException(e) == ReturnCodes.AppNotRunning) {
						try {
							if (ConnectInt(ConnectMode.StartNoUI) == ReturnCodes.Success)
								function();
						} catch (Exception e2) {
							ProcessException(e2);
						}
					}
				}
			});
		}

		public static int Activate() {
#if DEBUG
			PrintInvoke("Activate");
#endif
			try {
				ActivateInt();
				return PrintReturn("Activate", ReturnCodes.Success);
			} catch (Exception e) {
				int ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
				return PrintReturn("Activate", ret);
			}
		}

		private static void ActivateInt() {
			AllowSetForegroundWindow();
			((IRenriVelApplication)appInstance).Activate();
		}

		public static void ActivateAsync() {
#if DEBUG
			PrintInvoke("ActivateAsync");
#endif
			try {
				Async(delegate { ActivateInt(); });
			} catch (Exception e) {
				ProcessException(e);
			}
		}

		public static int ActivateMonitoring(int type) {
#if DEBUG
			PrintInvoke("ActivateMonitoring", type);
#endif
			ItemGroup itype;
			MonitoringHandler handler;
			try {
				itype = (ItemGroup)type;
				lock (monitoringHandlers) {
					if (!monitoringHandlers.TryGetValue(itype, out handler)) {
						// Create non-existent handler
						handler = new MonitoringHandler();
						monitoringHandlers[itype] = handler;
						try {
							ActivateMonitoringInt(itype, handler);
						} catch (Exception) {
							monitoringHandlers.Remove(itype);
							throw;
						}
					}
				}
				return PrintReturn("ActivateMonitoring", ReturnCodes.Success);
			} catch (Exception e) {
				int ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
				return PrintReturn("ActivateMonitoring", ret);
			}
		}

		private static void ActivateMonitoringInt(ItemGroup type, MonitoringHandler handler) {
			((IRenriVelApplication)appInstance).ActivateMonitoring(type, handler.UpdateLastChange, handler.UpdateLastChange);
		}

		public static int DeactivateMonitoring(int type) {
#if DEBUG
			PrintInvoke("DeactivateMonitoring", type);
#endif
			try {
				ItemGroup itype = (ItemGroup)type;
				MonitoringHandler handler;
				lock (monitoringHandlers) {
					if (monitoringHandlers.TryGetValue(itype, out handler)) {
						DeactivateMonitoringInt((ItemGroup)type, handler);
						monitoringHandlers.Remove(itype);
					}
				}
				return PrintReturn("DeactivateMonitoring", ReturnCodes.Success);
			} catch (Exception e) {
				return PrintReturn("DeactivateMonitoring", ProcessException(e));
			}
		}

		private static void DeactivateMonitoringInt(ItemGroup type, MonitoringHandler handler) {
			((IRenriVelApplication)appInstance).DeactivateMonitoring(type, handler.UpdateLastChange, handler.UpdateLastChange);
		}

		public static long ItemsChanged(int type, long lastChangeToken) {
#if DEBUG
			PrintInvoke("ItemsChanged", type, lastChangeToken);
#endif
			long ret = 0;
			try {
				// Triggers a connect attempt, in the case where connection was previously lost
				ret = (long)ConnectInt(ConnectMode.DontStart);
				if (ret == 1) {
					ItemGroup itype = (ItemGroup)type;
					MonitoringHandler handler;
					lock (monitoringHandlers) {
						if (monitoringHandlers.TryGetValue(itype, out handler)) {
							ret = (handler.LastChange.Ticks > lastChangeToken ? handler.LastChange.Ticks : 0);
						} else {
							lastError = "Item type not being monitored.";
							ret = ReturnCodes.ItemTypeNotMonitored;
						}
					}
				} else if (ret == ReturnCodes.AppNotRunning)
					AutoConnect();
			} catch (Exception e) {
				ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
			}
#if DEBUG
			return PrintReturn<long>("ItemsChanged", ret);
#else
			return ret;
#endif
		}

		public static int GetCount(int type) {
#if DEBUG
			PrintInvoke("GetCount", type);
#endif
			try {
				int ret = ((IRenriVelApplication)appInstance).GetCount((ItemGroup)type);
				return PrintReturn("GetCount", ret);
			} catch (Exception e) {
				int ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
				return PrintReturn("GetCount", ret);
			}
		}

		public static int GetItems(int type, int limit, ref IntPtr items) {
#if DEBUG
			PrintInvoke("GetItems", type, limit);
#endif
			try {
				MailItemInfo[] items2 = ((IRenriVelApplication)appInstance).GetItems((ItemGroup)type, limit);
				items = MarshalArray(items2);
				return PrintReturn("GetItems", items2.Length);
			} catch (Exception e) {
				int ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
				return PrintReturn("GetItems", ret);
			}
		}

		public static int OpenItem(ulong itemId) {
#if DEBUG
			PrintInvoke("OpenItem", itemId);
#endif
			try {
				OpenItemInt(itemId);
				return PrintReturn("OpenItem", ReturnCodes.Success);
			} catch (Exception e) {
				int ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
				return PrintReturn("OpenItem", ret);
			}
		}

		private static void OpenItemInt(ulong itemId) {
			AllowSetForegroundWindow();
			((IRenriVelApplication)appInstance).OpenMessage(itemId);
		}

		public static void OpenItemAsync(ulong itemId) {
#if DEBUG
			PrintInvoke("OpenItemAsync", itemId);
#endif
			try {
				Async(delegate { OpenItemInt(itemId); });
			} catch (Exception e) {
				ProcessException(e);
			}
		}

		public static int NewMessage(string mailto) {
#if DEBUG
			PrintInvoke("NewMessage", mailto);
#endif
			try {
				NewMessageInt(mailto);
				return PrintReturn("NewMessage", ReturnCodes.Success);
			} catch (Exception e) {
				int ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
				return PrintReturn("NewMessage", ret);
			}
		}

		private static void NewMessageInt(string mailto) {
			AllowSetForegroundWindow();
			((IRenriVelApplication)appInstance).NewMessage(mailto);
		}

		public static void NewMessageAsync(string mailto) {
#if DEBUG
			PrintInvoke("NewMessageAsync", mailto);
#endif
			try {
				Async(delegate { NewMessageInt(mailto); });
			} catch (Exception e) {
				ProcessException(e);
			}
		}

		public static int GoToUI(int element) {
#if DEBUG
			PrintInvoke("GoToUI", element);
#endif
			try {
				GoToUIInt(element);
				return PrintReturn("GoToUI", ReturnCodes.Success);
			} catch (Exception e) {
				int ret = ProcessException(e);
				if (ret == ReturnCodes.AppNotRunning || ret == ReturnCodes.NotConnectedError)
					AutoConnect();
				return PrintReturn("GoToUI", ret);
			}
		}

		private static void GoToUIInt(int element) {
			((IRenriVelApplication)appInstance).GoToUI((UIElement)element);
			ActivateInt();
		}

		public static void GoToUIAsync(int element) {
#if DEBUG
			PrintInvoke("GoToUIAsync", element);
#endif
			try {
				Async(delegate { GoToUIInt(element); });
			} catch (Exception e) {
				ProcessException(e);
			}
		}

		public static IntPtr GetLastMailAppError() {
#if DEBUG
			PrintInvoke("GetLastMailAppError");
#endif
			return PrintReturn("GetLastMailAppError", MarshalString(lastError == null ? "" : lastError));
		}

		#region Utility functions
		static void PrintDebug(string text, params object[] args) {
			try {
				File.AppendAllText(Path.Combine(Path.GetTempPath(), "RenriVel.NativeInterop.txt"), DateTime.Now.ToString() + " " + string.Format(text, args) + "\n");
			} catch (Exception) { }
		}

		static void PrintInvoke(string methodName, params object[] parameters) {
			StringBuilder paramsStr = new StringBuilder();
			foreach (object param in parameters)
				paramsStr.AppendFormat("{0}, ", param);
			if (paramsStr.Length > 0)
				paramsStr.Remove(paramsStr.Length - 2, 2);
			PrintDebug("{0}({1})", methodName, paramsStr);
		}

		static TRetType PrintReturn<TRetType>(string methodName, TRetType retVal) {
			PrintDebug(methodName + " = " + retVal);
			return retVal;
		}

		// Returns described error codes
		private static int ProcessException(Exception e) {
#if DEBUG
			PrintDebug(e.ToString());
#endif
			lastError = String.Format(Resources.NativeInterop.CommunicationFailed, e.Message);
			if (appInstance == null)
				return ReturnCodes.NotConnectedError;
			try {
				if (!InterProcessClient.ConnectionPointExists())
					return ReturnCodes.AppNotRunning; // == -2
			} catch (Exception) { }
			return ReturnCodes.Failure; // == -1
		}

		private static IntPtr MarshalString(string str) {
			IntPtr ptr = Marshal.StringToHGlobalAuto(str);
			alloc[ptr] = new AllocInfo { Type = AllocType.String };
			return ptr;
		}

		private static IntPtr MarshalArray<ItemType>(ItemType[] array) {
			IntPtr ret = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ItemType)) * array.Length);
			Int64 ptr = ret.ToInt64();
			for (int i = 0; i < array.Length; i++) {
				IntPtr ip = new IntPtr(ptr);
				Marshal.StructureToPtr(array[i], ip, false);
				ptr += Marshal.SizeOf(typeof(ItemType));
			}
			alloc[ret] = new AllocInfo { Type = AllocType.Array, Length = array.Length, ItemType = typeof(ItemType) };
			return ret;
		}

		public static void Free(IntPtr ptr) {
#if DEBUG
			PrintDebug("Free");
#endif
			AllocInfo info;
			if (alloc.TryGetValue(ptr, out info)) {
				if (info.Type == AllocType.Array) {
					Int64 ptr2 = ptr.ToInt64();
					for (int i = 0; i < info.Length; i++) {
						Marshal.DestroyStructure(new IntPtr(ptr2), info.ItemType);
						ptr2 += Marshal.SizeOf(info.ItemType);
					}
				}
				Marshal.FreeHGlobal(ptr);
				alloc.Remove(ptr);
			}
		}
		#endregion
	}
}
