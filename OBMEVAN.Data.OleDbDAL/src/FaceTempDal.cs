/*
 * Reads and writes rows of the FaceTemp table for the IFaceTemp interface. Each row holds a binary
 * face template along with its owner number, pin, face index and counters. Single-row insert,
 * delete and lookup go through DbHelperOleDb with OleDb parameters. Batch insert and both update
 * methods open a DbHelperADODB connection and edit an ADO recordset field by field. Query results
 * become models through DataConvert, which expects every column that GetModel and GetList select.
 * The two dictionary builders group the table by owner number or by pin, giving template counts or
 * face indexes per person.
 */
using System;
using System.Data;
using System.Text;
using System.Data.OleDb;
using OBMEVAN.Data.IDAL;
using System.Collections.Generic;
using OBMEVAN.Data.DBUtility;
namespace OBMEVAN.Data.OleDbDAL
{
	/// <summary>
	/// 数据访问类:FaceTemp
	/// </summary>
	public class FaceTempDal:OBMEVAN.Data.IDAL.IFaceTemp
	{
		#region  BasicMethod

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
		// The value comes straight from DbHelperOleDb.GetMaxID over the TEMPLATEID column of
		// FaceTemp, and nothing here adjusts it.
		return DbHelperOleDb.GetMaxID("TEMPLATEID", "FaceTemp"); 
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int TEMPLATEID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from FaceTemp");
			strSql.Append(" where TEMPLATEID=@TEMPLATEID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@TEMPLATEID", OleDbType.Integer,4)			};
			parameters[0].Value = TEMPLATEID;

			// DbHelperOleDb.Exists decides true or false from the count(1) result of the
			// parameterized query.
			return DbHelperOleDb.Exists(strSql.ToString(),parameters);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(OBMEVAN.Data.Model.FaceTemp model)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("insert into FaceTemp(");
            strSql.Append("USERNO,[SIZE],pin,[FACEID],VALID,RESERVE,ACTIVETIME,VFCOUNT,TEMPLATE,FaceType)");
			strSql.Append(" values (");
            strSql.Append("@USERNO,@SIZE,@pin,@FACEID,@VALID,@RESERVE,@ACTIVETIME,@VFCOUNT,@TEMPLATE,@FaceType)");
			// OleDb binds parameters by position, not by name, so this array must stay in the same
			// order as the placeholders in the values list above; TEMPLATEID is not written by
			// this insert.
			OleDbParameter[] parameters = {
                    new OleDbParameter("@USERNO", OleDbType.VarChar,24),
                    new OleDbParameter("@SIZE", OleDbType.Integer,4),
                    new OleDbParameter("@pin", OleDbType.Integer,4),
					new OleDbParameter("@FACEID", OleDbType.Integer,4),
					new OleDbParameter("@VALID", OleDbType.Integer,4),
					new OleDbParameter("@RESERVE", OleDbType.Integer,4),
					new OleDbParameter("@ACTIVETIME", OleDbType.Integer,4),
					new OleDbParameter("@VFCOUNT", OleDbType.Integer,4),
					new OleDbParameter("@TEMPLATE", OleDbType.Binary),
					new OleDbParameter("@FaceType", OleDbType.TinyInt,1)};
            parameters[0].Value = model.UserId;
            parameters[1].Value = model.Size;
            parameters[2].Value = model.Pin;
			parameters[3].Value = model.FaceId;
			parameters[4].Value = model.Valid;
			parameters[5].Value = model.Reserve;
			parameters[6].Value = model.ActiveTime;
			parameters[7].Value = model.VFCOUNT;
			parameters[8].Value = model.Template;
            parameters[9].Value = model.FaceType;

