/*
 * Describes one device connection. InitDevice takes a Machines record that DevInfo returns and
 * UpdateDevInfo is given again; Connect, Disconnect and IsConnected cover the link. The
 * int-returning methods cover reboot, alarms, door control, parameters, data tables addressed by
 * name with filter and options, files, device search and IP change. Realtime logs come from
 * polling GetRTLog or GetRTLogs, or through RTEvent and SwippingCard, typed by
 * DeviceRTEventHandler.
 */
using System.Collections.Generic;
using OBMEVAN.Data.Model;
using OBMEVAN.Data.Model.PullSDK;

namespace OBMEVAN.Data.IDAL.PullSDK
{
    /// <summary>
    /// 设备服务接口
    /// </summary>
    public interface IDeviceServer
    {
        bool InitDevice(Machines dev);
        Machines DevInfo { get; }
        void UpdateDevInfo(Machines machine);
        bool IsConnected { get; }
        /// <summary>
        /// A caller using this interface gets 3000 when it omits timeout, because C# takes the
        /// default from the declaration it calls through.
        /// </summary>
        int Connect(int timeout = 3000);
        int Disconnect();
        int RebootDevice();
        int CancelAlarm(int DoorId = 0);
        int OpenDoor(DoorType doorType, int time);
        int OpenDoor(DoorType doorType);
        int SetDeviceParam(string itemValues);
        int GetDeviceParam(ref byte buffer, int bufferSize, string itemValues);
        int ControlDevice(int operationID, int param1, int param2, int param3, int param4, string options);
        int CloseDoor(DoorType doorType);
        int NormalOpenDoor(DoorType doorType, bool state);
        int SetDeviceData(string tableName, string data, string options);
        int GetDeviceData(ref byte buffer, int bufferSize, string tableName, string fileName, string filter, string options);
        int GetDeviceDataCount(string tableName, string filter, string options);
        int DeleteDeviceData(string tableName, string filter, string options);
        int GetRTLog(ref byte buffer, int bufferSize);
        int SearchDevice(string commType, string address, ref byte buffer);
        List<ObjMachine> SearchDeviceEx(string commType, string address);
        int ModifyIPAddress(string commType, string address, string buffer);
        int SetDeviceFileData(string fileName, ref byte buffer, int bufferSize, string options);
        /// <summary>
        /// Unlike the other buffer methods, bufferSize is passed by ref here, so a size can come
        /// back.
        /// </summary>
        int GetDeviceFileData(ref byte buffer, ref int bufferSize, string fileName, string options);
        int CloseAuxiliary(int auxiliaryID);
        int GetOptionValue(string OptionNames, out string OptionValues);
        int SetUserAutorize(List<ObjUserAuthorize> lstAuthorize);
        event DeviceRTEventHandler RTEvent;
        event DeviceRTEventHandler SwippingCard;
        bool IsMonitoringSwippingCard();
        /// <summary>
        /// errorNo is passed by ref so an error code can come back beside the list.
        /// </summary>
        List<ObjRTLogInfo> GetRTLogs(ref int errorNo);
        bool IsMonitoring { get; }
    }
}
