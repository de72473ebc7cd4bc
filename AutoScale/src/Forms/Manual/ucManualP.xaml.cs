/*
 * Runs the manual-operation screen for a second scale layout with six feed channels per intake
 * group. Feed and auxiliary valve controls and the weight text are bound to state objects held by
 * the base screen. A feed-valve click finds the valve's state by reflection and closes it if open.
 * Otherwise it opens the valve only when no other feed valve is open and the channel maps to
 * exactly one valid bucket. Only channels whose bucket row is marked shared, on a shared-pipeline
 * scale, go through BucektJudgment. Auxiliary clicks write the inverse of the displayed state to
 * one controller item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ControllerLib.Business;
using ControllerLib.Business.Component;
using ControllerLib.Business.Scales;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using Common;
using ControllerModel;

namespace AutoScale.Forms.Manual
{
    /// <summary>
    /// ucManualP.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualP : ucBaseManual
    {
        public ucManualP
            (
            Dictionary<string, string> sysConfig,
            ScaleAttribute ScaleProperty,
            IOpcuaConfig OpcuaConfig,
            ScaleChannel ScaleChannelController
            )
            : base(sysConfig, ScaleProperty, OpcuaConfig, ScaleChannelController)
        {
            InitializeComponent();
            try
            {
                // Both intake grids use ValveNotify and every auxiliary grid uses
                // OtherValveNotify, so one state change refreshes all controls bound to it.
                gdIntakeValve1.DataContext = ValveNotify;
                gdIntakeValve2.DataContext = ValveNotify;
                gOtherValve.DataContext = OtherValveNotify;
                gValveToB_P.DataContext = OtherValveNotify;
                gValveToA_P.DataContext = OtherValveNotify;
                ScaleValue.DataContext = ScaleProperty;
                // More than one line selects the P3 background and shows the two route valves; a
                // single line keeps the P2 background and leaves them collapsed.
                if (MachineAttribute.Lines.Count() > 1)
                {
                    this.BGImag.SetResourceReference(Image.SourceProperty, "AWS_ManualInterface_P3");
                    gValveToB_P.Visibility = Visibility.Visible;
                    gValveToA_P.Visibility = Visibility.Visible;
                }
                else
                {
                    this.BGImag.SetResourceReference(Image.SourceProperty, "AWS_ManualInterface_P2");
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged but not shown, so the screen can open with bindings or
                // background missing after a failure.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Run);
            }
        }

        /// <summary>
        /// The channel number is padded to two digits to form the property name, so 5 looks up
        /// Valve_05.
        /// </summary>
        private void ValveChanel_Click(int ValveFlag)
        {
            try
            {
                int VNum = ValveFlag;
                Type myType = ValveNotify.GetType();
                PropertyInfo[] Props = myType.GetProperties();
                PropertyInfo sp = Props.FirstOrDefault(x => x.Name == $"Valve_{VNum:00}");
                object IsOpen = sp.GetValue(ValveNotify);
                List<Item> WriteNodeTags = new List<Item>();
                if ((bool)IsOpen)
                {
                    // Closing skips the bucket lookup; a shared-pipeline scale first calls
                    // OnClearBucketChannel, then sends the close with area and bucket 0.
                    if (ScaleProperty.SharedPipeline)
                    {
                        OnClearBucketChannel();
                    }
                    this.ChannelValve(VNum, false, 0, 0);
                }
                else
                {
                    // The clicked valve is closed here, so any property that is true belongs to
                    // another open feed valve and blocks this one from opening.
                    int OpenNum = Props.Where(v => (bool)v.GetValue(ValveNotify)).Count();
                    if (OpenNum >= 1)
                    {
                        string strMsg = Application.Current.TryFindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                        MessageBox.Show(strMsg);
                        return;
                    }
                    Int16 sAreaNo = 0;
                    Int16 sBucketNo = 0;
                    bool IsSharing = false;
                    DataTable BucketNoTable = materialAndBucket.GetBucketNoForManualMode(MachineID, (int)ScaleProperty.ScaleType, VNum);
                    // The channel must match exactly one bucket row; zero or several rows end with
                    // the A592 message.
                    if (BucketNoTable.Rows.Count != 1)
                    {
                        string strMsg = Application.Current.TryFindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                        MessageBox.Show(strMsg);
                        return;
                    }
                    // Int16.Parse and Boolean.Parse throw on bad text; Boolean.Parse accepts True
                    // or false in any case but rejects 1, and the catch reports it.
                    sAreaNo = Int16.Parse(BucketNoTable.Rows[0]["AreaNo"].ToString());
                    sBucketNo = Int16.Parse(BucketNoTable.Rows[0]["PlcBucketNo"].ToString());
                    IsSharing = Boolean.Parse(BucketNoTable.Rows[0]["SharedPipeline"].ToString());
                    // Negative areas and bucket numbers below 1 are rejected; area 0 with bucket 1
                    // passes.
                    if (sAreaNo < 0 || sBucketNo < 1)
                    {
                        string strMsg = Application.Current.TryFindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                        MessageBox.Show(strMsg);
                        return;
                    }

                    // Both the scale and the row must be shared: on a shared-pipeline scale, a row
                    // with SharedPipeline False still opens directly through ChannelValve.
                    if (ScaleProperty.SharedPipeline & IsSharing)
                    {
                        BucketChannelModel bcm = new BucketChannelModel();
                        bcm.AreaNo = sAreaNo;
                        bcm.PlcBucketNo = sBucketNo;
                        bcm.ChannelNo = VNum;
                        bcm.BucketChannel = BucketNoTable.Rows[0]["BucketChannel"].ToString();
                        BucektJudgment(bcm);
                    }
                    else
                    {
                        this.ChannelValve(VNum, true, sAreaNo, sBucketNo);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Run);
            }
        }

        private void OtherValve_Click(int ValveFlag)
        {
            try
            {
                List<Item> WriteNodeTags = new List<Item>();
                bool FlagValue = false;
                // Each listed handle reads its displayed state and inverts it, so a stopped
                // AirMachine (13) is written true; an unlisted handle leaves FlagValue false.
                switch (ValveFlag)
                {
                    case 13:
                        FlagValue = !OtherValveNotify.AirMachine;
                        break;
                    case 14:
                        FlagValue = !OtherValveNotify.BlowdownValve;
                        break;
                    case 15:
                        FlagValue = !OtherValveNotify.RelayTankBlowdownValve;
                        break;
                    case 19:
                        FlagValue = !OtherValveNotify.ValveToA_P;
                        break;
                    case 21:
                        FlagValue = !OtherValveNotify.ValveToB_P;
                        break;
                }
                // The first item with a matching ClientHandle is queued and the search stops; with
                // no match the write is skipped.
                foreach (Item ix in OpcGroup.Items)
                {
                    if (ix.ClientHandle == ValveFlag)
                    {
                        WriteNodeTags.Add(new Item { NodeId = ix.NodeId, ClientHandle = ix.ClientHandle, Value = FlagValue });
                        break;
                    }
                }
                if (WriteNodeTags.Count > 0)
                {
                    OpcGroup.AsyncWrite(WriteNodeTags.ToArray(), 0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Run);
            }
        }

        /// <summary>
        /// The empty override means write results are not handled on this screen.
        /// </summary>
        protected override void OpcGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {

        }
    }
}
