// Stand-in for a standalone fingerprint, card and face terminal and the maker's SDK component
// (Windows COM) that reaches it; neither can be had here. A plain in-memory terminal, one per
// address: it keeps what it is told, answers reads from that, counts its records, and queues the
// events a terminal raises, delivering them when asked to (ReadRTLog). What a person does at the
// terminal (a punch, a card swipe, an alarm, a finger placed) is done through Terminal.At(address).
// It speaks in the terminal's own terms and makes no network traffic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DeviceStandIn
{
    public class UserRecord
    {
        public string Pin;
        public string Name;
        public string Password;
        public int Privilege;
        public string CardNo;
        public int Group;
        public string StartDate;
        public string EndDate;
        public int VerifyStyle;
        public string TimeZones = "";
        public byte[] Photo;
    }

    public class FingerRecord
    {
        public string Pin;
        public int FingerIndex;
        public int Flag;
        public string Template;
    }

    public class FaceRecord
    {
        public string Pin;
        public int FaceIndex;
        public string Template;
        public int Size;
        public int Valid;
        public int Reserved;
        public int ActiveTime;
        public int VfCount;
    }

    public class AttRecord
    {
        public string Pin;
        public int VerifyMethod;
        public int InOutState;
        public DateTime Time;
        public int WorkCode;
    }

    public class Terminal
    {
        #region error codes
        public const int ErrNotConnected = -1;
        public const int ErrConnect = -2;
        public const int ErrNoData = -4;
        public const int ErrCommPassword = -6;
        public const int ErrBadValue = -7;
        #endregion

        #region the terminals, by address
        private static readonly Dictionary<string, Terminal> terminals = new Dictionary<string, Terminal>();

        /// <summary>
        /// The terminal at this address, set up on first use.
        /// </summary>
        public static Terminal At(string address)
        {
            lock (terminals)
            {
                Terminal terminal;
                if (!terminals.TryGetValue(address, out terminal))
                {
                    terminal = new Terminal();
                    terminal.options["IPAddress"] = address;
                    terminals.Add(address, terminal);
                }
                return terminal;
            }
        }

        /// <summary>
        /// Connects to the terminal at an address: ErrConnect when none is there, is switched off
        /// or listens on another port, ErrCommPassword when the password differs.
        /// </summary>
        public static int Connect(string address, int port, int commPassword, out Terminal terminal)
        {
            lock (terminals)
            {
                terminals.TryGetValue(address ?? "", out terminal);
            }
            // Connect finds only a terminal that At has already set up under the same address
            // string, so an address never passed to At gives ErrConnect, where the SDK reaches a
            // real terminal over the network.
            if (terminal == null || !terminal.PoweredOn || terminal.Port != port)
            {
                terminal = null;
                return ErrConnect;
            }
            if (terminal.commPassword != commPassword)
            {
                terminal = null;
                return ErrCommPassword;
            }
            return 0;
        }
        #endregion

        #region state
        public const string SdkVersion = "6.3.1.0";
        public int Port = 4370;
        public bool PoweredOn = true;
        public int DoorState;
        public int LockDelay;
        public string Firmware = "Ver 6.60 Apr 2026";
        private int commPassword;
        private TimeSpan clockOffset;
        private int registeredEvents;
        private string enrollPin;
        private int enrollFinger = -1;
        private int enrollPlacements;
        private int enrollFlag;
        private bool identifying;
        private readonly List<Action> pendingEvents = new List<Action>();
        private readonly Dictionary<string, string> options = new Dictionary<string, string>
        {
            { "~Platform", "STANDIN_TFT" }, { "~DeviceName", "Terminal" }, { "~SerialNumber", "0000000000001" },
            { "~ZKFPVersion", "10" }, { "~IsTFT", "1" }, { "~PIN2Width", "9" }, { "~LockFunOn", "1" },
            { "~CardFun", "0" }, { "FaceFunOn", "1" }, { "IPAddress", "127.0.0.1" }, { "NetMask", "255.255.255.0" },
            { "GATEIPAddress", "0.0.0.0" }, { "MachineType", "0" }, { "~FaceVThr", "55" }, { "~FaceMThr", "73" },
            { "~RFCardOn", "1" }, { "~MIFARE", "0" }, { "~MIFAREID", "0" }, { "FreeTime", "0" }, { "NoDisplayFun", "0" },
            { "NewLng", "0" }, { "VRYVH", "0" }, { "KeyPadBeep", "1" }, { "TOMenu", "60" }, { "VOLUME", "67" },
            { "CompatOldFirmware", "0" }, { "FingerFunOn", "1" }, { "DSM", "0" }, { "ODD", "10" }, { "MasterState", "0" },
            { "DoorSensorTimeout", "30" }, { "ERRTimes", "3" }, { "SRBOn", "0" }, { "WiegandFmt", "26" },
            { "WiegandOutType", "0" }, { "WiegandID", "0" }, { "ExtWiegandInFmt", "26" }, { "ExtWGInBitsCount", "26" },
            { "ExtWGInPulseWidth", "100" }, { "ExtWGInPulseInterval", "1000" }, { "WiegandInType", "0" }
        };
        private readonly Dictionary<int, int> info = new Dictionary<int, int>();
        private readonly SortedDictionary<string, UserRecord> users = new SortedDictionary<string, UserRecord>();
        private readonly List<FingerRecord> fingers = new List<FingerRecord>();
        private readonly List<FaceRecord> faces = new List<FaceRecord>();
        private readonly List<AttRecord> attLog = new List<AttRecord>();

        public readonly Dictionary<int, string> TimeZones = new Dictionary<int, string>();
        public readonly Dictionary<int, string> Groups = new Dictionary<int, string>();
        public readonly Dictionary<int, string> UnlockGroups = new Dictionary<int, string>();
        public readonly Dictionary<int, string> Holidays = new Dictionary<int, string>();
        #endregion

        #region events
        public event Action OnDisConnected;
        public event Action<string, int, int, int, int, int, int, int, int, int, int> OnAttTransactionEx;
        public event Action<int> OnHIDNum;
        public event Action<int, int, int> OnAlarm;
        public event Action<int> OnDoor;
        public event Action<int> OnVerify;
        public event Action<int> OnFingerFeature;
        public event Action<string, int, int, int> OnEnrollFingerEx;

        public int RegEvent(int eventMask)
        {
            // Any non-zero mask turns on every kind of event in this stub and zero turns all of
            // them off, because the bits are never tested one by one, unlike the SDK, where the
            // bits choose which kinds of event are raised.
            registeredEvents = eventMask;
            return 0;
        }

        /// <summary>
        /// Delivers the queued events; returns how many.
        /// </summary>
        public int ReadRTLog()
        {
            List<Action> events;
            lock (pendingEvents)
            {
                events = new List<Action>(pendingEvents);
                pendingEvents.Clear();
            }
            foreach (Action raise in events)
            {
                raise();
            }
            return events.Count;
        }

        private void Queue(Action raise)
        {
            if (registeredEvents != 0)
            {
                lock (pendingEvents)
                {
                    pendingEvents.Add(raise);
                }
            }
        }
        #endregion

        #region what a person does at the terminal
        /// <summary>
        /// A punch by pin: written to the attendance log and raised as an attendance event.
        /// </summary>
        public void Punch(string pin, int verifyMethod, int inOutState = 0)
        {
            DateTime now = Now;
            attLog.Add(new AttRecord { Pin = pin, VerifyMethod = verifyMethod, InOutState = inOutState, Time = now, WorkCode = 0 });
            bool valid = users.ContainsKey(pin);
            Queue(() => OnAttTransactionEx?.Invoke(pin, valid ? 0 : 1, inOutState, verifyMethod, now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, 0));
        }

        public void SwipeCard(int cardNumber)
        {
            Queue(() => OnHIDNum?.Invoke(cardNumber));
        }

        public void Alarm(int alarmType, int pin)
        {
            Queue(() => OnAlarm?.Invoke(alarmType, pin, 0));
        }

        /// <summary>
        /// A finger on the sensor: while enrolling, the third placement stores the template; while
        /// identifying, the finger's owner is verified (0 when nobody matches).
        /// </summary>
        public void PlaceFinger(string template)
        {
            Queue(() => OnFingerFeature?.Invoke(100));
            if (enrollFinger >= 0 && ++enrollPlacements == 3)
            {
                string pin = enrollPin;
                int finger = enrollFinger;
                SetFinger(new FingerRecord { Pin = pin, FingerIndex = finger, Flag = enrollFlag, Template = template });
                enrollFinger = -1;
                Queue(() => OnEnrollFingerEx?.Invoke(pin, finger, 0, template.Length));
            }
            else if (identifying)
            {
                // A finger is recognised only when its template string equals a stored one
                // exactly, whereas the SDK matches fingerprints by how alike they are.
                FingerRecord match = fingers.FirstOrDefault(f => f.Template == template);
                int userId = match == null ? 0 : int.Parse(match.Pin);
                Queue(() => OnVerify?.Invoke(userId));
            }
        }
        #endregion

        #region device
        public DateTime Now
        {
            get { return DateTime.Now + clockOffset; }
        }

        public int SetDeviceTime(DateTime time)
        {
            clockOffset = time - DateTime.Now;
            return 0;
        }

        public int SetCommPassword(int password)
        {
            commPassword = password;
            return 0;
        }

        public int Restart()
        {
            // The restart takes no time here: queued events are dropped, OnDisConnected is raised
            // on the caller's thread, and the terminal can be reached again at once, since only
            // PowerOff clears PoweredOn, unlike a real terminal, which cannot be reached while it
            // boots.
            lock (pendingEvents)
            {
                pendingEvents.Clear();
            }
            OnDisConnected?.Invoke();
            return 0;
        }

        public int PowerOff()
        {
            PoweredOn = false;
            return Restart();
        }

        public int GetOption(string name, out string value)
        {
            return options.TryGetValue(name, out value) ? 0 : ErrNoData;
        }

        public int SetOption(string name, string value)
        {
            if (value == null)
            {
                return ErrBadValue;
            }
            options[name] = value;
            return 0;
        }

        public int GetInfo(int code, out int value)
        {
            info.TryGetValue(code, out value);
            return 0;
        }

        public int SetInfo(int code, int value)
        {
            info[code] = value;
            return 0;
        }

        /// <summary>
        /// Status codes: 2 users, 3 fingerprint templates, 6 attendance records, 21 face templates;
        /// 7 and 8 the fingerprint and user capacity.
        /// </summary>
        public int GetStatus(int code, out int value)
        {
            switch (code)
            {
                case 2: value = users.Count; return 0;
                case 3: value = fingers.Count; return 0;
                case 6: value = attLog.Count; return 0;
                // Both capacities are fixed at 3000 in this stub, whatever is stored, where a real
                // terminal reports its own.
                case 7: value = 3000; return 0;
                case 8: value = 3000; return 0;
                case 21: value = faces.Select(f => f.Pin).Distinct().Count(); return 0;
                default: value = 0; return ErrNoData;
            }
        }

        public int UpdateFirmware(string fileName)
        {
            // No firmware is sent anywhere: the file only has to exist, and its name without
            // extension becomes the version that Firmware reports.
            if (!File.Exists(fileName))
            {
                return ErrNoData;
            }
            Firmware = Path.GetFileNameWithoutExtension(fileName);
            return 0;
        }

        public int SendFile(string fileName)
        {
            // Only checks that the file exists; nothing is sent to the terminal.
            return File.Exists(fileName) ? 0 : ErrNoData;
        }

        public int Unlock(int delay)
        {
            DoorState = 1;
            LockDelay = delay;
            Queue(() => OnDoor?.Invoke(4));
            return 0;
        }

        public int ClearData()
        {
            users.Clear();
            fingers.Clear();
            faces.Clear();
            attLog.Clear();
            TimeZones.Clear();
            Groups.Clear();
            UnlockGroups.Clear();
            Holidays.Clear();
            return 0;
        }

        public int StartEnroll(string pin, int fingerIndex, int flag)
        {
            if (!users.ContainsKey(pin))
            {
                return ErrNoData;
            }
            enrollPin = pin;
            enrollFinger = fingerIndex;
            enrollFlag = flag;
            enrollPlacements = 0;
            return 0;
        }

        public int StartIdentify()
        {
            identifying = true;
            return 0;
        }

        public int Cancel()
        {
            enrollFinger = -1;
            identifying = false;
            return 0;
        }
        #endregion

        #region users, fingerprints, faces, attendance log
        public List<UserRecord> Users
        {
            get { return users.Values.ToList(); }
        }

        public int SetUser(UserRecord user)
        {
            if (string.IsNullOrEmpty(user.Pin))
            {
                return ErrBadValue;
            }
            users[user.Pin] = user;
            return 0;
        }

        public UserRecord GetUser(string pin)
        {
            UserRecord user;
            users.TryGetValue(pin ?? "", out user);
            return user;
        }

        public int DeleteUser(string pin)
        {
            if (!users.Remove(pin))
            {
                return ErrNoData;
            }
            fingers.RemoveAll(f => f.Pin == pin);
            faces.RemoveAll(f => f.Pin == pin);
            return 0;
        }

        public int ClearUsers()
        {
            users.Clear();
            fingers.Clear();
            faces.Clear();
            return 0;
        }

        public List<FingerRecord> Fingers
        {
            get { return new List<FingerRecord>(fingers); }
        }

        public int SetFinger(FingerRecord finger)
        {
            if (!users.ContainsKey(finger.Pin) || string.IsNullOrEmpty(finger.Template))
            {
                return ErrBadValue;
            }
            fingers.RemoveAll(f => f.Pin == finger.Pin && f.FingerIndex == finger.FingerIndex);
            fingers.Add(finger);
            return 0;
        }

        public int DeleteFinger(string pin, int fingerIndex)
        {
            return fingers.RemoveAll(f => f.Pin == pin && f.FingerIndex == fingerIndex) > 0 ? 0 : ErrNoData;
        }

        public int ClearFingers()
        {
            fingers.Clear();
            return 0;
        }

        public List<FaceRecord> Faces
        {
            get { return new List<FaceRecord>(faces); }
        }

        public int SetFace(FaceRecord face)
        {
            if (!users.ContainsKey(face.Pin) || string.IsNullOrEmpty(face.Template))
            {
                return ErrBadValue;
            }
            faces.RemoveAll(f => f.Pin == face.Pin && f.FaceIndex == face.FaceIndex);
            faces.Add(face);
            return 0;
        }

        public int DeleteFace(string pin, int faceIndex)
        {
            return faces.RemoveAll(f => f.Pin == pin && f.FaceIndex == faceIndex) > 0 ? 0 : ErrNoData;
        }

        public int ClearFaces()
        {
            faces.Clear();
            return 0;
        }

        public List<AttRecord> AttLog
        {
            get { return new List<AttRecord>(attLog); }
        }

        public int ClearAttLog()
        {
            attLog.Clear();
            return 0;
        }
        #endregion
    }
}
