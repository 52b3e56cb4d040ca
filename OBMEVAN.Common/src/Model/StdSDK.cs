/*
 * Defines codes and carriers for the standard device interface: enums for data-count codes, device
 * parameter codes, finger slots, template validity and face template kind; callback signatures for
 * fingerprint capture and enrollment; and plain classes for Wiegand settings, attendance records,
 * device users, Base64 fingerprint and face templates, and access groups.
 */
using System;

namespace OBMEVAN.Data.Model.StdSDK
{
    /// <summary>
    /// 设备记录数代码
    /// </summary>
    public enum MachineDataStatusCode
    {
        /// <summary>
        /// The values are sparse (2, 3, 7, 8, 21), so code should go by the names or check with
        /// Enum.IsDefined instead of assuming a range.
        /// </summary>
        ST_USER_COUNT = 2,
        FP_TEMPLATE_COUNT = 3,
        FP_COUNT = 7,
        USER_COUNT = 8,
        FACE_TEMPLATE_COUNT = 21
    }

    /// <summary>
    /// 设备信息参数代码
    /// </summary>
    public enum DeviceInfoCode
    {
        /// <summary>
        /// Also sparse, so an int read back maps to a name only when Enum.IsDefined confirms it.
        /// </summary>
        MachineNo = 2,
        IdleTime = 4,
        BaudRate = 9,
        ENABLE_NET = 13,
        ENABLE_232 = 14,
        ENABLE_485 = 15,
        VoiceTipSwitch = 16,
        Threshold_121 = 19,
        Threshold_12N = 20,
        IdleMode = 22,
        DateFormat = 34,
        DrivingTime = 36,
        OutFailId = 41,
        OutAreaCode = 42,
        OutPulseWidth = 43,
        OutPulseInterval = 44,
        Only121Mode = 47,
        VerificationWithCardOnly = 48,
        MifareCardHaveToRegister = 49
    }

    /// <summary>
    /// 手指编号(0-9)
    /// </summary>
    public enum FingerType
    {
        /// <summary>
        /// Members run 0 to 9 in order, so (FingerType)i for i from 0 to 9 names a finger; other
        /// ints cast silently to unnamed values.
        /// </summary>
        Finger0 = 0,
        Finger1 = 1,
        Finger2 = 2,
        Finger3 = 3,
        Finger4 = 4,
        Finger5 = 5,
        Finger6 = 6,
        Finger7 = 7,
        Finger8 = 8,
        Finger9 = 9
    }

    /// <summary>
    /// 指纹模板有效性
    /// </summary>
    public enum ValidType
    {
        InvalidTemplate = 0,
        Normal = 1,
        /// <summary>
        /// No member has the value 2.
        /// </summary>
        Duress = 3
    }

    /// <summary>
    /// 人脸模板类型
    /// </summary>
    public enum FaceType
    {
        ODFace = 0,
        ODFaceFp = 1
    }

    /// <summary>
    /// 采集到指纹时发生
    /// </summary>
    public delegate void STD_FingerFeature(int Score);

    /// <summary>
    /// 登记指纹时发生
    /// </summary>
    public delegate void STD_OnEnrollFinger(string EnrollNumber, int FingerIndex, int ActionResult, int TemplateLength);

    /// <summary>
    /// 韦根格式
    /// </summary>
    public class STD_WiegandFmt
    {
        /// <summary>
        /// Output settings come first, then the input side; each side has its own format string,
        /// pulse width, pulse interval and content.
        /// </summary>
        public string OutWiegandFmt { get; set; }
        public int OutFailureId { get; set; }
        public int OutAreaCode { get; set; }
        public int OutPulseInterval { get; set; }
        public int OutPulseWidth { get; set; }
        public int OutContent { get; set; }
        public string InWiegandFmt { get; set; }
        public int InBitCount { get; set; }
        public int InPulseWidth { get; set; }
        public int InPulseInterval { get; set; }
        public int InContent { get; set; }
    }

    /// <summary>
    /// 考勤记录
    /// </summary>
    public class ObjTransAction
    {
        public string Pin { get; set; }
        public int VerifyType { get; set; }
        public int InOutState { get; set; }
        /// <summary>
        /// Time is a non-nullable DateTime, so a record built without it holds DateTime.MinValue.
        /// </summary>
        public DateTime Time { get; set; }
        public int WorkCode { get; set; }
    }

    /// <summary>
    /// 设备用户
    /// </summary>
    public class ObjUser
    {
        /// <summary>
        /// Every field except Privilege is text, including StartTime and EndTime, so no date
        /// parsing happens in this type.
        /// </summary>
        public string Id { get; set; }
        public string Pin { get; set; }
        public string Name { get; set; }
        public string CardNo { get; set; }
        public int Privilege { get; set; }
        public string Password { get; set; }
        public string Group { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }

    /// <summary>
    /// 设备指纹模板(Base64)
    /// </summary>
    public class ObjTemplateV10
    {
        public string Pin { get; set; }
        /// <summary>
        /// FingerID and Valid are enum-typed here, whereas the Template model keeps FINGERID as int
        /// and Valid as short.
        /// </summary>
        public FingerType FingerID { get; set; }
        public ValidType Valid { get; set; }
        public string Template { get; set; }
    }

    /// <summary>
    /// 设备人脸模板(Base64)
    /// </summary>
    public class ObjFaceTemp
    {
        public string Pin { get; set; }
        public int FaceID { get; set; }
        public string Face { get; set; }
        /// <summary>
        /// Size is set independently of Face, so it is not derived from the string length.
        /// </summary>
        public int Size { get; set; }
        public int Valid { get; set; }
        public int Reserved { get; set; }
        public int ActiveTime { get; set; }
        public int VfCount { get; set; }
    }

    /// <summary>
    /// 门禁分组：三个时间段、验证方式、节假日是否有效
    /// </summary>
    public class Group
    {
        /// <summary>
        /// Each group number carries three time zone ids, a verify mode and a holiday flag, all as
        /// ints.
        /// </summary>
        public int GroupNo { get; set; }
        public int TimeZoneId1 { get; set; }
        public int TimeZoneId2 { get; set; }
        public int TimeZoneId3 { get; set; }
        public int VerifyMode { get; set; }
        public int ValidOnHoliday { get; set; }
    }
}
