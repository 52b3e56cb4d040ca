/*
 * Reads and writes rows of the acc_monitor_log table through two helpers. The batch insert appends
 * rows through an ADODB recordset opened on the table. The single-row insert, the update, the
 * deletes, the existence check and the queries build SQL text and pass it, with OleDb parameters
 * where used, to static DbHelperOleDb methods. Query results come back as a DataSet, and
 * DataConvert turns one DataRow into an AccMonitorLog model; GetModel relies on it for a lookup by
 * id. No method keeps state between calls, so they need no particular calling order.
 */
using ADODB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;
using OBMEVAN.Data.DBUtility;
using OBMEVAN.Data.IDAL;
using OBMEVAN.Data.Model;

namespace OBMEVAN.Data.OleDbDAL
{
	/// <summary>
	/// Implements IAccMonitorLog for an OleDb data source and declares no fields, so one instance
	/// can serve any number of calls.
	/// </summary>
	public class AccMonitorLogDal : IAccMonitorLog
	{
		public AccMonitorLogDal()
		{
		}

		/// <summary>
		/// Inserts each model as a new recordset row and returns how many rows were saved. A row
		/// whose field assignment or Update throws is cancelled and skipped while the loop goes on,
		/// so with 5 models of which 1 fails the result is 4. A failure outside the per-row block,
		/// such as opening the connection or the recordset, returns -1 instead.
		/// </summary>
		public int Add(List<AccMonitorLog> list)
		{
			// Returns 1 without opening a connection, so in this case the result is not a count of
			// saved rows.
			if (list == null || list.Count <= 0)
			{
				return 1;
			}
			// Declared before the try so that the catch block can close the connection if it was
			// created before the failure.
			DbHelperADODB dbHelper = null;
			Recordset recordset = null;
			int count = 0;
			try
			{
				dbHelper = new DbHelperADODB();
				dbHelper.Open();
				// Opens the table itself (adCmdTable) as the recordset that AddNew and Update
				// below append to.
				recordset = dbHelper.GetRecordSet("acc_monitor_log", CommandTypeEnum.adCmdTable);
				for (int i = 0; i < list.Count; i++)
				{
					try
					{
						// Type.Missing fills the optional field-list and value-list arguments of
						// the COM call, so the fields are set one by one below and written
						// together by Update.
						recordset.AddNew(Type.Missing, Type.Missing);
						recordset.Fields["change_operator"].Value = list[i].change_operator;
						recordset.Fields["change_time"].Value = list[i].change_time;
						recordset.Fields["create_operator"].Value = list[i].create_operator;
						recordset.Fields["create_time"].Value = list[i].create_time;
						recordset.Fields["delete_operator"].Value = list[i].delete_operator;
						recordset.Fields["delete_time"].Value = list[i].delete_time;
						recordset.Fields["status"].Value = list[i].status;
						recordset.Fields["log_tag"].Value = list[i].log_tag;
						recordset.Fields["time"].Value = list[i].time;
						// pin, card_no, description and event_point_name are replaced by an empty
						// string when null; every other field is assigned as it is.
						recordset.Fields["pin"].Value = list[i].pin ?? "";
						recordset.Fields["card_no"].Value = list[i].card_no ?? "";
						recordset.Fields["device_id"].Value = list[i].device_id;
						recordset.Fields["device_sn"].Value = list[i].device_sn;
						recordset.Fields["device_name"].Value = list[i].device_name;
						recordset.Fields["verified"].Value = list[i].verified;
						recordset.Fields["state"].Value = list[i].state;
						recordset.Fields["event_type"].Value = list[i].event_type;
						recordset.Fields["description"].Value = list[i].description ?? "";
						recordset.Fields["event_point_type"].Value = list[i].event_point_type;
						recordset.Fields["event_point_id"].Value = list[i].event_point_id;
						recordset.Fields["event_point_name"].Value = list[i].event_point_name ?? "";
						// Commits this one row. count grows only after Update returns, so it
						// counts saved rows rather than attempted ones.
						recordset.Update(Type.Missing, Type.Missing);
						count++;
					}
					catch (Exception)
					{
						// Discards the half-filled new row so the next AddNew starts from a clean
						// state; the exception itself is dropped and the loop moves on.
						recordset.CancelUpdate();
					}
				}
				// On the success path the recordset is closed first and then the connection.
				recordset.Close();
				recordset = null;
				dbHelper.Close();
				return count;
			}
			catch (Exception)
			{
				if (dbHelper != null)
				{
					dbHelper.Close();
				}
				// -1 marks a failure of the whole batch; no transaction is used, so rows already
				// committed by Update before the error stay in the table.
				return -1;
			}
		}

