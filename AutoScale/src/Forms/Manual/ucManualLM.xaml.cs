/*
 * Runs the manual-operation screen for one scale. It binds the feed-valve and auxiliary-valve
 * controls and the weight text to state objects held by the base screen. A feed-valve click reads
 * that valve's current state by reflection. An open valve is closed; a closed one is opened only
 * when no other feed valve is open and the channel maps to exactly one valid bucket, and shared
 * pipelines go through BucektJudgment instead. An auxiliary-valve click toggles one controller
 * item by writing the inverse of its displayed state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using ControllerModel;

using Common;

using ControllerLib.Business;
using ControllerLib.Business.Component;
using ControllerLib.Business.Scales;

using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;

namespace AutoScale.Forms.Manual
{
    /// <summary>
    /// ucManualLM.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualLM : ucBaseManual
    {
        public ucManualLM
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
                // Both intake grids share ValveNotify and all auxiliary grids share
                // OtherValveNotify, so one change to those objects updates every bound valve
                // together.
                gdIntakeValve1.DataContext = ValveNotify;
                gdIntakeValve2.DataContext = ValveNotify;
                gOtherValve.DataContext = OtherValveNotify;
                gValveToB_L.DataContext = OtherValveNotify;
                gValveToA_L.DataContext = OtherValveNotify;
                ScaleValue.DataContext = ScaleProperty;
                middleScaleValue.DataContext = ScaleProperty;
                // With more than one line, the L3 background is used and the two route valves,
                // collapsed in the markup, are shown; otherwise they stay collapsed under the L1
                // background.
                if (MachineAttribute.Lines.Count() > 1)
                {
                    this.BGImag.SetResourceReference(Image.SourceProperty, "AWS_ManualInterface_L3");
                    gValveToB_L.Visibility = Visibility.Visible;
                    gValveToA_L.Visibility = Visibility.Visible;
                }
                else
                {
                    this.BGImag.SetResourceReference(Image.SourceProperty, "AWS_ManualInterface_L1");
                }
            }
            catch (Exception ex)
            {
                // Setup errors are only logged, so a failure part-way leaves later bindings or the
                // background unset while the screen still opens.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Run);
            }
        }

        /// <summary>
        /// ValveFlag is the feed channel number; it is padded to two digits to name the property,
        /// so 3 reads Valve_03 and 12 reads Valve_12.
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
                    // Closing needs no bucket lookup; on a shared pipeline OnClearBucketChannel
                    // runs first, then the close is sent with area and bucket 0.
                    if (ScaleProperty.SharedPipeline)
                    {
                        OnClearBucketChannel();
                    }
                    this.ChannelValve(VNum, false, 0, 0);
                }
                else
                {
                    // The clicked valve is closed at this point, so any true property means
                    // another feed valve is open and opening is refused; at most one feed valve is
                    // open at a time.
                    int OpenNum = Props.Where(v => (bool)v.GetValue(ValveNotify)).Count();
                    if (OpenNum >= 1)
                    {
                        string strMsg = Application.Current.TryFindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                        MessageBox.Show(strMsg);
                        return;
                    }

                    Int16 sAreaNo = 0;
                    Int16 sBucketNo = 0;
                    DataTable BucketNoTable = materialAndBucket.GetBucketNoForManualMode(MachineID, (int)ScaleProperty.ScaleType, VNum);
                    // Exactly one row is required: no row means the channel has no bucket, several
                    // rows make the match ambiguous, and both cases stop with the A592 message.
                    if (BucketNoTable.Rows.Count != 1)
                    {
                        string strMsg = Application.Current.TryFindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                        MessageBox.Show(strMsg);
                        return;
                    }
                    // Int16.Parse throws on empty, non-numeric or out-of-range text such as 40000,
                    // and the catch below shows that message to the operator.
                    sAreaNo = Int16.Parse(BucketNoTable.Rows[0]["AreaNo"].ToString());
                    sBucketNo = Int16.Parse(BucketNoTable.Rows[0]["PlcBucketNo"].ToString());
                    // Area 0 is accepted but buckets start at 1, so a row with area 2 and bucket 0
                    // is rejected.
                    if (sAreaNo < 0 || sBucketNo < 1)
                    {
                        string strMsg = Application.Current.TryFindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                        MessageBox.Show(strMsg);
                        return;
                    }

                    // On a shared pipeline the area, bucket, channel and the row's BucketChannel
                    // text go to BucektJudgment rather than opening the valve here.
                    if (ScaleProperty.SharedPipeline)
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
                // The switch takes the displayed state for the handle and inverts it, so an open
                // blowdown valve (14) is written false; an unlisted handle leaves FlagValue false.
                switch (ValveFlag)
                {
                    case 14:
                        FlagValue = !OtherValveNotify.BlowdownValve;
                        break;
                    case 15:
                        FlagValue = !OtherValveNotify.RelayTankBlowdownValve;
                        break;
                    case 16:
                        FlagValue = !OtherValveNotify.AirBlowingValveForLiquid;
                        break;
                    case 20:
                        FlagValue = !OtherValveNotify.ValveToA_L;
                        break;
                    case 22:
                        FlagValue = !OtherValveNotify.ValveToB_L;
                        break;
                }
                // Only the first controller item whose ClientHandle equals the flag is written; if
                // none matches, nothing is sent.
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
        /// The override is empty, so results of AsyncWrite are not acted on by this screen.
        /// </summary>
        protected override void OpcGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
        }
    }
}
