/*
 * Carries the analytics figures; as the analytics tests read them, HourlyCount and Countfordays
 * hold JSON objects mapping an hour or a day of the month to a visit count.
 */
using System;

namespace VisitorManagementAPI.DTOs
{
    public class AnalyticsDTO
    {
        public int TodayCount { get; set; }
        public int MonthAttendance { get; set; }
        public int TotalCounters { get; set; }
        public int TotalRegistered { get; set; }
        public int Totaldays { get; set; }
        public String Countfordays { get; set; }
        public String HourlyCount { get; set; }
        public String LastThirtyDaysCount { get; set; }
    }
}
