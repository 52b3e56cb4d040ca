/*
 * Holds one custom report field: the report id, the table and field it shows, and its display
 * position.
 */
namespace OBMEVAN.Data.Model
{
    /// <summary>
    /// 实体类:ReportField(自定义报表字段)
    /// </summary>
    public class ReportField
    {
        public int CRId { get; set; }
        public string TableName { get; set; }
        public string FieldName { get; set; }
        public int ShowIndex { get; set; }
    }
}
