using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// How a task recurs: its pattern and the pattern's settings.
    /// </summary>
    public class Recurrence
    {
        public RecType RecurrencePattern { get; set; }
        public DateTime RecurrenceStartDate { get; set; }
        public DateTime RecurrenceEndDate { get; set; }
        public DailyRecurrence DailyRecurrence { get; set; }
        public WeeklyRecurrence WeeklyRecurrence { get; set; }
        public MonthlyRecurrence MonthlyRecurrence { get; set; }
        public YearlyRecurrence YearlyRecurrence { get; set; }
    }

    /// <summary>
    /// The kinds of task recurrence.
    /// </summary>
    public enum RecType
    {
        TaskRecursDaily,
        TaskRecursWeekly,
        TaskRecursMonthly,
        TaskRecursYearly
    }

    /// <summary>
    /// A monthly or yearly recurrence on a date, or on a weekday of the month.
    /// </summary>
    public enum RecSubType
    {
        DateBased,
        DayOfTheMonthBased
    }

    /// <summary>
    /// The day a recurrence falls on.
    /// </summary>
    public enum WeekDays
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Weekday,
        WeekendDay,
        Day
    }

    /// <summary>
    /// The week of the month a recurrence falls in.
    /// </summary>
    public enum Weeks
    {
        First,
        Second,
        Third,
        Fourth,
        Last
    }

    /// <summary>
    /// A recurrence every few days.
    /// </summary>
    public class DailyRecurrence
    {
        public int Interval { get; set; }
        public int Occurrence { get; set; }
        public bool EndAfter { get; set; }
        public bool EndBy { get; set; }
        public bool NoEndDate { get; set; }
        public bool RegenerateNewTask { get; set; }
        public bool EveryWeekDay { get; set; }
    }

    /// <summary>
    /// A recurrence on some days of every few weeks.
    /// </summary>
    public class WeeklyRecurrence
    {
        public int Interval { get; set; }
        public int Occurrence { get; set; }
        public bool EndAfter { get; set; }
        public bool EndBy { get; set; }
        public bool NoEndDate { get; set; }
        public bool RegenerateNewTask { get; set; }

        /// <summary>
        /// The days as a mask (Sunday 1, Monday 2, ... Saturday 64).
        /// </summary>
        public int WeekDaysInNumber { get; set; }

        /// <summary>
        /// The days as numbers separated by ';' (0 Sunday ... 6 Saturday), when WeekDaysInNumber is not set.
        /// </summary>
        public string WeekDays { get; set; }
    }

    /// <summary>
    /// A recurrence every few months.
    /// </summary>
    public class MonthlyRecurrence
    {
        public RecSubType RecSubType { get; set; }
        public int Interval { get; set; }
        public int Occurrence { get; set; }
        public bool EndAfter { get; set; }
        public bool EndBy { get; set; }
        public bool NoEndDate { get; set; }
        public bool RegenerateNewTask { get; set; }
        public int WeekDaysInNumber { get; set; }
        public int Week { get; set; }
    }

    /// <summary>
    /// A recurrence every few years.
    /// </summary>
    public class YearlyRecurrence
    {
        public RecSubType RecSubType { get; set; }
        public int Interval { get; set; }
        public int Occurrence { get; set; }
        public bool EndAfter { get; set; }
        public bool EndBy { get; set; }
        public bool NoEndDate { get; set; }
        public bool RegenerateNewTask { get; set; }
        public string DayOfMonth { get; set; }
        public Weeks WeekEnum { get; set; }
        public WeekDays WeekDaysEnum { get; set; }
    }
}