		/// <summary>
		/// Inserts one row with a parameterised INSERT and returns whatever
		/// DbHelperOleDb.ExecuteSql returns for that statement.
		/// </summary>
		public int Add(AccMonitorLog model)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("insert into acc_monitor_log(");
			sQLString.Append("[change_operator],[change_time],[create_operator],[create_time],[delete_operator],[delete_time],[status],[log_tag],[time],[pin],[card_no],[device_id],[device_sn],[device_name],[verified],[state],event_type,description,event_point_type,event_point_id,event_point_name)");
			sQLString.Append(" values (");
			sQLString.Append("@p_change_operator,@p_change_time,@p_create_operator,@p_create_time,@p_delete_operator,@p_delete_time,@p_status,@p_log_tag,@p_time,@p_pin,@p_card_no,@p_device_id,@p_device_sn,@p_device_name,@p_verified,@p_state,@p_event_type,@p_description,@p_event_point_type,@p_event_point_id,@p_event_point_name)");
			// OleDb text commands bind parameters by position, not by name, so this array must
			// keep the same order as the column list and placeholders above; the index used in
			// each Value assignment below depends on that order as well.
			OleDbParameter[] oleDbParameter = new OleDbParameter[] { new OleDbParameter("@p_change_operator", OleDbType.VarChar, 50), new OleDbParameter("@p_change_time", OleDbType.Date), new OleDbParameter("@p_create_operator", OleDbType.VarChar, 50), new OleDbParameter("@p_create_time", OleDbType.Date), new OleDbParameter("@p_delete_operator", OleDbType.VarChar, 50), new OleDbParameter("@p_delete_time", OleDbType.Date), new OleDbParameter("@p_status", OleDbType.Integer, 4), new OleDbParameter("@p_log_tag", OleDbType.Integer, 4), new OleDbParameter("@p_time", OleDbType.Date), new OleDbParameter("@p_pin", OleDbType.VarChar, 50), new OleDbParameter("@p_card_no", OleDbType.VarChar, 50), new OleDbParameter("@p_device_id", OleDbType.Integer, 4), new OleDbParameter("@p_device_sn", OleDbType.VarChar, 50), new OleDbParameter("@p_device_name", OleDbType.VarChar, 50), new OleDbParameter("@p_verified", OleDbType.Integer, 4), new OleDbParameter("@p_state", OleDbType.VarChar, 50), new OleDbParameter("@p_event_type", OleDbType.VarChar, 50), new OleDbParameter("@description", OleDbType.VarChar), new OleDbParameter("@p_event_point_type", OleDbType.Integer, 4), new OleDbParameter("@p_event_point_id", OleDbType.Integer, 4), new OleDbParameter("@p_event_point_name", OleDbType.VarChar, 50) };
			oleDbParameter[0].Value = model.change_operator;
			oleDbParameter[1].Value = model.change_time;
			oleDbParameter[2].Value = model.create_operator;
			oleDbParameter[3].Value = model.create_time;
			oleDbParameter[4].Value = model.delete_operator;
			oleDbParameter[5].Value = model.delete_time;
			oleDbParameter[6].Value = model.status;
			oleDbParameter[7].Value = model.log_tag;
			oleDbParameter[8].Value = model.time;
			oleDbParameter[9].Value = model.pin;
			oleDbParameter[10].Value = model.card_no;
			oleDbParameter[11].Value = model.device_id;
			oleDbParameter[12].Value = model.device_sn;
			oleDbParameter[13].Value = model.device_name;
			oleDbParameter[14].Value = model.verified;
			oleDbParameter[15].Value = model.state;
			oleDbParameter[16].Value = model.event_type;
			oleDbParameter[17].Value = model.description;
			oleDbParameter[18].Value = model.event_point_type;
			oleDbParameter[19].Value = model.event_point_id;
			oleDbParameter[20].Value = model.event_point_name;
			return DbHelperOleDb.ExecuteSql(sQLString.ToString(), oleDbParameter);
		}

