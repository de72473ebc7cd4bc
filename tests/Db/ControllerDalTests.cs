using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ControllerDAL;
using ControllerModel;
using dbHelper;
using Xunit;

namespace Tests.Db
{
    [Collection("Db")]
    public class ControllerDalTests
    {
        private readonly string cs = Catalog.Fresh();
        private readonly DB db;

        public ControllerDalTests()
        {
            db = new DB(cs);
            db.ExecuteNonQuery(@"insert into t_BAS_Parts(PartNo,PartName) values('M1','Carbon black')
                insert into t_BAS_Buckets(AreaNo,BucketGroup,BucketNo,PlcBucketNo,MaterialNo) values(1,'G1','B1',5,'M1')
                insert into t_BAS_MachineChannels(MachineID,ChannelType,ChannelNo,BucketID,IsEnabled,BucketChannel,SmallFlag,SharedPipeline) values(1,1,3,1,1,2,0,0)
                insert into LineInventory.dbo.t_BAS_BucketStock(AreaNo,BucketNo,MaterialNo,Qty,SignedQty,Barcode,Validflag) values(1,'B1','M1',10,10,'S1',1),(1,'B1','M1',10,10,'S2',1),(1,'B1','M1',7,7,'S0',0)
                insert into LineInventory.dbo.t_BAS_MaterialBarcode(Barcode,MaterialNo,UnitBarcodeWeight,BeUsed,ExpirationDate)
                  values('GOOD','M1',10,0,dateadd(day,30,getdate())),('USED','M1',10,1,dateadd(day,30,getdate())),('OLD','M1',10,0,dateadd(day,-1,getdate()))");
        }

        [Fact]
        public void GetWorkOrderReturnsTheFirstOpenOrderOfEachLineAndTheStateUpdatesMoveOn()
        {
            db.ExecuteNonQuery(@"insert into t_MFG_WorkOrder(WorkOrderNo,LineID,SortID,OrderState,TargetBatchNum,FinishBatchNum,ProductNo) values
                ('WO1',1,2,1,2,0,'F1'),('WO2',1,1,1,2,0,'F1'),('WO3',2,1,1,2,0,'F1'),('WO4',1,0,3,2,2,'F1')
                insert into t_MFG_WorkOrderFormula(WorkOrderNo,ScaleNo,StepNo,MaterialNo,MaterialWeight,WeighingSequenceNo) values('WO2',1,1,'M1',5,1),('WO2',1,1,'M2',3,2)");
            var wo = new WorkOrder(cs);
            DataTable t = wo.GetWorkOrder(new[] { "1", "2" }, 1).Tables[0];
            Assert.Equal(new[] { "WO2", "WO2", "WO3" }, t.Rows.Cast<DataRow>().Select(r => r["WorkOrderNo"].ToString()).OrderBy(x => x));
            DataRow m1 = t.Select("MaterialNo='M1'")[0];
            Assert.Equal("NO.03", m1["ConduitNo"]);
            Assert.Equal("B1_(B1_2)", m1["BucketChannel"]);
            Assert.Equal(1, Convert.ToInt32(m1["Sequence"]));
            Assert.Equal(2, Convert.ToInt32(t.Select("MaterialNo='M2'")[0]["Sequence"]));

            Assert.True(wo.UpdateWorkOrderState("WO2", 2));
            Assert.True(wo.UpdateWorkOrderFinishBatch("WO2", 1));
            Assert.Equal("WO1", wo.GetWorkOrder(new[] { "1" }, 1).Tables[0].Rows[0]["WorkOrderNo"]);
            Assert.True(wo.UpdateWorkOrderState("", 3));
            DataRow wo2 = db.ExecuteDataTable("select OrderState,FinishBatchNum,StartTime,FinishTime from t_MFG_WorkOrder where WorkOrderNo='WO2'").Rows[0];
            Assert.Equal(3, wo2["OrderState"]);
            Assert.Equal(1, wo2["FinishBatchNum"]);
            Assert.True((DateTime)wo2["FinishTime"] > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void AddWeighingRecordKeepsOnlyTheLastRecordValid()
        {
            var rec = new WeighingRecord(cs);
            var m = new WeighingRecordModel { WorkOrderNo = "WO1", ScaleNo = "1", StepNo = 1, Batch = 1, ChannelNo = 3, MaterialNo = "M1", WeighingValue = 5.5, StartTime = "2024-01-01 08:00:00" };
            Assert.True(rec.AddWeighingRecord(new List<WeighingRecordModel> { m }));
            m.WeighingValue = 5.25;
            Assert.True(rec.AddWeighingRecord(new List<WeighingRecordModel> { m }));
            DataTable t = db.ExecuteDataTable("select WeighingValue from t_MFG_WeighingRecord where IsValid=1");
            Assert.Equal(5.25m, Assert.Single(t.Rows.Cast<DataRow>())["WeighingValue"]);
            Assert.Equal(2, db.ExecuteScalar("select count(*) from t_MFG_WeighingRecord"));
        }

        [Fact]
        public void AddWorkOrderCompletionReportsSuccessThoughItsBatchSetsNoCount()
        {
            var m = new WorkOrderCompletionModel { WorkOrderNo = "WO1", Batch = 1, BatchWeight = 10 };
            Assert.True(new WeighingRecord(cs).AddWorkOrderCompletion(m));
            Assert.True(new WeighingRecord(cs).AddWorkOrderCompletion(m));
            Assert.Equal(1, db.ExecuteScalar("select count(*) from t_MFG_WorkOrderCompletionBarcode where IsValid=1"));
        }

        [Fact]
        public void AddRealTimeWeighingRecordBooksTheWeightOffTheBucketStockInOrder()
        {
            var m = new WeighingRecordModel { WorkOrderNo = "WO1", ChannelNo = 3, Batch = 1, StepNo = 1, WeighingValue = 15, MaterialNo = "M1", BucketGroupNo = "G1" };
            Assert.True(new WeighingRecord(cs).AddRealTimeWeighingRecord(m));
            DataTable stock = db.ExecuteDataTable("select Barcode,SignedQty,Validflag from LineInventory.dbo.t_BAS_BucketStock where Barcode<>'S0' order by id");
            Assert.Equal(new object[] { "S1", 0m, false }, stock.Rows[0].ItemArray);
            Assert.Equal(new object[] { "S2", 5m, true }, stock.Rows[1].ItemArray);
            DataTable used = db.ExecuteDataTable("select Barcode,WeighingValue from t_MFG_WeighingRecordBarcode order by id");
            Assert.Equal(new object[] { "S1", 10m }, used.Rows[0].ItemArray);
            Assert.Equal(new object[] { "S2", 5m }, used.Rows[1].ItemArray);
        }

        [Theory]
        [InlineData("GOOD", 0)]
        [InlineData("NONE", 91)]
        [InlineData("USED", 93)]
        [InlineData("OLD", 94)]
        public void IsValidBarcodeFindsTheBucketOrTheError(string barcode, int error)
        {
            int err = -1;
            List<BarcodeScanningModel> found = new D_BarcodeScanning(cs).IsValidBarcode(barcode, ref err, 1, "PL", "1", true);
            Assert.Equal(error, err);
            if (error == 0)
            {
                BarcodeScanningModel b = Assert.Single(found);
                Assert.Equal(new object[] { 1, 5, "B1" }, new object[] { b.ChannelType, b.BucketNo, b.BucketNo2 });
            }
            else Assert.Empty(found);
        }

        [Fact]
        public void IsValidBarcodeSkipsABucketOfTheMaterialOnAnotherMachine()
        {
            db.ExecuteNonQuery(@"insert into t_BAS_Buckets(AreaNo,BucketGroup,BucketNo,PlcBucketNo,MaterialNo) values(1,'G2','B2',6,'M1')
                insert into t_BAS_MachineChannels(MachineID,ChannelType,ChannelNo,BucketID,IsEnabled) values(2,1,4,2,1)");
            int err = -1;
            BarcodeScanningModel b = Assert.Single(new D_BarcodeScanning(cs).IsValidBarcode("GOOD", ref err, 1, "PL", "1", true));
            Assert.Equal(new object[] { 0, 5, "B1" }, new object[] { err, b.BucketNo, b.BucketNo2 });
        }

        [Fact]
        public void CheckRubberScaleBarcodeRejectsUsedAndExpiredBarcodes()
        {
            var mb = new MaterialBarcode(cs);
            string[] checks = { "Y", "Y", "N", "N" };
            Assert.True(mb.CheckRubberScaleBarcode("GOOD", "M1", checks));
            Assert.False(mb.CheckRubberScaleBarcode("GOOD", "M2", checks));
            Assert.False(mb.CheckRubberScaleBarcode("USED", "M1", checks));
            Assert.False(mb.CheckRubberScaleBarcode("OLD", "M1", checks));
        }

        [Fact]
        public void AddBarcodeToBucketBooksTheBarcodeIntoItsTank()
        {
            new D_BarcodeScanning(cs).AddBarcodeToBucket(new MaterialBarcodeModel { Barcode = "GOOD", BucketNo = "B1", op1 = "op" }, 1);
            DataRow tank = Assert.Single(new BucketStock(cs).GetTanksAndQty(1, 2).Rows.Cast<DataRow>());
            Assert.Equal("1-B1 30", tank["AreaNoBucketNo"] + " " + Convert.ToInt32(tank["Qty"]));
            Assert.Equal("1", Convert.ToString(db.ExecuteScalar("select MachineID from LineInventory.dbo.t_BAS_BucketStock where Barcode='GOOD'")));
        }

        [Fact]
        public void GetBucketStockSumsTheValidStockOfEachBucket()
        {
            DataRow r = Assert.Single(new BucketStock(cs).GetBucketStock().Rows.Cast<DataRow>());
            Assert.Equal("Carbon black", r["PartName"]);
            Assert.Equal(20m, Convert.ToDecimal(r["Qty"]));
        }

        [Fact]
        public void AddAlarmLogWritesTheAlarmWithItsTime()
        {
            new SysAlarmLog(cs).AddAlarmLog(new SysAlarmModel { AlarmGroup = "Scale", AlarmCode = "E1", AlarmMsg = "over 'tolerance'", MachineID = 7 });
            DataRow r = db.ExecuteDataTable("select AlarmMsg,MachineID,AlarmTime from t_SYS_AlarmLog").Rows[0];
            Assert.Equal("over 'tolerance'", r["AlarmMsg"]);
            Assert.Equal(7, r["MachineID"]);
            Assert.True((DateTime)r["AlarmTime"] > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void GetAppConfigReadsOneGroup()
        {
            db.ExecuteNonQuery("insert into t_SYS_AppConfig(GroupCode,ConfigItem,ConfigValue) values('Scale','Zero','0.5'),('Mixer','Speed','40')");
            DataTable t = new D_AppConfig(cs).GetAppConfig("Scale");
            Assert.Equal("0.5", Assert.Single(t.Rows.Cast<DataRow>())["ConfigValue"]);
            Assert.Equal(2, new D_AppConfig(cs).GetAppConfig("").Rows.Count);
        }

        [Fact]
        public void CreateProcessDataBaseMakesTheHalfYearCatalogThatTheMixerPointsGoIntoAndTheCurveReads()
        {
            Assert.True(new D_Common(cs).CreateProcessDataBase(Common.Veltevex.DbName));
            Assert.False(new D_Common(cs).CreateProcessDataBase(Common.Veltevex.DbName));   // already there
            DateTime t = DateTime.Now.AddSeconds(-10);
            var points = new[] { "1.5", "2.5" }.Select((v, i) => new ProcessDataCollectionModel { WorkOrderNo = "WO1", Batch = 1, MachineID = 1, MachineType = 1, ProcessType = 1,
                AttributeID = "Pressure", AttributeName = "P", AttributeValue = v, StrCreateTime = t.AddSeconds(5 * i).ToString("yyyy-MM-dd HH:mm:ss") }).ToList();
            Assert.True(new WorkOrderProcess(cs).AddProcessDataCollection(points));
            db.ExecuteNonQuery("insert into t_MFG_WorkOrderCompletionBarcode(WorkOrderNo,Batch) values('WO1',1)");
            Common.Veltevex.MultiLanguageUseXml = true;   // the shipped setting: the curve reads the half-year catalogs
            DataTable curve = new FormSystem.DAL.Forms.D_Rpt_DataCollection(cs).GetCurveValues("Pressure", "WO1", "1");
            Assert.Equal(new[] { "0 1.5", "5 2.5" }, curve.Rows.Cast<DataRow>().Select(r => r["XValues"] + " " + r["YValues"]));
        }

        [Fact]
        public void WithoutTheXmlWordBankTheCurveReadsThePointsOfAmmwsItself()
        {
            db.ExecuteNonQuery(@"insert into t_MFG_WorkOrderCompletionBarcode(WorkOrderNo,Batch) values('WO2',1)
                insert into t_MFG_ProcessDataCollection(WorkOrderNo,Batch,AttributeID,AttributeValue,ProcessType,CreateTime) values('WO2',1,'Pressure','3.5',1,dateadd(second,-10,getdate()))
                insert into t_MFG_ProcessDataCollection(WorkOrderNo,Batch,AttributeID,AttributeValue,ProcessType,CreateTime) values('WO2',1,'Pressure','4.5',1,dateadd(second,-6,getdate()))");
            bool xml = Common.Veltevex.MultiLanguageUseXml;
            try
            {
                Common.Veltevex.MultiLanguageUseXml = false;
                DataTable curve = new FormSystem.DAL.Forms.D_Rpt_DataCollection(cs).GetCurveValues("Pressure", "WO2", "1");
                Assert.Equal(new[] { "0 0 3.5", "1 4 4.5" }, curve.Rows.Cast<DataRow>().Select(r => r["ValueIndex"] + " " + r["XValues"] + " " + r["YValues"]));
            }
            finally
            {
                Common.Veltevex.MultiLanguageUseXml = xml;
            }
        }

        [Fact]
        public void ConstantTemperatureStepStartsItsSettingTimeBeforeItsEnd()
        {
            db.ExecuteNonQuery(@"insert into t_MFG_ProcessTypeRecord(WorkOrderNo,Batch,ProcessSN,ProcessType,AttributeGroup,AttributeID,AttributeValue) values
                ('WO3',1,1,1,'ProcessTime','Start','2026-01-01 10:00:00'),('WO3',1,5,12,'ProcessTime','End','2026-01-01 10:10:00'),('WO3',1,5,12,'Time','Setting','120')");
            DataRow r = Assert.Single(new FormSystem.DAL.Forms.D_Rpt_DataCollection(cs).GetConstantTemperatureTime("WO3", "1").Rows.Cast<DataRow>());
            Assert.Equal(new DateTime(2026, 1, 1, 10, 8, 0), Convert.ToDateTime(r["StepStartTime"]));
            Assert.Equal("480 600", r["StepStartSecTime"] + " " + r["StepEndSecTime"]);
        }

        [Fact]
        public void IntegratedModeShowsABucketWithoutStockAsZero()
        {
            db.ExecuteNonQuery("insert into LineInventory.dbo.t_BAS_Buckets(AreaNo,BucketNo,MaterialNo) values(2,'B9','M1')");
            Common.Veltevex.IntegratedDbMode = true;
            try
            {
                DataRow r = Assert.Single(new FormSystem.BLL.AWS.B_BucketStockAdjust(cs).GetBucketStock().Rows.Cast<DataRow>());
                Assert.Equal("B9 0 0", r["BucketNo"] + " " + Convert.ToDecimal(r["Qty"]) + " " + Convert.ToDecimal(r["Qty2"]));
            }
            finally
            {
                Common.Veltevex.IntegratedDbMode = false;
            }
        }

        [Fact]
        public void ExecuteSqlTran_1LeavesNothingBehindWhenOneStatementFails()
        {
            var sqls = new ArrayList { "insert into t_SYS_AlarmLog(AlarmCode) values('A')", "insert into t_NoSuchTable(x) values(1)" };
            Assert.False(db.ExecuteSqlTran_1(sqls));
            Assert.Equal(0, db.ExecuteScalar("select count(*) from t_SYS_AlarmLog"));
        }
    }
}
