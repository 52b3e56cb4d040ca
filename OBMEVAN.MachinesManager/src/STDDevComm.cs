/*
 * Wraps one Terminal connection for a Machines record, converting project models to the terminal's
 * records and strings and forwarding terminal events as its own events. A non-null _terminal is
 * the only connected state. Connect sets it, hooks the terminal's disconnect notice, replays any
 * event registration kept from an earlier connection and reads device options. Disconnect, which
 * also runs when the terminal reports a lost link, unhooks the handlers and clears it. Most
 * operations first check IsConnected and return ErrNotConnected without touching the device. Most
 * batch writes stop at the first failing record, leaving earlier records written, and end with
 * RefreshData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DeviceStandIn;
using OBMEVAN.Data.Model;
using OBMEVAN.Data.Model.PullSDK;
using OBMEVAN.Data.Model.StdSDK;

namespace OBMEVAN.MachinesManager
{
    /// <summary>
    /// 与一台脱机设备的连接：连接设备，在项目的数据类型与设备记录之间转换，并把设备事件转为自己的事件。
    /// 成功返回 0 或以上，失败返回设备的错误码(小于 0)；未连接时返回 ErrNotConnected。
    /// </summary>
    public class STDDevComm
    {
        /// <summary>
        /// 注册的实时事件
        /// </summary>
        public enum RegRTEventCode
        {
            /// <summary>
            /// Cast to int and passed unchanged to the terminal's RegEvent; it is the only code
            /// defined.
            /// </summary>
            AllEvent = 65535
        }

        #region 常量定义
        private const int RUN_SUCCESS = 0;
        /// <summary>
        /// Returned by guarded methods when _terminal is null. It equals the terminal's own
        /// constant, so a caller cannot tell whether the wrapper or the device reported it.
        /// </summary>
        private const int ErrNotConnected = Terminal.ErrNotConnected;
        /// <summary>
        /// The device group StdGroupId falls back to when a group has no mapping or no map is
        /// given.
        /// </summary>
        private const int DefaultGroupId = 1;
        #endregion

        /// <summary>
        /// Set only by a successful Connect and cleared only by Disconnect; IsConnected reads
        /// nothing else.
        /// </summary>
        private Terminal _terminal = null;
        /// <summary>
        /// True while the forwarding handlers are attached to the current _terminal, so RegEvent
        /// attaches them once and Disconnect detaches exactly what was attached. Disconnect resets
        /// it so that a new terminal gets the handlers again.
        /// </summary>
        private bool _eventsRegistered = false;
        /// <summary>
        /// RegEvent 注册过的事件，重新连接后再次注册
        /// </summary>
        private RegRTEventCode? _registeredEvent = null;

        /// <summary>
        /// Only stores the device record; no connection is opened until Connect.
        /// </summary>
        public STDDevComm(Machines dev)
        {
            Device = dev;
        }

        #region 属性
        public Machines Device { get; set; }

        public bool IsConnected
        {
            // Does not probe the device. It turns false once Disconnect runs, including when the
            // terminal reports a lost link.
            get { return _terminal != null; }
        }

        /// <summary>
        /// 工号位数，连接时读取
        /// </summary>
        public int PinWidth { get; private set; }

        /// <summary>
        /// 门禁功能开关，连接时读取
        /// </summary>
        public int LockFunOn { get; private set; }
        #endregion

        #region 事件
        /// <summary>
        /// Raised at the end of a successful Connect, but not when Connect finds a connection
        /// already open.
        /// </summary>
        public event Action OnConnected;
        /// <summary>
        /// Raised by every Disconnect that finds a connection, including one triggered by the
        /// terminal.
        /// </summary>
        public event Action OnDisconnected;
        /// <summary>
        /// This event and the ones below fire only after RegEvent has succeeded on the current
        /// connection.
        /// </summary>
        public event Action<int> OnHIDNum;
        public event Action<int, int, int> OnAlarm;
        public event Action<string, int, int, int, int, int, int, int, int, int, int> OnAttTransaction;
        public event Action<int> OnDoor;
        public event Action<int> OnVerify;
        public event STD_FingerFeature OnFingerFeature;
        public event STD_OnEnrollFinger OnEnrollFinger;
        #endregion

        #region 连接
        /// <summary>
        /// 按 Device 的地址、端口、通讯密码连接设备，读取工号位数、门禁功能及是否 TFT 设备
        /// </summary>
        public int Connect()
        {
            // Returning early skips the option reads and OnConnected, so calling Connect twice
            // raises OnConnected once.
            if (IsConnected)
            {
                return RUN_SUCCESS;
            }
            Terminal terminal;
            // A failure comes back as a negative code and is returned unchanged, with _terminal
            // left null.
            int result = Terminal.Connect(Device.IP, Device.Port, Device.CommPassword, out terminal);
            if (result < RUN_SUCCESS)
            {
                return result;
            }
            _terminal = terminal;
            // Hooked before the option reads below, so a link lost during them already runs
            // Disconnect.
            _terminal.OnDisConnected += Terminal_OnDisConnected;
            // Replays the code from an earlier successful RegEvent. Connect returns success
            // whatever this call returns.
            if (_registeredEvent.HasValue)
            {
                RegEvent(_registeredEvent.Value);
            }
            // ReadIntOption yields 0 when the option cannot be read or is not an integer, so 0
            // here can also mean unknown.
            PinWidth = ReadIntOption("~PIN2Width");
            LockFunOn = ReadIntOption("~LockFunOn");
            bool isTft;
            // Device.IsTFTMachine changes only when the option read succeeds; otherwise it keeps
            // its previous value.
            if (IsTFTMachine(out isTft) >= RUN_SUCCESS)
            {
                Device.IsTFTMachine = isTft;
            }
            if (OnConnected != null)
            {
                OnConnected();
            }
            return RUN_SUCCESS;
        }

        public int Disconnect()
        {
            if (!IsConnected)
            {
                return RUN_SUCCESS;
            }
            // Handlers are removed before _terminal is cleared, so later notices from the old
            // terminal no longer reach this instance through them.
            _terminal.OnDisConnected -= Terminal_OnDisConnected;
            if (_eventsRegistered)
            {
                _terminal.OnHIDNum -= Terminal_OnHIDNum;
                _terminal.OnAlarm -= Terminal_OnAlarm;
                _terminal.OnAttTransactionEx -= Terminal_OnAttTransactionEx;
                _terminal.OnDoor -= Terminal_OnDoor;
                _terminal.OnVerify -= Terminal_OnVerify;
                _terminal.OnFingerFeature -= Terminal_OnFingerFeature;
                _terminal.OnEnrollFingerEx -= Terminal_OnEnrollFingerEx;
                _eventsRegistered = false;
            }
            // _registeredEvent is left set, so the next Connect registers the same events again.
            _terminal = null;
            if (OnDisconnected != null)
            {
                OnDisconnected();
            }
            return RUN_SUCCESS;
        }

        public int RebootDevice()
        {
            return IsConnected ? _terminal.Restart() : ErrNotConnected;
        }

        public int PowerOffDevice()
        {
            return IsConnected ? _terminal.PowerOff() : ErrNotConnected;
        }

        /// <summary>
        /// 设备已写入的数据立即生效(内存中的设备写入即生效，只检查连接)
        /// </summary>
        public int RefreshData()
        {
            // Batch writes end with this call, so on success they return 0. Nothing is sent to the
            // device here.
            return IsConnected ? RUN_SUCCESS : ErrNotConnected;
        }

        public int GetSDKVersion(out string version)
        {
            // Read from the static Terminal.SdkVersion, so it works without a connection.
            version = Terminal.SdkVersion;
            return RUN_SUCCESS;
        }
        #endregion

        #region 实时事件
        /// <summary>
        /// 注册实时事件，之后设备事件转为本类的事件
        /// </summary>
        public int RegEvent(RegRTEventCode code)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            int result = _terminal.RegEvent((int)code);
            // Handlers are attached only on the first successful registration for each terminal,
            // so repeated calls do not forward each event twice.
            if (result >= RUN_SUCCESS && !_eventsRegistered)
            {
                _terminal.OnHIDNum += Terminal_OnHIDNum;
                _terminal.OnAlarm += Terminal_OnAlarm;
                _terminal.OnAttTransactionEx += Terminal_OnAttTransactionEx;
                _terminal.OnDoor += Terminal_OnDoor;
                _terminal.OnVerify += Terminal_OnVerify;
                _terminal.OnFingerFeature += Terminal_OnFingerFeature;
                _terminal.OnEnrollFingerEx += Terminal_OnEnrollFingerEx;
                _eventsRegistered = true;
            }
            if (result >= RUN_SUCCESS)
            {
                // Remembered only on success, so a failed call keeps the earlier code for Connect
                // to replay.
                _registeredEvent = code;
            }
            return result;
        }

        /// <summary>
        /// 让设备送出排队的实时事件，返回事件数
        /// </summary>
        public int RaiseRTEvent()
        {
            return IsConnected ? _terminal.ReadRTLog() : ErrNotConnected;
        }

        private void Terminal_OnDisConnected()
        {
            // A lost link is handled like an explicit Disconnect: handlers come off, _terminal is
            // cleared and OnDisconnected fires.
            Disconnect();
        }

        private void Terminal_OnHIDNum(int cardNumber)
        {
            // Each forwarder checks for subscribers first, since raising an event with none
            // attached would throw NullReferenceException.
            if (OnHIDNum != null) OnHIDNum(cardNumber);
        }

        private void Terminal_OnAlarm(int alarmType, int enrollNumber, int verified)
        {
            if (OnAlarm != null) OnAlarm(alarmType, enrollNumber, verified);
        }

        private void Terminal_OnAttTransactionEx(string enrollNumber, int isInValid, int attState, int verifyMethod, int year, int month, int day, int hour, int minute, int second, int workCode)
        {
            // The record time arrives split into fields from year to second and is forwarded in
            // the same order, followed by the work code.
            if (OnAttTransaction != null) OnAttTransaction(enrollNumber, isInValid, attState, verifyMethod, year, month, day, hour, minute, second, workCode);
        }

        private void Terminal_OnDoor(int eventType)
        {
            if (OnDoor != null) OnDoor(eventType);
        }

        private void Terminal_OnVerify(int userId)
        {
            if (OnVerify != null) OnVerify(userId);
        }

        private void Terminal_OnFingerFeature(int score)
        {
            if (OnFingerFeature != null) OnFingerFeature(score);
        }

        private void Terminal_OnEnrollFingerEx(string enrollNumber, int fingerIndex, int actionResult, int templateLength)
        {
            if (OnEnrollFinger != null) OnEnrollFinger(enrollNumber, fingerIndex, actionResult, templateLength);
        }
        #endregion

        #region 设备参数
        public int GetSysOption(string optName, out string optValue)
        {
            // optValue is preset to an empty string so it is assigned even when no call reaches
            // the terminal.
            optValue = "";
            return IsConnected ? _terminal.GetOption(optName, out optValue) : ErrNotConnected;
        }

        /// <param name="effectiveImmediately">为 true 时写入后刷新设备数据</param>
        public int SetSysOption(string optName, string optValue, bool effectiveImmediately)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            int result = _terminal.SetOption(optName, optValue);
            // && binds tighter than ?:, so RefreshData runs only when SetOption succeeded and
            // effectiveImmediately is true. For example, 0 with true returns RefreshData's 0,
            // while -2 is returned as it is.
            return result >= RUN_SUCCESS && effectiveImmediately ? RefreshData() : result;
        }

        public int GetDeviceInfo(DeviceInfoCode code, out int value)
        {
            // value stays 0 when not connected, and GetDeviceStatus behaves the same way.
            value = 0;
            return IsConnected ? _terminal.GetInfo((int)code, out value) : ErrNotConnected;
        }

        public int SetDeviceInfo(DeviceInfoCode code, int value)
        {
            return IsConnected ? _terminal.SetInfo((int)code, value) : ErrNotConnected;
        }

        public int GetDeviceStatus(MachineDataStatusCode code, out int value)
        {
            value = 0;
            return IsConnected ? _terminal.GetStatus((int)code, out value) : ErrNotConnected;
        }

        public int IsTFTMachine(out bool isTft)
        {
            string value;
            int result = GetSysOption("~IsTFT", out value);
            // Only the exact string "1" counts as TFT, and a failed read also gives false, so
            // callers must check the result, as Connect does.
            isTft = value == "1";
            return result;
        }

        public int GetFirmwareVersion(out string version)
        {
            // Firmware is read as a terminal property. When disconnected, the version is empty and
            // ErrNotConnected is returned.
            version = IsConnected ? _terminal.Firmware : "";
            return IsConnected ? RUN_SUCCESS : ErrNotConnected;
        }

        public int GetSerialNumber(out string serialNumber)
        {
            return GetSysOption("~SerialNumber", out serialNumber);
        }

        public int GetCardFun(out int cardFun)
        {
            string value;
            int result = GetSysOption("~CardFun", out value);
            // cardFun becomes 0 when the value is not an integer or the read failed, while the
            // read's own result is still returned.
            int.TryParse(value, out cardFun);
            return result;
        }

        public int GetDeviceIP(out string ip)
        {
            return GetSysOption("IPAddress", out ip);
        }

        public int SetDeviceIP(string ip)
        {
            IPAddress address;
            // Any text that IPAddress.TryParse accepts passes, including IPv6 forms. Anything else
            // returns ErrBadValue before the connection is even checked.
            if (!IPAddress.TryParse(ip, out address))
            {
                return Terminal.ErrBadValue;
            }
            // Written with effectiveImmediately true, so on a successful write the result comes
            // from RefreshData.
            return SetSysOption("IPAddress", ip, true);
        }

        /// <summary>
        /// 设置设备时间，null 时使用本机时间
        /// </summary>
        public int SetDeviceTime(DateTime? dateTime)
        {
            // A null argument sends this computer's local time at the moment of the call.
            return IsConnected ? _terminal.SetDeviceTime(dateTime ?? DateTime.Now) : ErrNotConnected;
        }

        /// <summary>
        /// 设置通讯密码，之后的连接使用新密码
        /// </summary>
        public int SetDeviceCommPwd(int pwd)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            int result = _terminal.SetCommPassword(pwd);
            if (result >= RUN_SUCCESS)
            {
                // Device.CommPassword changes only when the device accepts the new password, so
                // the next Connect uses it; the open connection is kept.
                Device.CommPassword = pwd;
            }
            return result;
        }

        private int ReadIntOption(string optName)
        {
            string value;
            int number;
            // For example, "8" gives 8, "abc" gives 0, and a failed read gives 0 without parsing.
            return GetSysOption(optName, out value) >= RUN_SUCCESS && int.TryParse(value, out number) ? number : 0;
        }
        #endregion

        #region 门禁
        public int Unlock(int delaySeconds)
        {
            return IsConnected ? _terminal.Unlock(delaySeconds) : ErrNotConnected;
        }

        public int GetDoorState(out int state)
        {
            // state is 0 when not connected.
            state = IsConnected ? _terminal.DoorState : 0;
            return IsConnected ? RUN_SUCCESS : ErrNotConnected;
        }

        /// <summary>
        /// 时间段：编号 -> 7 天 × 8 位(HHmmHHmm)的字符串
        /// </summary>
        public int SetTimeZone(Dictionary<int, string> dicTimeZone)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (KeyValuePair<int, string> timeZone in dicTimeZone)
            {
                // 56 digits are 7 days of 8 digits each, such as 08001800 for one day. Only length
                // and digits are checked, not whether the times make sense. The first bad entry
                // returns ErrBadValue, and since Dictionary order is unspecified, which entries
                // were already written is not defined.
                if (timeZone.Value == null || timeZone.Value.Length != 56 || !timeZone.Value.All(char.IsDigit))
                {
                    return Terminal.ErrBadValue;
                }
                // Writing by key replaces any time zone already stored under that number.
                _terminal.TimeZones[timeZone.Key] = timeZone.Value;
            }
            return RefreshData();
        }

        /// <summary>
        /// 分组：三个时间段、验证方式、节假日是否有效
        /// </summary>
        public int SetGroup(List<Group> lstGroup)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (Group group in lstGroup)
            {
                // Each group becomes its five values, each via ToString, joined by colons in the
                // order shown. The result is stored under GroupNo, replacing any earlier entry.
                _terminal.Groups[group.GroupNo] = string.Format("{0}:{1}:{2}:{3}:{4}", group.TimeZoneId1, group.TimeZoneId2, group.TimeZoneId3, group.VerifyMode, group.ValidOnHoliday);
            }
            return RefreshData();
        }

        /// <summary>
        /// 开锁组合：门及五个分组
        /// </summary>
        public int SetUnlockGroup(List<ObjMultimCard> lstMultiGroup)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (ObjMultimCard multiCard in lstMultiGroup)
            {
                int index;
                // Index is text, and a non-numeric one returns ErrBadValue, leaving the entries
                // before it already written.
                if (!int.TryParse(multiCard.Index, out index))
                {
                    return Terminal.ErrBadValue;
                }
                // string.Join turns a null member, if any, into an empty field. For example, door
                // 1 with groups 2, 3 and three nulls gives "1:2:3:::".
                _terminal.UnlockGroups[index] = string.Join(":", multiCard.DoorId, multiCard.Group1, multiCard.Group2, multiCard.Group3, multiCard.Group4, multiCard.Group5);
            }
            return RefreshData();
        }

        /// <summary>
        /// 节假日：开始月日、结束月日、时间段
        /// </summary>
        public int SetHoliday(List<AccHolidays> lstHoliday)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (AccHolidays holiday in lstHoliday)
            {
                // start_date and end_date are nullable; a missing one returns ErrBadValue, leaving
                // earlier holidays written.
                if (holiday.start_date == null || holiday.end_date == null)
                {
                    return Terminal.ErrBadValue;
                }
                // Only month and day are kept, each as two digits in MMdd order; the year is
                // dropped.
                _terminal.Holidays[holiday.id] = string.Format("{0:MMdd}:{1:MMdd}:{2}", holiday.start_date.Value, holiday.end_date.Value, holiday.HolidayTZ);
            }
            return RefreshData();
        }
        #endregion

        #region 记录
        public int GetAllTransaction(out List<ObjTransAction> lstTransaction)
        {
            lstTransaction = new List<ObjTransAction>();
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            // Every log record on the terminal is copied, and the log is not cleared; ClearGLog
            // does that separately.
            foreach (AttRecord record in _terminal.AttLog)
            {
                lstTransaction.Add(new ObjTransAction { Pin = record.Pin, VerifyType = record.VerifyMethod, InOutState = record.InOutState, Time = record.Time, WorkCode = record.WorkCode });
            }
            return RUN_SUCCESS;
        }

        public int ClearGLog()
        {
            return IsConnected ? _terminal.ClearAttLog() : ErrNotConnected;
        }

        public int ClearKeeperData()
        {
            return IsConnected ? _terminal.ClearData() : ErrNotConnected;
        }
        #endregion

        #region 用户
        public int GetAllUserInfo(out List<ObjUser> lstUser)
        {
            lstUser = new List<ObjUser>();
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (UserRecord user in _terminal.Users)
            {
                // Id and Pin both take the device Pin. The numeric group becomes text so
                // SetUserInfo can parse it back.
                lstUser.Add(new ObjUser { Id = user.Pin, Pin = user.Pin, Name = user.Name, Password = user.Password, Privilege = user.Privilege, CardNo = user.CardNo, Group = user.Group.ToString(), StartTime = user.StartDate, EndTime = user.EndDate });
            }
            return RUN_SUCCESS;
        }

        /// <summary>
        /// 写入用户；用户的分组(Pull 分组号)按 dicPullGroupId_StdGroupId 转为设备分组，没有对应时为默认分组 1
        /// </summary>
        public int SetUserInfo(List<ObjUser> lstUser, Dictionary<int, int> dicPullGroupId_StdGroupId)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (ObjUser objUser in lstUser)
            {
                int pullGroupId;
                // A non-numeric Group leaves pullGroupId at 0, which is then looked up like any
                // other id.
                int.TryParse(objUser.Group, out pullGroupId);
                // An existing record is updated in place, so fields this method does not set, such
                // as VerifyStyle, TimeZones and Photo, are kept. Otherwise a new record is made.
                UserRecord user = _terminal.GetUser(objUser.Pin) ?? new UserRecord();
                user.Pin = objUser.Pin;
                user.Name = objUser.Name;
                user.Password = objUser.Password;
                user.Privilege = objUser.Privilege;
                user.CardNo = objUser.CardNo;
                // For example, Group "3" with the map {3: 5} gives 5, while "7" with no entry, or
                // any group with a null map, gives 1.
                user.Group = StdGroupId(pullGroupId, dicPullGroupId_StdGroupId);
                user.StartDate = objUser.StartTime;
                user.EndDate = objUser.EndTime;
                // The first user the terminal rejects ends the batch with its code, and users
                // already written stay written.
                int result = _terminal.SetUser(user);
                if (result < RUN_SUCCESS)
                {
                    return result;
                }
            }
            return RefreshData();
        }

        /// <summary>
        /// 设置用户分组；MorecardGroupId 按 dicMCGroupId_GroupId 转为设备分组，没有对应时为默认分组 1
        /// </summary>
        public int SetUserGroup(List<UserInfo> lstUser, Dictionary<int, int> dicMCGroupId_GroupId)
        {
            // BadgeNumber serves as the device Pin. Pins and items come from the same list, so
            // ForEachUser pairs them by position.
            return ForEachUser(lstUser.Select(u => u.BadgeNumber), lstUser, (user, info) => user.Group = StdGroupId(info.MorecardGroupId, dicMCGroupId_GroupId));
        }

        /// <summary>
        /// 设置用户的验证方式
        /// </summary>
        public int SetUserInfoEx(List<UserVerifyType> lstUserVT)
        {
            return ForEachUser(lstUserVT.Select(u => u.Pin), lstUserVT, (user, verifyType) => user.VerifyStyle = verifyType.VerifyType);
        }

        /// <summary>
        /// 设置用户使用的时间段(最多三个，逗号分隔)
        /// </summary>
        public int SetUserTimeZone(List<ObjUserAuthorize> lstAuthorize)
        {
            return ForEachUser(lstAuthorize.Select(a => a.Pin), lstAuthorize, (user, authorize) =>
            {
                // Blank ids are dropped, at most three are kept, and the list is padded with "0".
                // So "5, 7" gives "5:7:0", null gives "0:0:0", and "1,2,3,4" gives "1:2:3".
                List<string> ids = (authorize.AuthorizeTimezoneId ?? "").Split(',').Select(id => id.Trim()).Where(id => id != "").Take(3).ToList();
                while (ids.Count < 3)
                {
                    ids.Add("0");
                }
                user.TimeZones = string.Join(":", ids);
            });
        }

        /// <summary>
        /// 上传用户照片(UserInfo.Photo)
        /// </summary>
        public int UploadUserPhoto(List<UserInfo> lstUser)
        {
            // Filtered first so that the pin sequence and the item list stay aligned by index;
            // users without a photo are left untouched.
            List<UserInfo> withPhoto = lstUser.Where(u => u.Photo != null).ToList();
            return ForEachUser(withPhoto.Select(u => u.BadgeNumber), withPhoto, (user, info) => user.Photo = info.Photo);
        }

        public int DeleteUserInfo(List<ObjUser> lstUser)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (ObjUser user in lstUser)
            {
                // Stops at the first failed delete, leaving earlier users deleted.
                int result = _terminal.DeleteUser(user.Pin);
                if (result < RUN_SUCCESS)
                {
                    return result;
                }
            }
            return RefreshData();
        }

        public int ClearUser()
        {
            return IsConnected ? _terminal.ClearUsers() : ErrNotConnected;
        }

        /// <summary>
        /// 清除所有用户的管理员权限
        /// </summary>
        public int ClearAdministrators()
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            // Takes the terminal's user list; ForEachUser then looks each user up again by Pin and
            // sets Privilege to 0.
            List<UserRecord> users = _terminal.Users;
            return ForEachUser(users.Select(u => u.Pin), users, (user, record) => user.Privilege = 0);
        }

        private int StdGroupId(int pullGroupId, Dictionary<int, int> dicGroupId)
        {
            int stdGroupId;
            // A null map is allowed and gives DefaultGroupId for every user.
            return dicGroupId != null && dicGroupId.TryGetValue(pullGroupId, out stdGroupId) ? stdGroupId : DefaultGroupId;
        }

        /// <summary>
        /// 按工号逐个修改设备上的用户；用户不存在时返回设备错误码
        /// </summary>
        private int ForEachUser<T>(IEnumerable<string> pins, List<T> items, Action<UserRecord, T> change)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            // index pairs each pin with the item at the same position, so every caller builds pins
            // from items in the same order. ToList evaluates the pin sequence once.
            int index = 0;
            foreach (string pin in pins.ToList())
            {
                UserRecord user = _terminal.GetUser(pin);
                if (user == null)
                {
                    // A missing user ends the batch with ErrNoData. Users already changed stay
                    // changed, and RefreshData is skipped.
                    return Terminal.ErrNoData;
                }
                change(user, items[index++]);
                _terminal.SetUser(user);
            }
            return RefreshData();
        }
        #endregion

        #region 指纹
        public int GetUserFPTemplate(int pin, int fingerId, out ObjTemplateV10 devTemplate)
        {
            devTemplate = null;
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            // Pins are compared as decimal text, so 12 matches "12" but not "012". The first
            // matching finger is returned.
            FingerRecord finger = _terminal.Fingers.FirstOrDefault(f => f.Pin == pin.ToString() && f.FingerIndex == fingerId);
            if (finger == null)
            {
                return Terminal.ErrNoData;
            }
            devTemplate = FingerToTemplate(finger);
            return RUN_SUCCESS;
        }

        public int GetAllUserFPTemplate(out List<ObjTemplateV10> lstTemplate)
        {
            lstTemplate = new List<ObjTemplateV10>();
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            lstTemplate.AddRange(_terminal.Fingers.Select(FingerToTemplate));
            return RUN_SUCCESS;
        }

        /// <summary>
        /// 写入指纹模板：FpVersion 为 10 的设备用 TEMPLATE4，其余用 TEMPLATE3；标志 1、3 照送，其余按 1
        /// </summary>
        public int SetUserFPTemplate(List<Template> lstTemplate)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (Template template in lstTemplate)
            {
                byte[] data = Device.FpVersion == 10 ? template.TEMPLATE4 : template.TEMPLATE3;
                // FINGERID & 0xF keeps the low four bits, so 21 becomes 5. Flag 0 becomes 1 while
                // 3 stays 3. The bytes are sent as Base64 text, or as null when the chosen
                // template is absent.
                int result = _terminal.SetFinger(new FingerRecord
                {
                    Pin = template.Pin,
                    FingerIndex = template.FINGERID & 0xF,
                    Flag = template.Flag == 1 || template.Flag == 3 ? template.Flag : 1,
                    Template = data == null ? null : Convert.ToBase64String(data)
                });
                if (result < RUN_SUCCESS)
                {
                    return result;
                }
            }
            return RefreshData();
        }

        public int DeleteUserFPTemplate(List<Template> lstTemplate)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (Template template in lstTemplate)
            {
                // Uses the same low-four-bit mask as SetUserFPTemplate, so a delete addresses the
                // index that was written.
                int result = _terminal.DeleteFinger(template.Pin, template.FINGERID & 0xF);
                if (result < RUN_SUCCESS)
                {
                    return result;
                }
            }
            return RefreshData();
        }

        public int ClearFPTemplate()
        {
            return IsConnected ? _terminal.ClearFingers() : ErrNotConnected;
        }

        public int StartEnroll(string pin, int fingerId, int flag)
        {
            return IsConnected ? _terminal.StartEnroll(pin, fingerId, flag) : ErrNotConnected;
        }

        public int StartIdentify()
        {
            return IsConnected ? _terminal.StartIdentify() : ErrNotConnected;
        }

        public int CancelOperation()
        {
            return IsConnected ? _terminal.Cancel() : ErrNotConnected;
        }

        private static ObjTemplateV10 FingerToTemplate(FingerRecord finger)
        {
            // Casting ints to the enum types accepts any value, so an index or flag with no named
            // member passes through unchanged.
            return new ObjTemplateV10 { Pin = finger.Pin, FingerID = (FingerType)finger.FingerIndex, Valid = (ValidType)finger.Flag, Template = finger.Template };
        }
        #endregion

        #region 人脸
        public int GetAllUserFaceTemplate(out List<ObjFaceTemp> lstFace)
        {
            lstFace = new List<ObjFaceTemp>();
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (FaceRecord face in _terminal.Faces)
            {
                // Template is copied as Face and FaceIndex as FaceID; the other fields keep their
                // names.
                lstFace.Add(new ObjFaceTemp { Pin = face.Pin, FaceID = face.FaceIndex, Face = face.Template, Size = face.Size, Valid = face.Valid, Reserved = face.Reserved, ActiveTime = face.ActiveTime, VfCount = face.VfCount });
            }
            return RUN_SUCCESS;
        }

        public int SetUserFaceTemplate(List<ObjFaceTemp> lstFace)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (ObjFaceTemp face in lstFace)
            {
                // Stops at the first rejected face, leaving earlier faces written.
                int result = _terminal.SetFace(new FaceRecord { Pin = face.Pin, FaceIndex = face.FaceID, Template = face.Face, Size = face.Size, Valid = face.Valid, Reserved = face.Reserved, ActiveTime = face.ActiveTime, VfCount = face.VfCount });
                if (result < RUN_SUCCESS)
                {
                    return result;
                }
            }
            return RefreshData();
        }

        public int DeleteUserFaceTemplate(List<ObjFaceTemp> lstFace)
        {
            if (!IsConnected)
            {
                return ErrNotConnected;
            }
            foreach (ObjFaceTemp face in lstFace)
            {
                // Stops at the first failed delete, leaving earlier faces deleted.
                int result = _terminal.DeleteFace(face.Pin, face.FaceID);
                if (result < RUN_SUCCESS)
                {
                    return result;
                }
            }
            return RefreshData();
        }

        public int ClearFaceTemplate()
        {
            return IsConnected ? _terminal.ClearFaces() : ErrNotConnected;
        }
        #endregion

        #region 文件
        public int UpdateFirmware(string fileName)
        {
            return IsConnected ? _terminal.UpdateFirmware(fileName) : ErrNotConnected;
        }

        public int SendFile(string fileName, int enabledTimeOut)
        {
            return IsConnected ? _terminal.SendFile(fileName) : ErrNotConnected;
        }
        #endregion
    }
}
