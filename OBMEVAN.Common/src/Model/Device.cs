/*
 * Holds plain records for devices with their connection settings, capacities, counts and option
 * flags; for door settings; for people with card, password, access dates and photo; for
 * fingerprint templates; for holiday ranges; and for weekly access time segments. The classes
 * carry no logic, and apart from Port every value starts at its type default.
 */
using System;

namespace OBMEVAN.Data.Model
{
    /// <summary>
    /// 实体类:Machines(设备)
    /// </summary>
    public class Machines
    {
        public int ID { get; set; }
        public string IP { get; set; }
        /// <summary>
        /// Every new Machines starts with Port 4370 from this initializer; an object initializer or
        /// later assignment overrides it.
        /// </summary>
        public int Port { get; set; } = 4370;
        public int CommPassword { get; set; }
        public string sn { get; set; }
        public string device_name { get; set; }
        public int device_type { get; set; }
        public int acpanel_type { get; set; }
        public int door_count { get; set; }
        public int reader_count { get; set; }
        public int aux_in_count { get; set; }
        public int aux_out_count { get; set; }
        public string platform { get; set; }
        public string FirmwareVersion { get; set; }
        public int IsOnlyRFMachine { get; set; }
        public int PinWidth { get; set; }
        /// <summary>
        /// IsTFTMachine is a bool while IsOnlyRFMachine and most other switches here are ints.
        /// </summary>
        public bool IsTFTMachine { get; set; }
        public int max_finger_count { get; set; }
        /// <summary>
        /// fingercount and usercount are short while max_finger_count and max_user_count are int,
        /// so assigning an int count needs an explicit cast, which wraps silently above 32767 in an
        /// unchecked context.
        /// </summary>
        public short fingercount { get; set; }
        public int max_user_count { get; set; }
        public short usercount { get; set; }
        public int CardFun { get; set; }
        public int FaceFunOn { get; set; }
        public string subnet_mask { get; set; }
        public string gateway { get; set; }
        public int FpVersion { get; set; }
        public int MachineNumber { get; set; }
        public int Baudrate { get; set; }
        public int UserExtFmt { get; set; }
        public int FP1_1Threshold { get; set; }
        public int FP1_NThreshold { get; set; }
        public int Face1_1Threshold { get; set; }
        public int Face1_NThreshold { get; set; }
        public int Only1_1Mode { get; set; }
        public int OnlyCheckCard { get; set; }
        public int MifireMustRegistered { get; set; }
        public int RFCardOn { get; set; }
        public int Mifire { get; set; }
        public int MifireId { get; set; }
        public int NetOn { get; set; }
        public int RS232On { get; set; }
        public int RS485On { get; set; }
        public int FreeType { get; set; }
        public int FreeTime { get; set; }
        /// <summary>
        /// DateFormat and UILanguage are short, unlike the int settings around them and unlike the
        /// int fields of the same names in ObjDeviceParam.
        /// </summary>
        public short DateFormat { get; set; }
        public int NoDisplayFun { get; set; }
        public short UILanguage { get; set; }
        public int VoiceTipsOn { get; set; }
        public int TOMenu { get; set; }
        public int VOLUME { get; set; }
        public int VRYVH { get; set; }
        public int KeyPadBeep { get; set; }
        /// <summary>
        /// CompatOldFirmware and FingerFunOn are strings although the other option fields are ints.
        /// </summary>
        public string CompatOldFirmware { get; set; }
        public string FingerFunOn { get; set; }
    }

    /// <summary>
    /// 实体类:acc_door(门)
    /// </summary>
    public class AccDoor
    {
        /// <summary>
        /// No id or door number is carried, so which door these settings belong to must come from
        /// context; DoorSensorTimeout, ERRTimes and SRBOn reuse the names of ObjDoorInfo
        /// properties.
        /// </summary>
        public int door_sensor_status { get; set; }
        public int sensor_delay { get; set; }
        public int readerIOState { get; set; }
        public int lock_delay { get; set; }
        public int card_intervaltime { get; set; }
        public int DoorSensorTimeout { get; set; }
        public int ERRTimes { get; set; }
        public int SRBOn { get; set; }
        public int NormalOpenTZ { get; set; }
        public int GroupTZ1 { get; set; }
        public int GroupTZ2 { get; set; }
        public int GroupTZ3 { get; set; }
        public int opendoor_type { get; set; }
    }

