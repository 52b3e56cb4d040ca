/*
 * Creates the tables missing from the current database from a script embedded as a resource.
 * ReadSchema strips comments and splits the script into one group of statements per CREATE TABLE;
 * CheckAndUpdateDB probes each table with a query and runs its whole group only when the probe
 * fails. Execute sends each statement to the Access or SQL Server helper according to AppSite's
 * data type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using OBMEVAN.ConfigManager;
using OBMEVAN.Utils;

namespace OBMEVAN.Data.DBUtility
{
    /// <summary>
    /// 数据库检查与升级：按 Schema.sql 创建缺少的表
    /// </summary>
    public static class DatabaseUpdate
    {
        /// <summary>
        /// 检查当前连接的数据库并升级，返回新建的表数(>=0)；失败返回 -1，不抛出异常
        /// </summary>
        public static int CheckAndUpdateDB()
        {
            try
            {
                DataType dataType = AppSite.Instance.DataType;
                // Only Access and SqlServer have a helper in Execute; any other type is logged as
                // an error and reported as -1 before any SQL runs.
                if (dataType != DataType.Access && dataType != DataType.SqlServer)
                {
                    SysLogServer.WriteLog("CheckAndUpdateDB: unknown data type " + dataType, true);
                    return -1;
                }
                int created = 0;
                foreach (List<string> table in ReadSchema())
                {
                    // Takes the first word after CREATE TABLE in the group's first statement, e.g.
                    // "CREATE TABLE acc_door (id int)" gives acc_door.
                    string name = Regex.Match(table[0], @"CREATE\s+TABLE\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
                    try
                    {
                        // With where 1=0 no rows come back, so the probe only tests that the table
                        // can be queried; any exception counts as a missing table.
                        Execute(dataType, "select count(1) from " + name + " where 1=0");
                        continue;
                    }
                    catch (Exception)
                    {
                        //表不存在，创建
                    }
                    // A failing statement throws to the outer catch, so the result is -1 even when
                    // earlier tables were already created.
                    foreach (string statement in table)
                    {
                        Execute(dataType, statement);
                    }
                    created++;
                }
                return created;
            }
            catch (Exception ex)
            {
                SysLogServer.WriteLog("CheckAndUpdateDB: " + ex.Message, true);
                return -1;
            }
        }

        private static void Execute(DataType dataType, string sql)
        {
            if (dataType == DataType.Access)
            {
                DbHelperOleDb.ExecuteSql(sql);
            }
            else
            {
                DbHelperSQL.ExecuteSql(sql);
            }
        }

        /// <summary>
        /// 每张表一组语句：CREATE TABLE 及其后的默认数据语句
        /// </summary>
        private static List<List<string>> ReadSchema()
        {
            string script;
            // A missing resource gives a null stream, which makes the StreamReader throw and
            // CheckAndUpdateDB return -1.
            using (Stream stream = typeof(DatabaseUpdate).Assembly.GetManifestResourceStream("OBMEVAN.Data.DBUtility.Schema.sql"))
            using (StreamReader reader = new StreamReader(stream))
            {
                // Removes everything from -- to the end of each line before the script is split on
                // semicolons.
                script = Regex.Replace(reader.ReadToEnd(), @"--[^\n]*", "");
            }
            List<List<string>> tables = new List<List<string>>();
            foreach (string part in script.Split(';'))
            {
                string statement = part.Trim();
                if (statement.StartsWith("CREATE TABLE", StringComparison.OrdinalIgnoreCase))
                {
                    tables.Add(new List<string>());
                }
                // Each statement joins the group of the nearest CREATE TABLE above it, so a
                // table's data inserts run right after it is created; a non-empty statement before
                // the first CREATE TABLE has no group and throws, which CheckAndUpdateDB turns
                // into -1.
                if (statement != "")
                {
                    tables[tables.Count - 1].Add(statement);
                }
            }
            return tables;
        }
    }
}
