/*
 * Holds the monitor's settings in one shared instance: a repeating schedule covering the whole day
 * on all seven days, and a timer manager for update checks. Read loads the application
 * configuration file into that instance and restores defaults if loading fails; Write saves it and
 * passes any error on to the caller.
 */
using System;
using System.Reflection;

using Vallerio.AppSettings;
using VelnoRio.Lib2.Update;
using VelnoRio.Lib2.Utilities;
using VelnoRio.Lib2.ProductInfo;

namespace VelnoRio.UpdateCenter.Monitor {
	public class ApplicationSettings {

		/// <summary>
		/// Log object
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Singleton and Init

		/// <summary>
		/// Created eagerly when the type loads, and the constructor applies defaults, so Instance
		/// holds usable values even before Read is called.
		/// </summary>
		private static ApplicationSettings appSet = new ApplicationSettings();

		private TimeScheduler.ScheduleParams timeSchedWrapper;

		private TimerManager tm;

		private ApplicationSettings() {
			this.SetDefault();
		}
		#endregion

		#region ReadWrite

		public void Read() {
			try {
				ComplexSettings.Read(ApplicationPathHelper.Path.ApplicationConfigurationFile, this);
			} catch (System.IO.FileNotFoundException fnfe) {
				log.Info("Application Configuration File is missing", fnfe);
				// A missing file is not treated as an error: both fields are reset to defaults and
				// the monitor keeps running.
				SetDefault();
			} catch (Exception e) {
				log.Error("Error on reading Application Configuration File", e);
				SetDefault();
			}
		}

		public void Write() {
			try {
				ComplexSettings.Write(ApplicationPathHelper.Path.ApplicationConfigurationFile, this);
			} catch (Exception e) {
				log.Error("Error on writing Application Configuration File", e);
				// Unlike Read, a failed save is rethrown after logging, so the caller learns that
				// nothing was written.
				throw;
			}
		}
		#endregion

		[Vallerio.AppSettings.NotSaveableAttributes]
		public static ApplicationSettings Instance {
			get {
				return appSet;
			}
		}


		private void SetDefault() {

			// time scheduler - relative to time
			this.timeSchedWrapper = new TimeScheduler.ScheduleParams("AUTO");
			this.timeSchedWrapper.StartTime = new TimeSpan(0, 0, 0);
			this.timeSchedWrapper.StopTime = new TimeSpan(23, 59, 59);
			this.timeSchedWrapper.OneShot = false;
			this.timeSchedWrapper.SecondsOffset = 0;
			this.timeSchedWrapper.EveryTime = new TimeSpan(1,0,0);
			
			// Each DayOfWeekValue result is OR-ed into one bitmask, so all seven days end up
			// enabled.
			int enabledDays = 0;
			enabledDays |= TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Sunday);
			enabledDays |= TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Monday);
			enabledDays |= TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Tuesday);
			enabledDays |= TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Wednesday);
			enabledDays |= TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Thursday);
			enabledDays |= TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Friday);
			enabledDays |= TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Saturday);
			this.timeSchedWrapper.EnabledDays = enabledDays;

			// update timer
			this.tm = new TimerManager(new ProductInfo());
			this.tm.DaysToWait = 2;
			this.tm.LastCheckData = new DateTime(2000, 1, 1, 1, 1, 1);

		}


		[Vallerio.AppSettings.NotSaveableAttributes]
		public TimeScheduler.ScheduleParams TimeSchedulerWrapper {
			get {
				return timeSchedWrapper;
			}
		}

		/// <summary>
		/// Unlike the schedule, the timer manager can be replaced from outside.
		/// </summary>
		public TimerManager UpdateTimerManager {
			get {
				return tm;
			}
			set {
				this.tm = value;
			}
		}
	}
}
