using System;
using System.Diagnostics;

using VelnoRio.UpdateCenter.Library;
using VelnoRio.UpdateCenter.Monitor;

using VelnoRio.Lib2.Controls;

using VelnoRio.Lib2.Utilities;
using VelnoRio.Lib2.Update;

using Vallerio.AppSettings;

using System.Reflection;

using System.Runtime.InteropServices;

namespace VelnoRio.UpdateCenter.Monitor {
	/// <summary>
	/// Owns the update search manager and the time scheduler; schedule ticks run a silent search,
	/// and any search that finds updates asks the separate UI process to reload.
	/// </summary>
	public class Manager : IDisposable {
		/// <summary>
		/// Log object
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Show-window command that restores a minimized window to its previous size and position.
		/// </summary>
		private const int SW_RESTORE = 9;

		// dll functions to win messages
		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, int lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("User32.dll")]
		private static extern IntPtr ShowWindow(IntPtr hWnd, int nCmdShow);

		UpdateCenterManager ucm;

		UpdateCenterMonitorForm main;

		TimeScheduler ts;

		object lockObject;

		public Manager(UpdateCenterMonitorForm main) {
			this.main = main;
			this.ucm = new UpdateCenterManager();
			ucm.SearchCompleted += new EventHandler(ucm_SearchCompleted);
			ucm.SearchStarted += new EventHandler(ucm_SearchStarted);

			this.lockObject = new object();

			this.ts = new TimeScheduler();
			this.ts.AddSchedule(ApplicationSettings.Instance.TimeSchedulerWrapper);
			this.ts.ScheduledEvent += new TimeScheduler.ScheduledEventHandler(ts_ScheduledEvent);
			this.ts.Start();
		}

		/// <summary>
		/// Posts a message only if the UI process already runs; unlike ShowUI it never starts the
		/// process or brings it forward, and any failure is swallowed.
		/// </summary>
		public void SendMessage(uint msg) {
			// se ho il minore già attivo gli mando il messaggio.
			try {

				Process up = GetUpdateCenterRunningProcess();
				if (up != null) {
					SendMessage(up.MainWindowHandle, msg, 0, 0);
				}

			} catch {
			}
		}

		/// <summary>
		/// Ask to UI process ReloadModel and ShowForm
		/// </summary>
		public void ShowUI() {

			// May start the UI process, so the reload message can land on a window that has just
			// been created.
			Process up = GetUpdateCenterProcess();
			if (up != null) {
				SendMessage(up.MainWindowHandle, (uint)ucm.RELOAD_MESSAGE, 0, 0);
			}

		}

		/// <summary>
		/// Silient Run inside monitor, used inside a thread
		/// </summary>
		public void SilentRun() {

			// avvio il controllo su quegli aggiornamenti
			try {

				ucm.ScheduledSearchOfUpdates();

			} catch {}
		}

		/// <summary>
		/// Start a controll on current Scheduling queues
		/// </summary>
		public void SearchNow() {

			// avvio il controllo su quegli aggiornamenti
			try {

				ucm.ManualSearchOfUpdates();

			} catch {}
		}

		#region private events

		void ts_ScheduledEvent(object sender, TimeScheduler.ScheduledEventArgs e) {
			SilentRun();
		}

		void ucm_SearchCompleted(object sender, EventArgs e) {
			// The search runs on a worker thread and has ended here: if it found updates, the UI
			// must reload its model.
			if (ucm.ProductStatus == UpdateCenterManager.ProductStatusValues.UpdateWarning) {
				this.SendMessage((uint)ucm.RELOAD_MESSAGE);
			}
			main.ShowNotification();
		}

		void ucm_SearchStarted(object sender, EventArgs e) {
			main.SetSearchIcon();
		}
		#endregion

		#region aux private
		
		private Process GetUpdateCenterRunningProcess() {
			Process[] pArray = Process.GetProcessesByName(ApplicationPathHelper.UIProcessName);

			// Only the first process found with the UI name is used; an exited one counts as
			// absent.
			if (pArray.Length > 0 && pArray[0] != null && !pArray[0].HasExited) {
				return pArray[0];
			}

			return null;
		}

		/// <summary>
		/// If the UI process runs, it is brought to the foreground and restored. If none runs, it
		/// is started. A listed process that has already exited gives null without starting a new
		/// one.
		/// </summary>
		private Process GetUpdateCenterProcess() {
			Process[] pArray = Process.GetProcessesByName(ApplicationPathHelper.UIProcessName);
			if (pArray.Length > 0) {
				if (pArray[0] != null && !pArray[0].HasExited) {
					SetForegroundWindow(pArray[0].MainWindowHandle);
					ShowWindow(pArray[0].MainWindowHandle, SW_RESTORE); // se minimizzato lo ritorno attivo
					return pArray[0];
				}

				return null;
			}
			else {
				// lo avvio
				Process up = new Process();
				up.StartInfo.FileName = ApplicationPathHelper.Path.UIProcess;
				up.Start();
				// Waits until the new process handles input, so MainWindowHandle is ready before
				// the message is sent.
				up.WaitForInputIdle();
				return up;
			}
		}
		#endregion

		public UpdateCenterManager UpdateCenterCurrentManager {
			get {
				return ucm;
			}
		}

		#region IDisposable Members

		public void Dispose() {
			try {

				// Only SearchCompleted is detached; SearchStarted stays subscribed.
				if (this.ucm != null) {
					ucm.SearchCompleted -= new EventHandler(ucm_SearchCompleted);
				}

				if (ts != null) {
					// Detaching before Dispose stops a late tick from starting a search on a
					// disposed manager.
					ts.ScheduledEvent -= new TimeScheduler.ScheduledEventHandler(ts_ScheduledEvent);
					ts.Dispose();
				}

			} catch { }
		}
		#endregion
	}
}
