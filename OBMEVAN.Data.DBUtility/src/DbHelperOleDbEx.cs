namespace OBMEVAN.Data.DBUtility
{
    /// <summary>
    /// OleDb数据访问类(扩展)
    /// </summary>
    public abstract class DbHelperOleDbEx
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public static string ConnectionString { get; set; }
    }
}
