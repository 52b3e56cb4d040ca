/*
 * Holds one monitor log row as plain properties: who created, changed and deleted it and when,
 * then the event itself with its time, pin, card, device id, serial and name, verification, state
 * and event codes, and the event point.
 */
using System;

namespace OBMEVAN.Data.Model
{
    /// <summary>
    /// 实体类:acc_monitor_log(门禁实时监控记录)
    /// </summary>
    public class AccMonitorLog
    {
        public int id { get; set; }
        public string change_operator { get; set; }
        /// <summary>
        /// The audit times and the event time are nullable, so an unset time is null rather than a
        /// sentinel date.
        /// </summary>
        public DateTime? change_time { get; set; }
        public string create_operator { get; set; }
        public DateTime? create_time { get; set; }
        public string delete_operator { get; set; }
        public DateTime? delete_time { get; set; }
        public int status { get; set; }
        public int log_tag { get; set; }
        public DateTime? time { get; set; }
        public string pin { get; set; }
        public string card_no { get; set; }
        public int device_id { get; set; }
        public string device_sn { get; set; }
        public string device_name { get; set; }
        public int verified { get; set; }
        public int state { get; set; }
        public int event_type { get; set; }
        public string description { get; set; }
        public int event_point_type { get; set; }
        public int event_point_id { get; set; }
        public string event_point_name { get; set; }
    }
}
