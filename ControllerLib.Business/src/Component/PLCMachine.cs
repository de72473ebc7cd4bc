/*
 * Attaches a main PLC connection and one PLC-driven scale object per host scale slot to the shared
 * machine base. The constructor looks up every server by the machine's communication type plus a
 * number: 100 for the main connection and 1, 2, … for each host scale. The main server's config is
 * handed to every scale built here. Any exception during setup is logged and swallowed, so a
 * failed lookup or build leaves the remaining slots as they were.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Opc.Ua.Reference.Client;
using Opc.Ua.Reference.Client.Device;
using ControllerLib.Business.Scales;
using ControllerLib.Business.Enum;
using Common;
using ControllerModel;
using RedisService.DeviceItem;
using ControllerLib.Business.Model;

namespace ControllerLib.Business.Component
{
    /// <summary>
    /// PLC设备的实体
    /// </summary>
    public class PLCMachine : CustomMachine
    {
        /// <summary>
        /// 系统磅房当前瞬值出料系统（主磅和小料称）
        /// </summary>
        public IOpcuaConfig SystemZJConfig;
        /// <summary>
        /// 系统磅房当前瞬值出料系统（主磅和小料称）
        /// </summary>
        public IOpcuaSession MachineSystemSession;
        /// <summary>
        /// 系统磅房当前瞬值出料系统（主磅和小料称）
        /// </summary>
        private Opc.Ua.Reference.Client.Device.Server MachineZJServer;
        /// <summary>
        /// 主磅与小料称PLC报警信号数据订阅
        /// </summary>
        private IOpcuaSubscription PCAlarmScalesSubscription;

        /// <summary>
        /// 系统磅房当前瞬值出料系统（主磅和小料称）PLC配置
        /// </summary>
        public IOpcuaConfig OpcuaConfig;
        /// <summary>
        /// 系统磅房当前瞬值出料系统（主磅和小料称）PLC会话
        /// </summary>
        private IOpcuaSession MachineOpcuaSession;
        /// <summary>
        /// 远控配方信号数据订阅
        /// </summary>
        private Opc.Ua.Reference.Client.IOpcuaSubscription OpcuaHandshakeScalesSubscription;
        /// <summary>
        /// 主秤和小秤报警信号数据订阅
        /// </summary>
        private IOpcuaSubscription[] OpcuaAlarmScalesSubscription;
        /// <summary>
        /// 主磅数据服务信息
        /// </summary>
        private Opc.Ua.Reference.Client.Device.Server MachineOpcServer;

        public PLCMachine(Dictionary<string, string> systemConfig, List<Opc.Ua.Reference.Client.Device.Server> OpcServers,
            List<DeviceService> RedisServices, Dictionary<int, Dictionary<string, string>> AlarmLanguage, Dictionary<string, Hashtable> LanguageDic)
            : base(systemConfig, OpcServers, RedisServices, AlarmLanguage, LanguageDic)
        {
            try
            {
                //初始化当前配置
                MachineOpcServer = OpcServers.Where(nn => nn.CommType == MachineAttribute.CommType && nn.Num == 100).FirstOrDefault();
                if (MachineOpcServer == null)
                {
                    // With no server numbered 100, scales built below still receive this null
                    // config.
                    OpcuaConfig = null;
                }
                else if (MachineOpcServer.CommType == 0)
                {
                    OpcuaConfig = new ZJConfig(MachineOpcServer);
                }
                else
                {
                    OpcuaConfig = new OpcuaConfig(MachineOpcServer);
                }
                // Slot i pairs with server Num i + 1. For example, slot 0 uses server 1 and gets
                // ScaleType (ScaleTypeEnum)1. A slot with no matching server keeps whatever
                // HostScales held for it before.
                for (int i = 0; i < HostScales.Count(); i++)
                {
                    Opc.Ua.Reference.Client.Device.Server OpcScaleServer = OpcServers.Where(nn => nn.CommType == MachineAttribute.CommType && nn.Num == i + 1).FirstOrDefault();
                    if (OpcScaleServer != null)
                    {
                        //主秤(注意，这里的是单独配置文件，区别于MachineSystemSettingConfig)
                        HostScales[i] = new ScalePLCEx(CurrentWorkOrder, systemConfig, new ScaleAttribute()
                        {
                            ScaleType = (Business.Enum.ScaleTypeEnum)(i + 1),
                            PORL = MachineAttribute.HostScaleType[i].PL,
                            BlankingWay = MachineAttribute.HostScaleType[i].BlankingWay,
                            IsMiddleScale = MachineAttribute.HostScaleType[i].MiddleBucket,
                            SharedPipeline = MachineAttribute.HostScaleType[i].SamePipeline
                        },
                        OpcuaConfig, OpcScaleServer);

                        // Every scale event is wired to a handler of this class right after the
                        // scale is created, so events the scale raises later reach this instance.
                        HostScales[i].OnSendFormula += Scale_OnSendFormula;
                        HostScales[i].OnReceiveData += Scale_OnReceiveData;
                        HostScales[i].OnDischargeFlagComplete += CustomMachine_OnDischargeFlagComplete;
                        HostScales[i].OnDischargeComplete += Scale_OnDischargeComplete;
                        HostScales[i].OnCheckComplete += CustomMachine_OnCheckComplete;
                        HostScales[i].OnMiddleDischargeComplete += Scale_OnMiddleDischargeComplete;
                        HostScales[i].OnBucketStockChangeComplete += CustomMachine_OnBucketStockChangeComplete;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Host);
            }
        }

        private void Scale_OnSendFormula(ScaleAttribute ScaleProperty)
        {

        }

        private void Scale_OnReceiveData(ScaleAttribute ScaleProperty)
        {

        }

        private void CustomMachine_OnDischargeFlagComplete(ScaleAttribute ScaleProperty)
        {

        }

        private void Scale_OnDischargeComplete(ScaleAttribute ScaleProperty)
        {

        }

        private void CustomMachine_OnCheckComplete(ScaleAttribute ScaleProperty)
        {

        }

        private void Scale_OnMiddleDischargeComplete(ScaleAttribute ScaleProperty)
        {

        }

        private void CustomMachine_OnBucketStockChangeComplete(ScaleAttribute ScaleProperty)
        {

        }
    }
}
