/*
 * Base of the manual-operation panels (ucManualL/LM/P and their variants). It opens the "Manual"
 * group of the scale's server (Num = scale number): items 1-12 are the feed valves, 13-16 and
 * 19-22 the other valves, 17 and 18 the area and PLC bucket number of the opened channel. A timer
 * reads the group and shows the valve states; ChannelValve writes a channel valve with its bucket.
 * A shared-pipeline channel first asks the material area for the pipeline through ScaleChannel
 * (Redis), as 003's ScaleSharedPipeline does, and opens the valve once the area grants it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using AutoScale.SystemConfig;
using ControllerDAL;
using ControllerLib.Business.Component;
using ControllerLib.Business.Scales;
using ControllerModel;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;

namespace AutoScale.Forms.Manual
{
    public class ucBaseManual : UserControl
    {
        public ValveNotify ValveNotify { get; } = new ValveNotify();
        public OtherValveNotify OtherValveNotify { get; } = new OtherValveNotify();
        public ScaleAttribute ScaleProperty { get; }
        public IOpcuaGroup OpcGroup { get; set; }
        /// <summary>
        /// 机台号
        /// </summary>
        public string MachineID = "1";
        public MaterialAndBucket materialAndBucket;
        protected ScaleChannel ScaleChannelController;
        IOpcuaSession OpcuaSession;
        DispatcherTimer timer;
        /// <summary>
        /// 正在向原料区申请管道
        /// </summary>
        bool asking;

        public ucBaseManual(Dictionary<string, string> sysConfig, ScaleAttribute ScaleProperty, IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController)
        {
            this.ScaleProperty = ScaleProperty;
            this.ScaleChannelController = ScaleChannelController;
            try
            {
                if (sysConfig.ContainsKey("MachineID")) MachineID = sysConfig["MachineID"];
                materialAndBucket = sysConfig.ContainsKey("connstring") && sysConfig.ContainsKey("DBIP")
                    ? new MaterialAndBucket(string.Format(sysConfig["connstring"], sysConfig["DBIP"], 15)) : new MaterialAndBucket();
                Server server = OPCServers.opcServices.FirstOrDefault(s => s.CommType == MachineAttribute.CommType && s.Num == (int)ScaleProperty.ScaleType);
                Group group = server == null ? null : server.Groups.FirstOrDefault(g => g.Name == "Manual");
                if (group == null) return;
                OpcuaSession = server.CommType == 0 ? (IOpcuaSession)new ZJSession(OpcuaConfig, server) : new OpcuaSession(OpcuaConfig, server, "Manual");
                OpcuaSession.Create();
                OpcGroup = OpcuaSession.CreateGroup(group);
                OpcGroup.AsyncReadComplete += OpcGroup_AsyncReadComplete;
                OpcGroup.AsyncWriteComplete += OpcGroup_AsyncWriteComplete;
                timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                timer.Tick += (s, e) => OpcGroup.AsyncRead(OpcGroup.Items.ToArray(), 0);
                timer.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Run);
            }
        }

        /// <summary>
        /// 读取阀门状态
        /// </summary>
        private void OpcGroup_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            if (ItemValues == null) return;
            foreach (Item item in ItemValues.Where(v => v.ResultID && v.Value is bool))
            {
                bool value = (bool)item.Value;
                if (item.ClientHandle >= 1 && item.ClientHandle <= 12)
                    typeof(ValveNotify).GetProperty(string.Format("Valve_{0:00}", item.ClientHandle)).SetValue(ValveNotify, value, null);
                switch (item.ClientHandle)
                {
                    case 13: OtherValveNotify.AirMachine = value; break;
                    case 14: OtherValveNotify.BlowdownValve = value; break;
                    case 15: OtherValveNotify.RelayTankBlowdownValve = value; break;
                    case 16: OtherValveNotify.AirBlowingValveForLiquid = value; break;
                    case 19: OtherValveNotify.ValveToA_P = value; break;
                    case 20: OtherValveNotify.ValveToA_L = value; break;
                    case 21: OtherValveNotify.ValveToB_P = value; break;
                    case 22: OtherValveNotify.ValveToB_L = value; break;
                }
            }
        }

        protected virtual void OpcGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
        }

        /// <summary>
        /// 开关进料阀,打开时写入区号与PLC桶号
        /// </summary>
        public void ChannelValve(int ChannelNo, bool Open, short AreaNo, short PlcBucketNo)
        {
            if (OpcGroup == null) return;
            List<Item> items = new List<Item>();
            foreach (Item ix in OpcGroup.Items)
            {
                if (ix.ClientHandle == 17) items.Add(new Item { NodeId = ix.NodeId, ClientHandle = 17, Value = AreaNo });
                else if (ix.ClientHandle == 18) items.Add(new Item { NodeId = ix.NodeId, ClientHandle = 18, Value = PlcBucketNo });
                else if (ix.ClientHandle == ChannelNo) items.Add(new Item { NodeId = ix.NodeId, ClientHandle = ChannelNo, Value = Open });
            }
            OpcGroup.AsyncWrite(items.ToArray(), 0);
        }

        /// <summary>
        /// 释放共用管道
        /// </summary>
        public void OnClearBucketChannel()
        {
            asking = false;
            if (ScaleChannelController != null)
                ScaleChannelController.ClearScaleBucketStatus((int)ScaleProperty.ScaleType);
        }

        /// <summary>
        /// 共用管道:向原料区申请管道,原料区同意(20)后打开进料阀
        /// </summary>
        public void BucektJudgment(BucketChannelModel BucketChannel)
        {
            if (ScaleChannelController == null || asking) return;
            asking = true;
            int scaleType = (int)ScaleProperty.ScaleType;
            Task.Run(() =>
            {
                string channel;
                while (asking)
                {
                    int res = ScaleChannelController.GetScaleBucketStatus(scaleType, out channel);
                    if ((res == 0 || res == 100) && ScaleChannelController.SetScaleBucketStatus(BucketChannel.BucketChannel, scaleType, 10)
                        && ScaleChannelController.GetScaleBucketStatus(scaleType, out channel) == 10 && channel == BucketChannel.BucketChannel)
                        break;
                    Thread.Sleep(50);
                }
                while (asking)
                {
                    BucketChannel.BucketStatus = ScaleChannelController.GetScaleBucketStatus(scaleType, out channel);
                    if (BucketChannel.BucketStatus == 20 || BucketChannel.BucketStatus == 30) break;
                    Thread.Sleep(50);
                }
                if (asking && BucketChannel.BucketStatus == 20)
                {
                    ScaleChannelController.SetScaleBucketStatus(BucketChannel.BucketChannel, scaleType, 100);
                    ChannelValve(BucketChannel.ChannelNo, true, (short)BucketChannel.AreaNo, (short)BucketChannel.PlcBucketNo);
                }
                else
                {
                    ScaleChannelController.ClearScaleBucketStatus(scaleType);
                }
                asking = false;
            });
        }

        /// <summary>
        /// 关闭界面:关闭打开的进料阀,停止读取
        /// </summary>
        public void OffButtonStatus()
        {
            asking = false;
            if (timer != null) timer.Stop();
            for (int ch = 1; ch <= 12; ch++)
            {
                if ((bool)typeof(ValveNotify).GetProperty(string.Format("Valve_{0:00}", ch)).GetValue(ValveNotify, null))
                    ChannelValve(ch, false, 0, 0);
            }
            if (OpcuaSession != null) OpcuaSession.Dispose();
        }
    }
}
