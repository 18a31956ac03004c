using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;

namespace VelnoRio.Lib2.Utilities
{
    public class TimeScheduler : IDisposable
    {
        public delegate void ScheduledEventHandler(object sender, ScheduledEventArgs e);
        public event ScheduledEventHandler ScheduledEvent;

        public class ScheduledEventArgs : EventArgs
        {
            private string name;
            /// <summary>
            /// Name of item scheduled.
            /// </summary>
            public string Name { get { return name; } }

            public ScheduledEventArgs(string name)
            {
                this.name = name;
            }
        }
        public struct ScheduleParams
        {
            /// <summary>
            /// Name of the schedule item.
            /// </summary>
            public string Name;
            /// <summary>
            /// If true, the schedule item will be executed just once and then automatically removed.
            /// </summary>
            public bool OneShot;
            /// <summary>
            /// Time of the first scheduling time.
            /// </summary>
            public TimeSpan StartTime;
            /// <summary>
            /// Time of last scheduling time (including the same time). To ignore a stop time the 
            /// EveryTime <b>has to</b> be different from zero, otherwise the scheduler will
            /// not be able to catch the schedule time for which schedule only once a day.
            /// </summary>
            public TimeSpan StopTime;
            /// <summary>
            /// Period of scheduling (starting from the StartTime). Set to zero to disable.
            /// If set to zero the time scheduler will schedule the time defined by StartTime only.
            /// </summary>
            public TimeSpan EveryTime;
            /// <summary>
            /// Offset in seconds to add to the EveryTime period.
            /// </summary>
            public int SecondsOffset;
            /// <summary>
            /// Bit field of enabled days, define as
            /// (int)1 << enabledMondayValue or
            /// (int)1 << enabledTuesdayValue or
            /// (int)1 << enabledWednesdayValue or
            /// (int)1 << enabledThursdayValue or
            /// (int)1 << enabledFridayValue or
            /// (int)1 << enabledSaturdayValue or
            /// (int)1 << enabledSundayValue
            /// </summary>
            public int EnabledDays;

            public ScheduleParams(string name)
            {
                Name = name;
                OneShot = false;
                StartTime = new TimeSpan();
                StopTime = new TimeSpan();
                EveryTime = new TimeSpan();
                SecondsOffset = 0;
                EnabledDays = 0;
            }

            public static int DayOfWeekValue(DayOfWeek dayOfWeek)
            {
                return 1 << (int)dayOfWeek;
            }

            public static int AllDaysValue
            {
                get
                {
                    return DayOfWeekValue(DayOfWeek.Monday) |
                    DayOfWeekValue(DayOfWeek.Tuesday) |
                    DayOfWeekValue(DayOfWeek.Wednesday) |
                    DayOfWeekValue(DayOfWeek.Thursday) |
                    DayOfWeekValue(DayOfWeek.Friday) |
                    DayOfWeekValue(DayOfWeek.Saturday) |
                    DayOfWeekValue(DayOfWeek.Sunday);
                }
            }

            /// <summary>
            /// Checks whether specified datetime has a today's value
            /// </summary>
            /// <param name="dt">DateTime value</param>
            /// <returns>True if specified DateTime is setted as a day enabled for scheduling</returns>
            public bool IsToday(DateTime dt)
            {
                if ((EnabledDays & DayOfWeekValue(dt.DayOfWeek)) == 0)
                    return false;
                return true;
            }

