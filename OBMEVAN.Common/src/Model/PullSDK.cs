/*
 * Defines the types exchanged with a realtime door controller: door and event enums, the
 * verification enum, the handler signature for realtime events, and plain carriers for realtime
 * log entries, search results, door settings, multi-card groups, user authorizations, user
 * verification modes and device parameters. IDeviceServer uses DoorType in its door calls, returns
 * ObjRTLogInfo and ObjMachine lists and takes ObjUserAuthorize lists.
 */
using System;

namespace OBMEVAN.Data.Model.PullSDK
{
    /// <summary>
    /// 门编号
    /// </summary>
    public enum DoorType
    {
        /// <summary>
        /// DoorIn is the only member, so a door call typed by DoorType names it or casts another
        /// int, which C# accepts without a check.
        /// </summary>
        DoorIn = 1
    }

    /// <summary>
    /// 实时事件类型
    /// </summary>
    public enum EventType
    {
        AuthSucceeded = 0,
        InvalidTimePeriod = 1,
        Card = 2,
        Verified = 3,
        DoorOpen = 4,
        DoorClosed = 5,
        DoorClosedNormally = 6,
        DoorOpened = 7,
        Tamper = 8,
        Duress = 9,
        SensorAlarm = 10,
        OpenDetected = 11,
        GeneralAlarm = 12,
        DeviceConnect = 13,
        DeviceDisconnect = 14,
        /// <summary>
        /// Values 0 to 14 are contiguous and Unknown is 255; casting any other int to EventType
        /// yields an unnamed value rather than an error, so a switch on it needs a default branch.
        /// </summary>
        Unknown = 255
    }

    /// <summary>
    /// 验证方式：1-指纹;3-密码;4-卡;15-面部;200-未知
    /// </summary>
    public enum VerifiedType
    {
        Finger = 1,
        Password = 3,
        Card = 4,
        Face = 15,
        Unknown = 200
    }

    /// <summary>
    /// 实时监控事件
    /// </summary>
    public delegate void DeviceRTEventHandler(Machines sender, ObjRTLogInfo RTLog);

    /// <summary>
    /// 实时记录
    /// </summary>
    public class ObjRTLogInfo
    {
        public DateTime Date { get; set; }
        public int DevID { get; set; }
        public string DoorID { get; set; }
        /// <summary>
        /// EType is the only typed field; VerifyType and the status fields stay strings, so
        /// comparing with VerifiedType needs parsing first.
        /// </summary>
        public EventType EType { get; set; }
        public string DoorStatus { get; set; }
        public string InOutStatus { get; set; }
        public string IP { get; set; }
        public string Pin { get; set; }
        public string CardNo { get; set; }
        public string StatusInfo { get; set; }
        public string VerifyType { get; set; }
        public string WarningStatus { get; set; }
    }

    /// <summary>
    /// 搜索到的设备
    /// </summary>
    public class ObjMachine
    {
    }

    /// <summary>
    /// 门参数
    /// </summary>
    public class ObjDoorInfo
    {
        /// <summary>
        /// The constructor is the only way to set DoorType, since its setter is private, and with
        /// no parameterless constructor new ObjDoorInfo() does not compile.
        /// </summary>
        public ObjDoorInfo(DoorType doorType)
        {
            DoorType = doorType;
        }

        public DoorType DoorType { get; private set; }
        public int DoorSensorType { get; set; }
        public int DoorDetectortime { get; set; }
        public int DoorReaderIOState { get; set; }
        public int DoorDrivertime { get; set; }
        public int DoorIntertime { get; set; }
        public int DoorSensorTimeout { get; set; }
        public int ERRTimes { get; set; }
        public int SRBOn { get; set; }
    }

    /// <summary>
    /// 多卡开门(开锁组合)：门及最多五个分组
    /// </summary>
    public class ObjMultimCard
    {
        /// <summary>
        /// Every field is a string, including Index and DoorId; Group1 to Group5 hold up to five
        /// groups, and unused slots stay null.
        /// </summary>
        public string Index { get; set; }
        public string DoorId { get; set; }
        public string Group1 { get; set; }
        public string Group2 { get; set; }
        public string Group3 { get; set; }
        public string Group4 { get; set; }
        public string Group5 { get; set; }
    }

    /// <summary>
    /// 人员门禁权限：人员使用的时间段
    /// </summary>
    public class ObjUserAuthorize
    {
        /// <summary>
        /// Both values are kept as text; SetUserAutorize in IDeviceServer takes a list of these.
        /// </summary>
        public string Pin { get; set; }
        public string AuthorizeTimezoneId { get; set; }
    }

    /// <summary>
    /// 人员验证方式
    /// </summary>
    public class UserVerifyType
    {
        public string Pin { get; set; }
        /// <summary>
        /// An int here, while ObjRTLogInfo carries its verify type as a string.
        /// </summary>
        public int VerifyType { get; set; }
    }

    /// <summary>
    /// 设备参数
    /// </summary>
    public class ObjDeviceParam
    {
        /// <summary>
        /// Counts and thresholds are ints, while FirmVer, ZKFPVersion, RS232BaudRate and
        /// MachineType are strings; Machines holds some of the same settings with other types, such
        /// as short counts, so copying across needs casts.
        /// </summary>
        public int PinWidth { get; set; }
        public int UserExtFmt { get; set; }
        public bool IsTFTMachine { get; set; }
        public string Platform { get; set; }
        public string DeviceName { get; set; }
        public int MaxUserFingerCount { get; set; }
        public int TemplateCount { get; set; }
        public int FaceCount { get; set; }
        public int MaxUserCount { get; set; }
        public int UserCount { get; set; }
        public string FirmVer { get; set; }
        public string SerialNumber { get; set; }
        public int CardFun { get; set; }
        public int FaceFunOn { get; set; }
        public string IPAddress { get; set; }
        public string NetMask { get; set; }
        public string GATEIPAddress { get; set; }
        public string MachineType { get; set; }
        public string ZKFPVersion { get; set; }
        public int MachineNumber { get; set; }
        public string RS232BaudRate { get; set; }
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
        public int FreeType { get; set; }
        public int FreeTime { get; set; }
        public int DateFormat { get; set; }
        public int NoDisplayFun { get; set; }
        public int UILanguage { get; set; }
        public int VoiceTipsOn { get; set; }
        public int VRYVH { get; set; }
        public int KeyPadBeep { get; set; }
        public int TOMenu { get; set; }
        public int VOLUME { get; set; }
        public int NetOn { get; set; }
        public int RS232On { get; set; }
        public int RS485On { get; set; }
        public string CompatOldFirmware { get; set; }
        public string FingerFunOn { get; set; }
    }
}
