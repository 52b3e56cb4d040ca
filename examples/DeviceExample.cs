/*
 * Runs the device server end to end against a terminal at the loopback address. It configures and
 * connects, reads device parameters into DevInfo, writes two users and reads every user back, then
 * writes one fingerprint template and reads it back. Next it attaches two event handlers, starts
 * monitoring, opens a door, makes the terminal produce a card swipe and a punch, calls
 * STD_RaiseEvent and disconnects. The handlers are attached before monitoring starts, so whatever
 * is raised afterwards reaches Print.
 */
using System;
using System.Collections.Generic;
using DeviceStandIn;
using OBMEVAN.Data.Model;
using OBMEVAN.Data.Model.PullSDK;
using OBMEVAN.MachinesManager;

namespace Examples
{
    /// <summary>
    /// Uses the device server as the program does, on the terminal stand-in at 127.0.0.1.
    /// </summary>
    public static class DeviceExample
    {
        public static void Run()
        {
            // The terminal sits at the same address the server is pointed at, and is used later to
            // produce the swipe and the punch.
            Terminal terminal = Terminal.At("127.0.0.1");
            STDDevServer server = new STDDevServer();
            server.InitDevice(new Machines { ID = 1, IP = "127.0.0.1", Port = 4370 });
            Console.WriteLine("Connect: " + server.Connect() + ", SDK " + server.GetSDKVersion());
            // The server's own DevInfo object is passed in, and the fields printed next are read
            // from that same object.
            server.STD_GetDeviceParam(server.DevInfo);
            Console.WriteLine("device {0} ({1}), firmware {2}, fingerprint version {3}", server.DevInfo.device_name, server.DevInfo.sn, server.DevInfo.FirmwareVersion, server.DevInfo.FpVersion);

            // Ann gets card 1001 and a password. Bob has no card, but has access dates covering
            // the whole of 2026.
            server.STD_SetUserInfo(new List<UserInfo> {
                new UserInfo { UserId = 1, BadgeNumber = "1", Name = "Ann", CardNo = "1001", PassWord = "11" },
                new UserInfo { UserId = 2, BadgeNumber = "2", Name = "Bob", AccStartDate = new DateTime(2026, 1, 1), AccEndDate = new DateTime(2026, 12, 31) } }, null);
            List<UserInfo> users;
            server.STD_GetAllUserInfo(out users);
            foreach (UserInfo user in users)
            {
                // A card number equal to "" prints as "none"; a null one fails that comparison and
                // prints blank.
                Console.WriteLine("user {0}: {1}, card {2}", user.BadgeNumber, user.Name, user.CardNo == "" ? "none" : user.CardNo);
            }

            server.STD_SetUserFPTemplate(new List<Template> { new Template { Pin = "1", FINGERID = 6, Flag = 1, TEMPLATE4 = new byte[] { 0x4f, 0x42, 0x4d, 0x01 } } });
            Template template;
            // Asks for user 1, finger 6, matching the pin and finger written just above.
            // BitConverter.ToString prints the bytes as hyphen-separated hex.
            server.STD_GetUserFpTemplate(1, 6, out template);
            Console.WriteLine("template of user {0}, finger {1}: {2}", template.Pin, template.FINGERID, BitConverter.ToString(template.TEMPLATE4));

            server.RTEvent += (machine, log) => Print("RTEvent", log);
            server.SwippingCard += (machine, log) => Print("SwippingCard", log);
            Console.WriteLine("StartMonitor: " + server.STD_StartMonitor());
            Console.WriteLine("OpenDoor: " + server.OpenDoor(DoorType.DoorIn, 5));
            // 1001 is Ann's card number and pin "1" is hers too, so both events concern a user
            // written above.
            terminal.SwipeCard(1001);
            terminal.Punch("1", 1);
            Console.WriteLine("RaiseEvent: " + server.STD_RaiseEvent());
            Console.WriteLine("Disconnect: " + server.Disconnect());
        }

        private static void Print(string source, ObjRTLogInfo log)
        {
            Console.WriteLine("{0}: {1:HH:mm:ss} {2} pin '{3}' card '{4}' verify {5} door status '{6}'", source, log.Date, log.EType, log.Pin, log.CardNo, log.VerifyType, log.DoorStatus);
        }
    }
}
