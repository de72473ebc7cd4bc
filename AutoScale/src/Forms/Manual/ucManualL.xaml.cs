/*
 * Handles valve clicks on the manual-operation panel and turns them into controller writes. The
 * constructor binds the valve grids and the scale readout to state objects from the base panel,
 * and picks a two-line or four-line background. An intake-valve click reads that valve's current
 * state by reflection. Closing goes straight to ChannelValve. Opening first requires every other
 * intake valve to be closed and exactly one valid bucket mapping from the database. Other valve
 * clicks flip one boolean flag and send it asynchronously to the OPC item whose client handle
 * equals the flag.
 */
using System;
using System.Collections.Generic;
using Opc.Ua.Reference.Client;
using ControllerLib.Business.Scales;
using System.Reflection;
using System.Windows.Controls;
using CommonControl;
using System.Linq;
using System.Windows;
using ControllerModel;
using System.Data;
using Opc.Ua.Reference.Client.Device;

namespace AutoScale.Forms.Manual
{
    /// <summary>
    /// ucManualL.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualL : ucBaseManual
    {
      
        public ucManualL(Dictionary<string, string> sysConfig, ScaleAttribute ScaleProperty, IOpcuaConfig OpcuaConfig, ScaleChannel ScaleChannelController)
            : base(sysConfig, ScaleProperty, OpcuaConfig, ScaleChannelController)
        {
            InitializeComponent();
            try
            {
                // Both intake grids share ValveNotify and all drain and transfer grids share
                // OtherValveNotify, so a state change shows in every grid bound to the same
                // object.
                gdIntakeValve1.DataContext = this.ValveNotify;
                gdIntakeValve2.DataContext = this.ValveNotify;
                gOtherValve.DataContext = this.OtherValveNotify;
                gValveToB_L.DataContext = this.OtherValveNotify;
                gValveToA_L.DataContext= this.OtherValveNotify;
                ScaleValue.DataContext = this.ScaleProperty;
                // With more than one line, the four-line image is used and both transfer-valve
                // grids are shown; otherwise they keep the Collapsed visibility set in XAML.
                if (ControllerLib.Business.Component.MachineAttribute.Lines.Count() > 1)
                {
                    BGImag.SetResourceReference(Image.SourceProperty, "AWS_ManualInterface_L4");
                    gValveToB_L.Visibility = Visibility.Visible;
                    gValveToA_L.Visibility = Visibility.Visible;
                }
                else
                {
                    BGImag.SetResourceReference(Image.SourceProperty, "AWS_ManualInterface_L2");
                }         
            }
            catch (Exception ex)
            {
                // A failure while binding or choosing the image is only logged, so the panel is
                // still created.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Form);
            }

        }
        
        void ValveChanel_Click(int ValveFlag)
        {
            try
            {             
                // The flag picks a property by a two-digit name, so flag 3 looks up "Valve_03" and
                // flag 12 looks up "Valve_12".
                int VNum = ValveFlag;
                System.Type t = this.ValveNotify.GetType();
                PropertyInfo[] pi = t.GetProperties();
                PropertyInfo pitemp = pi.FirstOrDefault(x => x.Name == string.Format("Valve_{0:00}", VNum));                
                var tempV = pitemp.GetValue(this.ValveNotify,null);
                if ((bool)tempV)                   /////打开的是当前点击的阀
                {
                    // On a shared pipeline the bucket channel is cleared before the valve is
                    // closed.
                    if (ScaleProperty.SharedPipeline)
                    {
                        OnClearBucketChannel();
                    }
                    ChannelValve(VNum, false, 0, 0);
                }
                else
                {
                    // The clicked valve is known to be closed here, so any true property means
                    // another valve is open, and even one blocks the click.
                    int count = pi.Where(v => (bool)v.GetValue(this.ValveNotify, null)).Count();
                    if (count >= 1)
                    {
                        string msgStr = Application.Current.TryFindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                        MessageBox.Show(msgStr);
                        return;
                    }
                    short AreaNo = 0;
                    short BucketNo = 0;

                    //检查阀与料桶映射是否正确
                    //空阀 查询可手动执行的
                    DataTable dt = materialAndBucket.GetBucketNoForManualMode(MachineID, (int)ScaleProperty.ScaleType, VNum);
                    // Zero rows or more than one row both count as a bad valve-to-bucket mapping,
                    // and the valve stays closed.
                    if (dt.Rows.Count != 1)
                    {
                        string msgStr = Application.Current.TryFindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                        MessageBox.Show(msgStr);
                        return;
                    }
                    // short.Parse throws on a non-numeric or out-of-range value, and the catch
                    // below reports that exception.
                    AreaNo = short.Parse(dt.Rows[0]["AreaNo"].ToString());
                    BucketNo = short.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                    // Area 0 is accepted, but the bucket number must be at least 1.
                    if (AreaNo < 0 || BucketNo < 1)
                    {
                        string msgStr = Application.Current.TryFindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                        MessageBox.Show(msgStr);
                        return;
                    }

                    // On a shared pipeline the mapping, including the row's BucketChannel text,
                    // goes to BucektJudgment instead of opening the valve here.
                    if (ScaleProperty.SharedPipeline)
                    {
                        BucketChannelModel bcm = new BucketChannelModel();
                        bcm.AreaNo = AreaNo;
                        bcm.PlcBucketNo = BucketNo;
                        bcm.ChannelNo = VNum;
                        bcm.BucketChannel = dt.Rows[0]["BucketChannel"].ToString();
                        BucektJudgment(bcm);
                    }
                    else
                    {
                        // Without a shared pipeline the valve opens directly with the mapped area
                        // and bucket numbers.
                        ChannelValve(VNum, true, AreaNo, BucketNo);
                    }
                }             
            }
            catch (Exception ex)
            {
                // Any exception in the click, such as a failed parse, is shown to the operator and
                // also logged.
                MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Form);
            }
        }

