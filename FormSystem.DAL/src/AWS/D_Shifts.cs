/*
 * Reads and writes shift definitions (t_BAS_Shifts), their time-slot entries (t_BAS_ShiftsEntry)
 * and a list of groups by building SQL text and passing it to the dbHelper.DB instance each object
 * owns. When Common.Veltevex.IntegratedDbMode is on, queries on t_BAS_Shifts are narrowed to the
 * current BU_Code and MachineID, and inserts stamp those columns. A shift is edited while pending.
 * SetShiftEffect then activates it: it re-keys the shift under a fresh Guid and copies the shift
 * and its entries into history tables. GetShiftNameByCurTime reads the entry history, so the
 * snapshot taken at activation decides the current shift name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Collections;
using FormSystem.Model;
using FormSystem.Model.AWS;

namespace FormSystem.DAL.AWS
{
    /// <summary>
    /// Every method either returns the helper's result or lets its exception propagate; the
    /// try/catch blocks rethrow without changing anything.
    /// </summary>
    public class D_Shifts
    {
        /// <summary>
        /// Set by one of the two constructors and used by every method; nothing in the class
        /// replaces it afterwards.
        /// </summary>
        dbHelper.DB _db;

        public D_Shifts()
        {
            _db = new dbHelper.DB();
        }

        /// <summary>
        /// Uses an explicit connection string; SaveGroups hands the helper's ConnectionString on to
        /// D_MainForm, so both work against the same database.
        /// </summary>
        public D_Shifts(string connectionString)
        {
            _db = new dbHelper.DB(connectionString);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. ab'c
        /// becomes ab''c. A null argument becomes the empty string, so it matches rows whose column
        /// is '' rather than NULL.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        #region public DataTable GetShifts
        public DataTable GetShifts()
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" select id,[Guid],ShiftNo,IsDefault,Notes,IsEffect ");
                // Style 120 renders the datetimes as yyyy-mm-dd hh:mi:ss text, so CreateTime and
                // UpdateTime come back as strings, not DateTime values.
                sqlb.AppendLine(" ,Convert(nvarchar(50),CreateTime,120) CreateTime ,Convert(nvarchar(50),UpdateTime,120) UpdateTime");
                sqlb.AppendLine(" from t_BAS_Shifts");
                // In integrated mode only rows carrying the current BU_Code and MachineID are
                // listed. BU_Code is quoted, while MachineID is inlined as a bare number.
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" where Corp='{0}' and MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                sqlb.AppendLine(" order by id ");
                return _db.ExecuteDataTable(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public DataTable GetShiftEntry(string ShiftGuid)
        public DataTable GetShiftEntry(string ShiftGuid)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" select [id],[ShiftGuid],[ShiftName]");
                // ISNULL turns missing minute values into 0, so callers can always read these two
                // columns as numbers.
                sqlb.AppendLine(" ,StartTime,EndTime,ISNULL(StartTimeMinutes,0) StartTimeMinutes, ISNULL(EndTimeMinutes,0) EndTimeMinutes");
                sqlb.AppendLine(" ,IsMorrow,[GroupNo]");
                sqlb.AppendLine(" from [t_BAS_ShiftsEntry]");
                // Entries belong to a shift through its Guid, not its id, so a re-keyed shift (see
                // SetShiftEffect) must be queried with the new Guid.
                sqlb.AppendLine(string.Format(" where ShiftGuid='{0}'", SqlText(ShiftGuid)));
                sqlb.AppendLine(" order by id ");
                return _db.ExecuteDataTable(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion


        #region public bool isShiftExisting(string ShiftNo)
        public bool isShiftExisting(string ShiftNo)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" select COUNT(id) from t_BAS_Shifts ");
                sqlb.AppendLine(string.Format(" where ShiftNo='{0}'", SqlText(ShiftNo)));
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                // True when at least one row has this ShiftNo. In integrated mode the count is
                // limited to the current corp and machine, so the same ShiftNo may exist
                // elsewhere.
                return (int.Parse(_db.ExecuteScalar(sqlb.ToString()).ToString()) > 0 ? true : false);
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public void AddShifts(ShiftsModel sm)
        public void AddShifts(ShiftsModel sm)
        {
            try
            {
                // Format "N" gives 32 hex digits without hyphens; this value keys the new shift,
                // and entries added later point at it through ShiftGuid.
                string _guid = Guid.NewGuid().ToString("N");
                StringBuilder sqlb = new StringBuilder();
                // Only the integrated insert fills Corp and MachineID, matching the filters the
                // other queries add in that mode.
                if (!Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendFormat("insert into t_BAS_Shifts ([Guid],[ShiftNo],Notes) values ('{0}','{1}','{2}') ", _guid, SqlText(sm.ShiftNo), SqlText(sm.Notes));
                else
                    sqlb.AppendFormat("insert into t_BAS_Shifts ([Guid],[ShiftNo],Notes,[Corp],[MachineID]) values ('{0}','{1}','{2}','{3}',{4}) ", _guid, SqlText(sm.ShiftNo), SqlText(sm.Notes), Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                _db.ExecuteNonQuery(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion

        #region public bool CanBeDeleteShifts(string ShiftNo)
        public bool CanBeDeleteShifts(string ShiftNo)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine("select COUNT(id) from t_BAS_ShiftsHistory where ShiftNo='" + SqlText(ShiftNo) + "'");
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                // History rows are added only when SetShiftEffect activates a shift. A shift that
                // was ever made effective therefore returns false, and one that never was returns
                // true.
                return (int.Parse(_db.ExecuteScalar(sqlb.ToString()).ToString()) > 0 ? false : true);
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public void DeleteShifts(string ShiftGuid)
        public void DeleteShifts(string ShiftGuid)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                // Matches on Guid alone, so no Corp or MachineID condition is needed here.
                sqlb.AppendFormat(" delete from t_BAS_Shifts where [GUID]= '{0}'", SqlText(ShiftGuid));
                _db.ExecuteNonQuery(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public void SetShiftDefault(string ShiftGuid, bool isDefault)
        /// <summary>
        /// isDefault is the shift's current state, and the call toggles it. If true, IsDefault is
        /// cleared on this shift only. If false, this shift is set and every other shift is cleared
        /// (in integrated mode, only those of the current corp and machine), so at most one default
        /// remains in that scope.
        /// </summary>
        public void SetShiftDefault(string ShiftGuid, bool isDefault)
        {
            try
            {
                ArrayList List = new ArrayList();
                StringBuilder sqlb = new StringBuilder();
                if (isDefault)
                {
                    sqlb.AppendLine(" update t_BAS_Shifts  ");
                    sqlb.AppendLine(" set IsDefault=0");
                    sqlb.AppendLine(string.Format(" where [GUID]= '{0}'", SqlText(ShiftGuid)));
                    _db.ExecuteNonQuery(sqlb.ToString()); 
                }
                else
                {
                    sqlb.Clear();
                    sqlb.AppendLine(" update t_BAS_Shifts  ");
                    sqlb.AppendLine(" set IsDefault=1");
                    sqlb.AppendLine(string.Format(" where [GUID] = '{0}'", SqlText(ShiftGuid)));
                    List.Add(sqlb.ToString());

                    sqlb.Clear();
                    sqlb.AppendLine(" update t_BAS_Shifts  ");
                    sqlb.AppendLine(" set IsDefault= 0 ");
                    sqlb.AppendLine(string.Format(" where [GUID] != '{0}'", SqlText(ShiftGuid)));
                    if (Common.Veltevex.IntegratedDbMode)
                        sqlb.AppendLine(string.Format(" and Corp='{0}' and MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    List.Add(sqlb.ToString());
                    // Both updates go to ExecuteSqlTran_1 in one call. The != condition leaves the
                    // target row alone, so the two statements do not overwrite each other.
                    _db.ExecuteSqlTran_1(List);
                }
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public void SetShiftEffect(string ShiftGuid, bool isEffect)
        public void SetShiftEffect(string ShiftGuid, bool isEffect)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                // If true, the shift goes back to pending: IsEffect becomes 0 and UpdateTime is
                // stamped, but the Guid and the history stay as they are.
                if (isEffect)
                {
                    //若为生效的，则设为待生效
                    sqlb.AppendLine(" update t_BAS_Shifts  ");
                    sqlb.AppendLine(" set IsEffect=0");
                    sqlb.AppendLine(" ,UpdateTime=getdate()");
                    sqlb.AppendLine(string.Format(" where [GUID]= '{0}'", SqlText(ShiftGuid)));
                    _db.ExecuteNonQuery(sqlb.ToString());
                }
                else
                {
                    //若为待生效的，则设为生效
                    ArrayList sList = new ArrayList();
                    // Activation re-keys the shift. For example, old Guid G1 becomes G2 in
                    // t_BAS_Shifts and in every t_BAS_ShiftsEntry row that had ShiftGuid G1, and
                    // history is then copied for G2. History rows from earlier activations keep
                    // their old Guid and no longer match the shift.
                    string _guid = Guid.NewGuid().ToString("N");
                    //更新t_BAS_Shifts
                    sqlb.Clear();
                    sqlb.AppendLine(" update t_BAS_Shifts  ");
                    sqlb.AppendLine(string.Format(" set [Guid]='{0}'", _guid));
                    sqlb.AppendLine(" ,IsEffect=1");
                    sqlb.AppendLine(" ,UpdateTime=getdate()");
                    sqlb.AppendLine(string.Format(" where [GUID]= '{0}'", SqlText(ShiftGuid)));
                    sList.Add(sqlb.ToString());
                    //更新t_BAS_ShiftsEntry
                    sqlb.Clear();
                    sqlb.AppendLine(" update t_BAS_ShiftsEntry  ");
                    sqlb.AppendLine(string.Format(" set [ShiftGuid]='{0}'", _guid));
                    sqlb.AppendLine(string.Format(" where [ShiftGuid]= '{0}'", SqlText(ShiftGuid)));
                    sList.Add(sqlb.ToString());
                    //更新t_BAS_ShiftsHistory
                    sqlb.Clear();
                    // Both history inserts select rows by the new Guid, so they must come after
                    // the two updates; placed earlier, they would find nothing. IsEffect is
                    // written as 1 and CreateTime as the server time, whatever the source row
                    // holds.
                    sqlb.AppendLine(" insert t_BAS_ShiftsHistory(Corp,MachineID,[Guid],ShiftNo,IsDefault,Notes,IsEffect,CreateTime)");
                    sqlb.AppendLine(" select Corp,MachineID,[Guid],ShiftNo,IsDefault,Notes,1,getdate() from t_BAS_Shifts");
                    sqlb.AppendLine(string.Format(" where [GUID]= '{0}'", _guid));
                    sList.Add(sqlb.ToString());
                    //更新t_BAS_ShiftsEntryHistory
                    sqlb.Clear();
                    // This entry snapshot is what GetShiftNameByCurTime joins against, so later
                    // edits to t_BAS_ShiftsEntry only take effect after the next activation.
                    sqlb.AppendLine(" insert t_BAS_ShiftsEntryHistory(ShiftGuid,ShiftName,StartTime,EndTime,StartTimeMinutes,EndTimeMinutes,IsMorrow,GroupNo)");
                    sqlb.AppendLine(" select ShiftGuid,ShiftName,StartTime,EndTime,StartTimeMinutes,EndTimeMinutes,IsMorrow,GroupNo from t_BAS_ShiftsEntry");
                    sqlb.AppendLine(string.Format(" where [ShiftGuid]= '{0}'", _guid));
                    sList.Add(sqlb.ToString());
                    // The four statements are passed in the order they were added: shift update,
                    // entry update, shift history, entry history.
                    _db.ExecuteSqlTran_1(sList);
                }
            }
            catch
            {
                throw;
            }
        } 
        #endregion

        #region public bool isShiftNameExisting(string ShiftGuid, string ShiftName)
        public bool isShiftNameExisting(string ShiftGuid, string ShiftName)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" select COUNT(id) from t_BAS_ShiftsEntry ");
                // A name only has to be unique within one shift's Guid; the same ShiftName under
                // another shift is not counted.
                sqlb.AppendLine(string.Format(" where ShiftGuid='{0}' and ShiftName='{1}'", SqlText(ShiftGuid), SqlText(ShiftName)));
                return (int.Parse(_db.ExecuteScalar(sqlb.ToString()).ToString()) > 0 ? true : false);
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public void AddShiftEntry(ShiftsEntryModel sem)
        public void AddShiftEntry(ShiftsEntryModel sem)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" insert into t_BAS_ShiftsEntry");
                sqlb.AppendLine(" ([ShiftGuid],[ShiftName],StartTime,EndTime,StartTimeMinutes,EndTimeMinutes,IsMorrow,GroupNo)");
                // Text fields are quoted and escaped. Minute values are inlined as numbers, and
                // IsMorrow is written as 1 or 0.
                sqlb.AppendFormat(" values ('{0}','{1}','{2}','{3}',{4},{5},{6},'{7}') ",
                    SqlText(sem.ShiftGuid), SqlText(sem.ShiftName), SqlText(sem.StartTime), SqlText(sem.EndTime), sem.StartTimeMinutes, sem.EndTimeMinutes, sem.IsMorrow ? 1 : 0, SqlText(sem.GroupNo));

                _db.ExecuteNonQuery(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region public DataTable GetShiftEntryByDate()
        public DataTable GetShiftEntryByDate()
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" select * from ");
                sqlb.AppendLine(" (");
                // The UNION puts one blank row (empty strings and zeros) in front, and it sorts
                // first whenever real ShiftID and id values are above zero. UNION also drops exact
                // duplicate rows.
                sqlb.AppendLine("	 select '' ShiftGuid,0 ShiftID,'' ShiftNo, 0 id,'' ShiftName,'' StartTime,'' EndTime,0 StartTimeMinutes,0 EndTimeMinutes");
                sqlb.AppendLine("	 union");
                // Only effective shifts appear, and the display name is ShiftNo-ShiftName, e.g.
                // A-Night. The left join keeps a shift without entries as a single row whose entry
                // columns are NULL.
                sqlb.AppendLine("	 select t2.ShiftGuid,t1.id ShiftID,t1.ShiftNo,t2.id, (t1.ShiftNo + '-' + t2.ShiftName) ShiftName,t2.StartTime,t2.EndTime,t2.StartTimeMinutes,t2.EndTimeMinutes "); 
                sqlb.AppendLine("	 from t_BAS_Shifts t1");
                sqlb.AppendLine("	 left join t_BAS_ShiftsEntry t2");
                sqlb.AppendLine("	 on t2.ShiftGuid=t1.[Guid]");
                sqlb.AppendLine("	 where t1.IsEffect=1");
                // This filter is appended inside the derived table, before it is closed as "a", so
                // it narrows t1 rather than the outer select.
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" and t1.Corp='{0}' and t1.MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                sqlb.AppendLine(" ) a");
                sqlb.AppendLine(" order by ShiftID, id");
                return _db.ExecuteDataTable(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        } 
        #endregion
        #region public void DeleteShiftEntry(string ShiftEntryID)
        public void DeleteShiftEntry(string ShiftEntryID)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                // The id arrives as text and is compared as a quoted literal, which SQL Server
                // converts for the numeric id column.
                sqlb.AppendFormat(" delete from t_BAS_ShiftsEntry where [id]= '{0}'", SqlText(ShiftEntryID));
                _db.ExecuteNonQuery(sqlb.ToString());
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region public void SaveShiftEntry(List<ShiftsEntryModel> ShiftEntryList)
        public void SaveShiftEntry(List<ShiftsEntryModel> ShiftEntryList)
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                ArrayList List = new ArrayList();
                // One UPDATE is built per entry, keyed by its ID, and the whole list is sent in a
                // single ExecuteSqlTran call. An ID that matches no row changes nothing.
                foreach (ShiftsEntryModel sem in ShiftEntryList)
                {
                    sqlb.Clear();
                    sqlb.AppendLine(" UPDATE t_BAS_ShiftsEntry");
                    sqlb.AppendLine(string.Format(" SET ShiftName='{0}' ", SqlText(sem.ShiftName)));
                    sqlb.AppendLine(string.Format(" , StartTime='{0}' ", SqlText(sem.StartTime)));
                    sqlb.AppendLine(string.Format(" , EndTime='{0}' ", SqlText(sem.EndTime)));
                    sqlb.AppendLine(string.Format(" , StartTimeMinutes='{0}' ", sem.StartTimeMinutes));
                    sqlb.AppendLine(string.Format(" , EndTimeMinutes='{0}' ", sem.EndTimeMinutes));
                    // The bool is formatted as 'True' or 'False', which SQL Server converts to 1
                    // or 0 for a bit column. The quoted minute values are converted the same way.
                    sqlb.AppendLine(string.Format(" , IsMorrow='{0}' ", sem.IsMorrow));
                    sqlb.AppendLine(string.Format(" , GroupNo='{0}' ", SqlText(sem.GroupNo)));
                    sqlb.AppendLine(string.Format(" WHERE id={0}", sem.ID));
                    List.Add(sqlb.ToString());
                }
                _db.ExecuteSqlTran(List);
            }
            catch
            {
                throw;
            }
        } 
        #endregion

        #region public string GetShiftNameByCurTime()
        public string GetShiftNameByCurTime()
        {
            try
            {
                StringBuilder sqlb = new StringBuilder();
                sqlb.AppendLine(" select ISNULL(t2.ShiftName,t3.ShiftName)  ShiftName ");
                sqlb.AppendLine(" from");
                sqlb.AppendLine(" (");
                sqlb.AppendLine("	  select [Guid] ,IsEffect");
                // Style 24 gives hh:mi:ss. SUBSTRING starting at position 0 returns one character
                // fewer than the length, so the hours come from the first two characters and the
                // minutes from the two before the last colon. At 08:30:15 this gives 8*60+30 =
                // 510, and seconds are ignored.
                sqlb.AppendLine("	  ,(cast(substring(convert(varchar(20),getdate(),24),0,charindex(':',left(convert(varchar(20),getdate(),24),3))) as int)*60");
                sqlb.AppendLine("	  +cast(substring(right(convert(varchar(20),getdate(),24),5),0,charindex(':',right(convert(varchar(20),getdate(),24),5))) as int) ) ShiftTime ");
                sqlb.AppendLine("	  from [t_BAS_Shifts] t1 ");
                sqlb.AppendLine("	  where t1.IsEffect=1");
                if (Common.Veltevex.IntegratedDbMode)
                    sqlb.AppendLine(string.Format(" and t1.Corp='{0}' and t1.MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                sqlb.AppendLine("	) t1");
                sqlb.AppendLine("	left join [t_BAS_ShiftsEntryHistory] t2");
                // t2 matches entries whose window holds ShiftTime, with the start inclusive and
                // the end exclusive, using the history snapshot of the effective shift.
                sqlb.AppendLine("	on t2.ShiftGuid =t1.[Guid] and    t2.StartTimeMinutes <= t1.ShiftTime and t1.ShiftTime < t2.EndTimeMinutes");
                sqlb.AppendLine(" left join [t_BAS_ShiftsEntryHistory] t3");
                // t3 retries with ShiftTime+1440 for windows stored past 1440 minutes, i.e. those
                // that run past midnight. An entry of 1320–1920 (22:00 to 08:00) matches at 02:00,
                // because 120+1440 = 1560 falls inside it.
                sqlb.AppendLine(" on t3.ShiftGuid =t1.[Guid] and t3.StartTimeMinutes <= t1.ShiftTime+1440 and t1.ShiftTime+1440 < t3.EndTimeMinutes");
                // Rows with a name sort before unmatched ones. When several effective shifts
                // match, this ORDER BY does not fix which name comes first. No match gives NULL or
                // no row, which Convert.ToString turns into an empty string.
                sqlb.AppendLine(" order by case when ISNULL(t2.ShiftName,t3.ShiftName) is null then 1 else 0 end");
                return Convert.ToString(_db.ExecuteScalar(sqlb.ToString()));
            }
            catch
            {
                throw;
            }
        } 
        #endregion
            #region public DataTable GetGroups()
        /// <summary>班组</summary>
        public DataTable GetGroups()
        {
            // Both branches return only GroupNo. In integrated mode BU_Code and MachineID are
            // passed in the order of @p0 and @p1.
            if (Common.Veltevex.IntegratedDbMode)
                return _db.ExecuteDataTable("select GroupNo from t_BAS_Groups where Corp=@p0 and MachineID=@p1 order by GroupNo", Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
            return _db.ExecuteDataTable("select GroupNo from t_BAS_Groups order by GroupNo");
        }
        #endregion

        #region public void SaveGroups(DataTable dt)
        /// <summary>保存班组：整表写回（一体化库只替换本机台的班组）</summary>
        public void SaveGroups(DataTable dt)
        {
            // ToTable(false, "GroupNo") builds a copy holding only the GroupNo column and keeps
            // duplicate rows; dt itself is not modified.
            DataTable groups = dt.DefaultView.ToTable(false, "GroupNo");
            groups.Columns.Add("Corp");
            groups.Columns.Add("MachineID");
            // Every row gets the current BU_Code and MachineID in both modes, so the table matches
            // the three columns of the schema query passed below.
            foreach (DataRow dr in groups.Rows)
            {
                dr["Corp"] = Common.Veltevex.BU_Code;
                dr["MachineID"] = Common.Veltevex.MachineID;
            }
            // The where 1=0 query returns no rows and only describes the target columns. The
            // IntegratedDbMode flag is forwarded to SaveDataTableToDB unchanged.
            new D_MainForm(_db.ConnectionString).SaveDataTableToDB("t_BAS_Groups", groups, "select Corp,MachineID,GroupNo from t_BAS_Groups where 1=0", Common.Veltevex.IntegratedDbMode);
        }
        #endregion
    }
}
