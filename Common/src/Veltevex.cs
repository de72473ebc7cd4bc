using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// 系统全局参数（由窗体模板从 dicConfig 写入）与通用校验/转换方法
    /// </summary>
    public class Veltevex
    {
        public static string MachineID, BU_Code, Language, LanguageDB, ScaleType, CommType, UserName, LineNo,
            MasterScaleType, AssistantScaleType, AllowDeleteFormula, BarcodeCheckingType, ImportPath, LEDboardIP, WeighingType;
        public static bool IntegratedDbMode, UseHighMixerControl, UseLowMixerControl, MESExist, UseAutomaticControl,
            PackingScaleExist, RubberScaleExist, FormulaNeedVerify, TransferDataToERP, DataCollectionUseMysql,
            UseConstantTempMixing, UseElectValvePosit, FoolProofing, UseModbusInterface, isHighMixerSpeed,
            BasicInfoStoragePC, isAutoCheckScale, IsUseFinger, IsFingerLogin, ShowFormulaName, ShowPartName,
            FanSupplySystem, LEDboard, MaterialNeedExpDate, MultiLanguageUseXml;
        public static int DecimalDigit_H, DecimalDigit_D, DecimalDigit_L, DecimalDigit_J, HighMixerORBanburyMixer,
            LowMixerBatch, BucketLowGaugeValue, UserLevel;
        public static decimal PowderScaleCalibrationWeight, LiquidScaleCalibrationWeight, AutoCheckScaleTolerance;

        /// <summary>程序配置 t_SYS_AppConfig 的行（ControllerModel.AppConfigModel；006 建在本库之上，故此处不写元素类型）</summary>
        public static List<object> AppConfigList = new List<object>();
        /// <summary>XML 多语言词库（WordCode, LanguageCode, LanguageText），首次读取后缓存</summary>
        public static DataTable dtMultiLanguageWordBank;
        /// <summary>语言包：语言 → (词码 → 文字)</summary>
        public static Dictionary<string, Hashtable> dicLanguages = new Dictionary<string, Hashtable>();

        /// <summary>程序所在目录</summary>
        public static string AssemblyDirectory
        {
            get { return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath); }
        }
        public static string filePathWordBank { get { return AssemblyDirectory + @"\XML\MultiLanguageWords.xml"; } }
        public static string WordLangMapping { get { return AssemblyDirectory + @"\Xml\FormWordLanguageMapping.xml"; } }
        public static string FilePathFeedingParameters { get { return AssemblyDirectory + @"\XML\FeedingParameters.xml"; } }
        public static string FilePathScrewParameters { get { return AssemblyDirectory + @"\XML\ScrewParameters.xml"; } }
        public static string FilePathDeviceParameters { get { return AssemblyDirectory + @"\XML\DeviceParameters.xml"; } }
        /// <summary>当前半年的过程数据库</summary>
        public static string DbName { get { return getDbName(DateTime.Now); } }

        /// <summary>日期所在半年的过程数据库名：AMMWSyyyy0101 / AMMWSyyyy0701</summary>
        public static string getDbName(DateTime date)
        {
            return "AMMWS" + date.Year + (date.Month >= 7 ? "0701" : "0101");
        }

        /// <summary>日期所在半年的上一个过程数据库名</summary>
        public static string getPreDbName(DateTime date)
        {
            return getDbName(date.AddMonths(-6));
        }

        /// <summary>按当前语言取词码的文字，没有时返回 text</summary>
        public static string LanguageTips(string code, string text)
        {
            Hashtable ht;
            if (Language != null && code != null && dicLanguages.TryGetValue(Language, out ht) && ht != null && ht[code] != null)
                return ht[code].ToString();
            return text;
        }

        public DataSet ConvertXMLToDataSet(string xml)
        {
            DataSet ds = new DataSet();
            using (StringReader sr = new StringReader(xml)) ds.ReadXml(sr);
            return ds;
        }

        /// <summary>密码摘要（GB2312 字节的 MD5，小写十六进制）</summary>
        public string MD5(string str)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.GetEncoding("GB2312").GetBytes(str))) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public bool isFloat(string str)
        {
            decimal d;
            return decimal.TryParse(str, out d);
        }

        public bool isPosNum(string str)
        {
            decimal d;
            return decimal.TryParse(str, out d) && d > 0;
        }

        public bool IsDate(string str)
        {
            DateTime d;
            return DateTime.TryParse(str, out d);
        }
    }

    /// <summary>
    /// 日期格式常量
    /// </summary>
    public static class DateFormatConst
    {
        /// <summary>写入数据库的日期时间格式</summary>
        public const string DBDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
    }
}
