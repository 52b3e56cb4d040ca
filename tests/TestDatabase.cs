using System;
using System.IO;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.DBUtility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OBMEVAN.Tests
{
    /// <summary>
    /// Points the program's settings and helpers at a new SQLite file for each test.
    /// </summary>
    public abstract class TestDatabase : IDisposable
    {
        protected readonly string DbFile = Path.Combine(Path.GetTempPath(), "obm-" + Guid.NewGuid().ToString("N") + ".mdb");

        protected TestDatabase()
        {
            AppSite.Instance.SetNodeValue("DataType", "1");
            DbHelperOleDb.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DbFile;
        }

        public virtual void Dispose()
        {
            File.Delete(DbFile);
        }
    }
}