        void OtherValve_Click(int ValveFlag)
        {
            try
            {
                List<Item> tempItemValues = new List<Item>();
                bool NewValue = false;             
                // Each handled flag takes the inverse of its current state, so a click toggles the
                // valve; for any other flag NewValue stays false.
                switch (ValveFlag)
                {
                    case 14:
                        NewValue = (!OtherValveNotify.BlowdownValve);
                        break;
                    case 15:
                        NewValue = (!OtherValveNotify.RelayTankBlowdownValve);
                        break;
                    case 16:
                        NewValue = (!OtherValveNotify.AirBlowingValveForLiquid);
                        break;
                    case 20:
                        NewValue = (!OtherValveNotify.ValveToA_L);
                        break;
                    case 22:
                        NewValue = (!OtherValveNotify.ValveToB_L);
                        break;
                    default:
                        break;
                }
                // Only the first item whose client handle equals the flag is written, and the flag
                // number doubles as that handle.
                foreach (Item _Item in OpcGroup.Items)
                {
                    if(_Item.ClientHandle==ValveFlag)
                    {
                        tempItemValues.Add(new Item 
                        { 
                            NodeId =_Item.NodeId, 
                            ClientHandle = _Item.ClientHandle, 
                            Value = NewValue 
                        });
                        break;
                    }
                }
                // If no item carries the flag as its handle, nothing is sent.
                if (tempItemValues.Count > 0)
                {
                    OpcGroup.AsyncWrite(tempItemValues.ToArray(), 0);
                }                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Form);
            }
        }
        
        /// <summary>
        /// This override has an empty body, so this panel takes no action when an asynchronous
        /// write completes.
        /// </summary>
        protected override void OpcGroup_AsyncWriteComplete(Opc.Ua.Reference.Client.Device.Item[] ItemValues, object requestHandle)
        {
        }
    }
}