            // Returns whatever ExecuteSql reports, which Delete below treats as the number of
            // affected rows.
            return DbHelperOleDb.ExecuteSql(strSql.ToString(), parameters);
		}
        /// <summary>
        /// 增加一批数据
        /// </summary>
        public void Add(List<OBMEVAN.Data.Model.FaceTemp> list)
        {
            // A null or empty list does nothing and opens no connection.
            if (list != null && list.Count > 0)
            {
                DbHelperADODB db = new DbHelperADODB();
                db.Open();
                try
                {
                    // The whole table is opened as a recordset. Each model is appended with
                    // AddNew, filled, and saved with Update before the next one, with no
                    // transaction around the loop.
                    var rs = db.GetRecordSet("FaceTemp", ADODB.CommandTypeEnum.adCmdTable);
                    foreach (var model in list)
                    {

                        rs.AddNew(Type.Missing, Type.Missing);
                        rs.Fields["UserNo"].Value = model.UserId;
                        rs.Fields["Size"].Value = model.Size;
                        rs.Fields["Pin"].Value = model.Pin;
                        rs.Fields["FaceId"].Value = model.FaceId;
                        rs.Fields["Valid"].Value = model.Valid;
                        rs.Fields["Reserve"].Value = model.Reserve;
                        rs.Fields["ActiveTime"].Value = model.ActiveTime;
                        rs.Fields["VFCOUNT"].Value = model.VFCOUNT;
                        rs.Fields["Template"].Value = model.Template;
                        rs.Fields["FaceType"].Value = model.FaceType;
                        rs.Update(Type.Missing, Type.Missing);
                    }
                    rs.Close();
                }
                finally
                {
                    // Close runs in finally, so the connection is released even when a field
                    // assignment or an Update throws.
                    db.Close();
                }
            }
        }

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(OBMEVAN.Data.Model.FaceTemp model)
		{
           DbHelperADODB db = new DbHelperADODB();
            db.Open();
            try
            {
                // TemplateId is an int, so the text added to the SELECT is always a plain number.
                var rs = db.GetRecordSet("Select * from FaceTemp Where TemplateId=" + model.TemplateId, ADODB.CommandTypeEnum.adCmdText);
                // Returns true only when the row was found and written. A missing TemplateId
                // closes the recordset and falls through to false, and the connection is closed in
                // either case.
                if (rs.RecordCount > 0)
                {
                    rs.Fields["UserNo"].Value = model.UserId;
                    rs.Fields["Size"].Value = model.Size;
                    rs.Fields["Pin"].Value = model.Pin;
                    rs.Fields["FaceId"].Value = model.FaceId;
                    rs.Fields["Valid"].Value = model.Valid;
                    rs.Fields["Reserve"].Value = model.Reserve;
                    rs.Fields["ActiveTime"].Value = model.ActiveTime;
                    rs.Fields["VFCOUNT"].Value = model.VFCOUNT;
                    rs.Fields["Template"].Value = model.Template;
                    rs.Fields["FaceType"].Value = model.FaceType;
                    rs.Update(Type.Missing, Type.Missing);
                    rs.Close();
                    return true;
                }
                rs.Close();
            }
            finally
            {
                db.Close();
            }
            return false;

		}
        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="list"></param>
        public void Update(List<OBMEVAN.Data.Model.FaceTemp> list)
        {
            if (list != null && list.Count > 0)
            {
                DbHelperADODB db = new DbHelperADODB();
                db.Open();
                try
                {
                    var rs = db.GetRecordSet("FaceTemp", ADODB.CommandTypeEnum.adCmdTable);
                    foreach (var model in list)
                    {
                        // ADO's Find searches forward from the current row, so the cursor goes
                        // back to the first row before each lookup. Without this, a model whose
                        // row lies before the previous match would not be found.
                        if (rs.RecordCount > 0)
                            rs.MoveFirst();
                        rs.Find(string.Format("TemplateId={0}", model.TemplateId));
                        // When Find ends at EOF, the TemplateId is not in the table and that model
                        // is skipped without error; the method reports nothing about which rows
                        // were updated or skipped.
                        if (!rs.EOF)
                        {
                            rs.Fields["UserNo"].Value = model.UserId;
                            rs.Fields["Size"].Value = model.Size;
                            rs.Fields["Pin"].Value = model.Pin;
                            rs.Fields["FaceId"].Value = model.FaceId;
                            rs.Fields["Valid"].Value = model.Valid;
                            rs.Fields["Reserve"].Value = model.Reserve;
                            rs.Fields["ActiveTime"].Value = model.ActiveTime;
                            rs.Fields["VFCOUNT"].Value = model.VFCOUNT;
                            rs.Fields["Template"].Value = model.Template;
                            rs.Fields["FaceType"].Value = model.FaceType;
                            rs.Update(Type.Missing, Type.Missing);
                        }
                    }
                    rs.Close();
                }
                finally
                {
                    db.Close();
                }
            }
        }

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int TEMPLATEID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from FaceTemp ");
			strSql.Append(" where TEMPLATEID=@TEMPLATEID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@TEMPLATEID", OleDbType.Integer,4)			};
			parameters[0].Value = TEMPLATEID;

			// Returns true only when at least one row with that TEMPLATEID was removed.
			if (DbHelperOleDb.ExecuteSql(strSql.ToString(), parameters) > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// 批量删除数据
		/// </summary>
		public bool DeleteList(string strWhere )
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from FaceTemp ");
			// The fixed condition 0>1 is false, so strWhere has to add its own clause, such as "
			// or VALID=0", for any row to be deleted. The text is appended verbatim, and an empty
			// strWhere deletes nothing and returns false.
			strSql.Append(" where 0>1 "+strWhere);
			if (DbHelperOleDb.ExecuteSql(strSql.ToString()) > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
        public bool DeleteByPinList(string PinList)
        {
            // A null or blank list returns true without touching the database.
            if (PinList == null || "" == PinList.Trim())
                return true;
            StringBuilder strSql = new StringBuilder();
            // PinList is pasted verbatim inside IN (...), so it must already be a comma-separated
            // SQL list such as "3,7,9".
            strSql.Append("delete from FaceTemp where pin in (" + PinList + ")");
            // Any non-negative result counts as success, so a list that matches no rows still
            // returns true.
            return DbHelperOleDb.ExecuteSql(strSql.ToString()) >= 0;
        }

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public OBMEVAN.Data.Model.FaceTemp DataConvert(DataRow dr)
		{
			OBMEVAN.Data.Model.FaceTemp model=new OBMEVAN.Data.Model.FaceTemp();
            // Each column is copied only when its value is present. A DBNull value turns into an
            // empty string, so the model keeps its default for that property. The numeric columns
            // use int.Parse or byte.Parse and throw on non-numeric text, and every named column
            // must exist in the row or the indexer throws.
            if (dr["TEMPLATEID"] != null && dr["TEMPLATEID"].ToString() != "")
            {
                model.TemplateId = int.Parse(dr["TEMPLATEID"].ToString());
            }
            if (dr["UserNo"] != null && dr["UserNo"].ToString() != "")
			{
                model.UserId = int.Parse(dr["UserNo"].ToString());
			}
			if(dr["Size"]!=null && dr["Size"].ToString()!="")
			{
				model.Size=int.Parse(dr["Size"].ToString());
			}
            if (dr["Pin"] != null && dr["Pin"].ToString() != "")
            {
                // Pin is taken as its string form, unlike the integer columns around it.
                model.Pin = dr["Pin"].ToString();
            }
			if(dr["FaceId"]!=null && dr["FaceId"].ToString()!="")
			{
				model.FaceId=int.Parse(dr["FaceId"].ToString());
			}
			if(dr["Valid"]!=null && dr["Valid"].ToString()!="")
			{
				model.Valid=int.Parse(dr["Valid"].ToString());
			}
			if(dr["Reserve"]!=null && dr["Reserve"].ToString()!="")
			{
				model.Reserve=int.Parse(dr["Reserve"].ToString());
			}
			if(dr["ActiveTime"]!=null && dr["ActiveTime"].ToString()!="")
			{
				model.ActiveTime=int.Parse(dr["ActiveTime"].ToString());
			}
			if(dr["VFCOUNT"]!=null && dr["VFCOUNT"].ToString()!="")
			{
				model.VFCOUNT=int.Parse(dr["VFCOUNT"].ToString());
			}
			if(dr["Template"]!=null && dr["Template"].ToString()!="")
			{
				// The column is cast directly, so when it is not DBNull it must hold a byte array.
				model.Template=(byte[])dr["Template"];
			}
			if(dr["FaceType"]!=null && dr["FaceType"].ToString()!="")
			{
				model.FaceType=byte.Parse(dr["FaceType"].ToString());
			}
			return model;
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public OBMEVAN.Data.Model.FaceTemp GetModel(int TEMPLATEID)
		{
			
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select TEMPLATEID,UserNo,[Size],Pin,[FaceId],Valid,Reserve,ActiveTime,VFCOUNT,Template,FaceType from FaceTemp ");
			strSql.Append(" where TEMPLATEID=@TEMPLATEID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@TEMPLATEID", OleDbType.Integer,4)			};
			parameters[0].Value = TEMPLATEID;

			OBMEVAN.Data.Model.FaceTemp model=new OBMEVAN.Data.Model.FaceTemp();
			// Only the first returned row is converted, and an empty result yields null.
			DataSet ds=DbHelperOleDb.Query(strSql.ToString(),parameters);
			if(ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
            {
                return DataConvert(ds.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select TEMPLATEID,UserNo,[Size],Pin,[FaceId],Valid,Reserve,ActiveTime,VFCOUNT,Template,FaceType ");
			strSql.Append(" FROM FaceTemp ");
			// strWhere must not be null, since it is trimmed before the check; pass an empty
			// string to read the whole table. Non-empty text is appended verbatim after where.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperOleDb.Query(strSql.ToString());
		}
        /// <summary>
        /// 获取人员ID与比对模板数量字典集合
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> GetUserId_FaceTempCountDic(string Filter)
        {
            Dictionary<int, int> dicUserId_FaceTempCount = new Dictionary<int, int>();
            int userId, pinValue;
            StringBuilder str = new StringBuilder();
            // Produces one row per UserNo with the number of its templates; for example, three
            // FaceTemp rows with UserNo 5 give the entry 5 → 3.
            str.Append("Select Count(TEMPLATEID) as TemplateCount,UserNo From FaceTemp ");
            // A null or blank Filter counts every owner. Otherwise the text follows the trailing
            // space of the FROM clause as the where condition, ahead of the GROUP BY.
            if (Filter != null && Filter.Trim() != "")
                str.Append("where " + Filter);
            str.Append(" Group by UserNo ");
            DataSet ds = DbHelperOleDb.Query(str.ToString());
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Rows whose count or UserNo does not parse as an int are left out of the result.
                if (int.TryParse(dr["TemplateCount"].ToString(), out pinValue)
                    && int.TryParse(dr["UserNo"].ToString(), out userId)
                    )
                {
                    dicUserId_FaceTempCount.Add(userId, pinValue);
                }
            }

            return dicUserId_FaceTempCount;
        }
        public void InitTable()
        {
            StringBuilder str = new StringBuilder();
            // Removes every row of FaceTemp with no condition.
            str.Append("delete from FaceTemp");
            DbHelperOleDb.ExecuteSql(str.ToString());
        }
        /// <summary>
        /// 获取PIN与FaceId字典集合
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, Dictionary<int, int>> GetPIN_FaceIdDic()
        {
            Dictionary<int, Dictionary<int, int>> dicPin_FaceId = new Dictionary<int, Dictionary<int, int>>();
            // Rows arrive ordered by pin and then face index, so within one pin the first template
            // returned for each face index is the one kept.
            DataSet ds = DbHelperOleDb.Query("Select TemplateId,pin,faceid from FaceTemp order by pin,faceid");
            // An empty dictionary comes back when the query yields no table.
            if (ds == null || ds.Tables.Count <= 0)
                return dicPin_FaceId;
            int TemplateId;
            int pinValue;
            int faceIndex;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A value that fails to parse becomes 0, so rows with an unreadable pin are
                // grouped under pin 0.
                int.TryParse(dr["TemplateId"].ToString(), out TemplateId);
                int.TryParse(dr["pin"].ToString(), out pinValue);
                int.TryParse(dr["faceId"].ToString(), out faceIndex);
                // The result maps each pin to an inner dictionary from TemplateId to face index.
                // For rows (T10, pin 3, face 0), (T11, pin 3, face 0) and (T12, pin 3, face 1),
                // pin 3 maps to {10 → 0, 12 → 1}, because T11 repeats face 0.
                if (!dicPin_FaceId.ContainsKey(pinValue))
                {
                    Dictionary<int, int> dicFaceIndex = new Dictionary<int, int>();
                    dicFaceIndex.Add(TemplateId, faceIndex);
                    dicPin_FaceId.Add(pinValue, dicFaceIndex);
                }
                else
                {
                    Dictionary<int, int> dicFaceIndex = dicPin_FaceId[pinValue];
                    if (!dicFaceIndex.ContainsValue(faceIndex))
                    {
                        dicFaceIndex.Add(TemplateId, faceIndex);
                    }
                    dicPin_FaceId[pinValue] = dicFaceIndex;
                }
            }
            return dicPin_FaceId;
        }
		#endregion  BasicMethod
        #region  ExtensionMethod
        public DataTable GetFields(string Fields, string strWhere)
        {
            // Fields becomes the select list verbatim, and a null or empty strWhere reads the
            // whole table; only the first table of the result is returned. Because the columns
            // depend on Fields, these rows may lack what DataConvert needs.
            return DbHelperOleDb.Query(string.Format("Select {0} from FaceTemp {1}",
                Fields, string.IsNullOrEmpty(strWhere) ? "" : " where " + strWhere)).Tables[0];
        }
        #endregion  ExtensionMethod
    }
}