		/// <summary>
		/// Builds a model from a row that must contain every column named below, otherwise the
		/// DataRow indexer throws. Each value is read as text and copied only when that text is
		/// non-empty. A database null becomes an empty string through DBNull.ToString, so null
		/// columns leave the model's default value in place.
		/// </summary>
		public AccMonitorLog DataConvert(DataRow dr)
		{
			AccMonitorLog accMonitorLog = new AccMonitorLog();
			if (dr["id"] != null && dr["id"].ToString() != "")
			{
				// int.Parse throws on any text that is not a whole number, and the exception
				// leaves the caller with no model.
				accMonitorLog.id = int.Parse(dr["id"].ToString());
			}
			if (dr["change_operator"] != null && dr["change_operator"].ToString() != "")
			{
				accMonitorLog.change_operator = dr["change_operator"].ToString();
			}
			if (dr["description"] != null && dr["description"].ToString() != "")
			{
				accMonitorLog.description = dr["description"].ToString();
			}
			if (dr["change_time"] != null && dr["change_time"].ToString() != "")
			{
				// DateTime.Parse reads the text produced by ToString on the stored value, both
				// under the current culture, so the round trip holds as long as that culture stays
				// the same between the two calls.
				accMonitorLog.change_time = DateTime.Parse(dr["change_time"].ToString());
			}
			if (dr["create_operator"] != null && dr["create_operator"].ToString() != "")
			{
				accMonitorLog.create_operator = dr["create_operator"].ToString();
			}
			if (dr["create_time"] != null && dr["create_time"].ToString() != "")
			{
				accMonitorLog.create_time = DateTime.Parse(dr["create_time"].ToString());
			}
			if (dr["delete_operator"] != null && dr["delete_operator"].ToString() != "")
			{
				accMonitorLog.delete_operator = dr["delete_operator"].ToString();
			}
			if (dr["delete_time"] != null && dr["delete_time"].ToString() != "")
			{
				accMonitorLog.delete_time = DateTime.Parse(dr["delete_time"].ToString());
			}
			if (dr["status"] != null && dr["status"].ToString() != "")
			{
				accMonitorLog.status = int.Parse(dr["status"].ToString());
			}
			if (dr["log_tag"] != null && dr["log_tag"].ToString() != "")
			{
				accMonitorLog.log_tag = int.Parse(dr["log_tag"].ToString());
			}
			if (dr["time"] != null && dr["time"].ToString() != "")
			{
				accMonitorLog.time = DateTime.Parse(dr["time"].ToString());
			}
			if (dr["pin"] != null && dr["pin"].ToString() != "")
			{
				accMonitorLog.pin = dr["pin"].ToString();
			}
			if (dr["card_no"] != null && dr["card_no"].ToString() != "")
			{
				accMonitorLog.card_no = dr["card_no"].ToString();
			}
			if (dr["device_id"] != null && dr["device_id"].ToString() != "")
			{
				accMonitorLog.device_id = int.Parse(dr["device_id"].ToString());
			}
			if (dr["device_sn"] != null && dr["device_sn"].ToString() != "")
			{
				accMonitorLog.device_sn = dr["device_sn"].ToString();
			}
			if (dr["device_name"] != null && dr["device_name"].ToString() != "")
			{
				accMonitorLog.device_name = dr["device_name"].ToString();
			}
			if (dr["verified"] != null && dr["verified"].ToString() != "")
			{
				accMonitorLog.verified = int.Parse(dr["verified"].ToString());
			}
			if (dr["state"] != null && dr["state"].ToString() != "")
			{
				accMonitorLog.state = int.Parse(dr["state"].ToString());
			}
			if (dr["event_type"] != null && dr["event_type"].ToString() != "")
			{
				accMonitorLog.event_type = int.Parse(dr["event_type"].ToString());
			}
			if (dr["event_point_type"] != null && dr["event_point_type"].ToString() != "")
			{
				accMonitorLog.event_point_type = int.Parse(dr["event_point_type"].ToString());
			}
			if (dr["event_point_id"] != null && dr["event_point_id"].ToString() != "")
			{
				accMonitorLog.event_point_id = int.Parse(dr["event_point_id"].ToString());
			}
			if (dr["event_point_name"] != null && dr["event_point_name"].ToString() != "")
			{
				accMonitorLog.event_point_name = dr["event_point_name"].ToString();
			}
			return accMonitorLog;
		}

