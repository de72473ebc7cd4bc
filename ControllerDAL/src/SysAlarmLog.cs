/*
 * Writes one alarm entry per call into t_SYS_AlarmLog, with AlarmTime taken from the database
 * server's getdate(). Every model field passes through SqlText before it goes into the insert
 * text.
 */
using System;
using System.Text;
using dbHelper;
using ControllerModel;

namespace ControllerDAL
{
    public class SysAlarmLog
    {
        private DB dbo;
        public SysAlarmLog()
        {
            dbo = new DB();
        }
        public SysAlarmLog(string connectionString)
        {
            dbo = new DB(connectionString);
        }
        /// <summary>
        /// Convert.ToString turns null into an empty string, so a missing field is stored as ''.
        /// Each single quote is doubled so the value stays inside its literal.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        public void AddAlarmLog(SysAlarmModel am)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("insert into t_SYS_AlarmLog(AlarmGroup,AlarmTime,AlarmCode,AlarmMsg,Notes,MachineID) values('{0}',getdate(),'{1}','{2}','{3}','{4}')", SqlText(am.AlarmGroup), SqlText(am.AlarmCode), SqlText(am.AlarmMsg), SqlText(am.AlarmNote), SqlText(am.MachineID));
                dbo.ExecuteNonQuery(builder.ToString());
            }
            catch
            {
                throw;
            }
        }
    }
}
