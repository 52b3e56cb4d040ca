/*
 * Tests the OLE DB data-access plug-in against the per-test Access file. The constructor first
 * runs DatabaseUpdate.CheckAndUpdateDB, which must return zero or more, so the tables exist. It
 * then creates a PluginHost on the connection string and loads OleDalPlug into it. Loading
 * registers the DAL objects that Service<T> fetches from the host by interface. Each test runs
 * create, read, update and delete calls and checks the return values, including those for missing
 * rows, empty lists and malformed input.
 */
using System;
using System.Collections.Generic;
using System.Data;
using OBMEVAN.Data.DBUtility;
using OBMEVAN.Data.IDAL;
using OBMEVAN.Data.Model;
using OBMEVAN.Data.OleDbDAL;
using OBMEVAN.Framework;
using Xunit;

namespace OBMEVAN.Tests
{
    public class OleDbDALTests : TestDatabase
    {
        /// <summary>
        /// The host and the plug-in are per instance, so each test gets freshly registered
        /// services.
        /// </summary>
        private readonly PluginHost host;
        private readonly OleDalPlug plug = new OleDalPlug();

        public OleDbDALTests()
        {
            Assert.True(DatabaseUpdate.CheckAndUpdateDB() >= 0);
            host = new PluginHost(DbHelperOleDb.connectionString);
            // The plug-in is given the host before Load, and Load registers its services with that
            // host.
            plug.Application = host;
            plug.Load();
        }

        /// <summary>
        /// The cast assumes the service is registered. After UnLoad, GetService returns null for
        /// these interfaces.
        /// </summary>
        private T Service<T>() { return (T)host.GetService(typeof(T)); }

        private static AccMonitorLog Log(string pin, DateTime time)
        {
            // The description is "d" plus the pin, so a read-back row can be matched to the row
            // written.
            return new AccMonitorLog { pin = pin, time = time, device_name = "door", description = "d" + pin, event_type = 1 };
        }

        [Fact]
        public void LoadRegistersServicesFollowsTheConnectionStringAndUnLoadRemovesThem()
        {
            Assert.IsType<AccMonitorLogDal>(Service<IAccMonitorLog>());
            Assert.IsType<FaceTempDal>(Service<IFaceTemp>());
            Assert.IsType<ReportFieldDAL>(Service<IReportField>());
            Assert.IsType<AccDoorDal>(Service<IAccDoor>());
            // Load aligns the second helper's connection string with the host.
            Assert.Equal(host.ConnectionString, DbHelperOleDbEx.ConnectionString);
            string original = host.ConnectionString;
            // Setting the host's connection string updates both static helper strings. It is
            // restored before UnLoad.
            host.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=other.mdb";
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=other.mdb", DbHelperOleDb.connectionString);
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=other.mdb", DbHelperOleDbEx.ConnectionString);
            host.ConnectionString = original;
            plug.UnLoad();
            Assert.Null(host.GetService(typeof(IAccDoor)));
        }

        [Fact]
        public void AccMonitorLogRoundTrip()
        {
            IAccMonitorLog dal = Service<IAccMonitorLog>();
            DateTime now = new DateTime(2026, 12, 14, 8, 30, 0);
            Assert.Equal(1, dal.Add(Log("7", now)));
            // GetMaxId returns one past the highest id. For example, if the new row is 1, GetMaxId
            // gives 2 and this yields 1.
            int id = dal.GetMaxId() - 1;
            Assert.True(dal.Exists(id));
            AccMonitorLog log = dal.GetModel(id);
            Assert.Equal("7", log.pin);
            Assert.Equal("d7", log.description);
            // The time round-trips to the second.
            Assert.Equal(now, log.time);
            log.card_no = "123";
            Assert.True(dal.Update(log));
            Assert.Equal("123", dal.GetModel(id).card_no);
            // Delete with a where clause returns the number of rows removed. Delete by id then
            // returns false because the row is gone, and DeleteAll returns false on the now empty
            // table.
            Assert.Equal(1, dal.Delete("id=" + id));
            Assert.False(dal.Delete(id));
            Assert.False(dal.DeleteAll());
        }

        [Fact]
        public void AccMonitorLogListAddSkipsBadRowsListsNewestFirstAndDeleteListValidates()
        {
            IAccMonitorLog dal = Service<IAccMonitorLog>();
            // An empty list returns 1. A list with a null in the middle returns 2, so the null is
            // skipped.
            Assert.Equal(1, dal.Add(new List<AccMonitorLog>()));
            DateTime t = new DateTime(2026, 1, 1);
            Assert.Equal(2, dal.Add(new List<AccMonitorLog> { Log("1", t), null, Log("2", t.AddHours(1)) }));
            // GetList with no filter returns the newest time first, so pin 2, logged one hour
            // later, precedes pin 1.
            DataTable rows = dal.GetList("").Tables[0];
            Assert.Equal("2", rows.Rows[0]["pin"].ToString());
            Assert.Equal("1", rows.Rows[1]["pin"].ToString());
            string ids = rows.Rows[0]["id"] + "," + rows.Rows[1]["id"];
            // A trailing comma makes DeleteList throw FormatException before anything is deleted,
            // so both rows remain.
            Assert.Throws<FormatException>(() => dal.DeleteList(ids + ","));
            Assert.Equal(2, dal.GetList("").Tables[0].Rows.Count);
            Assert.True(dal.DeleteList(ids));
            Assert.Equal(0, dal.GetList("").Tables[0].Rows.Count);
        }

