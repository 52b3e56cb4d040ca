/*
 * Declares data access for custom report field rows: add one or a list, delete one by report id,
 * table and field name, delete for a list of report ids, and fetch by id or where clause.
 */
using System.Collections.Generic;
using System.Data;
using OBMEVAN.Data.Model;

namespace OBMEVAN.Data.IDAL
{
    /// <summary>
    /// 接口层:ReportField
    /// </summary>
    public interface IReportField
    {
        int Add(ReportField model);
        int Add(List<ReportField> lstModel);
        bool Delete(int CRId, string TableName, string FieldName);
        bool DeleteByReportIdList(string Idlist);
        ReportField DataConvert(DataRow dr);
        ReportField GetModel(int Id);
        DataSet GetList(string strWhere);
    }
}
