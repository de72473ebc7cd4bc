using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using FormSystem.DAL.AWS;
using FormSystem.DAL.Forms;
using FormSystem.Model;
using Xunit;

namespace Tests.Db
{
    /// <summary>Values as SQL Server keeps them, through the forms' queries: datetimes by value whatever literal they came as, decimals at their scale.</summary>
    [Collection("Db")]
    public class ValueTests
    {
        private readonly string cs = Catalog.Fresh();

        [Fact]
        public void TodaysWorkOrderAndOperationLogAreFoundWhateverLiteralTheirDatesCameAs()
        {
            DateTime today = DateTime.Today;
            new dbHelper.DB(cs).ExecuteNonQuery("insert into t_MFG_WorkOrder (WorkOrderNo, FormDate, OrderState) values ('TODAY', '" + today.ToString("yyyy-MM-dd") + " 00:00:00', 3)");
            Assert.Contains(new D_WorkOrder(cs).GetWorkOrder(null, null, null, null, true).Rows.Cast<DataRow>(), r => r["WorkOrderNo"].ToString() == "TODAY");

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;   // the log's time goes in as DateTime.ToString(): '12/18/2026 16:11:04'
            try { new D_AppConfig(cs).AddOperationLog(new OperationLog { OperatingForm = "frm_Test", OperatingType = "Add", Operator = "op", OperatingTime = today.AddHours(16).AddMinutes(11) }); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            var reports = new D_Reports(cs);
            Assert.Equal(1, reports.GetOperationLog("op", today.AddHours(16), today.AddHours(17), "", "").Rows.Count);
            Assert.Equal(0, reports.GetOperationLog("op", today.AddHours(16).AddMinutes(12), today.AddHours(17), "", "").Rows.Count);
        }

        [Fact]
        public void NgRateIsRoundedToTheScaleOfItsDecimalCast()
        {
            new dbHelper.DB(cs).ExecuteNonQuery(@"insert into t_MFG_Formula([GUID],FormulaCode,FormulaName) values('g1','F1','Red')
                insert into t_MFG_WorkOrder(WorkOrderNo,FormulaGUID) values('WO1','g1')
                insert into t_MFG_WeighingRecord(WorkOrderNo,Batch,IsError,IsValid,WeighTime) values('WO1',1,1,1,'2026-03-10 08:00:00'),('WO1',2,0,1,'2026-03-10 08:10:00'),('WO1',3,0,1,'2026-03-10 08:20:00')");
            DataRow row = new D_Rpt_WeighingRecord(cs).GetProductionStatistics(new DateTime(2026, 3, 10), new DateTime(2026, 3, 10)).Rows[0];
            Assert.Equal(33.33, Convert.ToDouble(row["NGRate"]));
        }

        [Fact]
        public void NgBatchesOfTwoWorkOrdersOfOneFormulaAreBothCounted()
        {
            new dbHelper.DB(cs).ExecuteNonQuery(@"insert into t_MFG_Formula([GUID],FormulaCode,FormulaName) values('g1','F1','Red')
                insert into t_MFG_WorkOrder(WorkOrderNo,FormulaGUID) values('WO1','g1'),('WO2','g1')
                insert into t_MFG_WeighingRecord(WorkOrderNo,Batch,IsError,IsValid,WeighTime) values('WO1',1,1,1,'2026-03-10 08:00:00'),('WO1',2,0,1,'2026-03-10 08:10:00'),('WO2',1,1,1,'2026-03-10 09:00:00'),('WO2',2,0,1,'2026-03-10 09:10:00')");
            DataRow row = new D_Rpt_WeighingRecord(cs).GetProductionStatistics(new DateTime(2026, 3, 10), new DateTime(2026, 3, 10)).Rows[0];
            Assert.Equal(new[] { 4, 2 }, new[] { Convert.ToInt32(row["TotalBatch"]), Convert.ToInt32(row["NGBatch"]) });
        }
    }
}