            /// <summary>
            /// Checks whether specified datetime has a scheduled day and the time is correct
            /// i.e. is a day and the specified TimeSpan is inside the schedule parameters.
            /// </summary>
            /// <param name="dt">DateTime value</param>
            /// <returns>True if specified DateTime is setted as a day enabled for scheduling and
            /// if the TimeSpan of the datetime is inside the scheduling TimeSpan parameters.</returns>
            public bool IsTimeToSchedule(DateTime dt)
            {
                // Check if it's a scheduled day
                if (IsToday(dt))
                {
                    TimeSpan tsCurrentTime = new TimeSpan(dt.Hour, dt.Minute, dt.Second);
                    if (SecondsOffset != 0)
                        tsCurrentTime = tsCurrentTime.Add(-TimeSpan.FromSeconds(SecondsOffset));
                    // Check if is a repetitive period schedule time and the time is equal to 
                    // every period start time from start time to stop time
                    if (EveryTime.TotalSeconds != 0)
                    {
                        if (tsCurrentTime >= StartTime && tsCurrentTime <= StopTime &&
                            (((tsCurrentTime - StartTime).TotalSeconds % EveryTime.TotalSeconds) == 0))
                        {
                            return true;
                        }
                    }
                    // Check if is the starting time
                    else if (tsCurrentTime == StartTime)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Used to collect all scheduling items
        /// </summary>
        private SortedList<string, ScheduleParams> schedulingItems;
        private bool letRunning;
        private Thread thrScheduler;
        private Thread thrItemsExtractor;
        /// <summary>
        /// Used to collect all scheduler found items
        /// </summary>
        private Queue<string> scheduledItems;
        
        public TimeScheduler()
        {
            schedulingItems = new SortedList<string, ScheduleParams>(8);
            scheduledItems = new Queue<string>(8);
        }
        /// <summary>
        /// Scheduler working thread function.
        /// </summary>
        private void fnScheduler()
        {
            List<string> listToRemove = new List<string>(4);
            int TimerOrigSecond = 99;
            try
            {
                while (true)
                {
                    if (!letRunning)
                        return;
                    Thread.Sleep(100);
                    if (TimerOrigSecond != DateTime.Now.Second)
                    {
                        DateTime dt = DateTime.Now;
                        TimerOrigSecond = dt.Second;
                        lock (schedulingItems)
                        {
                            foreach (KeyValuePair<string, ScheduleParams> kvp in schedulingItems)
                            {
                                if (kvp.Value.IsTimeToSchedule(dt))
                                {
                                    if (kvp.Value.OneShot)
                                        listToRemove.Add(kvp.Key);
                                    lock (scheduledItems)
                                    {
                                        scheduledItems.Enqueue(kvp.Key);
                                    }
                                }
                            }
                            foreach (string name in listToRemove)
                            {
                                schedulingItems.Remove(name);
                            }
                            listToRemove.Clear();
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        /// <summary>
        /// Events run by thread running 'fnItemsExtractor'
        /// </summary>
        private void fnItemsExtractor()
        {
            try
            {
                while (true)
                {
                    if (!letRunning)
                        return;
                    string[] arrScheduledItems;
                    lock (scheduledItems)
                    {
                        arrScheduledItems = scheduledItems.ToArray();
                        scheduledItems.Clear();
                    }
                    if (ScheduledEvent != null)
                    {
                        foreach (string name in arrScheduledItems)
                        {
                            ScheduledEvent(this, new ScheduledEventArgs(name));
                        }
                    }
                    Thread.Sleep(100);
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        public bool IsWorking { get { return thrScheduler != null; } }
        /// <summary>
        /// Starts the schedule thread item.
        /// </summary>
        public void Start()
        {
            if (IsWorking)
                return;
            thrScheduler = new Thread(fnScheduler);
            thrScheduler.Name = "TimeScheduler";
            thrScheduler.Priority = ThreadPriority.Highest;
            thrScheduler.IsBackground = true;
            letRunning = true;
            thrScheduler.Start();

            // Items extractor
            thrItemsExtractor = new Thread(fnItemsExtractor);
            thrItemsExtractor.Name = "ItemsExtractor";
            thrItemsExtractor.Priority = ThreadPriority.Normal;
            thrItemsExtractor.IsBackground = true;
            thrItemsExtractor.Start();
        }
        /// <summary>
        /// Stops the schedule thread item.
        /// </summary>
        public void Stop()
        {
            if (!IsWorking)
                return;
            letRunning = false;
            if (! thrScheduler.Join(300))
                thrScheduler.Abort();
            thrScheduler = null;
            // Items extractor
            if (!thrItemsExtractor.Join(300))
                thrItemsExtractor.Abort();
            thrItemsExtractor = null;
        }

        public void AddSchedule(ScheduleParams schedParams)
        {
            if (string.IsNullOrEmpty(schedParams.Name))
                throw new ArgumentNullException("name");
            if (schedParams.EnabledDays == 0)
                throw new ArgumentNullException("schedParams.EnabledDays");
            if (schedParams.EveryTime.TotalSeconds == 0 &&
                schedParams.StartTime.TotalSeconds == 0 &&
                schedParams.StopTime.TotalSeconds == 0)
                throw new ArgumentNullException("EveryTime && StartTime && StopTime");

            lock (schedulingItems)
            {
                // Don't add items with the same name
                if (schedulingItems.ContainsKey(schedParams.Name))
                    throw new TimeSchedulerException("Schedule " + schedParams.Name + " already added to the scheduler");
                schedulingItems.Add(schedParams.Name, schedParams);
            }
        }
        public void RemoveSchedule(string name)
        {
            lock (schedulingItems)
            {
                schedulingItems.Remove(name);
            }
        }
        public void RemoveAllSchedules()
        {
            lock (schedulingItems)
            {
                schedulingItems.Clear();
            }
        }
        

        #region IDisposable Members

        public void Dispose()
        {
            Stop();
        }

        #endregion

        [global::System.Serializable]
        public class TimeSchedulerException : Exception
        {
            public TimeSchedulerException() { }
            public TimeSchedulerException(string message) : base(message) { }
            public TimeSchedulerException(string message, Exception inner) : base(message, inner) { }
            protected TimeSchedulerException(
              global::System.Runtime.Serialization.SerializationInfo info,
              global::System.Runtime.Serialization.StreamingContext context)
                : base(info, context) { }
        }

    }
    
}