        [Fact]
        public void FaceTempRoundTrip()
        {
            IFaceTemp dal = Service<IFaceTemp>();
            // The template bytes round-trip exactly, and the update replaces them with a longer
            // array.
            Assert.Equal(1, dal.Add(new FaceTemp { UserId = 5, Pin = "9", FaceId = 2, Size = 2, Template = new byte[] { 1, 2 }, FaceType = 1 }));
            int id = dal.GetMaxId() - 1;
            FaceTemp face = dal.GetModel(id);
            Assert.Equal("9", face.Pin);
            Assert.Equal(new byte[] { 1, 2 }, face.Template);
            face.Size = 3;
            face.Template = new byte[] { 3, 4, 5 };
            Assert.True(dal.Update(face));
            Assert.Equal(new byte[] { 3, 4, 5 }, dal.GetModel(id).Template);
            // GetFields returns only the named columns of the rows that match the where clause,
            // which is keyed by TEMPLATEID.
            Assert.Equal(1, dal.GetFields("Size", "TEMPLATEID=" + id).Rows.Count);
            Assert.True(dal.Delete(id));
            Assert.False(dal.Exists(id));
        }

        [Fact]
        public void FaceTempBatchUpdateFindsRowsByTemplateIdAndTheDictionariesGroup()
        {
            IFaceTemp dal = Service<IFaceTemp>();
            // Three templates are added: user 1 has faces 0 and 1, and user 2 has face 0.
            dal.Add(new List<FaceTemp> {
                new FaceTemp { UserId = 1, Pin = "1", FaceId = 0, Template = new byte[1] },
                new FaceTemp { UserId = 1, Pin = "1", FaceId = 1, Template = new byte[1] },
                new FaceTemp { UserId = 2, Pin = "2", FaceId = 0, Template = new byte[1] } });
            List<FaceTemp> all = new List<FaceTemp>();
            // DataConvert turns each row into a model carrying the TemplateId that the batch
            // update matches on.
            foreach (DataRow row in dal.GetList("").Tables[0].Rows)
            {
                all.Add(dal.DataConvert(row));
            }
            // Only the third template changes, so the first keeps Valid 0.
            all[2].Valid = 7;
            dal.Update(new List<FaceTemp> { all[2] });
            Assert.Equal(7, dal.GetModel(all[2].TemplateId).Valid);
            Assert.Equal(0, dal.GetModel(all[0].TemplateId).Valid);

            // The counts are grouped by UserId. The "pin=2" filter leaves a single entry.
            Dictionary<int, int> counts = dal.GetUserId_FaceTempCountDic("");
            Assert.Equal(2, counts[1]);
            Assert.Equal(1, counts[2]);
            Assert.Single(dal.GetUserId_FaceTempCountDic("pin=2"));
            // For outer key 1, the inner dictionary maps TemplateId to FaceId. Its values are 0
            // and 1, and FaceId 1 is keyed by the second template's id.
            Dictionary<int, Dictionary<int, int>> faces = dal.GetPIN_FaceIdDic();
            Assert.Equal(new[] { 0, 1 }, faces[1].Values);
            Assert.Equal(all[1].TemplateId, Assert.Single(faces[1], f => f.Value == 1).Key);

            // A blank pin list returns true but deletes nothing. Pin "1" removes its two rows and
            // leaves one.
            Assert.True(dal.DeleteByPinList(" "));
            Assert.Equal(3, dal.GetList("").Tables[0].Rows.Count);
            Assert.True(dal.DeleteByPinList("1"));
            Assert.Equal(1, dal.GetList("").Tables[0].Rows.Count);
        }

        [Fact]
        public void ReportFieldRoundTripAndListAdd()
        {
            IReportField dal = Service<IReportField>();
            // Adding a list returns 2 and adding one item returns 1. GetModel(2) reads the second
            // row, with ids counting from 1 in the fresh table.
            Assert.Equal(2, dal.Add(new List<ReportField> {
                new ReportField { CRId = 3, TableName = "a", FieldName = "x", ShowIndex = 1 },
                new ReportField { CRId = 3, TableName = "a", FieldName = "y", ShowIndex = 2 } }));
            Assert.Equal(1, dal.Add(new ReportField { CRId = 4, TableName = "b", FieldName = "z", ShowIndex = 1 }));
            Assert.Equal("y", dal.GetModel(2).FieldName);
            Assert.Equal(2, dal.GetList("CRId=3").Tables[0].Rows.Count);
            // The delete matches report id, table and field. DeleteByReportIdList "3,4" removes
            // the rest, so GetModel(2) returns null.
            Assert.True(dal.Delete(3, "a", "x"));
            Assert.True(dal.DeleteByReportIdList("3,4"));
            Assert.Null(dal.GetModel(2));
        }

        [Fact]
        public void DatabaseUpdateReturnsNegativeWhenTheDatabaseCannotBeOpened()
        {
            // An unreachable file gives a negative result from CheckAndUpdateDB instead of an
            // exception.
            DbHelperOleDb.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/no/such/folder/x.mdb";
            Assert.True(DatabaseUpdate.CheckAndUpdateDB() < 0);
        }
    }
}
