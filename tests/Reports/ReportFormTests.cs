using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FormSystem.Forms;
using Xunit;

namespace Tests.Reports
{
    /// <summary>
    /// The report query forms (MI04xx) on the SQL Server stand-in: a fresh AMMWS from db/AMMWS.sql with
    /// the rows below; each test fills the form's filter, clicks Query and reads the grid.
    /// </summary>
    [Collection("Db")]
    public class ReportFormTests
    {
        /// <summary>The program's settings (DecimalDigit 2-2-2-2): the forms load them when they open.</summary>
        static readonly Dictionary<string, string> cfg = Tests.Forms.FormsTestBase.Settings();
        static readonly Dictionary<string, Hashtable> langs = new Dictionary<string, Hashtable>();
        static readonly Dictionary<string, string> user = new Dictionary<string, string> { { "UserName", "admin" } };

        public ReportFormTests()
        {
            if (Common.Veltevex.AppConfigList.Count == 0) Common.Veltevex.AppConfigList.Add(new object());
            cfg["LanguageDB"] = "AMMWS_Language";
            Common.Veltevex.DecimalDigit_J = 0;
            new dbHelper.DB(Db.Catalog.Fresh()).ExecuteNonQuery(@"
insert into t_MFG_Formula([GUID],FormulaCode,FormulaName) values('g1','F1','Red'),('g2','F2','Blue')
insert into t_MFG_WorkOrder(WorkOrderNo,LineID,FormulaGUID) values('WO1','L1','g1'),('WO2','L1','g2')
insert into t_MFG_WorkOrderFormula(WorkOrderNo,ScaleNo,StepNo,MaterialNo,MaterialWeight) values('WO1',1,1,'M1',10),('WO1',1,2,'M2',5)
insert into t_MFG_WeighingRecord(WorkOrderNo,ScaleNo,StepNo,Batch,MaterialNo,WeighingValue,IsError,IsValid,WeighTime) values
 ('WO1','1',1,1,'M1',10.1,0,1,'2026-03-10 08:00:00'),('WO1','1',2,1,'M2',4.9,0,1,'2026-03-10 08:01:00'),
 ('WO1','1',1,2,'M1',9.9,1,1,'2026-03-10 09:00:00'),('WO2','1',1,1,'M3',7,0,1,'2026-03-10 10:00:00'),('WO2','1',1,2,'M3',6,0,1,'2026-01-05 10:00:00')
insert into t_MFG_WorkOrderCompletionBarcode(WorkOrderNo,Batch,CreateTime) values('WO1',1,'2026-03-10 08:05:00'),('WO2',1,'2026-03-10 10:05:00')
insert into t_SYS_AlarmLog(AlarmGroup,AlarmTime,AlarmCode,AlarmMsg,WorkOrderNo,Batch) values('G1','2026-03-10 08:00:00','A1','m1','WO1',1),('G2','2026-03-10 08:00:00','A2','m2',null,null),('G1','2026-01-05 08:00:00','A3','m3',null,null)
insert into t_MFG_WeighingRecheckRecord(WorkOrderNo,Batch,ScaleNo,StepNo,RecheckingValue,RecheckingTime,IsValid) values('WO1',1,1,1,10,'2026-03-10 08:10:00',1),('WO2',1,1,1,7,'2026-03-10 10:10:00',1)
insert into t_MFG_AutoCheckScaleRecord(MachineID,CalibrateType,ScaleNo,StandardValue,RealValue,StartTime,EndTime,IsError) values(1,1,1,5,5.01,'2026-03-10 07:00:00','2026-03-10 07:01:00',0),(1,2,1,5,5.2,'2026-03-10 07:02:00','2026-03-10 07:03:00',1)
insert into t_SYS_OperationLog(OperatingForm,OperatingType,Operator,OperatingTime) values('frm_Materials','Add','zhang','2026-03-10 08:00:00'),('frm_Shifts','Delete','li','2026-03-10 08:00:00')");
        }

        /// <summary>Shows the form, sets the named filter fields, clicks Query and returns the grid's rows.</summary>
        static DataTable Query(Form f, params object[] fields)
        {
            f.Show();
            try
            {
                Set(f, "dtpFrom", new DateTime(2026, 3, 10), "dtpTo", new DateTime(2026, 3, 10, 23, 59, 59));
                Set(f, fields);
                ((Button)f.Controls.Find("btnQuery", true)[0]).PerformClick();
                DataGridView g = (DataGridView)f.Controls.Find("dgv" + f.Name.Substring(8), true)[0];
                shown = g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue)).ToArray()).ToArray();
                return (DataTable)g.DataSource;
            }
            finally { f.Close(); }
        }

        /// <summary>The grid's cells as shown at the last query.</summary>
        static string[][] shown;

        /// <summary>Clicks the button while a timer closes the dialog it opens (and any message box), and returns the dialog.</summary>
        static Form Viewer(Form f, string button)
        {
            Form d = null;
            var before = Application.OpenForms.Cast<Form>().ToList();
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o.Modal && !before.Contains(o)).Reverse().ToList())
                {
                    if (o.GetType().Name != "MessageBoxForm") d = d ?? o;
                    before.Add(o);
                    o.Close();
                }
            };
            t.Start();
            ((Button)f.Controls.Find(button, true)[0]).PerformClick();
            t.Dispose();
            return d;
        }

        /// <summary>The rows the dialog's report viewer shows of the named data source.</summary>
        static DataTable Shown(Form d, string source)
        {
            return (DataTable)All(d).OfType<DataGridView>().Single(g => g.Name == source).DataSource;
        }

        static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        static void Set(Form f, params object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                Control c = f.Controls.Find((string)fields[i], true)[0];
                if (c is DateTimePicker) ((DateTimePicker)c).Value = (DateTime)fields[i + 1];
                else if (c is CheckBox) ((CheckBox)c).Checked = (bool)fields[i + 1];
                else if (c is ComboBox) ((ComboBox)c).SelectedIndex = (int)fields[i + 1];
                else c.Text = (string)fields[i + 1];
            }
        }

        static readonly DateTime empty = new DateTime(2025, 1, 1);

        [Fact]
        public void WeighingRecord_gives_batch_totals_of_the_filter()
        {
            DataTable dt = Query(new frm_Rpt_WeighingRecord(cfg, langs, langs), "txtWorkOrderNo", "WO1");
            Assert.Equal(new[] { "1:15:15", "2:9.9:15" }, Array.ConvertAll(dt.Select(), r => r["Batch"] + ":" + Convert.ToDecimal(r["WeighingValue"]) + ":" + Convert.ToDecimal(r["SettingValue"])));
            Assert.Contains("9.90", shown[1]);   // shown with the settings' decimals
            Assert.Empty(Query(new frm_Rpt_WeighingRecord(cfg, langs, langs), "dtpFrom", empty, "dtpTo", empty).Rows);
            Assert.Equal(3, Query(new frm_Rpt_WeighingRecord(cfg, langs, langs), "txtWorkOrderNo", "WO1", "chkFractional", true).Rows.Count);
        }

        [Fact]
        public void WeighingRecord_prints_the_rows_queried()
        {
            var f = new frm_Rpt_WeighingRecord(cfg, langs, langs);
            f.Show();
            try
            {
                Set(f, "dtpFrom", new DateTime(2026, 3, 10), "dtpTo", new DateTime(2026, 3, 10, 23, 59, 59), "txtWorkOrderNo", "WO1");
                ((Button)f.Controls.Find("btnQuery", true)[0]).PerformClick();
                DataTable rows = Shown(Viewer(f, "btnPrint"), "WeighingRecord");
                DataColumn batch = rows.Columns.Cast<DataColumn>().Single(c => c.Caption == "Batch");
                Assert.Equal(new[] { "1", "2" }, Array.ConvertAll(rows.Select("", batch.ColumnName), r => r[batch].ToString()));
            }
            finally { f.Close(); }
        }

        [Fact]
        public void WorkOrderBatch_gives_planned_and_weighed_totals()
        {
            DataTable dt = Query(new frm_Rpt_WorkOrderBatch(cfg, langs, langs, user), "txtFormulaCode", "F1");
            Assert.Equal("WO1", Assert.Single(dt.Select())["WorkOrderNo"]);
            Assert.Equal(24.9m, Convert.ToDecimal(dt.Rows[0]["FinishWeight"]));
            Assert.Equal(15m, Convert.ToDecimal(dt.Rows[0]["MaterialTotalWeight"]));
            Assert.Empty(Query(new frm_Rpt_WorkOrderBatch(cfg, langs, langs, user), "dtpFrom", empty, "dtpTo", empty).Rows);
        }

        [Fact]
        public void WorkOrderBatch_prints_the_batch_and_opens_its_process_and_alarms()
        {
            cfg["LanguageDB"] = "";   // the shipped setting: the viewers' captions come from AMMWS
            var f = new frm_Rpt_WorkOrderBatch(cfg, langs, langs, user);
            f.Show();
            try
            {
                Set(f, "dtpFrom", new DateTime(2026, 3, 10), "dtpTo", new DateTime(2026, 3, 10, 23, 59, 59), "txtWorkOrderNo", "WO1");
                ((Button)f.Controls.Find("btnQuery", true)[0]).PerformClick();
                new dbHelper.DB(string.Format(cfg["connstring"], cfg["DBIP"], 15)).ExecuteNonQuery(@"insert into t_SYS_WordBank(AlarmGroup,LanguageWordCode) values('G1','WG1')
insert into AMMWS_Language.dbo.t_SYS_MultiLanguageWords(WordCode,LanguageCode,LanguageText) values('m1','zh-CN','Overweight'),('WG1','zh-CN','Scale')");
                DataTable rows = Shown(Viewer(f, "btnPrint"), "DataSet1");
                Assert.Equal(new[] { "M1:10.1", "M2:4.9", "Sub SUM:15", "Total SUM:15" }, Array.ConvertAll(rows.Select("", "MaterialNo"), r => r["MaterialNo"] + ":" + Convert.ToDecimal(r["WeighingValue"])));
                Assert.Equal("Overweight", Assert.Single(Shown(Viewer(f, "btnAlarm"), "DataSet1").Select())["AlarmMsg"]);
                Assert.IsType<frm_Rpt_WorkOrderBatchProcess>(Viewer(f, "btnProcess"));
            }
            finally { f.Close(); }
        }

        [Fact]
        public void ErrorLog_lists_the_group_in_range()
        {
            DataTable dt = Query(new frm_Rpt_ErrorLog(cfg, langs, langs), "txtAlarmGroup", "G1");
            Assert.Equal("A1", Assert.Single(dt.Select())["AlarmCode"]);
        }

        [Fact]
        public void ErrorLog_without_a_language_database_reads_the_words_of_this_database()
        {
            cfg["LanguageDB"] = "";   // the form loads its settings when it opens
            new dbHelper.DB(string.Format(cfg["connstring"], cfg["DBIP"], 15)).ExecuteNonQuery("insert into t_SYS_MultiLanguageWords(WordCode,[zh-CN]) values('m1','投错料')");
            DataTable dt = Query(new frm_Rpt_ErrorLog(cfg, langs, langs), "txtAlarmGroup", "G1");
            Assert.Equal("A1 投错料", Assert.Single(dt.Select())["AlarmCode"] + " " + dt.Rows[0]["AlarmMsg"]);
        }

        [Fact]
        public void WeighingRecheckRecord_lists_the_work_order()
        {
            DataTable dt = Query(new frm_Rpt_WeighingRecheckRecord(cfg, langs, langs), "txtWorkOrderNo", "WO2");
            Assert.Equal("WO2", Assert.Single(dt.Select())["WorkOrderNo"]);
        }

        [Fact]
        public void MaterialConsumption_sums_each_material_per_day()
        {
            DataTable dt = Query(new frm_Rpt_MaterialConsumption(cfg, langs, langs), "txtMaterialNo", "M1", "cboType", 2);
            DataRow r = Assert.Single(dt.Select());
            Assert.Equal(20m, Convert.ToDecimal(r["M1-NULL"]));
            Assert.Equal(20m, Convert.ToDecimal(r["Total"]));
            Assert.False(dt.Columns.Contains("M2-NULL"));
        }

        [Fact]
        public void DataAnalyse_sums_the_day()
        {
            DataTable dt = Query(new frm_Rpt_DataAnalyse(cfg, langs, langs));
            Assert.Equal(22m, Convert.ToDecimal(Assert.Single(dt.Select())["Weight"]));
            // the material view leaves out the error record, as the day view does
            Assert.Equal(22m, Query(new frm_Rpt_DataAnalyse(cfg, langs, langs), "cboType", 2).Select().Sum(r => Convert.ToDecimal(r["Weight"])));
        }

        [Fact]
        public void AutoCalibrateRecord_lists_the_type()
        {
            DataTable dt = Query(new frm_Rpt_AutoCalibrateRecord(cfg, langs, langs, user), "txtCalibrateType", "2");
            Assert.Equal(1, Convert.ToInt32(Assert.Single(dt.Select())["IsError"]));
        }

        [Fact]
        public void OperationLog_lists_the_operator()
        {
            DataTable dt = Query(new frm_Rpt_OperationLog(cfg, langs, langs), "txtOperator", "zhang");
            Assert.Equal("frm_Materials", Assert.Single(dt.Select())["OperatingForm"]);
        }

        [Fact]
        public void ProductionStatistics_counts_batches_per_formula()
        {
            DataTable dt = Query(new frm_Rpt_ProductionStatistics(cfg, user, langs, langs));
            Assert.Equal(new[] { "F1:2:1", "F2:1:0" }, Array.ConvertAll(dt.Select("", "FormulaCode"), r => r["FormulaCode"] + ":" + r["TotalBatch"] + ":" + r["NGBatch"]));
        }
    }
}
