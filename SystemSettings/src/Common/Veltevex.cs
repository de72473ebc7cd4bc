using ComponentParts;
using System.Collections;
using System.Collections.Generic;

namespace SystemSettings.Common
{
    /// <summary>
    /// 数据维护画面共用的设定：连接串、数据库服务器、语言、语言包与画面文字对应表
    /// </summary>
    public static class Veltevex
    {
        /// <summary>解密后的 connstring（{0}=数据库服务器，{1}=超时）</summary>
        public static string ConnString;

        /// <summary>数据库服务器</summary>
        public static string DBIP;

        /// <summary>当前语言</summary>
        public static string Language;

        /// <summary>语言包 {语言: {编码: 文字}}</summary>
        public static Dictionary<string, Hashtable> languageDic = new Dictionary<string, Hashtable>();

        /// <summary>画面控件与多语言编码的对应表</summary>
        public static List<global::FrmTemp.WordLangMappingModel> listWordLangMapping = new List<global::FrmTemp.WordLangMappingModel>();

        /// <summary>程序所在目录</summary>
        public static string AssemblyDirectory => MenuRole.Common.FingerprintSettings.AssemblyDirectory;

        /// <summary>DES 解密（CryptionCommon）</summary>
        public static string Decrypt(string key, string str) => CryptionCommon.Decrypt(key, str);

        /// <summary>
        /// 取当前语言中编码的文字，没有时返回 msg
        /// </summary>
        public static string GetWordByCode(string wordCode, string msg)
        {
            if (Language == null || !languageDic.ContainsKey(Language) || languageDic[Language] == null) return msg;
            object word = languageDic[Language][wordCode];
            return word != null ? word.ToString() : msg;
        }
    }
}
