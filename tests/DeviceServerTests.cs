/*
 * Drives STDDevServer the way the program uses it, against a Terminal started for each test at its
 * own loopback address. The server is first given a Machines through InitDevice and connected,
 * then each test calls its device commands and checks the result on both the server and the
 * terminal. Monitoring tests attach handlers to the server's events, collect the logs in one
 * shared list, and compare the event order. Several tests change the Machines or terminal options
 * after connecting, which shows the server reads them at call time or on the next Connect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceStandIn;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.Model;
using OBMEVAN.Data.Model.PullSDK;
using OBMEVAN.Data.Model.StdSDK;
using OBMEVAN.MachinesManager;
using Xunit;

namespace OBMEVAN.Tests
{
    /// <summary>
    /// STDDevServer as the program joins it: InitDevice on a Machines, Connect, then its calls, on
    /// a terminal stand-in of its own at a loopback address.
    /// </summary>
    public class DeviceServerTests
    {
        private static int next = 10;
        private readonly string address = "127.0.0." + (++next);
        private readonly Terminal terminal;
        private readonly Machines machine;
        private readonly STDDevServer server = new STDDevServer();
        private readonly List<ObjRTLogInfo> events = new List<ObjRTLogInfo>();

        public DeviceServerTests()
        {
            terminal = Terminal.At(address);
            // ID 7 comes back as DevID on monitored events. FpVersion 10 selects the TEMPLATE4
            // fingerprint format.
            machine = new Machines { ID = 7, IP = address, FpVersion = 10 };
            Assert.True(server.InitDevice(machine));
            Assert.Equal(0, server.Connect());
        }

        private static UserInfo User(string pin, string name = null)
        {
            // UserId is parsed from the pin, so pins must be numeric. The name defaults to "U"
            // plus the pin.
            return new UserInfo { UserId = int.Parse(pin), BadgeNumber = pin, Name = name ?? "U" + pin };
        }

        private void Monitor()
        {
            // Both handlers append to the same list, so real-time events and card swipes stay in
            // arrival order.
            server.RTEvent += (m, log) => events.Add(log);
            server.SwippingCard += (m, log) => events.Add(log);
            Assert.Equal(0, server.STD_StartMonitor());
        }

        [Fact]
        public void ConnectDisconnectRebootAndSdkVersion()
        {
            Assert.True(server.IsConnected);
            Assert.Same(machine, server.DevInfo);
            // The terminal answers the address it was set up at, so the server connects to it again.
            Assert.Equal(0, server.STD_GetDeviceParam(machine));
            Assert.Equal(address, machine.IP);
            Assert.False(string.IsNullOrEmpty(server.GetSDKVersion()));
            Assert.Equal(0, server.Disconnect());
            Assert.False(server.IsConnected);
            // Once disconnected, device commands return a negative code instead of throwing.
            Assert.True(server.STD_ClearUser() < 0);
            Assert.Equal(0, server.Connect());
            Assert.Equal(0, server.RebootDevice());
            // A reboot leaves the server disconnected until Connect is called again.
            Assert.False(server.IsConnected);

            STDDevServer other = new STDDevServer();
            // A server that never had InitDevice returns -999 from every command shown here.
            Assert.Equal(-999, other.Connect());
            Assert.Equal(-999, other.STD_OpenDoor(1, 5));
            Assert.False(other.InitDevice(null));
            other.InitDevice(new Machines { IP = "127.0.0.250" });
            // No terminal listens at this address, so connecting fails with a negative code.
            Assert.True(other.Connect() < 0);
        }

        [Fact]
        public void DoorsOpenReportTheirStateAndKeepTheirParameters()
        {
            Assert.Equal(0, server.OpenDoor(DoorType.DoorIn, 5));
            // The seconds passed to OpenDoor arrive unchanged as the terminal's lock delay on this
            // default platform.
            Assert.Equal(5, terminal.LockDelay);
            int state;
            Assert.Equal(0, server.STD_GetDoorState(out state));
            Assert.Equal(1, state);

            // Each sensor mode from 0 to 2 is written and read back, so the options checked after
            // the loop come from the last write, mode 2.
            for (int mode = 0; mode <= 2; mode++)
            {
                Assert.Equal(0, server.STD_SetDoorParam(new AccDoor { door_sensor_status = mode, sensor_delay = 15, lock_delay = 6, ERRTimes = 4, NormalOpenTZ = 2, GroupTZ1 = 3, opendoor_type = 1 }, 1));
                AccDoor door = new AccDoor();
                Assert.Equal(0, server.STD_GetDoorParam(door));
                Assert.Equal(mode, door.door_sensor_status);
                Assert.Equal(15, door.sensor_delay);
                Assert.Equal(6, door.lock_delay);
                Assert.Equal(4, door.ERRTimes);
            }
            string value;
            // After the last write, DSM reads 1. ~DOTZ holds the NormalOpenTZ of 2, and group 1
            // carries GroupTZ1 3 as "3:0:0:1:1".
            server.STD_GetSysOption("DSM", out value);
            Assert.Equal("1", value);
            server.STD_GetSysOption("~DOTZ", out value);
            Assert.Equal("2", value);
            Assert.Equal("3:0:0:1:1", terminal.Groups[1]);
            Assert.Equal(0, server.STD_SetCloseTimeZone(4));
            server.STD_GetSysOption("~DCTZ", out value);
            Assert.Equal("4", value);
        }

        [Fact]
        public void DoorParametersAreNotWrittenWithoutTheLockFunctionAndOldPlatformsScaleTheDelay()
        {
            // Lock function off and an older platform are set before reconnecting, so the server
            // picks up the terminal option on Connect.
            terminal.SetOption("~LockFunOn", "0");
            machine.platform = "zem560_tft";
            server.Disconnect();
            server.Connect();
            // The call still reports success, but ODD keeps its previous 10 and not the 99 asked
            // for.
            Assert.Equal(0, server.STD_SetDoorParam(new AccDoor { door_sensor_status = 2, sensor_delay = 99 }, 1));
            string value;
            server.STD_GetSysOption("ODD", out value);
            Assert.Equal("10", value);
            server.STD_OpenDoor(1, 3);
            // On zem560_tft, an open of 3 seconds reaches the terminal as 75. After the platform
            // changes to ZEM5 without reconnecting, the same call sends 3.
            Assert.Equal(75, terminal.LockDelay);
            machine.platform = "ZEM5";
            server.STD_OpenDoor(1, 3);
            Assert.Equal(3, terminal.LockDelay);
        }

        [Fact]
        public void OptionsAndDeviceParameters()
        {
            string values;
            // Names are comma-separated, and the empty entry between the two commas is skipped, so
            // two values come back joined by a comma.
            Assert.Equal(0, server.GetOptionValue("~DeviceName,,~SerialNumber", out values));
            Assert.Equal("Terminal,0000000000001", values);
            // One unknown name fails the whole read and leaves the output empty.
            Assert.True(server.GetOptionValue("~DeviceName,NoSuchOption,~SerialNumber", out values) < 0);
            Assert.Equal("", values);

            Assert.Equal(0, server.STD_SetSysOption("VOLUME", "40"));
            Machines model = new Machines();
            Assert.Equal(0, server.STD_GetDeviceParam(model));
            Assert.Equal(40, model.VOLUME);
            Assert.Equal(10, model.FpVersion);
            Assert.True(model.IsTFTMachine);
            model.FP1_1Threshold = 20;
            model.Face1_NThreshold = 80;
            model.FreeTime = 5;
            model.DateFormat = 3;
            Assert.Equal(0, server.STD_SetDeviceParam(model));
            Machines again = new Machines();
            server.STD_GetDeviceParam(again);
            Assert.Equal(20, again.FP1_1Threshold);
            Assert.Equal(80, again.Face1_NThreshold);
            Assert.Equal(5, again.FreeTime);
            Assert.Equal(3, again.DateFormat);

            // The machine number written through SetDeviceInfo comes back as MachineNumber in the
            // device parameters.
            Assert.Equal(0, server.STD_SetDeviceInfo(DeviceInfoCode.MachineNo, 12));
            server.STD_GetDeviceParam(again);
            Assert.Equal(12, again.MachineNumber);
            string firmware;
            Assert.Equal(0, server.STD_GetFirmwareVersion(out firmware));
            Assert.Equal(terminal.Firmware, firmware);
            server.STD_SetUserInfo(new List<UserInfo> { User("1"), User("2") }, null);
            int count;
            Assert.Equal(0, server.STD_GetRecordCount(MachineDataStatusCode.ST_USER_COUNT, out count));
            Assert.Equal(2, count);
        }

        [Fact]
        public void DeviceParameterReadingRules()
        {
            Machines model = new Machines();
            // Baud-rate code 3 reads as 9600. On a TFT terminal, FreeTime comes from the FreeTime
            // option (9), not from the idle time (4).
            server.STD_SetDeviceInfo(DeviceInfoCode.BaudRate, 3);
            server.STD_SetSysOption("FreeTime", "9");
            server.STD_SetDeviceInfo(DeviceInfoCode.IdleTime, 4);
            server.STD_GetDeviceParam(model);
            Assert.Equal(9600, model.Baudrate);
            Assert.Equal(9, model.FreeTime);

            // Code 12 reads as 115200. With ~IsTFT off, FreeTime falls back to the idle time 4,
            // and a card-only terminal reports IsOnlyRFMachine 1 with FpVersion 0.
            server.STD_SetDeviceInfo(DeviceInfoCode.BaudRate, 12);
            terminal.SetOption("~IsTFT", "0");
            terminal.SetOption("~CardFun", "1");
            server.STD_GetDeviceParam(model);
            Assert.Equal(115200, model.Baudrate);
            Assert.Equal(4, model.FreeTime);
            Assert.Equal(1, model.IsOnlyRFMachine);
            Assert.Equal(0, model.FpVersion);
        }

        [Fact]
        public void WiegandFormatRoundTrips()
        {
            STD_WiegandFmt fmt = new STD_WiegandFmt { OutWiegandFmt = "34", OutFailureId = 1, OutAreaCode = 2, OutPulseWidth = 100, OutPulseInterval = 900, OutContent = 1, InWiegandFmt = "26", InBitCount = 26, InPulseWidth = 50, InPulseInterval = 500, InContent = 2 };
            Assert.Equal(0, server.STD_SetWiegandFmt(fmt));
            STD_WiegandFmt read;
            Assert.Equal(0, server.STD_GetWiegandFmt(out read));
            // Every public property of the format is compared, so a field dropped on either the
            // write or the read path fails here.
            foreach (var property in typeof(STD_WiegandFmt).GetProperties())
            {
                Assert.Equal(property.GetValue(fmt), property.GetValue(read));
            }
        }

        [Fact]
        public void TimeAddressAndCommPassword()
        {
            DateTime time = new DateTime(2030, 5, 6, 7, 8, 9);
            Assert.Equal(0, server.STD_SetDeviceTime(time));
            // The terminal clock is only checked within a minute because it keeps running after
            // the set.
            Assert.InRange(terminal.Now, time, time.AddMinutes(1));
            Assert.Equal(0, server.STD_SetIpAddress("127.0.0.200"));
            Assert.True(server.STD_SetIpAddress("not an address") < 0);
            Assert.Equal(0, server.STD_SetSubnetMask("255.255.0.0"));
            Assert.Equal(0, server.STD_SetGateWay("127.0.0.254"));
            Machines model = new Machines();
            server.STD_GetDeviceParam(model);
            Assert.Equal("127.0.0.200", model.IP);
            Assert.Equal("255.255.0.0", model.subnet_mask);
            Assert.Equal("127.0.0.254", model.gateway);

            // The server that set the password can still reconnect, while a fresh server given
            // only the address gets the terminal's password error.
            Assert.Equal(0, server.STD_SetDeviceCommPwd(123));
            server.Disconnect();
            Assert.Equal(0, server.Connect());
            STDDevServer other = new STDDevServer();
            other.InitDevice(new Machines { IP = address });
            Assert.Equal(Terminal.ErrCommPassword, other.Connect());
        }

        [Fact]
        public void UsersAreWrittenReadAndManaged()
        {
            UserInfo ann = User("1", "Ann");
            ann.CardNo = "1001";
            ann.Privilege = 14;
            ann.MorecardGroupId = 5;
            ann.Photo = new byte[] { 1, 2 };
            // A blank name comes back as the pin ("2"), and card number "0" comes back empty.
            UserInfo blank = User("2", " ");
            blank.CardNo = "0";
            // The dictionary maps a user's MorecardGroupId to a terminal group. Ann's 5 becomes
            // group 3, and the other user, with no mapped id, lands in group 1.
            Assert.Equal(0, server.STD_SetUserInfo(new List<UserInfo> { ann, blank }, new Dictionary<int, int> { { 5, 3 } }));
            List<UserInfo> users;
            Assert.Equal(0, server.STD_GetAllUserInfo(out users));
            Assert.Equal(new[] { "Ann", "2" }, users.Select(u => u.Name));
            Assert.Equal(new[] { "1001", "" }, users.Select(u => u.CardNo));
            Assert.Equal(3, terminal.GetUser("1").Group);
            Assert.Equal(1, terminal.GetUser("2").Group);

            Assert.Equal(0, server.STD_SetUserVerifyMode(new List<UserVerifyType> { new UserVerifyType { Pin = "1", VerifyType = 6 } }));
            Assert.Equal(6, terminal.GetUser("1").VerifyStyle);
            // The comma-separated time zone ids "2,4" become "2:4:0" on the terminal.
            Assert.Equal(0, server.SetUserAutorize(new List<ObjUserAuthorize> { new ObjUserAuthorize { Pin = "1", AuthorizeTimezoneId = "2,4" } }));
            Assert.Equal("2:4:0", terminal.GetUser("1").TimeZones);
            Assert.Equal(0, server.STD_UploadUserPhoto(new List<UserInfo> { ann }));
            Assert.Equal(new byte[] { 1, 2 }, terminal.GetUser("1").Photo);
            blank.MorecardGroupId = 5;
            Assert.Equal(0, server.STD_SetUserGroup(new List<UserInfo> { blank }, new Dictionary<int, int> { { 5, 4 } }));
            Assert.Equal(4, terminal.GetUser("2").Group);
            // Assigning a group to a user the terminal does not hold fails with a negative code.
            Assert.True(server.STD_SetUserGroup(new List<UserInfo> { User("9") }, null) < 0);

            Assert.Equal(0, server.STD_ClearAdministrators());
            Assert.Equal(0, terminal.GetUser("1").Privilege);
            Assert.Equal(0, server.STD_DeleteUserInfo(new List<UserInfo> { blank }));
            Assert.Null(terminal.GetUser("2"));
            Assert.Equal(0, server.STD_ClearUser());
            Assert.Empty(terminal.Users);
        }

        [Fact]
        public void UserDatesAndThePasswordSentFollowTheRules()
        {
            UserInfo both = User("1");
            both.AccStartDate = new DateTime(2026, 3, 4);
            both.AccEndDate = new DateTime(2027, 11, 12);
            both.PassWord = "111";
            both.MVerifyPass = "222";
            UserInfo one = User("2");
            one.AccStartDate = new DateTime(2026, 3, 4);
            try
            {
                // The IsECardTong setting is read while users are written, and it is reset in
                // finally so later tests see "0".
                AppSite.Instance.SetNodeValue("IsECardTong", "1");
                server.STD_SetUserInfo(new List<UserInfo> { both, one }, null);
            }
            finally
            {
                AppSite.Instance.SetNodeValue("IsECardTong", "0");
            }
            // Dates go out as yyyyMMdd only when both are set. A user with only a start date gets
            // both fields empty.
            Assert.Equal("20260304", terminal.GetUser("1").StartDate);
            Assert.Equal("20271112", terminal.GetUser("1").EndDate);
            // With IsECardTong on, the MVerifyPass value is sent as the password. With it off, the
            // second write sends PassWord "111".
            Assert.Equal("222", terminal.GetUser("1").Password);
            Assert.Equal("", terminal.GetUser("2").StartDate);
            Assert.Equal("", terminal.GetUser("2").EndDate);
            Assert.Equal("", terminal.GetUser("2").Password);
            server.STD_SetUserInfo(new List<UserInfo> { both }, null);
            Assert.Equal("111", terminal.GetUser("1").Password);
        }

        [Fact]
        public void FingerprintsAreWrittenReadAndDeleted()
        {
            server.STD_SetUserInfo(new List<UserInfo> { User("1"), User("2") }, null);
            // Finger id 0x16 is read back below at finger index 6, with its Flag of 3 kept.
            Assert.Equal(0, server.STD_SetUserFPTemplate(new List<Template> {
                new Template { Pin = "1", FINGERID = 0x16, Flag = 3, TEMPLATE4 = new byte[] { 1, 2, 3 } },
                new Template { Pin = "2", FINGERID = 1, Flag = 0, TEMPLATE4 = new byte[] { 4 } } }));
            Template template;
            Assert.Equal(0, server.STD_GetUserFpTemplate(1, 6, out template));
            Assert.Equal(new byte[] { 1, 2, 3 }, template.TEMPLATE4);
            // TempPlate carries the same bytes as TEMPLATE4, and TEMPLATE3 stays null for
            // fingerprint version 10.
            Assert.Equal(new byte[] { 1, 2, 3 }, template.TempPlate);
            Assert.Null(template.TEMPLATE3);
            Assert.Equal(3, template.Flag);
            List<Template> all;
            Assert.Equal(0, server.STD_GetAllUserTemplate(out all));
            // The second template was written with Flag 0 and reads back with 1.
            Assert.Equal(new short[] { 3, 1 }, all.Select(t => t.Flag));
            Assert.Equal(0, server.STD_DeleteUserFPTemplate(new List<Template> { template }));
            Assert.True(server.STD_GetUserFpTemplate(1, 6, out template) < 0);
            Assert.Equal(0, server.STD_ClearUserFPTemplate());
            Assert.Empty(terminal.Fingers);
        }

        [Fact]
        public void OtherFingerprintVersionsUseTemplate3()
        {
            // FpVersion is changed on the Machines the server already holds, and that takes effect
            // without reconnecting.
            machine.FpVersion = 9;
            server.STD_SetUserInfo(new List<UserInfo> { User("1") }, null);
            // On version 9 a template carrying only TEMPLATE4 is refused, while TEMPLATE3 is
            // accepted and read back with TEMPLATE4 null.
            Assert.True(server.STD_SetUserFPTemplate(new List<Template> { new Template { Pin = "1", FINGERID = 2, TEMPLATE4 = new byte[] { 9 } } }) < 0);
            Assert.Equal(0, server.STD_SetUserFPTemplate(new List<Template> { new Template { Pin = "1", FINGERID = 2, TEMPLATE3 = new byte[] { 7 } } }));
            Template template;
            server.STD_GetUserFpTemplate(1, 2, out template);
            Assert.Equal(new byte[] { 7 }, template.TEMPLATE3);
            Assert.Null(template.TEMPLATE4);
        }

        [Fact]
        public void FacesMergePerPersonAndLeaveFaceWithFingerprintAlone()
        {
            server.STD_SetUserInfo(new List<UserInfo> { User("1"), User("2") }, null);
            // Pin 1's two ordinary face pieces are given out of order. They are joined in FaceId
            // order (0 then 1) into one 4-byte face, and the ODFaceFp face stays separate, so
            // three faces come back.
            Assert.Equal(0, server.STD_SetUserFaceTemplate(new List<FaceTemp> {
                new FaceTemp { Pin = "2", FaceId = 0, Size = 1, Template = new byte[] { 9 } },
                new FaceTemp { Pin = "1", FaceId = 1, Size = 2, Template = new byte[] { 3, 4 }, Valid = 1 },
                new FaceTemp { Pin = "1", FaceId = 0, Size = 2, Template = new byte[] { 1, 2 }, Valid = 1 },
                new FaceTemp { Pin = "1", FaceId = 5, Size = 1, Template = new byte[] { 8 }, FaceType = (byte)FaceType.ODFaceFp } }));
            List<FaceTemp> faces;
            Assert.Equal(0, server.STD_GetAllUserFaceTemplate(out faces));
            Assert.Equal(3, faces.Count);
            FaceTemp merged = faces.Single(f => f.Pin == "1" && f.FaceId != 5);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, merged.Template);
            Assert.Equal(4, merged.Size);
            Assert.Equal(new byte[] { 8 }, faces.Single(f => f.FaceId == 5).Template);
            int count;
            // The face template count is 2 here, while three faces were read.
            server.STD_GetRecordCount(MachineDataStatusCode.FACE_TEMPLATE_COUNT, out count);
            Assert.Equal(2, count);

            Assert.Equal(0, server.STD_DeleteUserFaceTemplate(new List<FaceTemp> { faces.Single(f => f.Pin == "2") }));
            server.STD_GetAllUserFaceTemplate(out faces);
            Assert.Equal(2, faces.Count);
            Assert.Equal(0, server.STD_ClearUserFaceTemplate());
            Assert.Empty(terminal.Faces);
        }

        [Fact]
        public void TimeZonesGroupsUnlockGroupsAndHolidays()
        {
            DateTime day = new DateTime(2026, 1, 5);
            AccTimeseg seg = new AccTimeseg
            {
                TimeZone1Id = 2, TimeZone2Id = 3, TimeZoneHolidayId = 4,
                monday_start1 = day.AddHours(8), monday_end1 = day.AddHours(17.5),
                tuesday_start1 = day.AddHours(9), tuesday_end1 = day.AddHours(9),
                wednesday_start1 = day.AddHours(7),
                holidaytype1_start1 = day.AddHours(10), holidaytype1_end1 = day.AddHours(12)
            };
            Assert.Equal(0, server.STD_SetTimeZone(new List<AccTimeseg> { seg }));
            // Each time zone is seven 8-character HHmmHHmm blocks, 56 characters in all. Monday
            // 08:00 to 17:30 sits in the second block, and Tuesday, whose start equals its end,
            // stays zeros, as does Wednesday, which has only a start.
            Assert.Equal("00000000" + "08001730" + "00000000" + "00000000" + "00000000" + "00000000" + "00000000", terminal.TimeZones[2]);
            Assert.Equal(new string('0', 56), terminal.TimeZones[3]);
            // The holiday-type range 10:00 to 12:00 fills all seven blocks of the holiday zone.
            Assert.Equal(string.Concat(Enumerable.Repeat("10001200", 7)), terminal.TimeZones[4]);

            Assert.Equal(0, server.STD_SetGroup(new List<Group> { new Group { GroupNo = 2, TimeZoneId1 = 2, TimeZoneId2 = 3, VerifyMode = 1 } }));
            Assert.Equal("2:3:0:1:0", terminal.Groups[2]);
            Assert.Equal(0, server.STD_SetUnlockGroup(new List<ObjMultimCard> { new ObjMultimCard { Index = "2", DoorId = "1", Group1 = "2", Group2 = "3", Group3 = "0", Group4 = "0", Group5 = "0" } }));
            // The door id is written first, then the five groups.
            Assert.Equal("1:2:3:0:0:0", terminal.UnlockGroups[2]);
            Assert.Equal(0, server.STD_SetHoliday(new List<AccHolidays> { new AccHolidays { id = 1, start_date = new DateTime(2026, 12, 24), end_date = new DateTime(2026, 12, 26), HolidayTZ = 4 } }));
            // Holidays are sent as MMdd:MMdd:zone. A holiday without dates fails.
            Assert.Equal("1224:1226:4", terminal.Holidays[1]);
            Assert.True(server.STD_SetHoliday(new List<AccHolidays> { new AccHolidays { id = 2 } }) < 0);
        }

        [Fact]
        public void AttendanceLogIsReadAndCleared()
        {
            terminal.Punch("1", 1);
            // Punch takes a pin, a verify type and an optional in/out state, and the state 1 comes
            // back as InOutState.
            terminal.Punch("2", 2, 1);
            List<ObjTransAction> log;
            Assert.Equal(0, server.STD_GetAllTransaction(out log));
            Assert.Equal(new[] { "1", "2" }, log.Select(t => t.Pin));
            Assert.Equal(1, log[1].InOutState);
            Assert.Equal(0, server.STD_ClearGLog());
            server.STD_GetAllTransaction(out log);
            Assert.Empty(log);
        }

        [Fact]
        public void MonitorDeliversTheTerminalsEvents()
        {
            server.STD_SetUserInfo(new List<UserInfo> { User("1") }, null);
            Monitor();
            Assert.True(server.IsMonitoring);
            // Starting the monitor a second time still returns 0.
            Assert.Equal(0, server.STD_StartMonitor());
            server.OpenDoor(DoorType.DoorIn, 5);
            terminal.SwipeCard(-1);
            terminal.Punch("1", 1);
            terminal.Alarm(34, 1);
            int errorNo = -1;
            // By the time GetRTLogs has returned null with 4 in errorNo, the handlers hold all
            // four events, so the STD_RaiseEvent that follows finds none and returns 0.
            Assert.Null(server.GetRTLogs(ref errorNo));
            Assert.Equal(4, errorNo);
            Assert.Equal(new[] { EventType.DoorOpen, EventType.Card, EventType.AuthSucceeded, EventType.Tamper }, events.Select(e => e.EType).ToArray());
            // A card number of -1 is reported as its unsigned 32-bit value.
            Assert.Equal("4294967295", events[1].CardNo);
            Assert.Equal("1", events[2].Pin);
            Assert.Equal(7, events[2].DevID);
            Assert.Equal(0, server.STD_RaiseEvent());
            Assert.Equal(4, events.Count);

            // The monitor goes on after the terminal reboots and the server connects again.
            Assert.Equal(0, server.RebootDevice());
            Assert.Equal(0, server.Connect());
            Assert.True(server.IsMonitoring);
            terminal.Punch("1", 1);
            terminal.SwipeCard(1001);
            // The monitor stays on across the reboot. The disconnect and connect events come
            // first, and STD_RaiseEvent returns 2 for the two terminal events behind them.
            Assert.Equal(2, server.STD_RaiseEvent());
            Assert.Equal(new[] { EventType.DeviceDisconnect, EventType.DeviceConnect, EventType.AuthSucceeded, EventType.Card }, events.Skip(4).Select(e => e.EType).ToArray());

            // Stopping the monitor also disconnects, and the last event delivered is a disconnect.
            Assert.Equal(0, server.STD_StopMonitor());
            Assert.False(server.IsConnected);
            Assert.False(server.IsMonitoring);
            Assert.Equal(EventType.DeviceDisconnect, events.Last().EType);
        }

        [Fact]
        public void AttendanceEventsTranslateVerifyTypeAndInOutStatus()
        {
            server.STD_SetUserInfo(new List<UserInfo> { User("1") }, null);
            Monitor();
            foreach (int verify in new[] { 0, 2, 15, 3, 5 })
            {
                terminal.Punch("1", verify, 1);
            }
            terminal.Punch("9", 1);
            server.STD_RaiseEvent();
            // Verify types 0, 2, 15, 3 and 5 arrive as "3", "4", "15", "3" and "200". The punch by
            // pin 9, who is not enrolled, arrives as InvalidTimePeriod with verify type "1".
            Assert.Equal(new[] { "3", "4", "15", "3", "200", "1" }, events.Select(e => e.VerifyType));
            // In/out state 1 is reported as "18". The unknown user's punch, which had no state,
            // shows "2".
            Assert.Equal("18", events[0].InOutStatus);
            Assert.Equal("2", events[5].InOutStatus);
            Assert.Equal(EventType.InvalidTimePeriod, events[5].EType);

            // On a non-TFT machine with UserExtFmt 1, the verify type 5 passes through unchanged.
            machine.IsTFTMachine = false;
            machine.UserExtFmt = 1;
            terminal.Punch("1", 5);
            server.STD_RaiseEvent();
            Assert.Equal("5", events.Last().VerifyType);
        }

        [Fact]
        public void DeviceManagement()
        {
            server.STD_SetUserInfo(new List<UserInfo> { User("1") }, null);
            Assert.Equal(0, server.STD_InitializeDeviceData());
            Assert.Empty(terminal.Users);
            // Initializing the device removes users and writes defaults: time zone 1 open 00:00 to
            // 23:59 every day, group 1 and unlock group 1.
            Assert.Equal(string.Concat(Enumerable.Repeat("00002359", 7)), terminal.TimeZones[1]);
            Assert.Equal("1:0:0:0:1", terminal.Groups[1]);
            Assert.Equal("1:1:0:0:0:0", terminal.UnlockGroups[1]);
            server.STD_SetUserInfo(new List<UserInfo> { User("1") }, null);
            Assert.Equal(0, server.STD_ClearKeeperData());
            Assert.Empty(terminal.TimeZones);

            string file = Path.Combine(Path.GetTempPath(), "firmware-7.1.bin");
            File.WriteAllText(file, "firmware");
            try
            {
                Assert.Equal(0, server.STD_UpdateFirmware(file));
                // The firmware version the terminal takes is the file name without its extension.
                Assert.Equal("firmware-7.1", terminal.Firmware);
                Assert.Equal(0, server.STD_SendFile(file));
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, both the firmware update and the file send fail.
            Assert.True(server.STD_UpdateFirmware(file) < 0);
            Assert.True(server.STD_SendFile(file) < 0);

            server.STD_SetUserInfo(new List<UserInfo> { User("1") }, null);
            List<string> enrolled = new List<string>();
            int features = 0;
            server.FingerFeature += score => features++;
            server.OnEnrollFinger += (pin, finger, result, length) => enrolled.Add(pin + "/" + finger + "/" + result);
            Monitor();
            // Enrolling finger 3 for pin 1 needs three placements. FingerFeature fires on each one
            // and OnEnrollFinger fires once with result 0, after which the placed data are stored
            // as that finger's TEMPLATE4.
            Assert.Equal(0, server.STD_StartEnroll("1", 3));
            terminal.PlaceFinger("AQID");
            terminal.PlaceFinger("AQID");
            terminal.PlaceFinger("AQID");
            server.STD_RaiseEvent();
            Assert.Equal(3, features);
            Assert.Equal(new[] { "1/3/0" }, enrolled);
            Template template;
            Assert.Equal(0, server.STD_GetUserFpTemplate(1, 3, out template));
            Assert.Equal(new byte[] { 1, 2, 3 }, template.TEMPLATE4);

            Assert.Equal(0, server.STD_StartIdentify());
            // During identify, placing a finger ends in a Verified event.
            terminal.PlaceFinger("BAUG");
            server.STD_RaiseEvent();
            Assert.Equal(EventType.Verified, events.Last().EType);
            Assert.Equal(0, server.STD_CancelOperation());

            Assert.Equal(0, server.STD_ShutdownDevice());
            Assert.False(server.IsConnected);
            // After shutdown, the server is disconnected and cannot connect again.
            Assert.True(server.Connect() < 0);
        }
    }
}