		/// <summary>
		/// Parameterised delete by primary key; true when at least one row was removed, false when
		/// no row had that id.
		/// </summary>
		public bool Delete(int id)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("delete from acc_monitor_log ");
			sQLString.Append(" where id=@p_id");
			OleDbParameter[] oleDbParameter = new OleDbParameter[] { new OleDbParameter("@p_id", OleDbType.Integer, 4) };
			oleDbParameter[0].Value = id;
			return DbHelperOleDb.ExecuteSql(sQLString.ToString(), oleDbParameter) > 0;
		}

		/// <summary>
		/// Returns the affected-row count from ExecuteSql. The where text is appended as given.
		/// </summary>
		public int Delete(string where)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("delete from acc_monitor_log ");
			// A null, empty or whitespace-only filter leaves out the where clause, so every row in
			// the table is deleted.
			if (where != null && where.Trim() != "")
			{
				sQLString.Append(" where " + where);
			}
			return DbHelperOleDb.ExecuteSql(sQLString.ToString());
		}

		/// <summary>
		/// Deletes every row; the result is false when the table was already empty, because zero
		/// rows were affected.
		/// </summary>
		public bool DeleteAll()
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("delete from acc_monitor_log");
			return DbHelperOleDb.ExecuteSql(sQLString.ToString()) > 0;
		}

		/// <summary>
		/// Takes ids separated by commas, such as "3, 7,12", and rebuilds them as "3,7,12" inside
		/// an IN clause.
		/// </summary>
		public bool DeleteList(string idlist)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("delete from acc_monitor_log ");
			StringBuilder ids = new StringBuilder();
			foreach (string part in idlist.Split(','))
			{
				if (ids.Length > 0)
				{
					ids.Append(",");
				}
				// Each part is trimmed and parsed before it enters the SQL, so only integers reach
				// the statement. An empty or non-numeric part, as in "3,,7", makes int.Parse throw
				// before any delete runs; a null idlist throws at Split.
				ids.Append(int.Parse(part.Trim()));
			}
			// ids holds at least one number here, because Split returns at least one part and
			// every part has parsed.
			sQLString.Append(string.Concat(" where id in (", ids.ToString(), ")  "));
			return DbHelperOleDb.ExecuteSql(sQLString.ToString()) > 0;
		}

		/// <summary>
		/// Counts rows with the given id and hands that count query to DbHelperOleDb.Exists, which
		/// produces the bool.
		/// </summary>
		public bool Exists(int id)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("select count(1) from acc_monitor_log");
			sQLString.Append(" where id=@p_id");
			OleDbParameter[] oleDbParameter = new OleDbParameter[] { new OleDbParameter("@p_id", OleDbType.Integer, 4) };
			oleDbParameter[0].Value = id;
			return DbHelperOleDb.Exists(sQLString.ToString(), oleDbParameter);
		}

		/// <summary>
		/// Delegates to DbHelperOleDb.GetMaxID with the id column and this table name.
		/// </summary>
		public int GetMaxId()
		{
			return DbHelperOleDb.GetMaxID("id", "acc_monitor_log");
		}

		public AccMonitorLog GetModel(int id)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("select  ");
			sQLString.Append(" id,change_operator,change_time,create_operator,create_time,delete_operator,delete_time,status,log_tag,time,pin,card_no,device_id,device_sn,device_name,verified,state,event_type,description,event_point_type,event_point_id,event_point_name ");
			sQLString.Append(" from acc_monitor_log ");
			// id is an int, so concatenation puts only digits and an optional minus sign into the
			// SQL; id 42 gives "where id=42".
			sQLString.Append(" where id=" + id + "");
			DataSet dataSet = DbHelperOleDb.Query(sQLString.ToString());
			// Returns the first matching row converted by DataConvert, or null when the query
			// yields no DataSet, no table or no row.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				return this.DataConvert(dataSet.Tables[0].Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// strWhere must not be null, since Trim is called on it directly; an empty or blank value
		/// returns every row. The selected columns are the ones DataConvert reads, so each returned
		/// row can be passed to it.
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("select id,change_operator,change_time,create_operator,create_time,delete_operator,delete_time,status,log_tag,time,pin,card_no,device_id,device_sn,device_name,verified,state,event_type,description,event_point_type,event_point_id,event_point_name ");
			sQLString.Append(" FROM acc_monitor_log ");
			if (strWhere.Trim() != "")
			{
				sQLString.Append(" where " + strWhere);
			}
			// Sorts by the time column descending, so the newest log entry comes first.
			sQLString.Append(" order by time desc  ");
			return DbHelperOleDb.Query(sQLString.ToString());
		}

		/// <summary>
		/// Empties the table in the same way as DeleteAll but ignores the affected-row count.
		/// </summary>
		public void InitTable()
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("delete from acc_monitor_log");
			DbHelperOleDb.ExecuteSql(sQLString.ToString());
		}

		/// <summary>
		/// Overwrites every column of the row whose id equals model.id; returns false when no row
		/// has that id.
		/// </summary>
		public bool Update(AccMonitorLog model)
		{
			StringBuilder sQLString = new StringBuilder();
			sQLString.Append("update acc_monitor_log set ");
			sQLString.Append("change_operator=@p_change_operator,");
			sQLString.Append("change_time=@p_change_time,");
			sQLString.Append("create_operator=@p_create_operator,");
			sQLString.Append("create_time=@p_create_time,");
			sQLString.Append("delete_operator=@p_delete_operator,");
			sQLString.Append("delete_time=@p_delete_time,");
			sQLString.Append("status=@p_status,");
			sQLString.Append("log_tag=@p_log_tag,");
			sQLString.Append("time=@p_time,");
			sQLString.Append("pin=@p_pin,");
			sQLString.Append("card_no=@p_card_no,");
			sQLString.Append("device_id=@p_device_id,");
			sQLString.Append("device_sn=@p_device_sn,");
			sQLString.Append("device_name=@p_device_name,");
			sQLString.Append("verified=@p_verified,");
			sQLString.Append("state=@p_state,");
			sQLString.Append("event_type=@p_event_type,");
			sQLString.Append("description=@p_description,");
			sQLString.Append("event_point_type=@p_event_point_type,");
			sQLString.Append("event_point_id=@p_event_point_id,");
			sQLString.Append("event_point_name=@p_event_point_name");
			sQLString.Append(" where id=@p_id");
			// Placeholders are bound by position, so @p_id sits last in the array to match the
			// where clause that ends the statement; moving it would shift every value by one
			// column.
			OleDbParameter[] oleDbParameter = new OleDbParameter[] { new OleDbParameter("@p_change_operator", OleDbType.VarChar, 50), new OleDbParameter("@p_change_time", OleDbType.Date), new OleDbParameter("@p_create_operator", OleDbType.VarChar, 50), new OleDbParameter("@p_create_time", OleDbType.Date), new OleDbParameter("@p_delete_operator", OleDbType.VarChar, 50), new OleDbParameter("@p_delete_time", OleDbType.Date), new OleDbParameter("@p_status", OleDbType.Integer, 4), new OleDbParameter("@p_log_tag", OleDbType.Integer, 4), new OleDbParameter("@p_time", OleDbType.Date), new OleDbParameter("@p_pin", OleDbType.VarChar, 50), new OleDbParameter("@p_card_no", OleDbType.VarChar, 50), new OleDbParameter("@p_device_id", OleDbType.Integer, 4), new OleDbParameter("@p_device_sn", OleDbType.VarChar, 50), new OleDbParameter("@p_device_name", OleDbType.VarChar, 50), new OleDbParameter("@p_verified", OleDbType.Integer, 4), new OleDbParameter("@p_state", OleDbType.VarChar, 50), new OleDbParameter("@p_event_type", OleDbType.VarChar, 50), new OleDbParameter("@p_description", OleDbType.VarChar), new OleDbParameter("@p_event_point_type", OleDbType.Integer, 4), new OleDbParameter("@p_event_point_id", OleDbType.Integer, 4), new OleDbParameter("@p_event_point_name", OleDbType.VarChar, 50), new OleDbParameter("@p_id", OleDbType.Integer, 4) };
			oleDbParameter[0].Value = model.change_operator;
			oleDbParameter[1].Value = model.change_time;
			oleDbParameter[2].Value = model.create_operator;
			oleDbParameter[3].Value = model.create_time;
			oleDbParameter[4].Value = model.delete_operator;
			oleDbParameter[5].Value = model.delete_time;
			oleDbParameter[6].Value = model.status;
			oleDbParameter[7].Value = model.log_tag;
			oleDbParameter[8].Value = model.time;
			oleDbParameter[9].Value = model.pin;
			oleDbParameter[10].Value = model.card_no;
			oleDbParameter[11].Value = model.device_id;
			oleDbParameter[12].Value = model.device_sn;
			oleDbParameter[13].Value = model.device_name;
			oleDbParameter[14].Value = model.verified;
			oleDbParameter[15].Value = model.state;
			oleDbParameter[16].Value = model.event_type;
			oleDbParameter[17].Value = model.description;
			oleDbParameter[18].Value = model.event_point_type;
			oleDbParameter[19].Value = model.event_point_id;
			oleDbParameter[20].Value = model.event_point_name;
			// The key goes in last, matching @p_id at the end of the array.
			oleDbParameter[21].Value = model.id;
			return DbHelperOleDb.ExecuteSql(sQLString.ToString(), oleDbParameter) > 0;
		}
	}
}
