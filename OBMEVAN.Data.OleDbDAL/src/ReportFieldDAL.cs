/*
 * Stores which table columns a custom report shows and in what order, with rows keyed by report id
 * (CRId), table name and field name. Single inserts and deletes use OleDb commands through
 * DbHelperOleDb. The batch insert appends through an ADO recordset between BeginTransaction and
 * CommitTransaction, rolling back when any row fails. Queries return a DataSet whose rows
 * DataConvert turns into models, using the four columns that GetModel and GetList select.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using OBMEVAN.Data.DBUtility;
namespace OBMEVAN.Data.OleDbDAL
{
	/// <summary>
	/// 数据访问类:ReportField
	/// </summary>
	public class ReportFieldDAL:OBMEVAN.Data.IDAL.IReportField
	{
        #region IReportField 成员

        public int Add(OBMEVAN.Data.Model.ReportField model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ReportField(");
            strSql.Append("[CRId],[TableName],[FieldName],[ShowIndex])");
            strSql.Append(" values (");
            strSql.Append("@p_CRId,@p_TableName,@p_FieldName,@p_ShowIndex)");
            // OleDb binds these by position, so the array order must match the placeholders in the
            // values list above.
            OleDbParameter[] parameters = {
					new OleDbParameter("@p_CRId", OleDbType.Integer,4),
                    new OleDbParameter("@p_TableName", OleDbType.VarChar,50),
                    new OleDbParameter("@p_FieldName", OleDbType.VarChar,50),
					new OleDbParameter("@p_ShowIndex",OleDbType.Integer,4)};
            parameters[0].Value = model.CRId;
            parameters[1].Value = model.TableName;
            parameters[2].Value = model.FieldName;
            parameters[3].Value = model.ShowIndex;

            // Returns whatever ExecuteSql reports for the insert.
            return DbHelperOleDb.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Returns the number of rows appended, which equals lstModel.Count whenever the method
        /// returns normally; an empty list commits an empty transaction and returns 0.
        /// </summary>
        public int Add(List<OBMEVAN.Data.Model.ReportField> lstModel)
        {
            int iret = 0;
          
            DbHelperADODB db = new DbHelperADODB();

            db.Open();
            try
            {
                // The transaction starts before the recordset is opened, so every AddNew and
                // Update in the loop falls inside it.
                db.BeginTransaction();
                ADODB.Recordset rs = db.GetRecordSet("ReportField", ADODB.CommandTypeEnum.adCmdTable);

                for (int i = 0; i < lstModel.Count; i++)
                {
                    OBMEVAN.Data.Model.ReportField model = lstModel[i];
                    rs.AddNew(Type.Missing, Type.Missing);
                    rs.Fields["CRId"].Value = model.CRId;
                    rs.Fields["TableName"].Value = model.TableName;
                    rs.Fields["FieldName"].Value = model.FieldName;
                    rs.Fields["ShowIndex"].Value = model.ShowIndex;

                    rs.Update(Type.Missing, Type.Missing);
                    iret++;
                }

                db.CommitTransaction();
            }
            catch
            {
                // Any failure rolls back and rethrows, so callers never receive a count for a
                // partly written batch.
                db.RollbackTransaction();
                throw;
            }
            finally
            {
                // Dispose runs in finally and releases the connection whether the commit or the
                // rollback ran.
                db.Dispose();
            }
            return iret;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int CRId, string TableName, string FieldName)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ReportField ");
            strSql.Append(" where CRId=@p_CRId and TableName=@p_TableName and FieldName=@p_FieldName");
            OleDbParameter[] parameters = {
					new OleDbParameter("@p_CRId", OleDbType.Integer,4),
                    new OleDbParameter("@p_TableName", OleDbType.VarChar,50),
                    new OleDbParameter("@p_FieldName", OleDbType.VarChar,50)};
            parameters[0].Value = CRId;
            parameters[1].Value = TableName;
            parameters[2].Value = FieldName;

            // Returns true only when a row matched all three of CRId, TableName and FieldName.
            if (DbHelperOleDb.ExecuteSql(strSql.ToString(), parameters) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool DeleteByReportIdList(string Idlist)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ReportField ");
            // Idlist is pasted verbatim into IN (...); for example, "1,4" drops the fields of
            // reports 1 and 4. False means no row matched.
            strSql.Append(" where CRId in (" + Idlist + ")  ");
            if (DbHelperOleDb.ExecuteSql(strSql.ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public OBMEVAN.Data.Model.ReportField DataConvert(DataRow dr)
        {
            OBMEVAN.Data.Model.ReportField model = new OBMEVAN.Data.Model.ReportField();
            // As in FaceTempDal.DataConvert, a DBNull column becomes an empty string and leaves
            // the model default, while a present CRId or ShowIndex must parse as an int.
            if (dr["CRId"] != null && dr["CRId"].ToString() != "")
            {
                model.CRId = int.Parse(dr["CRId"].ToString());
            }
            if (dr["TableName"] != null && dr["TableName"].ToString() != "")
            {
                model.TableName = dr["TableName"].ToString();
            }
            if (dr["FieldName"] != null && dr["FieldName"].ToString() != "")
            {
                model.FieldName = dr["FieldName"].ToString();
            }
            if (dr["ShowIndex"] != null && dr["ShowIndex"].ToString() != "")
            {
                model.ShowIndex = int.Parse(dr["ShowIndex"].ToString());
            }
            return model;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public OBMEVAN.Data.Model.ReportField GetModel(int Id)
        { 
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [CRId],[TableName],[FieldName],[ShowIndex] FROM [ReportField] ");
            // Filters on an Id column that is not among the selected ones; Id is an int, so the
            // appended text is always a plain number.
            strSql.Append(" where Id=" + Id);
            
            DataSet ds = DbHelperOleDb.Query(strSql.ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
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
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [CRId],[TableName],[FieldName],[ShowIndex] FROM [ReportField] ");
            // strWhere must not be null because it is trimmed first; an empty string reads every
            // row, and other text is appended verbatim after where.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperOleDb.Query(strSql.ToString());
        }
        #endregion

        public void InitTable()
        {
            StringBuilder str = new StringBuilder();
            // Removes every row of ReportField with no condition.
            str.Append("Delete From ReportField");
            DbHelperOleDb.ExecuteSql(str.ToString());
        }
	}
}
