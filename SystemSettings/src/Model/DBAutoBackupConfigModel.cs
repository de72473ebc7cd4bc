namespace SystemSettings.Model
{
    /// <summary>
    /// 数据库自动备份配置（t_SYS_DBBackupConfig）
    /// </summary>
    public class DBAutoBackupConfigModel
    {
        public int id { get; set; }
        public bool AutoBackup { get; set; }
        public string ScaleType { get; set; }
        public string BackupTime { get; set; }
        public string BackupPath { get; set; }
        public bool NetworkStorage { get; set; }
        public string NetworkRootPath { get; set; }
        public string NetworkSubPath { get; set; }
        public string NetworkUserName { get; set; }
        public string NetworkPwd { get; set; }
        public int DeleteFileWeeks { get; set; }
    }
}
