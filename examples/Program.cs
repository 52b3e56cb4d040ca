/*
 * Picks one of three demos by the first command-line argument, and returns exit code 1 with a
 * usage line when the argument is missing or unknown. The plug-in demo first writes the data type
 * and connection string to the application settings and to DbHelperOleDb's static field, then runs
 * the database check. After that it builds a PluginHost on the same connection string, hands it to
 * an OleDalPlug as its Application and loads the plug-in. Three data-access services are fetched
 * from the host by interface type; each one is given rows to add, then read back through GetList
 * and mapped with DataConvert, before the plug-in is unloaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.DBUtility;
using OBMEVAN.Data.IDAL;
using OBMEVAN.Data.Model;
using OBMEVAN.Data.OleDbDAL;
using OBMEVAN.Framework;

namespace Examples
{
    /// <summary>
    /// Plays the host or caller of each library: Examples.exe plugin | form | device
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the switch sees "" and falls to the usage branch.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "plugin":
                    Plugin();
                    return 0;
                case "form":
                    // Application.Run blocks until the window closes, so the exit code is returned
                    // only after that.
                    System.Windows.Forms.Application.Run(new ThemedForm());
                    return 0;
                case "device":
                    DeviceExample.Run();
                    return 0;
                default:
                    Console.WriteLine("usage: Examples.exe plugin | form | device");
                    return 1;
            }
        }

        /// <summary>
        /// Does what the program that loads the OLE DB plug-in does, then uses its services.
        /// </summary>
        private static void Plugin()
        {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=example.mdb";
            // The enum is stored as the text of its integer value, not as its name.
            AppSite.Instance.SetNodeValue("DataType", ((int)DataType.Access).ToString());
            AppSite.Instance.SetNodeValue("ConnectionString", connectionString);
            // Set before CheckAndUpdateDB so the helper works on the same file the settings name.
            DbHelperOleDb.connectionString = connectionString;
            Console.WriteLine("CheckAndUpdateDB: " + DatabaseUpdate.CheckAndUpdateDB());

            PluginHost host = new PluginHost(connectionString);
            OleDalPlug plug = new OleDalPlug();
            // Application is assigned before Load, so the plug-in has its host when it loads.
            plug.Application = host;
            plug.Load();

            // If the host has no such service, the cast yields null and the first Add throws a
            // NullReferenceException.
            IAccMonitorLog logs = (IAccMonitorLog)host.GetService(typeof(IAccMonitorLog));
            // The list overload and the single-item overload are both exercised. The first entry
            // is dated a minute earlier, carries card 1001 and event type 0; the second has no
            // card and event type 20.
            logs.Add(new List<AccMonitorLog> { new AccMonitorLog { time = DateTime.Now.AddMinutes(-1), pin = "1", card_no = "1001", device_name = "front door", event_type = 0, description = "card opened the door" } });
            logs.Add(new AccMonitorLog { time = DateTime.Now, pin = "2", device_name = "front door", event_type = 20, description = "invalid time period" });
            // An empty filter is passed, and only the first table of the returned DataSet is read.
            foreach (DataRow row in logs.GetList("").Tables[0].Rows)
            {
                AccMonitorLog log = logs.DataConvert(row);
                Console.WriteLine("acc_monitor_log {0}: {1:yyyy-MM-dd HH:mm:ss} pin {2} {3} - {4}", log.id, log.time, log.pin, log.device_name, log.description);
            }

            IFaceTemp faces = (IFaceTemp)host.GetService(typeof(IFaceTemp));
            // Both faces belong to user 1 with FaceId 0 and 1, and each Size equals its template
            // length (3 and 2).
            faces.Add(new FaceTemp { UserId = 1, Pin = "1", FaceId = 0, Size = 3, Valid = 1, Template = new byte[] { 1, 2, 3 } });
            faces.Add(new FaceTemp { UserId = 1, Pin = "1", FaceId = 1, Size = 2, Valid = 1, Template = new byte[] { 4, 5 } });
            foreach (DataRow row in faces.GetList("").Tables[0].Rows)
            {
                FaceTemp face = faces.DataConvert(row);
                // TemplateId is never set when adding, so the printed value comes from the stored
                // row.
                Console.WriteLine("FaceTemp {0}: pin {1} face {2} size {3} template {4}", face.TemplateId, face.Pin, face.FaceId, face.Size, BitConverter.ToString(face.Template));
            }

            IReportField fields = (IReportField)host.GetService(typeof(IReportField));
            fields.Add(new ReportField { CRId = 1, TableName = "acc_monitor_log", FieldName = "pin", ShowIndex = 1 });
            fields.Add(new ReportField { CRId = 1, TableName = "acc_monitor_log", FieldName = "time", ShowIndex = 2 });
            // The filter is passed as text, so only rows whose CRId is 1 are mapped and printed.
            foreach (DataRow row in fields.GetList("CRId=1").Tables[0].Rows)
            {
                ReportField field = fields.DataConvert(row);
                Console.WriteLine("ReportField report {0}: {1}.{2} at {3}", field.CRId, field.TableName, field.FieldName, field.ShowIndex);
            }
            plug.UnLoad();
        }
    }
}
