/*
 * Wraps one device, reached through an STDDevComm object, behind the shared IDeviceServer
 * interface. Most calls become one or more system-option, device-info or bulk-data calls on that
 * object, and its integer result comes back unchanged, with negative values meaning failure.
 * InitDevice must run first: it creates the comm object and subscribes this server to the object's
 * callbacks, and methods that check for it return ErrNotInitialized until then. Parameter reads
 * collect many independent values into an intermediate object and then copy them onto the caller's
 * model. Parameter writes run in a fixed order and stop at the first failure. Device callbacks
 * become ObjRTLogInfo records for the RTEvent or SwippingCard subscribers, and only while
 * monitoring is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBMEVAN.Data.Model.PullSDK;
using OBMEVAN.Data.Model;
using System.Drawing;
using System.Windows.Forms;
using OBMEVAN.Data.Model.StdSDK;
using System.Net.NetworkInformation;
using System.Net;
using OBMEVAN.MachinesManager.UDisk;
using OBMEVAN.Utils;

namespace OBMEVAN.MachinesManager
{
    /// <summary>
    /// Serves one device at a time through the STD_Comm field. The interface members map onto the
    /// comm object, and the extra STD_ members expose device features that the interface doesn't
    /// cover.
    /// </summary>
    public class STDDevServer : Data.IDAL.PullSDK.IDeviceServer
    {
        /// <summary>
        /// The only link to the device. It is null until InitDevice receives a non-null Machines,
        /// and each later InitDevice replaces it with a new object rather than reusing it. Methods
        /// that check it return ErrNotInitialized while it is null.
        /// </summary>
        private STDDevComm STD_Comm = null;
        /// <summary>
        /// Set to true by STD_StartMonitor only after event registration succeeds, and back to
        /// false by STD_StopMonitor. Every callback handler below returns at once while this is
        /// false, so no record is raised before a start or after a stop.
        /// </summary>
        private bool _bolMonitoring = false;
        /// <summary>
        /// Allocated as an empty list when monitoring starts and set back to null when it stops.
        /// </summary>
        List<ObjRTLogInfo> lstRTLogs = null;
        #region 常量定义
        /// <summary>
        /// 设备未连接
        /// </summary>
        private int ErrNotInitialized = -999;

        /// <summary>
        /// Zero. Every result test in this class compares against it, so any non-negative device
        /// result counts as success.
        /// </summary>
        private const int RUN_SUCCESS = 0;

        /// <summary>
        /// Returned by interface members that this server does not map to the device, so callers
        /// get a negative code instead of a silent success.
        /// </summary>
        private const int RUN_UNSUPPORTED = -13;
        #endregion

        #region 接口规范方法

          /// <summary>
        /// 初始化设备。
        /// </summary>
        /// <param name="dev">要初始化的实例设备。</param>
        /// <returns>
        /// 成功的话返回true，否则返回false。
        /// </returns>
        public bool InitDevice(Machines dev)
        {
            // A null device returns false and leaves any existing comm object and its
            // subscriptions untouched.
            if (dev != null)
            {
                // Disconnects the previous link and detaches each of its seven handlers before the
                // link is replaced. Without this, the old object could keep raising callbacks into
                // this server after the switch, and the records would carry the new device's
                // identity.
                if (STD_Comm != null)
                {
                    STD_Comm.Disconnect();
                    STD_Comm.OnHIDNum -= STD_Comm_OnHIDNum;
                    STD_Comm.OnAlarm -= STD_Comm_OnAlarm;
                    STD_Comm.OnAttTransaction -= STD_Comm_OnAttTransaction;
                    STD_Comm.OnDoor -= STD_Comm_OnDoor;
                    STD_Comm.OnVerify -= STD_Comm_OnVerify;
                    STD_Comm.OnConnected -= STD_Comm_OnConnected;
                    STD_Comm.OnDisconnected -= STD_Comm_OnDisconnected;
                }

                // The new comm object is built from dev and gets the same seven handlers. Handlers
                // that callers attached through FingerFeature or OnEnrollFinger stay on the
                // previous object, so they must be attached again after a re-initialisation.
                STD_Comm = new STDDevComm(dev);
                STD_Comm.OnHIDNum += STD_Comm_OnHIDNum;
                STD_Comm.OnAlarm += STD_Comm_OnAlarm;
                STD_Comm.OnAttTransaction += STD_Comm_OnAttTransaction;
                STD_Comm.OnDoor += STD_Comm_OnDoor;
                STD_Comm.OnVerify += STD_Comm_OnVerify;
                STD_Comm.OnConnected += STD_Comm_OnConnected;
                STD_Comm.OnDisconnected += STD_Comm_OnDisconnected;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取设备的基本信息。
        /// </summary>
        /// <returns>
        /// 返回已初始化的设备基本信息。
        /// </returns>
        public Machines DevInfo
        {
            get
            {
                // Yields null before InitDevice. STD_OpenDoor and the callback handlers read the
                // platform and ID through this property, so they need an initialised server.
                if (STD_Comm != null)
                {
                    return STD_Comm.Device;
                }
                return null;
            }
        }

        /// <summary>
        /// 使用最新的设备基本信息更新设备基本信息。
        /// </summary>
        /// <param name="machine">最新的设备基本信息。</param>
        public void UpdateDevInfo(Machines machine)
        {
            // A null argument is ignored. Replacing Device changes what later calls read, for
            // example FpVersion in the template conversions, IsTFTMachine in STD_SetDeviceParam,
            // and the IP stamped onto event records.
            if (machine != null)
            {
                STD_Comm.Device = machine;
            }
        }

      /// <summary>
      /// 获取当前设备的连接状态。
      /// </summary>
        public bool IsConnected
        {
            // Reports false rather than throwing when InitDevice hasn't run yet.
            get { return STD_Comm == null ? false : STD_Comm.IsConnected; }
        }

       /// <summary>
        /// 连接设备。
        /// </summary>
        /// <param name="timeout">连接超时,默认为3000.</param>
        /// <returns>
        /// 成功的话返回具体信息，否则返回&lt;0。
        /// </returns>
        public int Connect( int timeout = 3000)
        {
            if (STD_Comm != null)
            {
                 // Whatever the comm object's Connect returns goes back to the caller unchanged.
                 return  STD_Comm.Connect();
            }
            return ErrNotInitialized;
        }

        /// <summary>
        /// 断开与设备连接。
        /// </summary>
        /// <returns>
        /// 成功的话返回具体信息。
        /// </returns>
        /// <remarks>
        /// 调用此方法后，与设备的连接将断开，之后的操作要求再次连接设备
        /// </remarks>

        public int Disconnect()
        {
            if (STD_Comm != null)
            {
                // The result of the comm object's Disconnect is not examined, so this reports
                // RUN_SUCCESS whenever a comm object exists.
                STD_Comm.Disconnect();
                return RUN_SUCCESS;
            }
            return ErrNotInitialized;
        }

        /// <summary>
        /// 重启设备。
        /// </summary>
        /// <returns>
        /// 成功的话返回 0，否则返回相应错误码。
        /// </returns>
        public int RebootDevice()
        {
            if (STD_Comm != null)
            {
                return STD_Comm.RebootDevice();
            }
            return ErrNotInitialized;
        }

        /// <summary>
        /// 取消报警。
        /// </summary>
        /// <param name="DoorId">门ID。</param>
        /// <returns>
        /// 成功返回 0，否则返回相应错误码。
        /// </returns>
        public int CancelAlarm( int DoorId = 0)
        {
            // No device call is made, so this reports success for any DoorId.
            return RUN_SUCCESS;
        }

        /// <summary>
        /// 远程开锁。
        /// </summary>
        /// <param name="doorType">门号。</param>
        /// <param name="time">开门时间。单位为秒。</param>
        /// <returns>
        /// 成功返回 0，否则返回相应错误码。
        /// </returns>
        public int OpenDoor( DoorType doorType, int time)
        {
            // The door type is cast to an int and passed on as the door number. STD_OpenDoor uses
            // only the delay when it calls Unlock.
            return this.STD_OpenDoor((int)doorType, time);
        }      
        /// <summary>
        /// 远程释放门。
        ///  </summary>
        /// <param name="DoorId">门号。</param>
        /// <param name="DelaySeconds">开门时间。单位为秒。</param>
        /// <returns>
        /// 成功返回 RUN_SUCCESS，否则返回相应错误码。
        /// </returns>
        public int STD_OpenDoor(int DoorId, int DelaySeconds)
        {
            #region

                // Starts as success and is overwritten by the Unlock result.
                int result = RUN_SUCCESS;
                int tmpDelaySeconds = DelaySeconds;

                if(STD_Comm == null)
                    return ErrNotInitialized;
               
                // The platform string must have more than five characters before it is searched. A
                // null or short platform keeps the delay exactly as given.
                if (DevInfo.platform != null && DevInfo.platform.Length > 5)
                {
                    // The match ignores case because of ToUpper, so a platform containing "zem560"
                    // also gets the rescaled delay.
                    if ((DevInfo.platform.ToUpper().Contains("ZEM500")) || (DevInfo.platform.ToUpper().Contains("ZEM560")))
                    {
                        // Rescales the delay with integer arithmetic before it is sent. For
                        // example, 5 becomes 500 / 4 = 125, and 1 becomes 25.
                        tmpDelaySeconds = (DelaySeconds * 100) / 4;
                    }
                }

                // The comm object receives only the (possibly rescaled) delay. DoorId is not
                // passed on.
                result = STD_Comm.Unlock(tmpDelaySeconds);

                #endregion

                return result;
            }

        /// <summary>
        /// 远程开锁。
        /// </summary>
        /// <param name="doorType">门号。</param>
        /// <returns>
        /// 成功返回 0，否则返回相应错误码。
        /// </returns>
        public int OpenDoor(DoorType doorType)
        {
            // This overload always reports unsupported. The overload that takes a time is the one
            // that reaches the device.
            return RUN_UNSUPPORTED;
        }

        /// <summary>
        /// This member and each interface member after it, up to CloseAuxiliary, makes no device
        /// call and returns RUN_UNSUPPORTED. The one exception is SearchDeviceEx, which returns
        /// null instead.
        /// </summary>
        public int SetDeviceParam(string itemValues)
        {
            return RUN_UNSUPPORTED;
        }

        public int GetDeviceParam(ref byte buffer, int bufferSize, string itemValues)
        {
            return RUN_UNSUPPORTED;
        }

        public int ControlDevice(int operationID, int param1, int param2, int param3, int param4, string options)
        {
            return RUN_UNSUPPORTED;
        }

        public int CloseDoor(DoorType doorType)
        {
            return RUN_UNSUPPORTED;
        }

        public int NormalOpenDoor(DoorType doorType, bool state)
        {
            return RUN_UNSUPPORTED;
        }

        public int SetDeviceData(string tableName, string data, string options)
        {
            return RUN_UNSUPPORTED;
        }

        public int GetDeviceData(ref byte buffer, int bufferSize, string tableName, string fileName, string filter, string options)
        {
            return RUN_UNSUPPORTED;
        }

        public int GetDeviceDataCount(string tableName, string filter, string options)
        {
            return RUN_UNSUPPORTED;
        }

        public int DeleteDeviceData(string tableName, string filter, string options)
        {
            return RUN_UNSUPPORTED;
        }

        public int GetRTLog(ref byte buffer, int bufferSize)
        {
            return RUN_UNSUPPORTED;
        }

        public int SearchDevice(string commType, string address, ref byte buffer)
        {
            return RUN_UNSUPPORTED;
        }

        public List<ObjMachine> SearchDeviceEx(string commType, string address)
        {
            // Callers must treat null as "no devices found", because this server never builds a
            // list.
            return null;
        }

        public int ModifyIPAddress(string commType, string address, string buffer)
        {
            return RUN_UNSUPPORTED;
        }

        public int SetDeviceFileData(string fileName, ref byte buffer, int bufferSize, string options)
        {
            return RUN_UNSUPPORTED;
        }

        public int GetDeviceFileData(ref byte buffer, ref int bufferSize, string fileName, string options)
        {
            return RUN_UNSUPPORTED;
        }

        public int CloseAuxiliary(int auxiliaryID)
        {
            return RUN_UNSUPPORTED;
        }
      
       /// <summary>
       /// 获取指定名称的系统选项值。
       /// </summary>
       /// <param name="OptionNames">系统选项名称列表，多个选项名称使用逗号分隔。</param>
       /// <param name="OptionValues">返回对应系统选项名称的选项值。</param>
       /// <returns>
       /// 如果成功，则返回成功，否则返回小于 0 的错误码。
       /// </returns>
        public int GetOptionValue(string OptionNames, out string OptionValues)
        {
            int result = RUN_SUCCESS;
            // OptionValues is set to "" before any early return, so the out parameter is defined
            // on every path, including the not-initialised one.
            OptionValues = "";
            String tmpOptionVal;
            // Splits on commas and drops empty pieces, so "A,,B" leads to two device reads. This
            // runs before the comm-object check, so OptionNames must not be null.
            String[] optArr = OptionNames.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            StringBuilder builder = new StringBuilder();

            // The not-initialised check comes after the split, so a missing comm object still
            // returns ErrNotInitialized with OptionValues as "".
            if (STD_Comm == null)
                return ErrNotInitialized;

            foreach (String optName in optArr)
            {
                // The first option that fails stops the loop with its error code, and OptionValues
                // stays "". Values that were already read are dropped rather than returned in
                // part.
                result = STD_Comm.GetSysOption(optName, out tmpOptionVal);
                if (result < RUN_SUCCESS)
                {
                    return result;
                }
                // Each value is followed by a comma, and the trailing comma is removed at the end.
                // For "A,B" with values "1" and "2", the builder holds "1,2," and the caller gets
                // "1,2". A value that itself contains a comma can't be split back one to one.
                builder.AppendFormat("{0},", tmpOptionVal);
            }
            if (builder.Length > 0)
                builder.Remove(builder.Length - 1, 1);
            OptionValues = builder.ToString();

            // With no option names at all, the loop never runs and the method returns RUN_SUCCESS
            // with "".
            return result;
        }

       /// <summary>
        /// 设置系统选项值。（标准SDK扩展）
       /// </summary>
       /// <param name="optName">选项名称。</param>
       /// <param name="optValue">选项值。</param>
       /// <returns>
       /// 如果成功，则返回成功，否则返回小于 0 的错误码。
       /// </returns>
        public int STD_SetSysOption(string optName, string optValue)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Passes true as the third SetSysOption argument. STD_SetSubnetMask and STD_SetGateWay
            // are the only methods here that let the caller choose that flag.
            result = STD_Comm.SetSysOption(optName, optValue, true);

            return result;
        }

       /// <summary>
        /// 获取系统选项值。（标准SDK扩展）
       /// </summary>
        /// <param name="optName">选项名称。</param>
        /// <param name="optValue">返回选项名称对应的选项值。</param>
        /// <returns>
        /// 如果成功，则返回成功，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_GetSysOption(string optName, out string optValue)
        {
            int result = RUN_SUCCESS;
            // optValue is set to "" before the initialisation check, so it is never left
            // unassigned on return.
            optValue = "";

            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            result = STD_Comm.GetSysOption(optName, out optValue);
            return result;
        }

       /// <summary>
        /// 返回设备的基本信息（设备参数）。（标准SDK扩展）
        /// </summary>
        /// <param name="Model">返回的设备信息对象。</param>
       /// <returns>
       /// 如果成功，则返回 0，否则返回小于 0 的错误码。
       /// </returns>
        public int STD_GetDeviceParam(Machines Model)
        {
            // Each value is read into this scratch object, and Model is written only in the block
            // at the end. Model must therefore be non-null, but nothing is copied onto it if the
            // comm object is missing.
            ObjDeviceParam objDevParam = new ObjDeviceParam();
            if (STD_Comm == null)
                return ErrNotInitialized;

            // PinWidth and UserExtFmt come from the comm object and its cached Device, not from a
            // device query, so they are always available.
            objDevParam.PinWidth = STD_Comm.PinWidth;
            objDevParam.UserExtFmt = STD_Comm.Device.UserExtFmt;

            int result = RUN_SUCCESS;
            bool isTftMachine;
            // Asks the device whether it is a TFT model. This answer picks the FreeTime branch or
            // the IdleMode/IdleTime branch further down. If the query fails, IsTFTMachine keeps
            // the scratch object's default.
            if (STD_Comm.IsTFTMachine(out isTftMachine) >= RUN_SUCCESS)
            {
                objDevParam.IsTFTMachine = isTftMachine;
            }
            // devValue and the iValue declared below are reused by every read. A failed call may
            // still overwrite them through its out parameter, but only the guarded assignments
            // copy anything into objDevParam.
            string devValue = "";
            if (STD_Comm.GetSysOption("~Platform", out devValue) >= RUN_SUCCESS)
            {
                objDevParam.Platform = devValue;
            }
            if (STD_Comm.GetSysOption("~DeviceName", out devValue) >= RUN_SUCCESS)
            {
                objDevParam.DeviceName = devValue;
            }

            int iValue = 0;

            // Each status or info read stands alone. A negative result skips only that field, and
            // the method moves on to the next read instead of returning.
            if (STD_Comm.GetDeviceStatus(MachineDataStatusCode.FP_COUNT, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.MaxUserFingerCount = iValue;
            }
            if (STD_Comm.GetDeviceStatus(MachineDataStatusCode.FP_TEMPLATE_COUNT, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.TemplateCount = iValue;
            }
            if (STD_Comm.GetDeviceStatus(MachineDataStatusCode.FACE_TEMPLATE_COUNT, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.FaceCount = iValue;
            }

            if (STD_Comm.GetDeviceStatus(MachineDataStatusCode.USER_COUNT, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.MaxUserCount = iValue;
            }
            if (STD_Comm.GetDeviceStatus(MachineDataStatusCode.ST_USER_COUNT, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.UserCount = iValue;
            }
            if (STD_Comm.GetFirmwareVersion(out devValue) >= RUN_SUCCESS)
            {
                objDevParam.FirmVer = devValue;
            }
            if (STD_Comm.GetSerialNumber(out devValue) >= RUN_SUCCESS)
            {
                objDevParam.SerialNumber = devValue;
            }
            if (STD_Comm.GetCardFun(out iValue) >= RUN_SUCCESS)
            {
                objDevParam.CardFun = iValue;
            }
            // Numeric options need both a successful read and a successful int.TryParse. A
            // non-numeric reply leaves FaceFunOn at its default, and the same pattern guards every
            // later TryParse check.
            if ((STD_Comm.GetSysOption("FaceFunOn", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.FaceFunOn = iValue;
            }
            if (STD_Comm.GetDeviceIP(out devValue) >= RUN_SUCCESS)
            {
                objDevParam.IPAddress = devValue;
            }

            IPAddress IpObj;
            // The mask and the gateway are kept only when IPAddress.TryParse accepts them. The
            // parsed object is thrown away and the original string is stored.
            if ((STD_Comm.GetSysOption("NetMask", out devValue) >= RUN_SUCCESS) && (IPAddress.TryParse(devValue, out IpObj)))
            {
                objDevParam.NetMask = devValue;
            }
            if ((STD_Comm.GetSysOption("GATEIPAddress", out devValue) >= RUN_SUCCESS) && (IPAddress.TryParse(devValue, out IpObj)))
            {
                objDevParam.GATEIPAddress = devValue;
            }
            if (STD_Comm.GetSysOption("MachineType", out devValue) >= RUN_SUCCESS)
            {
                objDevParam.MachineType = devValue;
            }
            if (STD_Comm.GetSysOption("~ZKFPVersion", out devValue) >= RUN_SUCCESS)
            {
                objDevParam.ZKFPVersion = devValue;
            }

            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.MachineNo, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.MachineNumber = iValue;
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.BaudRate, out iValue) >= RUN_SUCCESS)
            {
                // Turns the device's baud-rate code into a string. Codes 0 to 6 give 1200, 2400,
                // 4800, 9600, 19200, 38400 and 57600. Code 7 and any other value, negatives
                // included, fall into the shared default and give "115200". For example, code 3
                // gives "9600" and code 12 gives "115200".
                switch (iValue)
                {
                    case 0:
                        objDevParam.RS232BaudRate = "1200";
                        break;
                    case 1:
                        objDevParam.RS232BaudRate = "2400";
                        break;
                    case 2:
                        objDevParam.RS232BaudRate = "4800";
                        break;
                    case 3:
                        objDevParam.RS232BaudRate = "9600";
                        break;
                    case 4:
                        objDevParam.RS232BaudRate = "19200";
                        break;
                    case 5:
                        objDevParam.RS232BaudRate = "38400";
                        break;
                    case 6:
                        objDevParam.RS232BaudRate = "57600";
                        break;
                    default:
                    case 7:
                        objDevParam.RS232BaudRate = "115200";
                        break;
                }
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.Threshold_121, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.FP1_1Threshold = iValue;
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.Threshold_12N, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.FP1_NThreshold = iValue;
            }

            if ((STD_Comm.GetSysOption("~FaceVThr", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.Face1_1Threshold = iValue;
            }

            if ((STD_Comm.GetSysOption("~FaceMThr", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.Face1_NThreshold = iValue;
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.Only121Mode, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.Only1_1Mode = iValue;
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.VerificationWithCardOnly, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.OnlyCheckCard = iValue;
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.MifareCardHaveToRegister, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.MifireMustRegistered = iValue;
            }

            if ((STD_Comm.GetSysOption("~RFCardOn", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.RFCardOn = iValue;
            }
            if ((STD_Comm.GetSysOption("~MIFARE", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.Mifire = iValue;
            }
            if ((STD_Comm.GetSysOption("~MIFAREID", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.MifireId = iValue;
            }

            // TFT devices report the idle time as the "FreeTime" option and leave FreeType at its
            // default. Other devices report both the idle mode and the idle time as device-info
            // codes.
            if (objDevParam.IsTFTMachine)
            {
                if ((STD_Comm.GetSysOption("FreeTime", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
                {
                    objDevParam.FreeTime = iValue;
                }
            }
            else
            {
                if (STD_Comm.GetDeviceInfo(DeviceInfoCode.IdleMode, out iValue) >= RUN_SUCCESS)
                {
                    objDevParam.FreeType = iValue;
                }
                if (STD_Comm.GetDeviceInfo(DeviceInfoCode.IdleTime, out iValue) >= RUN_SUCCESS)
                {
                    objDevParam.FreeTime = iValue;
                }
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.DateFormat, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.DateFormat = iValue;
            }
            if ((STD_Comm.GetSysOption("NoDisplayFun", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.NoDisplayFun = iValue;
            }

            // The option key depends on NoDisplayFun: 1 selects "NewVoice" and any other value
            // selects "NewLng". The same variable then receives that option's value through the
            // out parameter.
            devValue = (objDevParam.NoDisplayFun == 1) ? "NewVoice" : "NewLng";
            if ((STD_Comm.GetSysOption(devValue, out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.UILanguage = iValue;
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.VoiceTipSwitch, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.VoiceTipsOn = iValue;
            }
            
            
          
            if ((STD_Comm.GetSysOption("VRYVH", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.VRYVH = iValue;
            }
            if ((STD_Comm.GetSysOption("KeyPadBeep", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.KeyPadBeep = iValue;
            }
            if ((STD_Comm.GetSysOption("TOMenu", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.TOMenu = iValue;
            }
            if ((STD_Comm.GetSysOption("VOLUME", out devValue) >= RUN_SUCCESS) && (int.TryParse(devValue, out iValue)))
            {
                objDevParam.VOLUME = iValue;
            }

            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.ENABLE_NET, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.NetOn = iValue;
            }
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.ENABLE_232, out iValue) >= RUN_SUCCESS)
            {
                objDevParam.RS232On = iValue;
            }
            // This is the only read whose result is kept in result, so the code returned at the
            // end reflects the RS485 read alone. The other reads only decide whether their own
            // field is set.
            result = STD_Comm.GetDeviceInfo(DeviceInfoCode.ENABLE_485, out iValue);//485不支持
            if (result >= RUN_SUCCESS)
            {
                objDevParam.RS485On = iValue;
            }
           
            if (STD_Comm.GetSysOption("CompatOldFirmware", out devValue) >= RUN_SUCCESS)
            {
                objDevParam.CompatOldFirmware = devValue;
            }
            // FingerFunOn is read only when CompatOldFirmware came back as exactly "0". Otherwise
            // Model.FingerFunOn receives whatever the scratch object holds by default.
            if (objDevParam.CompatOldFirmware == "0")
            {
                if (STD_Comm.GetSysOption("FingerFunOn", out devValue) >= RUN_SUCCESS)
                {
                    objDevParam.FingerFunOn = devValue;
                }
            }

            #region 赋值

            // These values are fixed constants: one door, one reader, no auxiliary inputs or
            // outputs. They are written whatever the device replied.
            Model.device_type = 1000;

            Model.acpanel_type = 1;
            Model.door_count = 1;
            Model.reader_count = 1;
            Model.aux_in_count = 0;
            Model.aux_out_count = 0;

            Model.platform = objDevParam.Platform;
            Model.device_name = objDevParam.DeviceName;
            // IsOnlyRFMachine is 1 only when the card-function value is exactly 1. Any other
            // value, including a failed read, gives 0.
            Model.IsOnlyRFMachine = (objDevParam.CardFun == 1) ? 1 : 0;
            Model.PinWidth = objDevParam.PinWidth;
            Model.IsTFTMachine = (objDevParam.IsTFTMachine);
            Model.max_finger_count = objDevParam.MaxUserFingerCount;
            // Template and user counts are narrowed to short when copied onto the model.
            Model.fingercount = (short)objDevParam.TemplateCount;
            Model.max_user_count = objDevParam.MaxUserCount;
            Model.usercount = (short)objDevParam.UserCount;
            Model.FirmwareVersion = objDevParam.FirmVer;
            Model.sn = objDevParam.SerialNumber;
            Model.CardFun = objDevParam.CardFun;
            Model.FaceFunOn = objDevParam.FaceFunOn;
            Model.IP = objDevParam.IPAddress;
            Model.subnet_mask = objDevParam.NetMask;
            Model.gateway = objDevParam.GATEIPAddress;

            //指纹一代/一代+/二代：0,1,2  指纹3.0：10，N9掌纹：20，N9掌静脉：30，N9指静脉：50 
            int.TryParse(objDevParam.ZKFPVersion, out iValue);
            // A failed parse leaves iValue at 0, so an empty or non-numeric "~ZKFPVersion" gives
            // FpVersion 0. A card-only device, with CardFun equal to 1, is then forced to 0
            // whatever it reported. This method writes only into Model, while the template
            // conversions read STD_Comm.Device.FpVersion.
            Model.FpVersion = iValue;
            if (objDevParam.CardFun == 1)
            {
                Model.FpVersion = 0;
            }

            Model.MachineNumber = objDevParam.MachineNumber;
            // Converts the baud string back to a number, so "115200" becomes 115200. If the baud
            // read failed, the string is not a number and Baudrate gets 0.
            int.TryParse(objDevParam.RS232BaudRate, out iValue);
            Model.Baudrate = iValue;
            Model.UserExtFmt = objDevParam.UserExtFmt;
            Model.FP1_1Threshold = objDevParam.FP1_1Threshold;
            Model.FP1_NThreshold = objDevParam.FP1_NThreshold;
            Model.Face1_1Threshold = objDevParam.Face1_1Threshold;
            Model.Face1_NThreshold = objDevParam.Face1_NThreshold;
            Model.Only1_1Mode = objDevParam.Only1_1Mode;
            Model.OnlyCheckCard = objDevParam.OnlyCheckCard;
            Model.MifireMustRegistered = objDevParam.MifireMustRegistered;
            Model.RFCardOn = objDevParam.RFCardOn;
            Model.Mifire = objDevParam.Mifire;
            Model.MifireId = objDevParam.MifireId;
            Model.NetOn = objDevParam.NetOn;
            Model.RS232On = objDevParam.RS232On;
            Model.RS485On = objDevParam.RS485On;

            Model.FreeType = objDevParam.FreeType;
            Model.FreeTime = objDevParam.FreeTime;
            Model.DateFormat = (short)objDevParam.DateFormat;
            Model.NoDisplayFun = objDevParam.NoDisplayFun;

            Model.UILanguage = (short)objDevParam.UILanguage; //NewLng //NewVoice
            Model.VoiceTipsOn = objDevParam.VoiceTipsOn;
            Model.TOMenu = objDevParam.TOMenu;
            Model.VOLUME = objDevParam.VOLUME;
            Model.VRYVH = objDevParam.VRYVH;
            Model.KeyPadBeep = objDevParam.KeyPadBeep;
            Model.CompatOldFirmware = objDevParam.CompatOldFirmware;
            Model.FingerFunOn = objDevParam.FingerFunOn;

            #endregion

            return result;
        }

       /// <summary>
        /// 设置设备的基本信息（设备参数）。（标准SDK扩展）
       /// </summary>
        /// <param name="Model">要设置的设备基本信息模型。</param>
       /// <returns>
       /// 如果成功，则返回 0，否则返回小于 0 的错误码。
       /// </returns>
        public int STD_SetDeviceParam(Machines Model)
        {
            // Writes the settings in a fixed order and returns at the first negative result, after
            // logging a label and the code. Settings written before the failure stay applied on
            // the device, so a failed call can leave it partly updated. Some log labels differ
            // from the option keys, for example "VoiceEnabled" for VoiceTipSwitch.
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            #region

            // The fingerprint version is written first, so a device that rejects it receives none
            // of the other settings.
            result = STD_Comm.SetSysOption("~ZKFPVersion", Model.FpVersion.ToString(), true);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "ZKFPVersion", result), true);
                return result;
            }

            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.Threshold_121, Model.FP1_1Threshold);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "Threshold121", result), true);
                return result;
            }
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.Threshold_12N, Model.FP1_NThreshold);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "Threshold12N", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("~FaceVThr", Model.Face1_1Threshold.ToString(), true);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "FaceVThr", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("~FaceMThr", Model.Face1_NThreshold.ToString(), true);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "FaceMThr", result), true);
                return result;
            }

            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.Only121Mode, Model.Only1_1Mode);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "Only1_1Mode", result), true);
                return result;
            }

            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.VerificationWithCardOnly, Model.OnlyCheckCard);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "OnlyCheckCard", result), true);
                return result;
            }

             result = STD_Comm.SetDeviceInfo(DeviceInfoCode.MifareCardHaveToRegister, Model.MifireMustRegistered);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "MifareCardHaveToRegister", result), true);
                return result;
            }
         

            // The branch uses the cached Device.IsTFTMachine, not a fresh device query as
            // STD_GetDeviceParam does. Device must already hold the right value, for instance
            // through UpdateDevInfo.
            if (STD_Comm.Device.IsTFTMachine)
            {
                result = STD_Comm.SetSysOption("FreeTime", Model.FreeTime.ToString(), true);

                if (result < RUN_SUCCESS)
                {
                    SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "FreeTime", result), true);
                    return result;
                }
            }
            else
            {
                // Non-TFT devices take the idle mode and the idle time as two separate device-info
                // writes. A failure on the mode skips the time.
                result = STD_Comm.SetDeviceInfo(DeviceInfoCode.IdleMode, Model.FreeType);

                if (result < RUN_SUCCESS)
                {
                    SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "IdleType", result), true);
                    return result;
                }
                result = STD_Comm.SetDeviceInfo(DeviceInfoCode.IdleTime, Model.FreeTime);

                if (result < RUN_SUCCESS)
                {
                    SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "IdleTime", result), true);
                    return result;
                }
            }
           
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.DateFormat, Model.DateFormat);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "DateFormat", result), true);
                return result;
            }

            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.VoiceTipSwitch, Model.VoiceTipsOn);
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "VoiceEnabled", result), true);
                return result;
            }
            result = STD_Comm.SetSysOption("VRYVH", Model.VRYVH.ToString(), true);
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "VRYVH", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("KeyPadBeep", Model.KeyPadBeep.ToString(), true);
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "KeyPadBeep", result), true);
                return result;
            }
            result = STD_Comm.SetSysOption("TOMenu", Model.TOMenu.ToString(), true);
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "TOMenu", result), true);
                return result;
            }
            result = STD_Comm.SetSysOption("VOLUME", Model.VOLUME.ToString(), true);
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "VOLUME", result), true);
                return result;
            }

            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.ENABLE_NET, Model.NetOn);
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "NetworkEnabled", result), true);
                return result;
            }

            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.ENABLE_232, Model.RS232On);
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "RS232Enabled", result), true);
                return result;
            }

            // This is the last write, so its result is the one returned when every step succeeded.
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.ENABLE_485, Model.RS485On);//485不支持
            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "RS485Enabled", result), true);
                return result;
            }

            #endregion
            return result;
        }

          #region 门禁参数扩展
      
       public int STD_SetOpenTimeZone(int TZId)
       {
           int result = RUN_SUCCESS;
           if (STD_Comm == null)
               return ErrNotInitialized;

           result = RUN_SUCCESS;
           // Stores the time-zone id under the "~DOTZ" option. STD_SetDoorParam calls this for TFT
           // devices with the door's NormalOpenTZ.
           result = STD_Comm.SetSysOption("~DOTZ", TZId.ToString(), true);

           return result;
       }

       public int STD_SetCloseTimeZone(int TZId)
       {
           int result = RUN_SUCCESS;
           if (STD_Comm == null)
               return ErrNotInitialized;

           result = RUN_SUCCESS;
           // Same pattern as STD_SetOpenTimeZone, but the id is stored under the "~DCTZ" option.
           result = STD_Comm.SetSysOption("~DCTZ", TZId.ToString(), true);
           return result;
       }

       #endregion
         #region 远程门禁(对应想位置：远程门禁->门禁参数设置)
       
         /// <summary>
        /// 获取门禁参数（标准SDK扩展）
        /// </summary>
        /// <param name="objDoorParam"></param>
         /// <returns></returns>
        public int STD_GetDoorParam(AccDoor objDoorParam)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            string retValue;
            int retNumber;
            // A scratch door object gathers the replies. Its fields are copied onto objDoorParam
            // only at the end, so objDoorParam must be non-null.
            ObjDoorInfo tmpDoorParam = new ObjDoorInfo(DoorType.DoorIn);
            if ((STD_Comm.GetSysOption("DSM", out retValue) >= RUN_SUCCESS) && (int.TryParse(retValue, out retNumber)))
            {
                // Moves the device's sensor mode into the caller's range by adding one and
                // wrapping anything above 2 to 0. A device value of 0 becomes 1, 1 becomes 2, and
                // 2 becomes 3 and then 0. STD_SetDoorParam applies the inverse.
                retNumber++;//范围变化，开发的版本从0开始，标准的版本从1开始。
                if (retNumber > 2)
                {
                    retNumber = 0;
                }
                tmpDoorParam.DoorSensorType = retNumber;
            }
            if ((STD_Comm.GetSysOption("ODD", out retValue) >= RUN_SUCCESS) && (int.TryParse(retValue, out retNumber)))
            {
                tmpDoorParam.DoorDetectortime = retNumber;
            }

            if ((STD_Comm.GetSysOption("MasterState", out retValue) >= RUN_SUCCESS) && (int.TryParse(retValue, out retNumber)))
            {
                tmpDoorParam.DoorReaderIOState = retNumber;
            }
      
            // The lock driving time comes from a device-info code, not from a system option like
            // the other door values.
            if (STD_Comm.GetDeviceInfo(DeviceInfoCode.DrivingTime, out retNumber) >= RUN_SUCCESS)
            {
                tmpDoorParam.DoorDrivertime = retNumber;
            }  
          

            if ((STD_Comm.GetSysOption("DoorSensorTimeout", out retValue) >= RUN_SUCCESS) && (int.TryParse(retValue, out retNumber)))
            {
                tmpDoorParam.DoorSensorTimeout = retNumber;
            }

     
       
         
            if ((STD_Comm.GetSysOption("ERRTimes", out retValue) >= RUN_SUCCESS) && (int.TryParse(retValue, out retNumber)))
            {
             tmpDoorParam.ERRTimes = retNumber;
            }
      
            // result holds only this last read, so the return value reports the SRBOn read.
            // Earlier failed reads just leave their fields at the scratch defaults.
            result = STD_Comm.GetSysOption("SRBOn", out retValue);
            if ((result >= RUN_SUCCESS) && (int.TryParse(retValue, out retNumber)))
            {
                tmpDoorParam.SRBOn = retNumber;
            }
         
         
            #region 赋值
      
            objDoorParam.door_sensor_status = tmpDoorParam.DoorSensorType;
            objDoorParam.sensor_delay = tmpDoorParam.DoorDetectortime;
            objDoorParam.readerIOState = tmpDoorParam.DoorReaderIOState;
            objDoorParam.lock_delay = tmpDoorParam.DoorDrivertime;
            objDoorParam.card_intervaltime = tmpDoorParam.DoorIntertime;
            objDoorParam.DoorSensorTimeout = tmpDoorParam.DoorSensorTimeout;
            objDoorParam.ERRTimes = tmpDoorParam.ERRTimes;
            objDoorParam.SRBOn = tmpDoorParam.SRBOn;
            #endregion
            return result;
        }

        /// <summary>
        ///  设置门禁参数(标准SDK扩展)
        /// </summary>
        /// <param name="objDoorParam"></param>
         /// <returns></returns>
        public int STD_SetDoorParam(AccDoor objDoorParam, int DefaultTimeZoneId)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            // A device whose LockFunOn is below 1 gets no door settings at all, yet the call still
            // reports success.
            if (STD_Comm.LockFunOn < 1)
            {
                return RUN_SUCCESS;
            }

            result = RUN_SUCCESS;

            // The inverse of the mapping in STD_GetDoorParam: subtract one, and turn a negative
            // result into 2. So 1 gives 0, 2 gives 1, and 0 gives -1 and then 2. A round trip
            // through the get and set methods returns the device's original mode.
            int tmpSet = objDoorParam.door_sensor_status - 1;

            tmpSet = tmpSet < 0 ? 2 : tmpSet;
            // Each door write below logs and returns at the first failure, so earlier writes stay
            // on the device.
            result = STD_Comm.SetSysOption("DSM", tmpSet.ToString(), true);
            if (result < RUN_SUCCESS)
            {
              SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "DSM", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("ODD", objDoorParam.sensor_delay.ToString(), true);

            if (result < RUN_SUCCESS)
            {
               SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "ODD", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("MasterState", objDoorParam.readerIOState.ToString(), true);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "MasterState", result), true);
                return result;
            }
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.DrivingTime, objDoorParam.lock_delay);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "LockDrivingTime", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("DoorSensorTimeout", objDoorParam.DoorSensorTimeout.ToString(), true);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "DoorSensorTimeout", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("ERRTimes", objDoorParam.ERRTimes.ToString(), true);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "ERRTimes", result), true);
                return result;
            }

            result = STD_Comm.SetSysOption("SRBOn", objDoorParam.SRBOn.ToString(), true);

            if (result < RUN_SUCCESS)
            {
                SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "SRBOn", result), true);
                return result;
            }

            // Only TFT devices, judged by the cached Device flag, get the normally-open time zone.
            // Other devices skip it without error.
            if (STD_Comm.Device.IsTFTMachine)
            {
                result = STD_SetOpenTimeZone(objDoorParam.NormalOpenTZ);

                if (result < RUN_SUCCESS)
                {
                    SysLogServer.WriteLog(string.Format("Set {0} error. Error code is {1}", "NormalOpenTZ", result), true);
                    return result;
                }
            }

            // Builds group number 1 from the door's three group time zones, with holidays allowed
            // and opendoor_type as the verify mode. Sending it is the last step, and its result is
            // the method's result.
            Group objGroup = new Group();
            List<Group> lstGroup = new List<Group>();


            objGroup.GroupNo = 1;
            objGroup.TimeZoneId1 = objDoorParam.GroupTZ1;
            objGroup.TimeZoneId2 = objDoorParam.GroupTZ2;
            objGroup.TimeZoneId3 = objDoorParam.GroupTZ3;
            objGroup.ValidOnHoliday = 1;

            objGroup.VerifyMode = objDoorParam.opendoor_type;

            lstGroup.Add(objGroup);
            result = STD_Comm.SetGroup(lstGroup);

            return result;
        }
        /// <summary>
        /// 获取标准SDK信号格式
        /// </summary>
        /// <param name="WiegandFmt"></param>
        /// <returns></returns>
        public int STD_GetWiegandFmt(out STD_WiegandFmt WiegandFmt)
        {
            int result = RUN_SUCCESS;
            int iValue;
            bool isTftMachine;
            string strValue;
            STD_WiegandFmt OutWg = new STD_WiegandFmt();
            result = RUN_SUCCESS;
            // The out value stays null until every read succeeds, so a caller can test for null
            // after a failed call.
            WiegandFmt = null;
            if (STD_Comm == null)
                return ErrNotInitialized;

            // The result of this first TFT query is ignored. The second query further down decides
            // which output-content key is read.
            STD_Comm.IsTFTMachine(out isTftMachine);

            // Each read below returns immediately when it fails. Values already gathered in OutWg
            // are then dropped.
            result = STD_Comm.GetSysOption("WiegandFmt", out strValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            OutWg.OutWiegandFmt = strValue;

            result = STD_Comm.GetDeviceInfo(DeviceInfoCode.OutFailId, out iValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            OutWg.OutFailureId = iValue ;
            result = STD_Comm.GetDeviceInfo(DeviceInfoCode.OutAreaCode, out iValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            OutWg.OutAreaCode = iValue;

            result = STD_Comm.GetDeviceInfo(DeviceInfoCode.OutPulseWidth, out iValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            OutWg.OutPulseInterval = iValue;

            result = STD_Comm.GetDeviceInfo(DeviceInfoCode.OutPulseInterval, out iValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            OutWg.OutPulseWidth = iValue;

            // If the TFT query itself fails, no content key is read and OutContent keeps its
            // default. TFT devices keep the output content under "WiegandOutType", and other
            // devices under "WiegandID".
            if (STD_Comm.IsTFTMachine(out isTftMachine) >= RUN_SUCCESS)
            {
                if (isTftMachine)
                {
                    result = STD_Comm.GetSysOption("WiegandOutType", out strValue);
                    if (result < RUN_SUCCESS)
                    {
                        return result;
                    }
                }
                else
                {
                    result = STD_Comm.GetSysOption("WiegandID", out strValue);
                    if (result < RUN_SUCCESS)
                    {
                        return result;
                    }
                }
                // A non-numeric content value parses as 0. Each later int.TryParse in this method
                // behaves the same way.
                int.TryParse(strValue, out iValue);
                OutWg.OutContent = iValue;
            }


            result = STD_Comm.GetSysOption("ExtWiegandInFmt", out strValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            OutWg.InWiegandFmt = strValue;
            result = STD_Comm.GetSysOption("ExtWGInBitsCount", out strValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            int.TryParse(strValue, out iValue);
            OutWg.InBitCount = iValue;
            result = STD_Comm.GetSysOption("ExtWGInPulseWidth", out strValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            int.TryParse(strValue, out iValue);
            OutWg.InPulseWidth = iValue;
            result = STD_Comm.GetSysOption("ExtWGInPulseInterval", out strValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            int.TryParse(strValue, out iValue);
            OutWg.InPulseInterval = iValue;
            result = STD_Comm.GetSysOption("WiegandInType", out strValue);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            int.TryParse(strValue, out iValue);
            OutWg.InContent = iValue;

            #region
            // Copies the gathered values into a new object, so the caller receives a fully
            // populated instance and never a partly filled one.
            WiegandFmt = new STD_WiegandFmt();
            WiegandFmt.InBitCount = OutWg.InBitCount;
            WiegandFmt.InContent = OutWg.InContent;
            WiegandFmt.InPulseInterval = OutWg.InPulseInterval;
            WiegandFmt.InPulseWidth = OutWg.InPulseWidth;
            WiegandFmt.InWiegandFmt = OutWg.InWiegandFmt;
            WiegandFmt.OutAreaCode = OutWg.OutAreaCode;
            WiegandFmt.OutContent = OutWg.OutContent;
            WiegandFmt.OutFailureId = OutWg.OutFailureId;
            WiegandFmt.OutPulseInterval = OutWg.OutPulseInterval;
            WiegandFmt.OutPulseWidth = OutWg.OutPulseWidth;
            WiegandFmt.OutWiegandFmt = OutWg.OutWiegandFmt;
            #endregion
            return result;
        }
        /// <summary>
        /// 设置 STD SDK信号格式
        /// </summary>
        public int STD_SetWiegandFmt(STD_WiegandFmt WiegandFmt)
        {

            // Writes the output settings, then the content key, then the input settings, and
            // returns at the first failure. Earlier writes stay on the device.
            int result = RUN_SUCCESS;
            bool isTftMachine;
            if (STD_Comm == null)
                return ErrNotInitialized;
            #region
            //1.model--->stdmodel(wg:in)
            result = RUN_SUCCESS;
            result = STD_Comm.SetSysOption("WiegandFmt", WiegandFmt.OutWiegandFmt, true);//本地不保存   --->设置设置标准SDK
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.OutFailId, WiegandFmt.OutFailureId);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.OutAreaCode, WiegandFmt.OutAreaCode);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.OutPulseWidth, WiegandFmt.OutPulseInterval);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            result = STD_Comm.SetDeviceInfo(DeviceInfoCode.OutPulseInterval, WiegandFmt.OutPulseWidth);
            if (result < RUN_SUCCESS)
            {
                return result;
            }

            // If the TFT query fails, the content value is silently not written and the method
            // carries on with the input settings. The key choice matches STD_GetWiegandFmt.
            if (STD_Comm.IsTFTMachine(out isTftMachine) >= RUN_SUCCESS)
            {
                if (isTftMachine)
                {
                    result = STD_Comm.SetSysOption("WiegandOutType", WiegandFmt.OutContent.ToString(), true);
                    if (result < RUN_SUCCESS)
                    {
                        return result;
                    }
                }
                else
                {
                    result = STD_Comm.SetSysOption("WiegandID", WiegandFmt.OutContent.ToString(), true);
                    if (result < RUN_SUCCESS)
                    {
                        return result;
                    }
                }
            }
            //2.model--->stdmodel(wg:out)  设置ExtWiegandOutFmt推送会报错
            result = STD_Comm.SetSysOption("ExtWiegandInFmt", WiegandFmt.InWiegandFmt, true);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            result = STD_Comm.SetSysOption("ExtWGInBitsCount", WiegandFmt.InBitCount.ToString(), true);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            result = STD_Comm.SetSysOption("ExtWGInPulseWidth", WiegandFmt.InPulseWidth.ToString(), true);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            result = STD_Comm.SetSysOption("ExtWGInPulseInterval", WiegandFmt.InPulseInterval.ToString(), true);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            // This is the last write, so its code is returned when all previous writes succeeded.
            result = STD_Comm.SetSysOption("WiegandInType", WiegandFmt.InContent.ToString(), true);
            #endregion
            return result;
        }
        #endregion
        
        #region 网络设置
         /// <summary>
        /// 更改当前设备的日期和时间。（标准SDK扩展）
         /// </summary>
         /// <param name="dateTime">日期时间值，将此参数赋值为 null 时，将使用服务器时间进行同步。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetDeviceTime(DateTime ? dateTime = null)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // A null dateTime is passed on unchanged, so the comm object decides what a missing
            // value means.
            result = STD_Comm.SetDeviceTime(dateTime);
            return result;
        }

        /// <summary>
        /// 设置设备的 IP 地址。（标准SDK扩展）
        /// </summary>
        /// <param name="IP">设备 IP 地址。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetIpAddress(string IP)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The address string goes to the comm object as given, without being parsed here.
            result = STD_Comm.SetDeviceIP(IP);

            return result;
        }

        /// <summary>
        /// 设置子网掩码在设备中的值。（标准SDK扩展）
        /// </summary>
        /// <param name="SubnetMask">子网掩码。</param>
        /// <param name="EffectiveImmediately">使设置值立即生效。true ：立即生效；false : 不生效。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetSubnetMask(string SubnetMask, bool EffectiveImmediately = true)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Unlike the other option writers here, the immediate-effect flag comes from the
            // caller. The mask is written without being checked as an IP address.
            result = STD_Comm.SetSysOption("NetMask", SubnetMask, EffectiveImmediately);

            return result;
        }

        /// <summary>
        /// 设置网关在设备中的值。（标准SDK扩展）
        /// </summary>
        /// <param name="GateWay">网关。</param>
        /// <param name="EffectiveImmediately">使设置值立即生效。true ：立即生效；false : 不生效。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetGateWay(string GateWay, bool EffectiveImmediately = true)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Same as STD_SetSubnetMask, but the gateway is stored under the "GATEIPAddress"
            // option, the same key STD_GetDeviceParam reads back.
            result = STD_Comm.SetSysOption("GATEIPAddress", GateWay, EffectiveImmediately);

            return result;
        }
        

        /// <summary>
        /// 设置设备的通讯密码。（标准SDK扩展）
        /// </summary>
        /// <param name="Pwd">新密钥。密钥不能过长，如果密钥设置后没有立即生效，请重启设备后再试。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetDeviceCommPwd(int Pwd)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The password goes to the comm object as an int. This wrapper does not check its
            // length or range.
            result = STD_Comm.SetDeviceCommPwd(Pwd);

            return result;
        }
        #endregion
        
        #region 功能增广(标准SDK扩展)
        /// <summary>
        /// 获取设备中指定类型的记录数。（标准SDK扩展）
        /// </summary>
        /// <param name="code">记录类型代码。</param>
        /// <param name="count">返回的记录数。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_GetRecordCount(MachineDataStatusCode code, out int count)
        {
            int result = RUN_SUCCESS;
            // count is set to 0 before the initialisation check, so the caller sees 0 rather than
            // an unassigned value on that early return.
            count = 0;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            result = STD_Comm.GetDeviceStatus(code, out count);
  
            return result;
        }


        #endregion

        #region DeviceInfo
        /// <summary>
       /// 设置设备的信息（标准SDK扩展）
        /// </summary>
        /// <param name="code">设备信息参数代码。</param>
        /// <param name="value">设备信息参数的值。</param>
        /// <returns>
       /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetDeviceInfo(DeviceInfoCode code, int value)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Any device-info code can be written through here. The typed parameter methods above
            // call the comm object directly rather than going through this method.
            result = STD_Comm.SetDeviceInfo(code, value);

            return result;
        }

        #endregion  
        #region 获取信息
        public int STD_GetFirmwareVersion(out string FirmwareVer)
        {
            // Set to "" first, so the out value is defined when the comm object is missing.
            FirmwareVer = "";
            if (STD_Comm == null)
            {
                return ErrNotInitialized;
            }
            return STD_Comm.GetFirmwareVersion(out FirmwareVer);
        }

        #endregion
          #region 记录标准SDK扩展
        /// <summary>
        /// 获取所有的记录列表。（标准SDK扩展）
        /// </summary>
        /// <param name="lstTransaction">返回所有的记录集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_GetAllTransaction(out List<ObjTransAction> lstTransaction)
        {

            return STD_Comm.GetAllTransaction(out lstTransaction);
        }

        /// <summary>
        /// 清除所有未上传的记录。（标准SDK扩展）
        /// </summary>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_ClearGLog()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The comm object's result for clearing the logs is returned unchanged.
            result = STD_Comm.ClearGLog();
      
            return result;
        }

        #endregion
       
        #region 用户模块
        /// <summary>
        /// 将用户信息模型转换为设备支持的用户信息模型
        /// </summary>
        /// <param name="userInfo">用户信息模型</param>
        /// <returns>返回设备支持的用户信息模型</returns>
        private ObjUser User2DevUser(UserInfo userInfo)
        {
            // Maps a stored user onto the device's user record. The badge number becomes the PIN
            // and the numeric UserId becomes Id. Null strings are turned into empty strings, so
            // the device never receives null text fields.
            ObjUser objUser = new ObjUser();

            objUser.Id = userInfo.UserId.ToString();
            objUser.Pin = userInfo.BadgeNumber;
            objUser.Name = userInfo.Name;
            objUser.CardNo  = userInfo.CardNo;
            objUser.Privilege = (int)userInfo.Privilege;
            if(string.IsNullOrEmpty(objUser.CardNo))
                objUser.CardNo = string.Empty;
          
             // The password source depends on the global AccCommon.IsECardTong flag: 1 takes
             // MVerifyPass, and any other value takes PassWord.
             if( AccCommon.IsECardTong == 1)
            {
                objUser.Password = userInfo.MVerifyPass; 
            }
            else
            {
                objUser.Password =  userInfo.PassWord ;
            }
            if(string.IsNullOrEmpty(objUser.Password))
                objUser.Password = string.Empty;

            // The group is MorecardGroupId as text. STD_SetUserInfo passes the group-id dictionary
            // on to the comm object alongside these records.
            objUser.Group = userInfo.MorecardGroupId.ToString();
            // Both dates must be present. If either is null, both StartTime and EndTime are empty.
            // Dates are written as the year followed by a two-digit month and day, so month 3 and
            // day 5 give "0305" after the year digits. Any time of day is dropped.
            if (userInfo.AccStartDate != null && userInfo.AccEndDate != null)
            {
                DateTime dt = userInfo.AccStartDate.Value;
                objUser.StartTime = dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00");
                dt = userInfo.AccEndDate.Value;
                objUser.EndTime = dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00");
            }
            else
            {
                objUser.StartTime = string.Empty;
                objUser.EndTime = string.Empty;
            }

            return objUser;
        }
      
        #region 用户扩展模块
        /// <summary>
        /// 获取标准SDK的所有用户数据集合。（标准SDK扩展）
        /// </summary>
        /// <param name="lstUser">返回所有用户的集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_GetAllUserInfo(out List<UserInfo> lstUser)
        {
            int result = RUN_SUCCESS;
            // lstUser is a new empty list even when the method fails, so callers can iterate it
            // without a null check.
            lstUser = new List<UserInfo>();
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            List<ObjUser> lstDevUser;
            result = STD_Comm.GetAllUserInfo(out lstDevUser);

            // If the bulk read fails, no users are converted and the empty list comes back with
            // the error code.
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            UserInfo userInfo;
            ObjUser objUser;
            for (int i = 0; i < lstDevUser.Count; i++)
            {
                objUser = lstDevUser[i];
                userInfo = new UserInfo();
                userInfo.BadgeNumber = objUser.Pin;
                userInfo.Name = objUser.Name;
                userInfo.PassWord = objUser.Password;
                userInfo.Privilege = objUser.Privilege;
                userInfo.CardNo = objUser.CardNo;
                // A blank or whitespace-only name is replaced by the PIN, so every returned user
                // has a display name.
                if (objUser.Name == null || objUser.Name.Trim() == "")
                {
                    userInfo.Name = objUser.Pin;
                }
                // A card number that is blank or exactly "0" (after trimming) is stored as "", so
                // "0" is not treated as a real card.
                if (objUser.CardNo == null || objUser.CardNo.Trim() == "" || objUser.CardNo.Trim() == "0")
                {
                    userInfo.CardNo = "";
                }
                lstUser.Add(userInfo);
            }


            return result;
        }

        /// <summary>
        /// 更新用户扩展数据集合到考勤机中。（标准SDK扩展）
        /// </summary>
        /// <param name="lstUser">用户扩展数据集合。</param>
         /// <param name="dicPullGroupId_StdGroupId">Pull与Std的GroupID索引</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetUserInfo(List<UserInfo> lstUser, Dictionary<int, int> dicPullGroupId_StdGroupId)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            ObjUser objUser;
            UserInfo userInfo;
            List<ObjUser> lstObjUser = new List<ObjUser>();
            // Each user is converted with User2DevUser in input order, then all of them are sent
            // in one batch call. lstUser must not be null.
            for (int i = 0; i < lstUser.Count; i++)
            {
                userInfo = lstUser[i];
                objUser = User2DevUser(userInfo);
              
                lstObjUser.Add(objUser);
            }

            result = RUN_SUCCESS;
            // The group-id dictionary goes to the comm object unchanged. This method doesn't read
            // it.
            result = STD_Comm.SetUserInfo(lstObjUser, dicPullGroupId_StdGroupId);

            return result;
        }

        /// <summary>
        /// 更新人员的进出方式。（标准SDK扩展）
        /// </summary>
        /// <param name="lstUserVT">用户扩展数据集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>

        public int STD_SetUserVerifyMode(List<UserVerifyType> lstUserVT)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The verify-type list goes unchanged to the comm object's SetUserInfoEx.
            result = this.STD_Comm.SetUserInfoEx(lstUserVT);

            return result;
        }

        public int SetUserAutorize(List<ObjUserAuthorize> lstAuthorize)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Authorisations are passed to the comm object's SetUserTimeZone as they are.
            result = this.STD_Comm.SetUserTimeZone(lstAuthorize);

            return result;
        }

        #endregion

        /// <summary>
        /// 根据用户列表集合删除用户。（标准SDK扩展）
        /// </summary>
        /// <param name="lstUser">用户信息模型集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_DeleteUserInfo(List<UserInfo> lstUser)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            ObjUser objUser;
            UserInfo userInfo;
            List<ObjUser> lstObjUser = new List<ObjUser>();

            // Users are converted exactly as for upload and then deleted in one batch call.
            for (int i = 0; i < lstUser.Count; i++)
            {
                userInfo = lstUser[i];
                objUser = User2DevUser(userInfo);  
                lstObjUser.Add(objUser);
            }
            result = RUN_SUCCESS;
            result = STD_Comm.DeleteUserInfo(lstObjUser);

            return result;
        }

        /// <summary>
        /// 清除设备中所有用户数据。（标准SDK扩展）
        /// </summary>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_ClearUser()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The comm object's result for clearing users is returned as it is.
            result = STD_Comm.ClearUser();
 
            return result;
        }

        // 添加上传人员头像
         public int STD_UploadUserPhoto(List<UserInfo> lstUser)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The user list is passed straight to the comm object's photo upload.
            result = STD_Comm.UploadUserPhoto(lstUser);
           
            return result;
        }

        #endregion

        #region 指纹模板
        /// <summary>
        /// 将用户指纹信息转换为设备接受的格式
        /// </summary>
        /// <param name="template">用户指纹信息</param>
        /// <returns>设备接受指纹信息的格式</returns>
        private ObjTemplateV10 Template2DevTemplate(Template template)
        {
            ObjTemplateV10 devTemplate = new ObjTemplateV10();
            // Keeps only the low four bits of the stored finger id. For example, 0x15 (21) becomes
            // 5, and 10 stays 10.
            devTemplate.FingerID = (FingerType)(template.FINGERID & 0xF);
            devTemplate.Pin = template.Pin;
            short iFlag = template.Flag;
            // Only the flag values 1 and 3 are cast directly to ValidType. Any other flag is sent
            // as ValidType.Normal.
            if (iFlag == 1 || iFlag == 3)
            {
                devTemplate.Valid = (ValidType)template.Flag;
            }
            else
            {
                devTemplate.Valid = ValidType.Normal;
            }

            // The cached device FpVersion picks the template bytes. Version 10 sends TEMPLATE4,
            // and every other version sends TEMPLATE3, Base64-encoded. If the chosen array is
            // null, Template is left unset.
            int iDevVersion = STD_Comm.Device.FpVersion;
            if (iDevVersion == 10)
            {
                if (template.TEMPLATE4 != null)
                {
                    devTemplate.Template = System.Convert.ToBase64String(template.TEMPLATE4);
                }
            }
            else if (template.TEMPLATE3 != null)
            {
                devTemplate.Template = System.Convert.ToBase64String(template.TEMPLATE3);
            }

            return devTemplate;
        }
       
        #region 指纹扩展
        /// <summary>
        /// 获取用户的指纹模版信息。（标准SDK扩展）
        /// </summary>
         /// <param name="Pin">用户 ID（由 1 到 9 位数字组成）。</param>
        /// <param name="FingerId">指纹索引(0-9)，如果索引值为10或者11，可挟持胁迫指纹。</param>
        /// <param name="Template">返回与输入 PIN 匹配的对象指纹模版信息。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_GetUserFpTemplate(int Pin, int FingerId, out Template Template)
        {
            int result = RUN_SUCCESS;
            Template = null;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            ObjTemplateV10 devTempl;
            // Fetches one template for the given PIN and finger. A failure returns at once with
            // Template still null.
            result = STD_Comm.GetUserFPTemplate(Pin, FingerId, out devTempl);

            if (result < RUN_SUCCESS)
            {
                return result;
            }
            // A successful call that yields no template leaves Template null, so callers must
            // check it even on success.
            if (devTempl != null)
            {
                Template = new Template();
                Template.FINGERID = (int)devTempl.FingerID;
                // Normal maps to 1, Duress to 3, and anything else to 0. Valid mirrors Flag. This
                // reverses the flag handling in Template2DevTemplate for the values 1 and 3.
                Template.Flag = (short)((devTempl.Valid == ValidType.Normal) ? 1 : ((devTempl.Valid == ValidType.Duress) ? 3 : 0));
                Template.Valid = Template.Flag;
                // The same Base64 text is decoded into TempPlate and into the version-specific
                // field, which is TEMPLATE4 for version 10 and TEMPLATE3 otherwise. Text that is
                // not valid Base64 makes Convert.FromBase64String throw a FormatException.
                Template.TempPlate = System.Convert.FromBase64String(devTempl.Template);

                int iDevVersion = STD_Comm.Device.FpVersion;
                if (iDevVersion == 10)
                {
                    Template.TEMPLATE4 = System.Convert.FromBase64String(devTempl.Template);
                }
                else
                {
                    Template.TEMPLATE3 = System.Convert.FromBase64String(devTempl.Template);
                }
                Template.Pin = devTempl.Pin;
            }

            return result;
        }

         /// <summary>
         /// 获取所有用户的指纹模版信息。（标准SDK扩展）
        /// </summary>
         /// <param name="lstTemplate">返回所有用户指纹模板的集合。</param>
         /// <returns>
         /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
         /// </returns>
        public int STD_GetAllUserTemplate(out List<Template> lstTemplate)
        {
            int result = RUN_SUCCESS;
            lstTemplate = new List<Template>();
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            List<ObjTemplateV10> lstDevTempl;
            // If the bulk read fails, the method returns with an empty list before converting
            // anything.
            result = STD_Comm.GetAllUserFPTemplate(out lstDevTempl);

            if (result < RUN_SUCCESS)
            {
                return result;
            }
            Template template;
            ObjTemplateV10 devTempl;
            for (int i = 0; i < lstDevTempl.Count; i++)
            {
                devTempl = lstDevTempl[i];
                template = new Template();
                template.FINGERID = (int)devTempl.FingerID;
                // Each template is converted with the same flag mapping and decoding as
                // STD_GetUserFpTemplate. An entry with invalid Base64 throws and ends the loop,
                // leaving the list partly filled.
                template.Flag = (short)((devTempl.Valid == ValidType.Normal) ? 1 : ((devTempl.Valid == ValidType.Duress) ? 3 : 0));
                template.Valid = template.Flag;
                template.TempPlate = System.Convert.FromBase64String(devTempl.Template);

                int devVersion = STD_Comm.Device.FpVersion;
                if (devVersion == 10)
                {
                    template.TEMPLATE4 = System.Convert.FromBase64String(devTempl.Template);
                }
                else
                {
                    template.TEMPLATE3 = System.Convert.FromBase64String(devTempl.Template);
                }
                template.Pin = devTempl.Pin;

                lstTemplate.Add(template);
                
            }

            return result;
        }

        // 以下两个函数未添加 Valid 属性(用于临检短模, 黑名单验证)
        /// <summary>
        /// 上传用户的指纹模版信息至设备。（标准SDK扩展）
        /// </summary>
        /// <param name="lstTemplate">指纹模板信息集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_SetUserFPTemplate(List<Template> lstTemplate)
        {
            // A null or empty list reports success before the comm object is checked, so nothing
            // reaches the device.
            if (lstTemplate == null || lstTemplate.Count <= 0)
            {
                return RUN_SUCCESS;
            }
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
        
            // The model templates go to the comm object unconverted. Template2DevTemplate is not
            // applied here.
            result = STD_Comm.SetUserFPTemplate(lstTemplate);

            return result;
        }

         /// <summary>
         /// 删除指定用户指定的指纹模板。（标准SDK扩展）
        /// </summary>
         /// <param name="lstTemplate">指纹模板信息集合。</param>
         /// <returns>
         /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
         /// </returns>
        /// <remarks>
        /// 删除指定用户指定的指纹模板，指纹模板信息中需将 Valid 参数设置为 ValidType.InvalidTemplate。
        /// </remarks>
        public int STD_DeleteUserFPTemplate(List<Template> lstTemplate)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The list goes to the comm object as it is. This method does not set or check the
            // Valid value that the doc comment asks for.
            result = STD_Comm.DeleteUserFPTemplate(lstTemplate);
    
            return result;
        }

       /// <summary>
        /// 清除设备中的所有指纹模板。（标准SDK扩展）
       /// </summary>
       /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
       /// </returns>
        public int STD_ClearUserFPTemplate()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;
            
            result = RUN_SUCCESS;
            // The comm object's result for clearing fingerprint templates is returned as it is.
            result = STD_Comm.ClearFPTemplate();
     
            return result;
        }
        #endregion


        #region 人脸
        /// <summary>
        /// 获取设备中所有用户的人脸比对模板数据。（标准SDK扩展）
        /// </summary>
        /// <param name="lstFaceTemplate"> 返回设备中所有用户人脸比对模板数据的集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_GetAllUserFaceTemplate(out List<OBMEVAN.Data.Model.FaceTemp> lstFaceTemplate)
        {
            int result = RUN_SUCCESS;
            lstFaceTemplate = new List<OBMEVAN.Data.Model.FaceTemp>();

            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            List<ObjFaceTemp> lstObjFace;
            // If the bulk read fails, the method returns with an empty list before converting
            // anything.
            result = STD_Comm.GetAllUserFaceTemplate(out lstObjFace);

            if (result < RUN_SUCCESS)
            {
                return result;
            }

            OBMEVAN.Data.Model.FaceTemp face;
            ObjFaceTemp objFace;
            for (int i = 0; i < lstObjFace.Count; i++)
            {
                objFace = lstObjFace[i];
                face = new OBMEVAN.Data.Model.FaceTemp();

                face.ActiveTime = objFace.ActiveTime;
                face.FaceId = objFace.FaceID;
                face.Pin = objFace.Pin;
                face.Reserve = objFace.Reserved;
                face.Size = objFace.Size;

                // The device's Base64 face data is decoded into raw bytes. Invalid Base64 throws a
                // FormatException, leaving the list partly filled.
                face.Template = System.Convert.FromBase64String(objFace.Face);
                face.Valid = objFace.Valid;
                face.VFCOUNT = objFace.VfCount;
                // Every face read from the device is marked ODFace, whatever kind it was when it
                // was stored.
                face.FaceType = (byte)FaceType.ODFace;

                lstFaceTemplate.Add(face);
            }

            return result;
        }

        /// <summary>
        /// Copies a stored face onto the device record. The PIN becomes text and the template bytes
        /// become Base64. A null Template makes Convert.ToBase64String throw.
        /// </summary>
        protected ObjFaceTemp DbFace2ObjFace(OBMEVAN.Data.Model.FaceTemp dbFace)
        {
            return new ObjFaceTemp()
            {
                ActiveTime = dbFace.ActiveTime,
                FaceID = dbFace.FaceId,
                Pin = dbFace.Pin.ToString(),
                Reserved = dbFace.Reserve,
                Size = dbFace.Size,
                Face = System.Convert.ToBase64String(dbFace.Template),
                Valid = dbFace.Valid,
                VfCount = dbFace.VFCOUNT
            };
        }
      
  
        /// <summary>
        /// 批量下载人脸模版数据到设备中。（标准SDK扩展）
        /// </summary>
        /// <param name="lstTemplate">人脸比对模板数据集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
      
        public int STD_SetUserFaceTemplate(List<OBMEVAN.Data.Model.FaceTemp> lstTemplate)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;     
            OBMEVAN.Data.Model.FaceTemp faceTemp;       
             List<ObjFaceTemp> lstObjFaceTemp;    
             #region 修改设备人脸模板
             // Sorts by PIN so that faces of the same user are next to each other. OrderBy is a
             // stable sort, so faces with equal PINs keep their input order.
             var lstFace = lstTemplate.OrderBy(t => t.Pin);
             List<OBMEVAN.Data.Model.FaceTemp> lstTmpFace = new List<OBMEVAN.Data.Model.FaceTemp>();
             lstObjFaceTemp = new List<ObjFaceTemp>();
             for (int j = 0; j < lstFace.Count(); j++)
             {
                 faceTemp = lstFace.ElementAt(j);
                 // Runs of consecutive non-ODFaceFp faces with the same PIN are collected in
                 // lstTmpFace and merged into one record when the PIN changes. For example, PINs
                 // [1, 1, 3] give merge(1, 1) and then merge(3).
                 if (faceTemp.FaceType != (byte)FaceType.ODFaceFp)
                 {
                     if (lstTmpFace.Count <= 0 || faceTemp.Pin == lstTmpFace[0].Pin)
                     {
                         lstTmpFace.Add(faceTemp);
                     }
                     else
                     {
                         // A new PIN flushes the pending group as one merged record and starts a
                         // new group with the current face.
                         faceTemp = FaceDataConverter.MergeDBFace(lstTmpFace);
                         lstObjFaceTemp.Add(DbFace2ObjFace(faceTemp));
                         lstTmpFace = new List<OBMEVAN.Data.Model.FaceTemp>();
                         lstTmpFace.Add(lstFace.ElementAt(j));
                     }
                 }
                 else
                 {
                     // An ODFaceFp face is never merged. Any pending group is flushed first, so
                     // the output order follows the sorted input. For example, [1, 1, 2 as
                     // ODFaceFp] gives merge(1, 1) and then face 2 on its own.
                     if (lstTmpFace.Count > 0)
                     {
                         faceTemp = FaceDataConverter.MergeDBFace(lstTmpFace);
                         lstObjFaceTemp.Add(DbFace2ObjFace(faceTemp));
                         lstTmpFace = new List<OBMEVAN.Data.Model.FaceTemp>();
                     }
                     lstObjFaceTemp.Add(DbFace2ObjFace(lstFace.ElementAt(j)));
                 }
             }
             // The last pending group is flushed after the loop, so the final user's faces are not
             // lost.
             if (lstTmpFace.Count > 0)
             {
                 faceTemp = FaceDataConverter.MergeDBFace(lstTmpFace);
                 lstObjFaceTemp.Add(DbFace2ObjFace(faceTemp));
                 lstTmpFace = new List<OBMEVAN.Data.Model.FaceTemp>();
             }

             #endregion

              result = RUN_SUCCESS;
            // All merged and single records are sent in one batch call.
            result = STD_Comm.SetUserFaceTemplate(lstObjFaceTemp);
           
            return result;
        }

        /// <summary>
        /// 删除指定的人脸数据。（标准SDK扩展）
        /// </summary>
        /// <param name="lstFaceTemplate">人脸比对模板数据集合。</param>
         /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_DeleteUserFaceTemplate(List<OBMEVAN.Data.Model.FaceTemp> lstFaceTemplate)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            ObjFaceTemp objFace;
            OBMEVAN.Data.Model.FaceTemp face;
            List<ObjFaceTemp> lstObjFace = new List<ObjFaceTemp>();
            
            // Only identifiers and metadata are copied. The Face data itself is left unset, since
            // the delete needs no template bytes.
            for (int i = 0; i < lstFaceTemplate.Count; i++)
            {
                face = lstFaceTemplate[i];
                objFace = new ObjFaceTemp();

                objFace.ActiveTime = face.ActiveTime;
                objFace.FaceID = face.FaceId;
                objFace.Pin = face.Pin.ToString();
                objFace.Reserved = face.Reserve;
                objFace.Size = face.Size;

                objFace.Valid = face.Valid;
                objFace.VfCount = face.VFCOUNT;

                lstObjFace.Add(objFace);
            }
            result = RUN_SUCCESS;
            result = STD_Comm.DeleteUserFaceTemplate(lstObjFace);
 
            return result;
        }

       
        /// <summary>
        /// 清除设备中的所有人脸比对模板数据。（标准SDK扩展）
        /// </summary>
         /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_ClearUserFaceTemplate()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;
            result = RUN_SUCCESS;
            // The comm object's result for clearing face templates is returned as it is.
            result = STD_Comm.ClearFaceTemplate();
        
            return result;
        }
        #endregion

        #endregion

        #region 班次模块
        /// <summary>
        /// 依据开始时间和结束日期生成一串代表班次时间段的字符串。
        /// </summary>
        /// <param name="StartDate">开始日期。</param>
        /// <param name="EndDate">结束日期。</param>
        /// <returns>
        /// 如果成功，则返回班次时间字符串，否则返回空字符串。
        /// </returns>
        private string GetTimeZoneString(DateTime? StartDate, DateTime? EndDate)
        {
            // Returns a single space to mean "no window". Callers later replace each space with
            // eight zeros.
            if (StartDate == null && EndDate == null)
            {
                return " ";
            }
            if (StartDate == null)
            {
                // A missing start is taken as midnight of the end's day, so an end at 17:30 gives
                // "00001730".
                StartDate = new DateTime(EndDate.Value.Year, EndDate.Value.Month, EndDate.Value.Day);
            }
            if (EndDate == null)
            {
                // A missing end is set to midnight of the start's day. That is never later than
                // the start, so the span is zero or negative and the check below always returns "
                // ".
                EndDate = new DateTime(StartDate.Value.Year, StartDate.Value.Month, StartDate.Value.Day);
            }
 

            TimeSpan ts = EndDate.Value - StartDate.Value;
            // Uses the Hours and Minutes parts of the span, so a span of zero, a negative span or
            // one under a minute counts as empty. For example, 08:00 to 08:00 gives " ".
            if (ts.Hours <= 0 && ts.Minutes <= 0)
            {
                return " ";
            }
            // Each window is eight characters, HHmm then HHmm, so 08:00 to 17:30 gives "08001730".
            // This width matches the "00000000" filler, which keeps every day at the same offset.
            return StartDate.Value.ToString("HHmm") + EndDate.Value.ToString("HHmm");
        }

         /// <summary>
         /// 根据班次数据集合获取STDAloneSDK支持的班次数据字典。
         /// </summary>
         /// <param name="lstTimeZone">班次模型数据集合</param>
         /// <param name="DicTimeZone">返回转换后的STDAloneSDK支持的班次数据字典。</param>
         /// <returns>
         /// 返回生成的时间段数量。
         /// </returns>
        private int GetSTDAloneSDKTimeZoneDic(List<AccTimeseg> lstTimeZone, out Dictionary<int, Dictionary<int, string>> DicTimeZone, bool GenerateHolidayTZ, out int HolidayTZId)
        {
            // Index numbers every slot across all entries and is returned as the total. Slot 1 is
            // always taken by the full-day zone.
            int Index = 0;
            DicTimeZone = new Dictionary<int, Dictionary<int, string>>();
            HolidayTZId = 0;
            AccTimeseg accTime;
            StringBuilder sb;

            Dictionary<int, string> dicTimeZone = new Dictionary<int, string>();
            // Seven repeats of "00002359", which is 00:00 to 23:59 in the eight-character layout,
            // one per day from Sunday to Saturday.
            dicTimeZone.Add(1, "00002359000023590000235900002359000023590000235900002359");
            Index++;
            DicTimeZone.Add(1, dicTimeZone);

            for (int k = 0; k < lstTimeZone.Count; k++)
            {
                accTime = lstTimeZone[k];
                sb = new StringBuilder();
                sb.Append(GetTimeZoneString(accTime.sunday_start1, accTime.sunday_end1));
                sb.Append(GetTimeZoneString(accTime.monday_start1, accTime.monday_end1));
                sb.Append(GetTimeZoneString(accTime.tuesday_start1, accTime.tuesday_end1));
                sb.Append(GetTimeZoneString(accTime.wednesday_start1, accTime.wednesday_end1));
                sb.Append(GetTimeZoneString(accTime.thursday_start1, accTime.thursday_end1));
                sb.Append(GetTimeZoneString(accTime.friday_start1, accTime.friday_end1));
                sb.Append(GetTimeZoneString(accTime.saturday_start1, accTime.saturday_end1));

                // If all seven days are empty, the string is seven spaces, trims to "", and no
                // slot is made. Otherwise each empty day is replaced with eight zeros, so the
                // string is always 56 characters.
                if (!string.IsNullOrEmpty(sb.ToString().Trim()))
                {
                    // Slots from the first, second and third windows of the same segment id go
                    // into one inner dictionary. An id of 1 shares the inner dictionary that
                    // already holds the full-day slot.
                    if (DicTimeZone.ContainsKey(accTime.id))
                    {
                        dicTimeZone = DicTimeZone[accTime.id];
                    }
                    else
                    {
                        dicTimeZone = new Dictionary<int, string>();
                    }
                    Index++;
                    dicTimeZone.Add(Index, sb.ToString().Replace(" ", "00000000"));
                    if (DicTimeZone.ContainsKey(accTime.id))
                    {
                        DicTimeZone[accTime.id] = dicTimeZone;
                    }
                    else
                    {
                        DicTimeZone.Add(accTime.id, dicTimeZone);
                    }
                }

                sb = new StringBuilder();
                sb.Append(GetTimeZoneString(accTime.sunday_start2, accTime.sunday_end2));
                sb.Append(GetTimeZoneString(accTime.monday_start2, accTime.monday_end2));
                sb.Append(GetTimeZoneString(accTime.tuesday_start2, accTime.tuesday_end2));
                sb.Append(GetTimeZoneString(accTime.wednesday_start2, accTime.wednesday_end2));
                sb.Append(GetTimeZoneString(accTime.thursday_start2, accTime.thursday_end2));
                sb.Append(GetTimeZoneString(accTime.friday_start2, accTime.friday_end2));
                sb.Append(GetTimeZoneString(accTime.saturday_start2, accTime.saturday_end2));

                if (!string.IsNullOrEmpty(sb.ToString().Trim()))
                {
                    if (DicTimeZone.ContainsKey(accTime.id))
                    {
                        dicTimeZone = DicTimeZone[accTime.id];
                    }
                    else
                    {
                        dicTimeZone = new Dictionary<int, string>();
                    }
                    Index++;
                    dicTimeZone.Add(Index, sb.ToString().Replace(" ", "00000000"));
                    if (DicTimeZone.ContainsKey(accTime.id))
                    {
                        DicTimeZone[accTime.id] = dicTimeZone;
                    }
                    else
                    {
                        DicTimeZone.Add(accTime.id, dicTimeZone);
                    }
                }

                sb = new StringBuilder();
                sb.Append(GetTimeZoneString(accTime.sunday_start3, accTime.sunday_end3));
                sb.Append(GetTimeZoneString(accTime.monday_start3, accTime.monday_end3));
                sb.Append(GetTimeZoneString(accTime.tuesday_start3, accTime.tuesday_end3));
                sb.Append(GetTimeZoneString(accTime.wednesday_start3, accTime.wednesday_end3));
                sb.Append(GetTimeZoneString(accTime.thursday_start3, accTime.thursday_end3));
                sb.Append(GetTimeZoneString(accTime.friday_start3, accTime.friday_end3));
                sb.Append(GetTimeZoneString(accTime.saturday_start3, accTime.saturday_end3));
                if (!string.IsNullOrEmpty(sb.ToString().Trim()))
                {
                    if (DicTimeZone.ContainsKey(accTime.id))
                    {
                        dicTimeZone = DicTimeZone[accTime.id];
                    }
                    else
                    {
                        dicTimeZone = new Dictionary<int, string>();
                    }
                    Index++;
                    dicTimeZone.Add(Index, sb.ToString().Replace(" ", "00000000"));
                    if (DicTimeZone.ContainsKey(accTime.id))
                    {
                        DicTimeZone[accTime.id] = dicTimeZone;
                    }
                    else
                    {
                        DicTimeZone.Add(accTime.id, dicTimeZone);
                    }
                }

                // A segment with no usable window in any of its three sets still gets one all-zero
                // slot, so every input id appears in the result.
                if (!DicTimeZone.ContainsKey(accTime.id))
                {
                    sb = new StringBuilder();
                    sb.Append("00000000");
                    sb.Append("00000000");
                    sb.Append("00000000");
                    sb.Append("00000000");
                    sb.Append("00000000");
                    sb.Append("00000000");
                    sb.Append("00000000");
                    Index++;
                    dicTimeZone = new Dictionary<int, string>();
                    dicTimeZone.Add(Index, sb.ToString());
                    DicTimeZone.Add(accTime.id, dicTimeZone);
                }
            }
            // Scans the segments from last to first and takes the first non-blank holiday window.
            // That window is repeated for all seven days, stored under outer key 0, and its slot
            // number is returned as HolidayTZId.
            if (GenerateHolidayTZ)
            {
                string HolidayTimeString = "";
                for (int i = lstTimeZone.Count - 1; i >= 0; i--)
                {
                    accTime = lstTimeZone[i];
                    HolidayTimeString = GetTimeZoneString(accTime.holidaytype1_start1, accTime.holidaytype1_end1);
                    if (!string.IsNullOrEmpty(HolidayTimeString.Trim()))
                        break;
                }
                if (!string.IsNullOrEmpty(HolidayTimeString.Trim()))
                {
                    sb = new StringBuilder();
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    Index++;
                    HolidayTZId = Index;
                    dicTimeZone = new Dictionary<int, string>();
                    dicTimeZone.Add(Index, sb.ToString());
                    DicTimeZone.Add(0, dicTimeZone);
                }
            }
            return Index;
        }

        /// <summary>
        /// This overload keys zones by the segment's own TimeZone1Id, TimeZone2Id, TimeZone3Id and
        /// TimeZoneHolidayId. Ids of 0 or below are skipped, and the first occurrence of an id
        /// wins. Unlike the other overload, an all-blank week is kept as 56 zeros. Index counts
        /// only the zones actually added.
        /// </summary>
        private int GetSTDAloneSDKTimeZoneDic(List<AccTimeseg> lstTimeZone, out Dictionary<int, string> dicTimeZone)
        {
            int Index = 0;
            dicTimeZone = new Dictionary<int, string>();

            AccTimeseg accTime;
            StringBuilder sb;

            for (int k = 0; k < lstTimeZone.Count; k++)
            {
                accTime = lstTimeZone[k];
                if (accTime.TimeZone1Id > 0)
                {
                    sb = new StringBuilder();
                    sb.Append(GetTimeZoneString(accTime.sunday_start1, accTime.sunday_end1));
                    sb.Append(GetTimeZoneString(accTime.monday_start1, accTime.monday_end1));
                    sb.Append(GetTimeZoneString(accTime.tuesday_start1, accTime.tuesday_end1));
                    sb.Append(GetTimeZoneString(accTime.wednesday_start1, accTime.wednesday_end1));
                    sb.Append(GetTimeZoneString(accTime.thursday_start1, accTime.thursday_end1));
                    sb.Append(GetTimeZoneString(accTime.friday_start1, accTime.friday_end1));
                    sb.Append(GetTimeZoneString(accTime.saturday_start1, accTime.saturday_end1));

                    if (!dicTimeZone.ContainsKey(accTime.TimeZone1Id))
                    {
                        Index++;
                        dicTimeZone.Add(accTime.TimeZone1Id, sb.ToString().Replace(" ", "00000000"));
                    }
                }

                if (accTime.TimeZone2Id > 0)
                {
                    sb = new StringBuilder();
                    sb.Append(GetTimeZoneString(accTime.sunday_start2, accTime.sunday_end2));
                    sb.Append(GetTimeZoneString(accTime.monday_start2, accTime.monday_end2));
                    sb.Append(GetTimeZoneString(accTime.tuesday_start2, accTime.tuesday_end2));
                    sb.Append(GetTimeZoneString(accTime.wednesday_start2, accTime.wednesday_end2));
                    sb.Append(GetTimeZoneString(accTime.thursday_start2, accTime.thursday_end2));
                    sb.Append(GetTimeZoneString(accTime.friday_start2, accTime.friday_end2));
                    sb.Append(GetTimeZoneString(accTime.saturday_start2, accTime.saturday_end2));
                    if (!dicTimeZone.ContainsKey(accTime.TimeZone2Id))
                    {
                        Index++;
                        dicTimeZone.Add(accTime.TimeZone2Id, sb.ToString().Replace(" ", "00000000"));
                    }
                }
                if (accTime.TimeZone3Id > 0)
                {
                    sb = new StringBuilder();
                    sb.Append(GetTimeZoneString(accTime.sunday_start3, accTime.sunday_end3));
                    sb.Append(GetTimeZoneString(accTime.monday_start3, accTime.monday_end3));
                    sb.Append(GetTimeZoneString(accTime.tuesday_start3, accTime.tuesday_end3));
                    sb.Append(GetTimeZoneString(accTime.wednesday_start3, accTime.wednesday_end3));
                    sb.Append(GetTimeZoneString(accTime.thursday_start3, accTime.thursday_end3));
                    sb.Append(GetTimeZoneString(accTime.friday_start3, accTime.friday_end3));
                    sb.Append(GetTimeZoneString(accTime.saturday_start3, accTime.saturday_end3));
                    if (!dicTimeZone.ContainsKey(accTime.TimeZone3Id))
                    {
                        Index++;
                        dicTimeZone.Add(accTime.TimeZone3Id, sb.ToString().Replace(" ", "00000000"));
                    }
                }
                // The holiday zone repeats the first holiday window for all seven days. A blank
                // window becomes seven spaces and then 56 zeros.
                if (accTime.TimeZoneHolidayId > 0)
                {
                    sb = new StringBuilder();
                    string HolidayTimeString = GetTimeZoneString(accTime.holidaytype1_start1, accTime.holidaytype1_end1);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    sb.Append(HolidayTimeString);
                    if (!dicTimeZone.ContainsKey(accTime.TimeZoneHolidayId))
                    {
                        Index++;
                        dicTimeZone.Add(accTime.TimeZoneHolidayId, sb.ToString().Replace(" ", "00000000"));
                    }
                }
            }
            return Index;
        }
        /// <summary>
        /// 设置时间段。（标准SDK扩展）
        /// </summary>
        /// <param name="lstTimeseg">时间段模型集合。</param>
         /// <param name="DefaultTimesegId">默认的时间段ID。</param>
        /// <returns>
        /// 如果设置成功，则返回成功，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetTimeZone(List<AccTimeseg> lstTimeseg, int DefaultTimesegId = 1)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            Dictionary<int, string> dicTimeZone;
            // Builds the id-to-string map with the overload that uses the segments' own zone ids.
            // The count it returns is not used.
            GetSTDAloneSDKTimeZoneDic(lstTimeseg, out dicTimeZone);
         
            result = STD_Comm.SetTimeZone(dicTimeZone);
         
            return result;
        }

        #endregion

        #region 设置用户设置状态
        /// <summary>
        /// 设置/修改一批用户的最多可设置分组。（标准SDK扩展）
        /// </summary>
        /// <param name="lstUser">用户集合。</param>
        /// <param name="dicMCGroupId_GroupId">从从MC设备返回的MCGroupId到设备GroupId的Dictionary映射关系。</param>
        /// <returns>
        /// 如果设置成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetUserGroup(List<UserInfo> lstUser, Dictionary<int, int> dicMCGroupId_GroupId)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;

            // The user list and the group-id dictionary go to the comm object unchanged.
            result = STD_Comm.SetUserGroup(lstUser, dicMCGroupId_GroupId);

            return result;
        }
       /// <summary>
        /// 批量设置分组。（标准SDK扩展）
       /// </summary>
        /// <param name="lstGroup">Group 对象的集合。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码
        /// </returns>
        public int STD_SetGroup(List<Group> lstGroup)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;

            // The group list is sent to the comm object as given.
            result = STD_Comm.SetGroup(lstGroup);

            return result;
        }

        /// <summary>
        /// 组合开锁分组设置。（标准SDK扩展）
        /// </summary>
        /// <param name="lstMultiGroup">MultiGroup 对象的集合。</param>
        /// <returns>
        /// 如果设置成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetUnlockGroup(List<ObjMultimCard> lstMultiGroup)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;

            // The unlock-combination list is passed to the comm object as it is.
            result = STD_Comm.SetUnlockGroup(lstMultiGroup);

            return result;
        }

        /// <summary>
        /// 设置节假日。（标准SDK扩展）
        /// </summary>
        /// <param name="lstHoliday">Holiday 对象的集合。</param>
        /// <returns>
        /// 如果设置成功，则返回 0，否则返回小于 0 的错误码。
        /// </returns>
        public int STD_SetHoliday(List<AccHolidays> lstHoliday)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;

            // The holiday list is forwarded to the comm object without conversion.
            result = STD_Comm.SetHoliday(lstHoliday);

            return result;
        }

        #endregion

        /// <summary>
        /// Receives every monitored record through STDDevServer_OnRTEvent, which calls it without a
        /// null check. It should have a subscriber before STD_StartMonitor is called.
        /// </summary>
        public event DeviceRTEventHandler RTEvent;

        public bool Std_IsRTEventNull
        {
            get { return RTEvent == null; }
        }

        /// <summary>
        /// Receives card-number reads from STD_Comm_OnHIDNum. It is separate from RTEvent and is
        /// used only while monitoring is on.
        /// </summary>
        public event DeviceRTEventHandler SwippingCard;

        public bool IsMonitoringSwippingCard()
        {
            return SwippingCard != null;
        }

       
   
        /// <summary>
        /// 清空实时监控队列中的日志数据。
        /// </summary>
        /// <param name="errorNo">返回的错误码。</param>
        /// <returns>
        /// 如果成功的话，返回实时记录集合。否则返回 null。
        /// </returns>
        /// <remarks>
        /// 本方法不能用于实现实时监控。
        /// </remarks>
        event DeviceRTEventHandler OnRTEvent;
        /// <summary>
        /// Asks the comm object to raise its pending events, so any records arrive through the
        /// handlers below, not through the return value. The return value is always null, and
        /// errorNo carries the comm object's result.
        /// </summary>
        public List<ObjRTLogInfo> GetRTLogs(ref int errorNo)
        {
            int result = STD_Comm.RaiseRTEvent();
            errorNo = result;
            return null;
        }

        /// <summary>
        /// 检查设备实时事件监控是否已经启用。
        /// </summary>
        public bool IsMonitoring
        {
            get { return _bolMonitoring; }
        }

        #endregion

        #region 标准SDK未实现的方法

        public int STD_StartMonitor()
        {
            int result = RUN_SUCCESS;
            // lock(this) makes start, stop and the forwarding in STDDevServer_OnRTEvent take
            // turns, so a stop can't interleave with a record being passed on.
            lock (this)
            {
                // The device is registered only while the internal handler is absent. A second
                // start call therefore neither registers again nor adds a second handler, and it
                // returns RUN_SUCCESS.
                if (OnRTEvent == null)
                {
                    result = STD_Comm.RegEvent(STDDevComm.RegRTEventCode.AllEvent);
                    if (result >= RUN_SUCCESS)
                    {
                        // The handler is attached only after registration succeeds. A failed
                        // registration leaves monitoring off and returns the device's code.
                        OnRTEvent += new DeviceRTEventHandler(STDDevServer_OnRTEvent);

                        lstRTLogs = new List<ObjRTLogInfo>();

                        _bolMonitoring = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Passes each record on to RTEvent under the same lock, replacing the sender with the
        /// current DevInfo.
        /// </summary>
        void STDDevServer_OnRTEvent(Machines sender, ObjRTLogInfo RTLog)
        {
            lock (this)
            {
                RTEvent(DevInfo, RTLog);
            }
        }

        public int STD_StopMonitor()
        {
            lock (this)
            {
                // Stopping also disconnects from the device. Removing the handler through a new
                // delegate instance works because delegates compare equal when they have the same
                // target and method.
                if (_bolMonitoring)
                {
                    if (OnRTEvent != null)
                    {
                        STD_Comm.Disconnect();
                        OnRTEvent -= new DeviceRTEventHandler(STDDevServer_OnRTEvent);
                    }
                    _bolMonitoring = false;
                    lstRTLogs = null;
                }
            }

            return RUN_SUCCESS;
        }

        #region 已修改和实现的方法

        private void STD_Comm_OnHIDNum(int CardNumber)
        {
            // Needs both a SwippingCard subscriber and active monitoring. Card reads never go
            // through RTEvent.
            if (SwippingCard == null || IsMonitoring == false) return;

            ObjRTLogInfo log = new ObjRTLogInfo();

            log.Date = DateTime.Now;
            log.DevID = DevInfo.ID;
            log.DoorID = "1";
            log.EType = EventType.Card;
            log.DoorStatus = "";
            log.InOutStatus = "2";
            log.IP = STD_Comm.Device.IP;
            log.Pin = "";
            log.StatusInfo = "";
            log.VerifyType = "4";
            log.WarningStatus = "";
            // The card number is cast to uint before being turned into text, so negative values
            // come out as large positive numbers. For example, -1 gives "4294967295", and 123
            // stays "123".
            log.CardNo = ((uint)CardNumber).ToString();

            //非门禁机器中，验证方式显示为 “卡”
            
                SwippingCard(DevInfo, log);
            
            
        }

        void STD_Comm_OnDisconnected()
        {
            // Taken once, so a stop on another thread that removes the handler meanwhile can't
            // leave a null delegate to call.
            DeviceRTEventHandler onRTEvent = OnRTEvent;
            if (onRTEvent == null || IsMonitoring == false) return;

            // Connection records use door "1", in/out status "2" and verify type "200", with the
            // device's ID and IP. Only the event type separates a connect record from a disconnect
            // record.
            ObjRTLogInfo log = new ObjRTLogInfo();

            log.Date = DateTime.Now;
            log.DevID = DevInfo.ID;
            log.DoorID = "1";
            log.EType = EventType.DeviceDisconnect;
            log.DoorStatus = "";
            log.InOutStatus = "2";
            log.IP = STD_Comm.Device.IP;
            log.Pin = "";
            log.StatusInfo = "";
            log.VerifyType = "200";
            log.WarningStatus = "";

            onRTEvent(DevInfo, log);
        }
        void STD_Comm_OnConnected()
        {
            DeviceRTEventHandler onRTEvent = OnRTEvent;
            if (onRTEvent == null || IsMonitoring == false) return;

            ObjRTLogInfo log = new ObjRTLogInfo();

            log.Date = DateTime.Now;
            log.DevID = DevInfo.ID;
            log.DoorID = "1";
            log.EType = EventType.DeviceConnect;
            log.DoorStatus = "";
            log.InOutStatus = "2";
            log.IP = STD_Comm.Device.IP;
            log.Pin = "";
            log.StatusInfo = "";
            log.VerifyType = "200";
            log.WarningStatus = "";

            onRTEvent(DevInfo, log);
        }

        void STD_Comm_OnDoor(int EventType)
        {
            DeviceRTEventHandler onRTEvent = OnRTEvent;
            if (onRTEvent == null || IsMonitoring == false) return;

            ObjRTLogInfo log = new ObjRTLogInfo();

            log.Date = DateTime.Now;
            log.DevID = DevInfo.ID;
            log.DoorID = "1";
            // Maps device door codes to event types. Codes 1, 4 and 53 give DoorClosed, DoorOpen
            // and DoorOpened with door status "2". Code 5 gives DoorClosedNormally with status
            // "1". Any other code gives Unknown with an empty status.
            switch (EventType)
            {
                case 1:
                    log.DoorStatus = "2";
                    log.EType = Data.Model.PullSDK.EventType.DoorClosed;
                    break;
                case 4:
                    log.DoorStatus = "2";
                    log.EType = Data.Model.PullSDK.EventType.DoorOpen;
                    break;
                case 5:
                    log.DoorStatus = "1";
                    log.EType = Data.Model.PullSDK.EventType.DoorClosedNormally;
                    break;
                case 53:
                    log.DoorStatus = "2";
                    log.EType = Data.Model.PullSDK.EventType.DoorOpened;
                    break;
                default:
                    log.DoorStatus = "";
                    log.EType = Data.Model.PullSDK.EventType.Unknown;
                    break;
            }
            log.InOutStatus = "2";
            log.IP = STD_Comm.Device.IP;
            log.Pin = "";
            log.StatusInfo = "";
            log.VerifyType = "200";
            log.WarningStatus = "";

            onRTEvent(DevInfo, log);
        }

        void STD_Comm_OnAlarm(int AlarmType, int EnrollNumber, int Verified)
        {
            DeviceRTEventHandler onRTEvent = OnRTEvent;
            if (onRTEvent == null || IsMonitoring == false) return;

            ObjRTLogInfo log = new ObjRTLogInfo();

            log.Date = DateTime.Now;
            log.DevID = DevInfo.ID;
            log.DoorID = "1";
            log.DoorStatus = "";
            log.InOutStatus = "2";
            log.IP = STD_Comm.Device.IP;
            // The enrol number becomes the PIN text, and warning status "1" marks every alarm
            // record.
            log.Pin = EnrollNumber.ToString();
            log.StatusInfo = "";
            log.VerifyType = "200";
            log.WarningStatus = "1";

            // Codes 34, 55, 58 and 59 map to Tamper, Duress, SensorAlarm and OpenDetected. Every
            // other code, negatives included, is reported as GeneralAlarm.
            switch (AlarmType)
            {
                case 34:
                    log.EType = EventType.Tamper;
                    break;
                case 55:
                    log.EType = EventType.Duress;//Verify By Duress
                    break;
                case 58:
                    log.EType = EventType.SensorAlarm;//SENSOR ALARM
                    break;
                case 59:
                    log.EType = EventType.OpenDetected;//OPEN DETECTED
                    break;
                default:
                    log.EType = EventType.GeneralAlarm;
                    break;
            }
            onRTEvent(DevInfo, log);
        }

        void STD_Comm_OnAttTransaction(string EnrollNumber, int IsInValid, int AttState, int VerifyMethod, int Year, int Month, int Day, int Hour, int Minute, int Second, int WorkCode)
        {
            DeviceRTEventHandler onRTEvent = OnRTEvent;
            if (onRTEvent == null || IsMonitoring == false) return;

            // The extended user format, UserExtFmt above 0, decides below whether the verify
            // method is translated or passed through as it is.
            bool bIsExt = DevInfo.UserExtFmt > 0;
            ObjRTLogInfo log = new ObjRTLogInfo();
            // The timestamp comes from the device's parts, not the local clock. An out-of-range
            // part makes the DateTime constructor throw before any record is raised.
            DateTime dtDate = new DateTime(Year, Month, Day, Hour, Minute, Second);

            log.CardNo = "";
            log.Date = dtDate;
            log.DevID = STD_Comm.Device.ID;
            log.DoorID = "1";
            log.DoorStatus = "";
            // Puts the attendance state in the bits above the low four and keeps 2 in the low
            // bits. For example, AttState 0 gives "2" and AttState 1 gives (16 | 2) = "18".
            log.InOutStatus = ((AttState << 4) | 2).ToString();
            log.IP = STD_Comm.Device.IP;
            log.Pin = EnrollNumber;
            log.StatusInfo = "";
            // Success is reported when IsInValid is 0 or its low byte is 0xFF, so 255 and -1 both
            // count as success. Any other value gives InvalidTimePeriod.
            log.EType = ((IsInValid == 0) || ((byte)IsInValid == 0xFF)) ? EventType.AuthSucceeded : EventType.InvalidTimePeriod;

            // VerifyType：1-指纹;3-密码;4-卡; 15-面部 200:未知
            if (!bIsExt || DevInfo.IsTFTMachine)
            {
                // Applies to standard-format or TFT devices. Method 0 becomes "3", 1 becomes "1",
                // 2 becomes "4" and 15 stays "15". Any other method is kept as its own number only
                // if it is a defined VerifiedType value, and otherwise becomes "200".
                switch (VerifyMethod)
                {
                    case 0:
                        log.VerifyType = "3";
                        break;
                    case 1:
                        log.VerifyType = "1";
                        break;
                    case 2:
                        log.VerifyType = "4";
                        break;
                    case 15:
                        log.VerifyType = "15";
                        break;
                    default:
                        log.VerifyType = "200";
                        if (Enum.IsDefined(typeof(VerifiedType), VerifyMethod))
                        {
                            log.VerifyType = VerifyMethod.ToString();
                        }
                        break;
                }
            }
            else
            {
                // Extended-format non-TFT devices pass the method number through untranslated.
                log.VerifyType = VerifyMethod.ToString();
            }
            log.WarningStatus = "";

            onRTEvent(DevInfo, log);


        }

        void STD_Comm_OnVerify(int UserID)
        {
            DeviceRTEventHandler onRTEvent = OnRTEvent;
            // Returns for any positive UserID, so only a UserID of 0 or below produces a Verified
            // record.
            if (onRTEvent == null || UserID > 0 || IsMonitoring == false) return;

            ObjRTLogInfo log = new ObjRTLogInfo();

            log.Date = DateTime.Now;
            log.DevID = DevInfo.ID;
            log.DoorID = "1";
            log.EType = EventType.Verified;
            log.DoorStatus = "";
            log.InOutStatus = "2";
            log.IP = STD_Comm.Device.IP;
            log.Pin = "";
            log.StatusInfo = "";
            log.VerifyType = "200";
            log.WarningStatus = "";

            onRTEvent(DevInfo, log);
        }
        #endregion



        #region 管理设备

        /// <summary>
        /// 清除设备中的所有数据。（标准SDK扩展）
        /// </summary>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_ClearKeeperData()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The comm object's result for clearing all data is returned as it is.
            result = STD_Comm.ClearKeeperData();
            return result;
        }

        /// <summary>
        /// 清除设备数据并写入默认的时间段、分组和开锁组合。（标准SDK扩展）
        /// </summary>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_InitializeDeviceData()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Clears all data, then writes a full-day time zone, a group and an unlock
            // combination, in that order, returning at the first failure. A failure after the
            // clear leaves the device empty.
            result = STD_Comm.ClearKeeperData();
            if (result < RUN_SUCCESS)
            {
                return result;
            }

            Dictionary<int, string> dicTimeZone = new Dictionary<int, string>();
            // Zone 1 is the same full-day string that the timezone builder uses for its slot 1:
            // seven 00:00 to 23:59 windows.
            dicTimeZone.Add(1, "00002359000023590000235900002359000023590000235900002359");
            result = STD_Comm.SetTimeZone(dicTimeZone);
            if (result < RUN_SUCCESS)
            {
                return result;
            }

            List<Group> lstGroup = new List<Group>();
            Group objGroup = new Group();
            // Group 1 refers only to time zone 1, allows holidays, and uses verify mode 0.
            objGroup.GroupNo = 1;
            objGroup.TimeZoneId1 = 1;
            objGroup.TimeZoneId2 = 0;
            objGroup.TimeZoneId3 = 0;
            objGroup.ValidOnHoliday = 1;
            objGroup.VerifyMode = 0;
            lstGroup.Add(objGroup);
            result = STD_Comm.SetGroup(lstGroup);
            if (result < RUN_SUCCESS)
            {
                return result;
            }

            ObjMultimCard objMultiCard;
            List<ObjMultimCard> lstMultiCard = new List<ObjMultimCard>();
            objMultiCard = new ObjMultimCard();
            // Unlock combination 1 lets group 1 alone open door 1. The other four group slots are
            // "0".
            objMultiCard.DoorId = "1";
            objMultiCard.Group1 = "1";
            objMultiCard.Group2 = "0";
            objMultiCard.Group3 = "0";
            objMultiCard.Group4 = "0";
            objMultiCard.Group5 = "0";
            objMultiCard.Index = "1";
            lstMultiCard.Add(objMultiCard);
            result = STD_Comm.SetUnlockGroup(lstMultiCard);
            if (result < RUN_SUCCESS)
            {
                return result;
            }

            // The result of the refresh is ignored, so the returned code is the one from writing
            // the unlock combination.
            STD_Comm.RefreshData();
            return result;
        }

        /// <summary>
        /// 升级设备固件。（标准SDK扩展）
        /// </summary>
        /// <param name="FileName">固件文件名。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_UpdateFirmware(string FileName)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The file name is passed straight to the comm object's firmware update.
            result = STD_Comm.UpdateFirmware(FileName);
            return result;
        }

        /// <summary>
        /// 获取门的状态。（标准SDK扩展）
        /// </summary>
        /// <param name="StateCode">返回的门状态码。</param>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_GetDoorState(out int StateCode)
        {
            int result = RUN_SUCCESS;
            StateCode = 0;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // StateCode is set to 0 first, so it is defined even when the comm object is missing.
            result = STD_Comm.GetDoorState(out StateCode);
            return result;
        }

        /// <summary>
        /// 清除设备中用户的权限等级(标准SDK扩展）
        /// </summary>
        /// <returns>
        /// 如果成功，则返回 0，否则返回小于 0 的错误码。 
        /// </returns>
        public int STD_ClearAdministrators()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The comm object's result for clearing administrator levels is returned unchanged.
            result = STD_Comm.ClearAdministrators();
            return result;
        }



        /// <summary>
        /// 关闭设备电源。（标准SDK扩展）
        /// </summary>
        public int STD_ShutdownDevice()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The comm object's result for the power-off request is returned as it is.
            result = STD_Comm.PowerOffDevice();
     
            return result;
        }

        // 引发设备事件（标准SDK扩展）  -----接收反馈时事件 
        /// <summary>
        /// 引发设备事件。（标准SDK扩展）
        /// </summary>
        public int STD_RaiseEvent()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Same device call as GetRTLogs: records arrive through the callback handlers, and
            // only the result code is returned here.
            result = STD_Comm.RaiseRTEvent(); 
            return result;
        }

      
        // 注意：STD SDK 中是委托（Delegate）类型的事件（扩展）
        /// <summary>
        /// 采集到对象指纹时发生的事件。（标准SDK扩展）
        /// </summary>
        public event STD_FingerFeature FingerFeature
        {
            // Adds and removes subscribers directly on the current comm object. That object must
            // exist, so InitDevice runs first, and a later InitDevice leaves these subscribers on
            // the old object.
            add { this.STD_Comm.OnFingerFeature += value; }
            remove { this.STD_Comm.OnFingerFeature -= value; }
        }

      
        // 注意：STD SDK 中是委托（Delegate）类型的事件（扩展）
        /// <summary>
        /// 注册指纹时发生的事件。（标准SDK扩展）
        /// </summary>
        public event STD_OnEnrollFinger OnEnrollFinger
        {
            // Same forwarding as FingerFeature: the subscription lives on whichever comm object
            // existed when it was added.
            add { this.STD_Comm.OnEnrollFinger += value; }
            remove { this.STD_Comm.OnEnrollFinger -= value; }
        }

        /// <summary>
        /// 开始从考勤机注册指纹。（标准SDK扩展）
        /// </summary>
        public int STD_StartEnroll(string Pin, int FingerId, int Flag = 1)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The PIN, finger index and flag go through unchanged. The flag defaults to 1 when the
            // caller leaves it out.
            result = STD_Comm.StartEnroll(Pin, FingerId, Flag);          
            return result;
        }

        /// <summary>
        /// 开始1：N验证。（标准SDK扩展）
        /// </summary>
        public int STD_StartIdentify()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // The comm object's result for starting identification is returned as it is.
            result = STD_Comm.StartIdentify();
         
            return result;
        }

        /// <summary>
        /// 取消设备操作。（标准SDK扩展）
        /// </summary>
        public int STD_CancelOperation()
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
            // Cancellation is left to the comm object, and its result is returned unchanged.
            result = STD_Comm.CancelOperation();
         
            return result;
        }

        #endregion


        // 发送文件
        /// <summary>
        /// 发送文件
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="EnabledTimeOut"></param>
        /// <returns></returns>
        public int STD_SendFile(string FileName, int EnabledTimeOut = 600)
        {
            int result = RUN_SUCCESS;
            if (STD_Comm == null)
                return ErrNotInitialized;

            result = RUN_SUCCESS;
 
            // The time-out, 600 unless the caller gives another value, is passed on unchanged with
            // the file name.
            result = STD_Comm.SendFile(FileName, EnabledTimeOut); ////upload_backupnum_data过程中，循环30次，每次等待1秒钟，统一放到SDK中进行
            
            return result;
        }

        /// <summary>
        /// 取得SDK版本
        /// </summary>
        /// <returns></returns>
        public string GetSDKVersion()
        {
            string strVersion;
            // The result code of the version call is ignored, so the caller gets whatever the comm
            // object put in strVersion.
            this.STD_Comm.GetSDKVersion(out strVersion);
            return strVersion;
        }

        #endregion
    }
}
