namespace MenuRole.DBHelper
{
    /// <summary>
    /// 菜单权限数据库访问：连接串为解密后的 connstring（{0}=数据库服务器，{1}=超时）
    /// </summary>
    public class DB : global::dbHelper.DB
    {
        public DB(string connStr, string dbIp) : base(string.Format(connStr, dbIp, 15))
        {
        }
    }
}
