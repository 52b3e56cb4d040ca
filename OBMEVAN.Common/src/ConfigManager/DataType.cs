namespace OBMEVAN.ConfigManager
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataType
    {
        Access = 1,
        SqlServer = 2
    }
}