    /// <summary>
    /// 实体类:UserInfo(人员)
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// UserId is the numeric key and BadgeNumber a separate string; Photo may be null, and the
        /// access dates are nullable so an open bound is null.
        /// </summary>
        public int UserId { get; set; }
        public string BadgeNumber { get; set; }
        public string Name { get; set; }
        public string CardNo { get; set; }
        public int Privilege { get; set; }
        public string PassWord { get; set; }
        public string MVerifyPass { get; set; }
        public int MorecardGroupId { get; set; }
        public DateTime? AccStartDate { get; set; }
        public DateTime? AccEndDate { get; set; }
        public byte[] Photo { get; set; }
    }

    /// <summary>
    /// 实体类:Template(指纹模板)
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Pin is a string and FINGERID an int rather than the StdSDK FingerType enum; the three
        /// byte arrays are independent, so any of them may be null.
        /// </summary>
        public string Pin { get; set; }
        public int FINGERID { get; set; }
        public short Flag { get; set; }
        public short Valid { get; set; }
        public byte[] TempPlate { get; set; }
        public byte[] TEMPLATE3 { get; set; }
        public byte[] TEMPLATE4 { get; set; }
    }

    /// <summary>
    /// 实体类:acc_holidays(节假日)
    /// </summary>
    public class AccHolidays
    {
        /// <summary>
        /// Both ends are nullable, so either bound of a holiday may be unset.
        /// </summary>
        public int id { get; set; }
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public int HolidayTZ { get; set; }
    }

    /// <summary>
    /// 实体类:acc_timeseg(门禁时间段)：每天三个时段及节假日时段
    /// </summary>
    public class AccTimeseg
    {
        /// <summary>
        /// The three time zone ids and the holiday time zone id sit beside the row id as plain
        /// ints.
        /// </summary>
        public int id { get; set; }
        public int TimeZone1Id { get; set; }
        public int TimeZone2Id { get; set; }
        public int TimeZone3Id { get; set; }
        public int TimeZoneHolidayId { get; set; }
        /// <summary>
        /// Seven days, Sunday first, each have three start and end pairs, 42 nullable values;
        /// holidays get only one pair, holidaytype1_start1 and holidaytype1_end1.
        /// </summary>
        public DateTime? sunday_start1 { get; set; }
        public DateTime? sunday_end1 { get; set; }
        public DateTime? sunday_start2 { get; set; }
        public DateTime? sunday_end2 { get; set; }
        public DateTime? sunday_start3 { get; set; }
        public DateTime? sunday_end3 { get; set; }
        public DateTime? monday_start1 { get; set; }
        public DateTime? monday_end1 { get; set; }
        public DateTime? monday_start2 { get; set; }
        public DateTime? monday_end2 { get; set; }
        public DateTime? monday_start3 { get; set; }
        public DateTime? monday_end3 { get; set; }
        public DateTime? tuesday_start1 { get; set; }
        public DateTime? tuesday_end1 { get; set; }
        public DateTime? tuesday_start2 { get; set; }
        public DateTime? tuesday_end2 { get; set; }
        public DateTime? tuesday_start3 { get; set; }
        public DateTime? tuesday_end3 { get; set; }
        public DateTime? wednesday_start1 { get; set; }
        public DateTime? wednesday_end1 { get; set; }
        public DateTime? wednesday_start2 { get; set; }
        public DateTime? wednesday_end2 { get; set; }
        public DateTime? wednesday_start3 { get; set; }
        public DateTime? wednesday_end3 { get; set; }
        public DateTime? thursday_start1 { get; set; }
        public DateTime? thursday_end1 { get; set; }
        public DateTime? thursday_start2 { get; set; }
        public DateTime? thursday_end2 { get; set; }
        public DateTime? thursday_start3 { get; set; }
        public DateTime? thursday_end3 { get; set; }
        public DateTime? friday_start1 { get; set; }
        public DateTime? friday_end1 { get; set; }
        public DateTime? friday_start2 { get; set; }
        public DateTime? friday_end2 { get; set; }
        public DateTime? friday_start3 { get; set; }
        public DateTime? friday_end3 { get; set; }
        public DateTime? saturday_start1 { get; set; }
        public DateTime? saturday_end1 { get; set; }
        public DateTime? saturday_start2 { get; set; }
        public DateTime? saturday_end2 { get; set; }
        public DateTime? saturday_start3 { get; set; }
        public DateTime? saturday_end3 { get; set; }
        public DateTime? holidaytype1_start1 { get; set; }
        public DateTime? holidaytype1_end1 { get; set; }
    }
}
