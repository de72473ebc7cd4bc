using ControllerLib.Business.Component.AttributeNotify;
using CommonControl;
using ControllerModel;
using System.Collections.Generic;

namespace ControllerLib.Business.Component
{
    public class MachineAttribute
    {
        /// <summary>
        /// 列表锁
        /// </summary>
        public static object ListLock = new object();

        #region 称量相关属性
        public static bool IsContinuousBatch { get; set; } = false;
        #endregion
        /// <summary>
        /// 系统按钮执行状态
        /// </summary>
        public static SRunEnum SystemButtonRun = SRunEnum.SysRun;

        #region 机台基础信息
        /// <summary>
        /// 机台号
        /// </summary>
        public static int MachineID { get; set; } = 1;
        /// <summary>
        /// 油炼机上料口：A、B
        /// 热炼机上料口：A、B、C
        /// 冷炼机上料口：A、B、C、D
        /// </summary>
        public static string[] Lines { get; set; } = new string[] { "A" };
        /// <summary>
        /// 机台连接类型：0 OPC 1 Redis 2 PLC
        /// </summary>
        public static int CommType { get; set; } = 0;
        /// <summary>
        /// 机台账户
        /// </summary>
        public static string UserName { get; set; }
        #endregion 机台基础信息

        #region 系统设置参数
        /// <summary>
        /// 连续称量
        /// </summary>
        public static List<ScaleSettingType> HostScaleType { get; set; }

        /// <summary>
        /// 系统是否存在码称
        /// </summary>
        public static bool ExistRubberScale { get; set; } = false;
        /// <summary>
        /// 系统是否存在码称输送带
        /// </summary>
        public static bool ExistRubberConveyor { get; set; } = true;

        /// <summary>
        /// 手动称使用
        /// </summary>
        public static bool ManualScaleUse { get; set; } = false;
        /// <summary>
        /// 手动称通讯方式 0OPC 1PLC
        /// </summary>
        public static int ManualScaleCommType { get; set; } = 0;
        /// <summary>
        /// 碼稱只有掃碼   
        /// </summary>
        public static bool RubberOnlyScan { get; set; } = false;

        /// <summary>
        /// 开启自动转料
        /// </summary>
        public static bool UseAutomaticControl { get; set; } = false;

        /// <summary>
        /// 開啟防呆防錯
        /// </summary>
        public static bool FoolProofing { get; set; } = false;
        /// <summary>
        /// 料桶库存量警戒值
        /// </summary>
        public static int BucketLowGaugeValue { get; set; } = 50;
        /// <summary>
        /// 關閉料斗鍵鎖
        /// </summary>
        public static bool BucketLock { get; set; } = false;
        /// <summary>
        /// 原材料需要有效期
        /// </summary>
        public static bool MaterialNeedExpDate { get; set; } = false;
        /// <summary>
        /// 标签打印时料桶校验类型：0 不校验；1 校验料桶1 2 校验料桶2 ；3 都校验
        /// </summary>
        public static string BarcodeCheckingType { get; set; }
    
        #endregion

        #region 程序配置项

        /// <summary>
        /// 程序配置列表
        /// </summary>
        public static List<AppConfigModel> AppConfigList { get; set; }
        #endregion 程序配置项

        /// <summary>
        /// 远程调用IP
        /// </summary>
        public static string RemoteIP { get; set; }
        /// <summary>
        /// 连线生产 端口
        /// </summary>
        public static int RemotePort { get; set; } = 9000;
        #region 磅秤的接口类型
        /// <summary>
        /// 磅秤连接类型OPC,PLC
        /// </summary>
        public static string ScaleType { get; set; }
        /// <summary>
        /// 磅秤连接COM或IP
        /// </summary>
        public static string ScaleCOM { get; set; }
        /// <summary>
        /// 是否使用modbus连接3610
        /// </summary>
        public static bool UseModbusInterface { get; set; } = false;

        /// <summary>
        /// 速度曲线X轴长度
        /// </summary>
        public static int XLength { get; set; } = 480;
        /// <summary>
        /// 速度曲线1Y轴长度
        /// </summary>
        public static int YMax1 { get; set; } = 110;
        /// <summary>
        /// 速度曲线2Y轴长度
        /// </summary>
        public static int YMax2 { get; set; } = 150;
        /// <summary>
        /// X轴间距（秒）
        /// </summary>
        public static int XInterval { get; set; } = 1;
        /// <summary>
        /// 速度曲线Y轴1间距（kg/min）
        /// </summary>
        public static int YInterval1 { get; set; } = 5;
        /// <summary>
        /// 速度曲线Y轴2间距（kg/min）
        /// </summary>
        public static int YInterval2 { get; set; } = 5;
        /// <summary>
        /// 保存速度曲线间隔时间（秒）
        /// </summary>
        public static int SaveCurveInterval { get; set; } = 10;

        #endregion
        /// <summary>
        /// 通知母机MQTT开关
        /// </summary>
        public static bool SendMQTT { get; set; }
    }
}
