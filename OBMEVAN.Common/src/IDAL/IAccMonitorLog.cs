/*
 * Declares data access for monitor log rows: adding one row or a list, deleting by id, where
 * clause, id list or all rows, lookup and update by id, DataRow conversion, filtered queries and
 * table setup.
 */
using System.Collections.Generic;
using System.Data;
using OBMEVAN.Data.Model;

namespace OBMEVAN.Data.IDAL
{
    /// <summary>
    /// 接口层:acc_monitor_log
    /// </summary>
    public interface IAccMonitorLog
    {
        int Add(List<AccMonitorLog> list);
        int Add(AccMonitorLog model);
        AccMonitorLog DataConvert(DataRow dr);
        bool Delete(int id);
        /// <summary>
        /// Delete by where clause returns an int, while the other delete methods return bool.
        /// </summary>
        int Delete(string where);
        bool DeleteAll();
        bool DeleteList(string idlist);
        bool Exists(int id);
        int GetMaxId();
        AccMonitorLog GetModel(int id);
        DataSet GetList(string strWhere);
        void InitTable();
        bool Update(AccMonitorLog model);
    }
}
